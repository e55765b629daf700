namespace StructLibrary
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Limiter settings for one channel. The device frame is four floats and the enable byte,
    /// padded with three zero bytes.
    /// </summary>
    public class CLimiter : CBase, IData
    {
        public CObject<float> Attack = new CObject<float>(5000f, 1f, 100f);
        public CObject<byte> Enable = new CObject<byte>(1, 0);
        public CObject<float> Ratio = new CObject<float>(100f, 1f);
        public CObject<float> Release = new CObject<float>(5000f, 1f, 10f);
        public CObject<float> Threshole = new CObject<float>(100f, -80f, 0f);

        public CLimiter(EInOut input, byte channel) : base(input, channel, 0)
        {
        }

        public void CopyTo(CLimiter me)
        {
            this.Threshole.CopyTo(me.Threshole);
            this.Attack.CopyTo(me.Attack);
            this.Release.CopyTo(me.Release);
            this.Ratio.CopyTo(me.Ratio);
            this.Enable.CopyTo(me.Enable);
        }

        /// <summary>
        /// Expects five comma-separated fields: threshold, attack, release, ratio, enabled. Nothing
        /// is assigned unless all five parse, so bad input leaves every setting unchanged. The
        /// floats parse with the current culture.
        /// </summary>
        public void FromString(string line)
        {
            float num2 = this.Threshole.Value;
            float num3 = this.Attack.Value;
            float num4 = this.Release.Value;
            float num5 = this.Ratio.Value;
            bool flag;
            string[] strArray = line.Split(new char[] { ',' });
            int index = 0;
            if ((strArray.Length == 5)
                && float.TryParse(strArray[index++], out num2)
                && float.TryParse(strArray[index++], out num3)
                && float.TryParse(strArray[index++], out num4)
                && float.TryParse(strArray[index++], out num5)
                && bool.TryParse(strArray[index++], out flag))
            {
                this.Threshole.Value = num2;
                this.Attack.Value = num3;
                this.Release.Value = num4;
                this.Ratio.Value = num5;
                this.Enable.Enabled = flag;
            }
        }

        public override string ToHumanString()
        {
            object[] objArray1 = new object[5];
            objArray1[0] = this.Threshole.Value;
            objArray1[1] = this.Ratio.Value;
            objArray1[2] = this.Attack.Value;
            objArray1[3] = this.Release.Value;
            objArray1[4] = this.Enable.Enabled;
            return string.Format(string.Empty, objArray1);
        }

        public override string ToString()
        {
            string[] strArray1 = new string[5];
            strArray1[0] = this.Threshole.Value.ToString();
            strArray1[1] = this.Attack.Value.ToString();
            strArray1[2] = this.Release.Value.ToString();
            strArray1[3] = this.Ratio.Value.ToString();
            strArray1[4] = this.Enable.Enabled.ToString();
            return string.Join(",", strArray1);
        }

        /// <summary>
        /// Field order here (threshold, ratio, attack, release) differs from the text form. The
        /// setter must read in the same order the getter writes.
        /// </summary>
        public override List<byte> Bytes
        {
            get
            {
                List<byte> bytes = new List<byte>();
                PushValue(this.Threshole.Value, bytes);
                PushValue(this.Ratio.Value, bytes);
                PushValue(this.Attack.Value, bytes);
                PushValue(this.Release.Value, bytes);
                bytes.Add(this.Enable.Value);
                // Three zero bytes follow the enable byte to fill out the record.
                bytes.AddRange(new byte[3]);
                return bytes;
            }
            set
            {
                this.Threshole.Value = GetFloat(value);
                this.Ratio.Value = GetFloat(value);
                this.Attack.Value = GetFloat(value);
                this.Release.Value = GetFloat(value);
                this.Enable.Value = GetByte(value);
                // Drops the three padding bytes so the next record starts at the head of the list.
                value.RemoveRange(0, 3);
            }
        }
    }
}
