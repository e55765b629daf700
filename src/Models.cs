/*
 * Defines the device parameter models: single and grouped gains, an equaliser band and a bank of
 * bands, a level, an address that also reads as an IP, and a mode number. Each keeps its values in
 * CObject fields so assignments are clamped, and offers the same conversions: a text form (fields
 * joined by ',' inside a model, members joined by ';' in a group), CopyTo into another instance,
 * and Bytes for the binary form built with CBase's PushValue helpers. The group types forward each
 * conversion to their members in list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace StructLibrary
{
    /// <summary>
    /// 增益控制，支持單聲道
    /// </summary>
    public partial class CGain : CBase, IData
    {
        /// <summary>
        /// 增益控制，支持單聲道
        /// </summary>
        /// <param name="input"> 輸入/輸出選擇</param>
        /// <param name="channel"> 聲道，從０開始</param>
        public CGain(EInOut input, byte channel) : this(input, channel, 12f, -80, 0)
        {
        }
    }
    /// <summary>
    /// 混音增益控制，支持多聲道
    /// </summary>
    public class CGains : CBase, IData
    {
        /// <summary>
        /// 增益值列表
        /// </summary>
        public List<CGain> AllGain = new List<CGain>();
        /// <summary>
        /// 混音增益控制，支持多聲道
        /// </summary>
        /// <param name="input"> 輸入/輸出選擇</param>
        /// <param name="channel"> 聲道，從０開始</param>
        public CGains(EInOut input, byte channel, byte count) : base(input, channel, 0)
        {
            // Gains sit on consecutive channels from channel; the byte cast wraps, so channel 254
            // with count 4 gives 254, 255, 0 and 1.
            for (byte i = 0; i < count; i++)
            {
                AllGain.Add(new CGain(input, (byte)(channel + i)));
            }
        }
        /// <summary>
        /// 將所有增益值輸出
        /// </summary>
        /// <returns>以分號分隔的增益值，例如">50;40;10"，具體可以參考FromString</returns>
        public override string ToString()
        {
            List<string> allgain = new List<string>();

            for (int i = 0; i < AllGain.Count; i++)
            {
                allgain.Add(AllGain[i].ToString());
            }
            // One part per gain, in list order.
            return string.Join(";", allgain.ToArray());
        }
        /// <summary>
        /// 從字符串中解析，每段交給對應位置的增益
        /// </summary>
        /// <param name="line">以分號分隔的增益值，格式參考ToString</param>
        public void FromString(string line)
        {
            // Parts beyond the number of gains are ignored and gains without a part keep their
            // values.
            string[] ary = line.Split(';');
            for (int i = 0; i < ary.Length && i < AllGain.Count; i++)
            {
                AllGain[i].FromString(ary[i]);
            }
        }

        /// <summary>
        /// 拷貝對像，源對象使用this，目標對象使用參數指定的對象
        /// </summary>
        /// <param name="me">目標對象，非空</param>
        public void CopyTo(CGains me)
        {
            // Copies pairwise up to the shorter list, so groups of different sizes copy without
            // error.
            for (int i = 0; i < AllGain.Count && i < me.AllGain.Count; i++)
            {
                AllGain[i].CopyTo(me.AllGain[i]);
            }
        }
        public override List<byte> Bytes
        {
            get
            {
                // Each gain's bytes follow the previous gain's, in list order.
                List<byte> ret = new List<byte>();
                for (int i = 0; i < AllGain.Count; i++)
                {
                    ret.AddRange(AllGain[i].Bytes);
                }
                return ret;
            }
            set
            {
                // Every gain gets the same list in turn, so how far each reads into it is decided
                // by CGain's setter.
                for (int i = 0; i < AllGain.Count; i++)
                {
                    AllGain[i].Bytes = value;
                }
            }
        }
        /// <summary>
        /// One line per gain, labelled by index.
        /// </summary>
        public override string ToHumanString()
        {
            List<string> all = new List<string>();
            for (int i = 0; i < AllGain.Count; i++)
            {
                all.Add($"gain {i}={AllGain[i].ToHumanString()}");
            }
            return string.Join("\r\n", all.ToArray());
        }
    }
    /// <summary>
    /// 均衡控制
    /// </summary>
    public class CEq : CBase, IData
    {
        /// <summary>
        /// 均衡控制
        /// </summary>
        /// <param name="input"> 輸入/輸出選擇</param>
        /// <param name="channel"> 聲道，從０開始</param>
        public CEq(ushort fc, EInOut input, byte channel, byte section) : base(input, channel, section)
        {
            // Replaces the field's initial 20..20000 range with 20..5000; an fc outside it is
            // clamped, e.g. 8000 becomes 5000.
            Fc = new CObject<ushort>(5000, 20, fc);
        }
        /// <summary>
        /// 品質因數
        /// </summary>
        public CObject<float> Q = new CObject<float>(7f , 0.7f, 3.2f);
        /// <summary>
        /// 增益值
        /// </summary>
        public CObject<float> Gain = new CObject<float>(20, -20);
        /// <summary>
        /// 中心頻率
        /// </summary>
        public CObject<ushort> Fc = new CObject<ushort>(20000, 20);
        /// <summary>
        /// 均衡類型
        /// 0: Peaking，
        /// 1: LowShelf，
        /// 2: HighShelf，
        /// </summary>
        public CObject<byte> Type = new CObject<byte>(3, 0, 0);
        /// <summary>
        /// 啟用
        /// </summary>
        public CObject<bool> En = new CObject<bool>(true, false, true);
        /// <summary>
        /// 從字符串中解析
        /// </summary>
        /// <param name="line">需要解析的字符串，格式：10,M,0</param>
        public void FromString(string line)
        {
            float val;
            byte bval;
            bool bbval;
            string[] snums = line.Split(',');
            int pos = 0;
            // Only a line of exactly five comma-separated fields is used; any other line changes
            // nothing. Fields that fail to parse keep their value, and the third field (Fc) is
            // skipped, so loading text never moves a band's centre frequency.
            if (snums.Length == 5)
            {
                if (float.TryParse(snums[pos++], out val))Q.Value = val;
                if (float.TryParse(snums[pos++], out val)) Gain.Value = val;
                pos++;
                if (byte.TryParse(snums[pos++], out bval)) Type.Value = bval;
                // bool.TryParse accepts the True or False text that ToString writes for En.
                if (bool.TryParse(snums[pos++], out bbval)) En.Value = bbval;
            }


        }
        /// <summary>
        /// 將對像中的信息轉化為字符串格式輸出
        /// </summary>
        /// <returns>類似10，這樣的格式字符串，具體可以參考FromString</returns>
        public override string ToString()
        {
            // Field order Q, Gain, Fc, Type, En; a new band made with fc 1000 gives
            // 3.2,-20,1000,0,True.
            return string.Join(",", new string[] { Q.Value.ToString() , Gain.Value.ToString(),Fc.Value.ToString(), Type.Value.ToString(), En.Value.ToString() });
        }
        /// <summary>
        /// 拷貝對像，源對象使用this，目標對象使用參數指定的對象
        /// </summary>
        /// <param name="me">目標對象，非空</param>
        public void CopyTo(CEq me)
        {
            // Fc is not copied, so each band keeps its own centre frequency.
            Q.CopyTo(me.Q);
            Gain.CopyTo(me.Gain);
            Type.CopyTo(me.Type);
            En.CopyTo(me.En);
        }
        public override List<byte> Bytes
        {
            get
            {
                // 12 bytes per band: Q and Gain as 4-byte floats, Fc as 2 bytes, Type as 1 byte
                // and En as 1 byte where 0 means enabled, matching GetBool in the setter.
                List<byte> ret = new List<byte>();
                PushValue(Q.Value, ret);
                PushValue(Gain.Value, ret);
                PushValue(Fc.Value, ret);
                PushValue(Type.Value, ret);
                PushValue(En.Value?(byte)0:(byte)1, ret);
                return ret;
            }
            set
            {
                // Reads back in the getter's field order.
                Q.Value = GetFloat(value);
                Gain.Value = GetFloat(value);
                // 跳過中心頻率的兩個字節，與FromString、CopyTo一樣不改Fc
                value.RemoveRange(0, 2);
                Type.Value = GetByte(value);
                En.Value = GetBool(GetByte(value));
            }
        }
        public override string ToHumanString()
        {
            return $"Q={Q.ToHumanString()},Gain={Gain.ToHumanString()},Fc={Fc.ToHumanString()},Type={Type.Value},En={En.Value}";
        }
    }
    /// <summary>
    /// Level(電平值)
    /// </summary>
    public class CLevel : CBase, IData
    {
        /// <summary>
        /// Level(電平值)
        /// </summary>
        /// <param name="max">最大值</param>
        /// <param name="min">最小值</param>
        public CLevel(float max, float min) : base(EInOut.In, 0, 0)
        {
            // The two-argument CObject constructor starts Level at min.
            Level = new CObject<float>(max, min);
        }
        /// <summary>
        /// 電平值
        /// </summary>
        public CObject<float> Level;

        /// <summary>
        /// 從字符串中解析
        /// </summary>
        /// <param name="line">需要解析的字符串，格式：10.11</param>
        public void FromString(string line)
        {
            // Accepts a single field only; text with a comma, or that fails to parse, leaves Level
            // unchanged.
            float lev = Level.Value;
            string[] snums = line.Split(',');
            int pos = 0;
            if (snums.Length == 1)
            { if (float.TryParse(snums[pos++], out lev)) Level.Value = lev; }
        }
        /// <summary>
        /// 將對像中的信息轉化為字符串格式輸出
        /// </summary>
        /// <returns>類似10，這樣的格式字符串，具體可以參考FromString</returns>
        public override string ToString()
        {
            return string.Join(",", new string[] { Level.Value.ToString() });
        }

        /// <summary>
        /// 拷貝對像，源對象使用this，目標對象使用參數指定的對象
        /// </summary>
        /// <param name="me">目標對象，非空</param>
        public void CopyTo(CLevel me)
        {
            Level.CopyTo(me.Level);
        }
        public override List<byte> Bytes
        {
            get
            {
                List<byte> ret = new List<byte>();
                PushValue(Level.Value, ret);
                return ret;
            }
            set
            {
                Level.Value = GetFloat(value);
            }
        }
        public float Persent
        {
            // A fraction from 0 to 1, not a percentage: range -60..0 with Level -15 gives 45 / 60
            // = 0.75. Equal Max and Min make the float division give NaN or infinity rather than
            // throw.
            get { return (Level.Value - Level.Min) / (Level.Max - Level.Min); }
        }

        public override string ToHumanString()
        {
            return string.Format("{0}dB", Level.Value);
        }
    }
    /// <summary>
    /// 地址
    /// </summary>
    public class CAddress:CBase,IData
    {
        /// <summary>
        /// 地址
        /// </summary>
        /// <param name="input"> 輸入/輸出選擇</param>
        /// <param name="channel"> 聲道，從０開始</param>
        public CAddress(EInOut input, byte channel) : base(input, channel, 0)
        {
        }
        /// <summary>
        /// 模式地址
        /// </summary>
        public CObject<int> Address = new CObject<int>(int.MaxValue, int.MinValue, 0);
        /// <summary>
        /// 從字符串中解析
        /// </summary>
        /// <param name="line">需要解析的字符串，格式：10,M,0</param>
        public void FromString(string line)
        {
            int address = Address.Value;
            string[] snums = line.Split(',');
            int pos = 0;
            if (snums.Length == 1)
            { if (int.TryParse(snums[pos++], out address)) Address.Value = address; }
        }
        /// <summary>
        /// 將對像中的信息轉化為字符串格式輸出
        /// </summary>
        /// <returns>類似1000，這樣的格式字符串，具體可以參考FromString</returns>
        public override string ToString()
        {
            return string.Join(",", new string[] { Address.Value.ToString() });
        }
        /// <summary>
        /// 拷貝對像，源對象使用this，目標對象使用參數指定的對象
        /// </summary>
        /// <param name="me">目標對象，非空</param>
        public void CopyTo(CAddress me)
        {
            Address.CopyTo(me.Address);
        }
        public override List<byte> Bytes
        {
            get
            {
                List<byte> ret = new List<byte>();
                PushValue(Address.Value, ret);
                return ret;
            }
            set
            {
                Address.Value = GetInt(value);
            }
        }
        /// <summary>
        /// ip地址
        /// </summary>
        public string IP
        {
            get
            {
                // The four bytes of Address in reverse BitConverter order, as decimals; on a
                // little-endian host Address 0x0A000001 gives 10.0.0.1.
                List<byte> ll = this.Bytes;
                ll.Reverse();
                return string.Join(".", ll.ToArray());
            }
            set
            {
                string[] snums =  value.Split('.');
                byte[] dbs = new byte[4];
                for(int i = 0;i<snums.Length && i < dbs.Length;i ++)
                {
                    byte v = 0;
                    if(byte.TryParse(snums[i],out v))
                    {
                        dbs[i] = v;
                    }
                }
                this.Bytes = unitity.Reverse(dbs).ToList();
            }
        }

        public override string ToHumanString()
        {
            return string.Format("地址{0}", Address.Value);
        }
    }
    /// <summary>
    /// 模式
    /// </summary>
    public class CMode : CBase, IData
    {
        /// <summary>
        /// 表示地址或者模式
        /// </summary>
        /// <param name="input"></param>
        /// <param name="channel"></param>
        public CMode(EInOut input, byte channel) : base(input, channel, 0)
        {
        }
        /// <summary>
        /// 模式序號
        /// </summary>
        public CObject<byte> Mode = new CObject<byte>(10, 0);
        /// <summary>
        /// 從字符串中解析
        /// </summary>
        /// <param name="line">需要解析的字符串，格式：10,M,0</param>
        public void FromString(string line)
        {
            byte mode = Mode.Value;
            string[] snums = line.Split(',');
            int pos = 0;
            // A single field only; a parsed byte above 10 is clamped to 10 by Mode's range.
            if (snums.Length == 1)
            { if (byte.TryParse(snums[pos++], out mode)) Mode.Value = mode;}
        }
        /// <summary>
        /// 將對像中的信息轉化為字符串格式輸出
        /// </summary>
        /// <returns>類似10，這樣的格式字符串，具體可以參考FromString</returns>
        public override string ToString()
        {
            return string.Join(",", new string[] { Mode.Value.ToString()});
        }
        /// <summary>
        /// 拷貝對像，源對象使用this，目標對象使用參數指定的對象
        /// </summary>
        /// <param name="me">目標對象，非空</param>
        public void CopyTo(CMode me)
        {
            Mode.CopyTo(me.Mode);
        }
        public override List<byte> Bytes
        {
            get
            {
                List<byte> ret = new List<byte>();
                // The byte mode is widened to ushort, so the getter emits 2 bytes.
                PushValue((ushort)Mode.Value, ret);
                return ret;
            }
            set
            {
                Mode.Value =GetByte(value);
            }
        }
        public override string ToHumanString()
        {
            return string.Format("模式{0}", Mode.Value);
        }
    }
    public class EqualizerBank : CBase, IData
    {
        public EqualizerBank(EInOut input, byte channel, params ushort[] fc) : base(input, channel, 0)
        {
            // One band per fc value, each with its position as section, so a bank's bands have
            // sections 0, 1, 2 and so on.
            for (byte i = 0; i < fc.Length; i++)
            {
                AllEQ.Add(new CEq(fc[i], input, channel, i));
            }
        }
        /// <summary>
        /// 包含的EQ
        /// </summary>
        public List<CEq> AllEQ = new List<CEq>();

        /// <summary>
        /// 返回所有品質因數
        /// </summary>
        public float[] AllQ {
            get
            {
                // Each All property builds a new array on every read, so writing into it does not
                // change the bands.
                float[] vals = new float[AllEQ.Count];
                for (int i = 0; i < AllEQ.Count; i++)
                {
                    vals[i] = AllEQ[i].Q.Value;
                }
                return vals;
            }
        }
        /// <summary>
        /// 所有增益
        /// </summary>
        public float[] AllGain
        {
            get
            {
                float[] vals = new float[AllEQ.Count];
                for (int i = 0; i < AllEQ.Count; i++)
                {
                    vals[i] = AllEQ[i].Gain.Value;
                }
                return vals;
            }
        }
        /// <summary>
        /// 所有中心頻率
        /// </summary>
        public ushort[] AllFc
        {
            get
            {
                ushort[] vals = new ushort[AllEQ.Count];
                for (int i = 0; i < AllEQ.Count; i++)
                {
                    vals[i] = AllEQ[i].Fc.Value;
                }
                return vals;
            }
        }
        /// <summary>
        /// 所有類型
        /// </summary>
        public byte[] AllType
        {
            get
            {
                byte[] vals = new byte[AllEQ.Count];
                for (int i = 0; i < AllEQ.Count; i++)
                {
                    vals[i] = AllEQ[i].Type.Value;
                }
                return vals;
            }
        }
        /// <summary>
        /// 所有是否啟用
        /// </summary>
        public bool[] AllEn
        {
            get
            {
                bool[] vals = new bool[AllEQ.Count];
                for (int i = 0; i < AllEQ.Count; i++)
                {
                    vals[i] = AllEQ[i].En.Value;
                }
                return vals;
            }
        }
        public void CopyTo(EqualizerBank me)
        {
            // Pairs bands by index up to the shorter bank; each band copy skips Fc.
            for (int i = 0; i < AllEQ.Count && i < me.AllEQ.Count; i++)
            {
                AllEQ[i].CopyTo(me.AllEQ[i]);
            }
        }

        public void FromString(string line)
        {
            // Each ';' part goes to the band at the same index; extra parts are ignored.
            string[] ary = line.Split(';');
            for (int i = 0; i < ary.Length && i < AllEQ.Count; i++)
            {
                AllEQ[i].FromString(ary[i]);
            }
        }
        public override string ToString()
        {
            List<string> alleq = new List<string>();

            for (int i = 0; i < AllEQ.Count; i++)
            {
                alleq.Add(AllEQ[i].ToString());
            }
            return string.Join(";", alleq.ToArray());
        }
        public override List<byte> Bytes
        {
            get
            {
                // Bands follow one another at 12 bytes each, so a 10-band bank yields 120 bytes.
                List<byte> ret = new List<byte>();
                for (int i = 0; i < AllEQ.Count; i++)
                {
                    ret.AddRange(AllEQ[i].Bytes);
                }
                return ret;
            }
            set
            {
                // Every band gets the same list in order, so where each band reads from depends on
                // how the CEq setter and the converter advance through it.
                for (int i = 0; i < AllEQ.Count; i++)
                {
                    AllEQ[i].Bytes = value;
                }
            }
        }
        public override string ToHumanString()
        {
            List<string> all = new List<string>();
            for (int i = 0; i < AllEQ.Count; i++)
            {
                // One line per band, labelled EQ0, EQ1 and so on, joined with CRLF.
                all.Add(string.Format("EQ{0}:{1}", i ,AllEQ[i].ToHumanString()));

            }
            return string.Join("\r\n", all.ToArray());
        }
    }
}
