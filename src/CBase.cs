/*
 * Base for the device parameter models: each carries its In/Out side, channel and section, and
 * exposes its values as a byte list through the abstract Bytes property. It supplies ToBytes
 * helpers that turn numbers into fixed-width arrays, PushValue wrappers that append one value to a
 * list, and Pop readers that take a fixed number of bytes off the front of a list. Every Get
 * reader forwards to one shared StructConverter instance, whose byte handling is defined in that
 * class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
namespace StructLibrary
{
    public partial interface IData
    {
        List<byte> Bytes { get; set; }
    }
    public abstract class CBase
    {
        public EInOut Input;
        public byte Ch;
        public byte Section;
        /// <summary>
        /// Section tells apart entries on one channel, such as the band index EqualizerBank gives
        /// each CEq.
        /// </summary>
        public CBase(EInOut input, byte channel, byte sec)
        {
            Input = input;
            Ch = channel;
            Section = sec;
        }
        #region 虛函數聲明
        public abstract List<byte> Bytes { get; set; }
        /// <summary>
        /// Defaults to ToString; the models override it to add labels and units.
        /// </summary>
        public virtual string ToHumanString()
        {
            return ToString();
        }
        #endregion

        #region 類型轉換
        StructConverter sc = new StructConverter();
        public byte GetByte(byte[] src)
        {
            return sc.GetByte(src);
        }
        public byte GetByte(List<byte> src)
        {
            return sc.GetByte(src);
        }
        public ushort GetUShort(byte[] src)
        {
            return sc.GetUShort(src);
        }
        public ushort GetUShort(List<byte> src)
        {
            return sc.GetUShort(src);
        }
        public short GetShort(byte[] src)
        {
            return sc.GetShort(src);
        }
        public short GetShort(List<byte> src)
        {
            return sc.GetShort(src);
        }
        public uint GetUInt(byte[] src)
        {
            return sc.GetUInt(src);
        }
        public uint GetUInt(List<byte> src)
        {
            return sc.GetUInt(src);
        }
        public int GetInt(byte[] src)
        {
            return sc.GetInt(src);
        }
        public int GetInt(List<byte> src)
        {
            return sc.GetInt(src);
        }
        public ulong GetULong(byte[] src)
        {
            return sc.GetULong(src);
        }
        public ulong GetULong(List<byte> src)
        {
            return sc.GetULong(src);
        }
        public long GetLong(byte[] src)
        {
            return sc.GetLong(src);
        }
        public long GetLong(List<byte> src)
        {
            return sc.GetLong(src);
        }
        public float GetFloat(byte[] src)
        {
            return sc.GetFloat(src);
        }
        public float GetFloat(List<byte> src)
        {
            return sc.GetFloat(src);
        }
        public double GetDouble(byte[] src)
        {
            return sc.GetDouble(src);
        }
        public double GetDouble(List<byte> src)
        {
            return sc.GetDouble(src);
        }
        /// <summary>
        /// The byte convention is inverted: 0 means true and any other value false, matching
        /// PushValue(bool), which writes !val.
        /// </summary>
        public bool GetBool(byte src)
        {
            return src == 0;
        }
        /// <summary>
        /// Reads through the Bytes getter, which the models rebuild on each call; start and len
        /// must lie inside that list or GetRange throws.
        /// </summary>
        public byte[] CutBytes(int start, int len)
        {
            List<byte> src = Bytes;
            return src.GetRange(start, len).ToArray();
        }
        /// <summary>
        /// Each ToBytes copies BitConverter output right-aligned: the i-th byte from the end of the
        /// source goes to the i-th byte from the end of the result. With len equal to the type size
        /// the result is the BitConverter order unchanged; a larger len pads zeros at the front, a
        /// smaller len keeps only the last bytes. On a little-endian host ToBytes(0x01020304, 2)
        /// gives 02 01.
        /// </summary>
        public byte[] ToBytes(float value, int len = 4)
        {
            byte[] numArray = BitConverter.GetBytes(value);
            byte[] numArray2 = new byte[len];
            for (int i = 0; (i < numArray.Length) && (i < numArray2.Length); i++)
            {
                numArray2[len - 1 - i] = numArray[numArray.Length - 1 - i];
            }
            return numArray2;
        }
        public byte[] ToBytes(double value, int len = 8)
        {
            byte[] numArray = BitConverter.GetBytes(value);
            byte[] numArray2 = new byte[len];
            for (int i = 0; (i < numArray.Length) && (i < numArray2.Length); i++)
            {
                numArray2[len - 1 - i] = numArray[numArray.Length - 1 - i];
            }
            return numArray2;
        }
        public byte[] ToBytes(long value, int len = 8)
        {
            byte[] numArray = BitConverter.GetBytes(value);
            byte[] numArray2 = new byte[len];
            for (int i = 0; (i < numArray.Length) && (i < numArray2.Length); i++)
            {
                numArray2[len - 1 - i] = numArray[numArray.Length - 1 - i];
            }
            return numArray2;
        }
        public byte[] ToBytes(ulong value, int len = 8)
        {
            byte[] numArray = BitConverter.GetBytes(value);
            byte[] numArray2 = new byte[len];
            for (int i = 0; (i < numArray.Length) && (i < numArray2.Length); i++)
            {
                numArray2[len - 1 - i] = numArray[numArray.Length - 1 - i];
            }
            return numArray2;
        }
        public byte[] ToBytes(int value, int len = 4)
        {
            byte[] numArray = BitConverter.GetBytes(value);
            byte[] numArray2 = new byte[len];
            for (int i = 0; (i < numArray.Length) && (i < numArray2.Length); i++)
            {
                numArray2[len - 1 - i] = numArray[numArray.Length - 1 - i];
            }
            return numArray2;
        }
        public byte[] ToBytes(uint value, int len = 4)
        {
            byte[] numArray = BitConverter.GetBytes(value);
            byte[] numArray2 = new byte[len];
            for (int i = 0; (i < numArray.Length) && (i < numArray2.Length); i++)
            {
                numArray2[len - 1 - i] = numArray[numArray.Length - 1 - i];
            }
            return numArray2;
        }
        public byte[] ToBytes(short value, int len = 2)
        {
            byte[] numArray = BitConverter.GetBytes(value);
            byte[] numArray2 = new byte[len];
            for (int i = 0; (i < numArray.Length) && (i < numArray2.Length); i++)
            {
                numArray2[len - 1 - i] = numArray[numArray.Length - 1 - i];
            }
            return numArray2;
        }
        public byte[] ToBytes(ushort value, int len = 2)
        {
            byte[] numArray = BitConverter.GetBytes(value);
            byte[] numArray2 = new byte[len];
            for (int i = 0; (i < numArray.Length) && (i < numArray2.Length); i++)
            {
                numArray2[len - 1 - i] = numArray[numArray.Length - 1 - i];
            }
            return numArray2;
        }
        /// <summary>
        /// Same right alignment for one byte, so ToBytes((byte)5, 2) gives 00 05.
        /// </summary>
        public byte[] ToBytes(byte value, int len = 1)
        {
            byte[] numArray = new byte[] { value };
            byte[] numArray2 = new byte[len];
            for (int i = 0; (i < numArray.Length) && (i < numArray2.Length); i++)
            {
                numArray2[len - 1 - i] = numArray[numArray.Length - 1 - i];
            }
            return numArray2;
        }
        #endregion

        #region 數據整理
        





        /// <summary>
        /// Null is written as zero so the field widths stay fixed: float, uint and int take 4
        /// bytes, ushort 2 and byte 1.
        /// </summary>
        public void PushValue(float? val, List<byte> l)
        {
            l.AddRange(ToBytes(val??0, 4));
        }
        public void PushValue(uint? val, List<byte> l)
        {

            l.AddRange(ToBytes(val ?? 0, 4));
        }
        public void PushValue(int? val, List<byte> l)
        {

            l.AddRange(ToBytes(val ?? 0, 4));
        }
        public void PushValue(ushort? val, List<byte> l)
        {

            l.AddRange(ToBytes(val ?? 0, 2));
        }
        public void PushValue(byte? val, List<byte> l)
        {

            l.AddRange(ToBytes(val ?? 0, 1));
        }
        /// <summary>
        /// Writes one byte: 0 for true, 1 for false, the form GetBool reads back.
        /// </summary>
        public void PushValue(bool val, List<byte> l)
        {
            l.AddRange(BitConverter.GetBytes(!val));
        }



        /// <summary>
        /// Each Pop returns null only for a null or empty list; otherwise it takes a fixed width
        /// from the front (4 for float, uint and int, 8 for the long types, 2 for the short types,
        /// 1 for byte) and removes it, so successive calls walk through the list in order.
        /// </summary>
        public float? PopFloat(List<byte> l)
        {
            if (l == null || l.Count == 0)
                return null;
            byte[] arrayfloat = l.GetRange(0, 4).ToArray();
            l.RemoveRange(0, 4);
            return GetFloat(arrayfloat);
        }
        public ulong? PopULong(List<byte> l)
        {
            if (l == null || l.Count == 0)
                return null;
            // A non-empty list shorter than the width makes GetRange throw rather than return
            // null, e.g. 3 bytes left for an 8-byte read.
            byte[] array = l.GetRange(0, 8).ToArray();
            l.RemoveRange(0, 8);
            return GetULong(array);
        }
        public long? PopLong(List<byte> l)
        {
            if (l == null || l.Count == 0)
                return null;
            byte[] array = l.GetRange(0, 8).ToArray();
            l.RemoveRange(0, 8);
            return GetLong(array);
        }
        public uint? PopUInt(List<byte> l)
        {
            if (l == null || l.Count == 0)
                return null;
            byte[] array = l.GetRange(0, 4).ToArray();
            l.RemoveRange(0, 4);
            return GetUInt(array);
        }
        public int? PopInt(List<byte> l)
        {
            if (l == null || l.Count == 0)
                return null;
            byte[] array = l.GetRange(0, 4).ToArray();
            l.RemoveRange(0, 4);
            return GetInt(array);
        }
        public ushort? PopUShort(List<byte> l)
        {
            if (l == null || l.Count == 0)
                return null;
            byte[] array = l.GetRange(0, 2).ToArray();
            l.RemoveRange(0, 2);
            return GetUShort(array);
        }
        public short? PopShort(List<byte> l)
        {
            if (l == null || l.Count == 0)
                return null;
            byte[] array = l.GetRange(0, 2).ToArray();
            l.RemoveRange(0, 2);
            return GetShort(array);
        }
        public byte? PopByte(List<byte> l)
        {
            if (l == null || l.Count == 0)
                return null;
            byte[] array = l.GetRange(0, 1).ToArray();
            l.RemoveRange(0, 1);
            return GetByte(array);
        }
        #endregion
    }
}
