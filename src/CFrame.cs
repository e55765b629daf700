/*
 * Holds one protocol frame: a Fun word, a data byte list, a Key that CAllFrames uses to replace
 * queued duplicates, and a remaining retry count. ToSendFrame writes it in the layout
 * CAllFrames.ParseFrame reads. The direction constructor puts the direction byte first in the
 * data, where Dir reads it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
namespace StructLibrary
{
    /// <summary>
    /// 定義功能字，TX == 主機到設備，RX == 設備到主機
    /// </summary>
    public class CFrame
    {
        /// <summary>
        /// 字符串形格式主要是為 Debug 而於使用的
        /// 這是一個全局唯一的編號
        /// </summary>
        public string Key
        {
            get
            {
                return key;
            }
            private set
            {
                key = value;
            }
        }
        public ushort Fun
        {
            get
            {
                return fun;
            }
        }
        /// <summary>
        /// 克隆一個副本
        /// </summary>
        public List<byte> CloneData
        {
            // A copy, so callers can change it freely; Data hands out the live list.
            get
            {
                return new List<byte>(data);
            }
        }
        /// <summary>
        /// 返回內置數據類型，慎用
        /// </summary>
        public List<byte> Data
        {
            get
            {
                return data;
            }
        }

        public EDir Dir
        {
            get
            {
                // Meaningful only for frames built with the direction constructor; empty data
                // makes the indexer throw.
                return (EDir)data[0];
            }
        }
        /// <summary>
        /// 指令可以重試的次數，這個參數只有發送的時候用
        /// </summary>
        public int RetryCount
        {
            get
            {
                return retryCount;
            }
            set
            {
                retryCount = value;
            }
        }

      
        /// <summary>
        /// 以這幀創建一個未修改的本地數據
        /// </summary>
        /// <param name="data">解析出來的數據</param>
        public CFrame(string key, ushort fun, byte[] data)
        {
            // Used for parsed frames; RetryCount stays 0, so if such a frame is queued it is sent
            // once and its first timeout resets CAllFrames.
            this.fun = fun;
            this.data = new List<byte>(data);
            this.Key = key;
        }
        public CFrame(string key, ushort fun, EDir dir , byte[] data)
        {
            // RetryCount 2 gives three transmissions in CAllFrames before it gives up.
            this.fun = fun;
            this.data = new List<byte>(data);
            this.data.Insert(0, (byte)dir);
            this.Key = key;
            RetryCount = 2;
        }

        /// <summary>
        /// Writes head, checksum, length, Fun and data, each word in BitConverter order; the length
        /// counts Fun plus data and the ushort checksum wraps, so it equals the byte sum modulo
        /// 65536. Example on a little-endian host: Fun 8 with data 01 gives length 3 and checksum 3
        /// + 8 + 1 = 12, so 5A 5A 0C 00 03 00 08 00 01.
        /// </summary>
        public byte[] ToSendFrame()
        {
            byte[] header = HeadByte;
            UInt16 checksum = 0;
            byte[] len_bytes = BitConverter.GetBytes((UInt16)(data.Count + 2));
            byte[] fun_bytes = BitConverter.GetBytes(this.fun);
            byte[] data_bytes = data.ToArray();
            foreach (var b in len_bytes)
            {
                checksum += b; //只有len fun data
            }
            foreach (var b in fun_bytes)
            {
                checksum += b;
            }
            foreach (var b in data_bytes)
            {
                checksum += b;
            }
            List<byte> l = new List<byte>();
            l.AddRange(header);
            l.AddRange(BitConverter.GetBytes(checksum));
            l.AddRange(len_bytes);
            l.AddRange(fun_bytes);
            l.AddRange(data_bytes);

            return l.ToArray();
        }
        /// <summary>
        /// 返回用於日誌的描述信息
        /// </summary>
        public string f_2log()
        {
            return Key + ": Fun = " + Fun.ToString("X4") + ", Data = " + unitity.ToHexString(CloneData.ToArray()) + ";";
        }
        /// <summary>
        /// 幀頭
        /// </summary>
        public static byte[] HeadByte = new byte[] { 0x5a, 0x5a };
        /// <summary>
        /// 這是一個索引，當向某個設備發送一個模式命令的時候，如何發現這個要讀取的設備在當前發送的隊伍里已經有存在的索引擦除
        /// </summary>
        string key;
        /// <summary>
        /// 功能鍵
        /// </summary>
        ushort fun;
        /// <summary>
        /// 緩存數據
        /// </summary>
        List<byte> data;
        /// <summary>
        /// 剩餘重試次數
        /// </summary>
        int retryCount;
        /// <summary>
        /// RX_Fun_Info and RX_Fun_LimiterOffset share the value 105, so a Fun comparison cannot
        /// tell them apart.
        /// </summary>
        public const ushort RX_Fun_HpfDSP = 8;
        public const ushort RX_Fun_LpfDSP = 9;
        public const ushort RX_Fun_Lib = 31;
        public const ushort RX_Fun_ModeData = 112;
        public const ushort RX_Fun_ModeDSP = 11;
        public const ushort RX_Fun_Info = 105;
        public const ushort RX_Fun_MGain = 4;
        public const ushort RX_Fun_Gain = 86;
        public const ushort RX_Fun_PEQ = 80;
        public const ushort RX_Fun_Hipass = 72;
        public const ushort RX_Fun_Lopass = 76;
        public const ushort RX_Fun_Delay = 68;
        public const ushort RX_Fun_Limiter = 82;
        public const ushort RX_Fun_LimiterOffset = 105;
        public const ushort RX_Fun_Level = 65;
        public const ushort RX_Fun_Recall = 0x72;
    }
}
