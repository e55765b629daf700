/*
 * Holds one channel's gain level plus mute and polarity switches. It moves them between a
 * comma-separated text line (FromString/ToString), a byte list (Bytes) and another CGain (CopyTo).
 * The text and byte forms list the two switches in opposite order, so each form must be read back
 * by its own counterpart.
 */
namespace StructLibrary
{
    using System;
    using System.Collections.Generic;

    public partial class CGain : CBase, IData
    {
        public CObject<float> Gain;
        public CObject<byte> Mute = new CObject<byte>(1, 0);
        public CObject<byte> Polarity = new CObject<byte>(1, 0);

        public CGain(EInOut input, byte channel, float max, float min, float value) : base(input, channel, 0)
        {
            this.Gain = new CObject<float>(max, min, value);
        }

        /// <summary>
        /// Copies this object's values into the argument, not the other way round.
        /// </summary>
        public void CopyTo(CGain me)
        {
            this.Gain.CopyTo(me.Gain);
            this.Mute.CopyTo(me.Mute);
            this.Polarity.CopyTo(me.Polarity);
        }

        /// <summary>
        /// Needs exactly three fields, such as "-6.5,False,True" for gain, mute and polarity; every
        /// field is parsed before any is assigned, so one bad field leaves all three values
        /// unchanged.
        /// </summary>
        public void FromString(string line)
        {
            string[] fields = line.Split(',');
            int index = 0;
            if (fields.Length == 3)
            {
                float gain;
                if (float.TryParse(fields[index++], out gain))
                {
                    bool mute;
                    if (!bool.TryParse(fields[index++], out mute))
                    {
                        return;
                    }
                    bool polarity;
                    if (bool.TryParse(fields[index++], out polarity))
                    {
                        this.Gain.Value = gain;
                        this.Mute.Enabled = mute;
                        this.Polarity.Enabled = polarity;
                    }
                }
            }
        }

        public override string ToHumanString()
        {
            return string.Format(string.Empty, this.Gain.Value, this.Mute.Enabled, this.Polarity.Enabled);
        }

        public override string ToString()
        {
            return string.Join(",", new string[] { this.Gain.Value.ToString(), this.Mute.Enabled.ToString(), this.Polarity.Enabled.ToString() });
        }

        public override List<byte> Bytes
        {
            get
            {
                // Layout is gain, then the polarity byte, then the mute byte, then two zero bytes
                // of padding; polarity comes before mute here although ToString puts mute first.
                List<byte> list = new List<byte>();
                PushValue(this.Gain.Value, list);
                list.Add(this.Polarity.Value);
                list.Add(this.Mute.Value);
                list.AddRange(new byte[2]);
                return list;
            }
            set
            {
                this.Gain.Value = GetFloat(value);
                this.Polarity.Value = GetByte(value);
                this.Mute.Value = GetByte(value);
                // Drops the two front elements, matching the two padding bytes the getter appends
                // after the mute byte.
                value.RemoveRange(0, 2);
            }
        }
    }
}
