/*
 * Holds limiter settings for one channel: threshold, attack, release, ratio and an enable byte,
 * each kept in a bounded CObject. They round-trip through comma text and a padded byte list, and
 * CopyTo pushes all five into another limiter. The two forms use different field orders. Text is
 * threshold, attack, release, ratio, enabled, while bytes are threshold, ratio, attack, release,
 * enable.
 */
namespace StructLibrary
{
    using System;
    using System.Collections.Generic;

    public class CLimiter : CBase, IData
    {
        /// <summary>
        /// Bounds and starting value are passed in the same order CGain's constructor passes max,
        /// min, value, so attack spans 1 to 5000 and starts at 100.
        /// </summary>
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

        public void FromString(string line)
        {
            float threshold = this.Threshole.Value;
            float attack = this.Attack.Value;
            float release = this.Release.Value;
            float ratio = this.Ratio.Value;
            // Left unassigned here; the compiler accepts it because the assignments below are
            // reached only after every TryParse in the chain, including this one, has run.
            bool enabled;
            string[] fields = line.Split(',');
            int index = 0;
            // Needs exactly five fields, such as "-10,100,10,4,True"; a single bad field leaves
            // every setting unchanged.
            if ((fields.Length == 5)
                && float.TryParse(fields[index++], out threshold)
                && float.TryParse(fields[index++], out attack)
                && float.TryParse(fields[index++], out release)
                && float.TryParse(fields[index++], out ratio)
                && bool.TryParse(fields[index++], out enabled))
            {
                this.Threshole.Value = threshold;
                this.Attack.Value = attack;
                this.Release.Value = release;
                this.Ratio.Value = ratio;
                this.Enable.Enabled = enabled;
            }
        }

        public override string ToHumanString()
        {
            return string.Format(string.Empty, this.Threshole.Value, this.Ratio.Value, this.Attack.Value, this.Release.Value, this.Enable.Enabled);
        }

        public override string ToString()
        {
            return string.Join(",", new string[] { this.Threshole.Value.ToString(), this.Attack.Value.ToString(), this.Release.Value.ToString(), this.Ratio.Value.ToString(), this.Enable.Enabled.ToString() });
        }

        public override List<byte> Bytes
        {
            get
            {
                // Four float values, then the enable byte, then three zero bytes of padding.
                List<byte> bytes = new List<byte>();
                PushValue(this.Threshole.Value, bytes);
                PushValue(this.Ratio.Value, bytes);
                PushValue(this.Attack.Value, bytes);
                PushValue(this.Release.Value, bytes);
                bytes.Add(this.Enable.Value);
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
                // Removes three front elements, matching the three padding bytes the getter writes
                // after the enable byte.
                value.RemoveRange(0, 3);
            }
        }
    }
}
