/*
 * Decodes integers and floating-point values from bytes through BitConverter. Array overloads read
 * from index 0 and ignore any bytes past the value's width. List overloads first cut that many
 * bytes off the front with Take, so successive list calls walk a buffer field by field in the
 * order it was packed. Too few bytes makes BitConverter or GetRange throw.
 */
using System;
using System.Collections.Generic;
namespace StructLibrary
{
    /// <summary>
    /// 字節轉數值，字節序與BitConverter相同（即CBase.ToBytes寫出的順序）
    /// 從byte[]讀取時由索引0開始；從List讀取時由開頭讀取，並把讀過的字節移出列表
    /// </summary>
    public class StructConverter
    {
        public byte GetByte(byte[] src)
        {
            // An empty array throws IndexOutOfRangeException.
            return src[0];
        }
        public byte GetByte(List<byte> src)
        {
            return GetByte(Take(src, 1));
        }
        public ushort GetUShort(byte[] src)
        {
            // For example 34 12 gives 0x1234 on a little-endian machine.
            return BitConverter.ToUInt16(src, 0);
        }
        public ushort GetUShort(List<byte> src)
        {
            return GetUShort(Take(src, 2));
        }
        public short GetShort(byte[] src)
        {
            return BitConverter.ToInt16(src, 0);
        }
        public short GetShort(List<byte> src)
        {
            return GetShort(Take(src, 2));
        }
        public uint GetUInt(byte[] src)
        {
            return BitConverter.ToUInt32(src, 0);
        }
        public uint GetUInt(List<byte> src)
        {
            return GetUInt(Take(src, 4));
        }
        public int GetInt(byte[] src)
        {
            return BitConverter.ToInt32(src, 0);
        }
        public int GetInt(List<byte> src)
        {
            return GetInt(Take(src, 4));
        }
        public ulong GetULong(byte[] src)
        {
            return BitConverter.ToUInt64(src, 0);
        }
        public ulong GetULong(List<byte> src)
        {
            return GetULong(Take(src, 8));
        }
        public long GetLong(byte[] src)
        {
            return BitConverter.ToInt64(src, 0);
        }
        public long GetLong(List<byte> src)
        {
            return GetLong(Take(src, 8));
        }
        public float GetFloat(byte[] src)
        {
            return BitConverter.ToSingle(src, 0);
        }
        public float GetFloat(List<byte> src)
        {
            // The four bytes 00 00 C0 3F read back as 1.5 on a little-endian machine.
            return GetFloat(Take(src, 4));
        }
        public double GetDouble(byte[] src)
        {
            return BitConverter.ToDouble(src, 0);
        }
        public double GetDouble(List<byte> src)
        {
            return GetDouble(Take(src, 8));
        }
        /// <summary>
        /// 取出列表開頭的len個字節
        /// </summary>
        byte[] Take(List<byte> src, int len)
        {
            // GetRange throws before anything is removed when fewer than len bytes remain, so a
            // short list keeps its contents.
            byte[] ret = src.GetRange(0, len).ToArray();
            src.RemoveRange(0, len);
            return ret;
        }
    }
}
