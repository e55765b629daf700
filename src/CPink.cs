/*
 * Holds gain and mute for one channel, plus a Percent view of where the gain sits in its range.
 * Like CGain it converts to comma text ("gain,mute") and to a padded byte list. It has no polarity
 * switch, so its byte record pads with three zero bytes instead of two.
 */
namespace StructLibrary
{
    using System;
    using System.Collections.Generic;

    public class CPink : CBase, IData
    {
        public CObject<float> Gain;
        public CObject<byte> Mute = new CObject<byte>(1, 0);

        public CPink(EInOut input, byte channel, float max, float min, float value) : base(input, channel, 0)
        {
            this.Gain = new CObject<float>(max, min, value);
        }

        /// <summary>
        /// Maps the gain linearly onto its range: with Max 10, Min -90 and Value -40, (-40 - -90) /
        /// (10 - -90) = 50 / 100 = 0.5. If Max equals Min, the float division gives NaN or an
        /// infinity instead of throwing.
        /// </summary>
        public float Percent
        {
            get
            {
                return (this.Gain.Value - this.Gain.Min) / (this.Gain.Max - this.Gain.Min);
            }
        }

        public void CopyTo(CPink me)
        {
            this.Gain.CopyTo(me.Gain);
            this.Mute.CopyTo(me.Mute);
        }

        /// <summary>
        /// Exactly two fields are required; gain is parsed first and mute only if that succeeds,
        /// and both are assigned together, so "3.5,maybe" changes nothing.
        /// </summary>
        public void FromString(string line)
        {
            float gain = this.Gain.Value;
            bool mute;
            string[] fields = line.Split(',');
            int index = 0;
            if ((fields.Length == 2) && float.TryParse(fields[index++], out gain))
            {
                if (bool.TryParse(fields[index++], out mute))
                {
                    this.Gain.Value = gain;
                    this.Mute.Enabled = mute;
                }
            }
        }

        public override string ToHumanString()
        {
            return string.Format(string.Empty, this.Gain.Value, this.Mute.Enabled);
        }

        public override string ToString()
        {
            return string.Join(",", new string[] { this.Gain.Value.ToString(), this.Mute.Enabled.ToString() });
        }

        public override List<byte> Bytes
        {
            get
            {
                List<byte> list = new List<byte>();
                PushValue(this.Gain.Value, list);
                list.Add(this.Mute.Value);
                // Three zero bytes follow the mute byte; the setter removes the same three.
                list.AddRange(new byte[3]);
                return list;
            }
            set
            {
                this.Gain.Value = GetFloat(value);
                this.Mute.Value = GetByte(value);
                value.RemoveRange(0, 3);
            }
        }
    }
}
