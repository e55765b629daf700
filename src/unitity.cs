/*
 * Both helpers leave the input array unchanged.
 */
using System;
namespace StructLibrary
{
    /// <summary>
    /// 字節數組的小工具
    /// </summary>
    public static class unitity
    {
        /// <summary>
        /// 每個字節兩位大寫十六進制，以空格分隔，用於日誌
        /// </summary>
        public static string ToHexString(byte[] data)
        {
            // BitConverter.ToString gives "01-0A-FF", and swapping the dashes yields "01 0A FF".
            return BitConverter.ToString(data).Replace('-', ' ');
        }
        /// <summary>
        /// 返回倒序的副本
        /// </summary>
        public static byte[] Reverse(byte[] data)
        {
            // Cloning first keeps Array.Reverse off the caller's array.
            byte[] ret = (byte[])data.Clone();
            Array.Reverse(ret);
            return ret;
        }
    }
}
