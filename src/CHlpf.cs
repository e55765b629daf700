/*
 * Models one filter stage with an on/off byte, a cutoff frequency bounded by the shared static
 * limits, and a type byte. It converts to and from comma text and a byte list, and copies field by
 * field into another stage. CXover builds its low-pass and high-pass stages from this class and
 * uses the same static limits as their starting cutoffs. Text puts type first, while bytes put
 * cutoff first.
 */
namespace StructLibrary
{
    using System;
    using System.Collections.Generic;

    public class CHlpf : CBase, IData
    {
        /// <summary>
        /// Read when each instance's CutoffFrequency is created, so changing these statics affects
        /// only filters built afterwards.
        /// </summary>
        public static ushort MAX_FC = 22000;
        public static ushort MIN_FC = 20;
        
        public CObject<byte> Enable = new CObject<byte>(1, 0, 1);
        public CObject<ushort> CutoffFrequency = new CObject<ushort>(MAX_FC, MIN_FC);
        public CObject<byte> Type = new CObject<byte>(15, 0, 2);

        /// <summary>
        /// The field initializers run first and set the cutoff's range; the constructor then
        /// overwrites only its value with f.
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
        /// Fields are type, cutoff and enabled, as in "2,1000,True"; the &amp;&amp; chain stops at
        /// the first failing parse, and nothing is assigned unless all three succeed.
        /// </summary>
        public void FromString(string line)
        {
            byte type = this.Type.Value;
            ushort cutoff = this.CutoffFrequency.Value;
            bool enabled = this.Enable.Enabled;
            string[] fields = line.Split(',');
            int index = 0;
            if ((fields.Length == 3)
                && byte.TryParse(fields[index++], out type)
                && ushort.TryParse(fields[index++], out cutoff)
                && bool.TryParse(fields[index++], out enabled))
            {
                this.Type.Value = type;
                this.CutoffFrequency.Value = cutoff;
                this.Enable.Enabled = enabled;
            }
        }

        public override string ToHumanString()
        {
            return string.Format(string.Empty, this.Enable.Enabled, this.Type.Value, this.CutoffFrequency.Value);
        }

        public override string ToString()
        {
            return string.Join(",", new string[] { this.Type.Value.ToString(), this.CutoffFrequency.Value.ToString(), this.Enable.Enabled.ToString() });
        }

        public override List<byte> Bytes
        {
            get
            {
                // Layout is cutoff, type byte, enable byte, with no padding, so the setter removes
                // nothing afterwards.
                List<byte> bytes = new List<byte>();
                PushValue(this.CutoffFrequency.Value, bytes);
                bytes.Add(this.Type.Value);
                bytes.Add(this.Enable.Value);
                return bytes;
            }
            set
            {
                this.CutoffFrequency.Value = GetUShort(value);
                this.Type.Value = GetByte(value);
                this.Enable.Value = GetByte(value);
            }
        }
    }
}
