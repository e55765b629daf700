namespace StructLibrary
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// One high- or low-pass filter. Its frame is the cutoff followed by the type and enable bytes,
    /// with no padding. Unlike the other records, the setter has nothing to skip.
    /// </summary>
    public class CHlpf : CBase, IData
    {
        /// <summary>
        /// These bounds are static and mutable. They seed the cutoff range of every filter built
        /// afterwards.
        /// </summary>
        public static ushort MAX_FC = 22000;
        public static ushort MIN_FC = 20;
        
        public CObject<byte> Enable = new CObject<byte>(1, 0, 1);
        public CObject<ushort> CutoffFrequency = new CObject<ushort>(MAX_FC, MIN_FC);
        public CObject<byte> Type = new CObject<byte>(15, 0, 2);

        /// <summary>
        /// The index passed to the base tells apart the two filters of one crossover.
        /// </summary>
        public CHlpf(ushort f, EInOut input, byte channel, byte index) : base(input, channel, index)
        {
            this.CutoffFrequency.Value = f;
        }

        public void CopyTo(CHlpf me)
        {
            this.CutoffFrequency.CopyTo(me.CutoffFrequency);
            this.Type.CopyTo(me.Type);
            this.Enable.CopyTo(me.Enable);
        }

        /// <summary>
        /// Field order is type, cutoff, enabled. All three must parse before any is assigned.
        /// </summary>
        public void FromString(string line)
        {
            byte num = this.Type.Value;
            ushort num2 = this.CutoffFrequency.Value;
            bool flag = this.Enable.Enabled;
            string[] strArray = line.Split(new char[] { ',' });
            int index = 0;
            if ((strArray.Length == 3)
                && byte.TryParse(strArray[index++], out num)
                && ushort.TryParse(strArray[index++], out num2)
                && bool.TryParse(strArray[index++], out flag))
            {
                this.Type.Value = num;
                this.CutoffFrequency.Value = num2;
                this.Enable.Enabled = flag;
            }
        }

        public override string ToHumanString()
        {
            return string.Format(string.Empty, this.Enable.Enabled, this.Type.Value, this.CutoffFrequency.Value);
        }

        public override string ToString()
        {
            string[] strArray1 = new string[3];
            strArray1[0] = this.Type.Value.ToString();
            strArray1[1] = this.CutoffFrequency.Value.ToString();
            strArray1[2] = this.Enable.Enabled.ToString();
            return string.Join(",", strArray1);
        }

        public override List<byte> Bytes
        {
            get
            {
                List<byte> bytes = new List<byte>();
                PushValue(this.CutoffFrequency.Value, bytes);
                bytes.Add(this.Type.Value);
                bytes.Add(this.Enable.Value);
                return bytes;
            }
            set
            {
                // Read order must mirror the getter: cutoff, type, enable.
                this.CutoffFrequency.Value = GetUShort(value);
                this.Type.Value = GetByte(value);
                this.Enable.Value = GetByte(value);
            }
        }
    }
}
