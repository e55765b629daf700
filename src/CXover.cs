/*
 * Pairs a low-pass and a high-pass CHlpf for one channel and hands every conversion to them. Their
 * text forms are joined with ';' and their byte records are concatenated, low-pass first.
 */
namespace StructLibrary
{
    using System;
    using System.Collections.Generic;

    public class CXover : CBase, IData
    {
        public CHlpf Hpf;
        /// <summary>
        /// Holds the same two instances as Lpf and Hpf, so edits through either reach the same
        /// filter; reassigning Lpf or Hpf later would not update this array.
        /// </summary>
        public CHlpf[] ListCHlpf;
        public CHlpf Lpf;

        public CXover(EInOut input, byte channel) : base(input, channel, 0)
        {
            // Low-pass starts at MAX_FC with index 0 and high-pass at MIN_FC with index 1, so a
            // new crossover begins with both cutoffs at the ends of the allowed range.
            this.Lpf = new CHlpf(CHlpf.MAX_FC, input, channel, 0);
            this.Hpf = new CHlpf(CHlpf.MIN_FC, input, channel, 1);
            this.ListCHlpf = new CHlpf[] { this.Lpf, this.Hpf };
        }

        public void CopyTo(CXover me)
        {
            this.Lpf.CopyTo(me.Lpf);
            this.Hpf.CopyTo(me.Hpf);
        }

        public void FromString(string line)
        {
            // Expects "lpf;hpf", each half in CHlpf's three-field form; each half is parsed on its
            // own, so one bad half leaves only that filter unchanged.
            string[] fields = line.Split(';');
            int index = 0;
            if (fields.Length == 2)
            {
                this.Lpf.FromString(fields[index++]);
                this.Hpf.FromString(fields[index++]);
            }
        }

        public override string ToHumanString()
        {
            // Lists the high-pass first, unlike ToString and Bytes.
            return this.Hpf.ToHumanString() + "\n" + this.Lpf.ToHumanString();
        }

        public override string ToString()
        {
            return string.Join(";", new string[] { this.Lpf.ToString(), this.Hpf.ToString() });
        }

        public override List<byte> Bytes
        {
            get
            {
                List<byte> bytes = this.Lpf.Bytes;
                bytes.AddRange(this.Hpf.Bytes);
                return bytes;
            }
            set
            {
                // The same list goes to both filters in the getter's order, low-pass record first.
                this.Lpf.Bytes = value;
                this.Hpf.Bytes = value;
            }
        }
    }
}
