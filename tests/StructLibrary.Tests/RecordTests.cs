/*
 * Checks the record classes built on CBase and CObject. It covers the bounds on a single value,
 * the primitive packing helpers and one device byte layout. For each record type listed by
 * Records, it also checks that bytes, text and CopyTo each carry all fields into a fresh record of
 * the same shape. Records sets fields away from their defaults, so a field that failed to carry
 * over would show up as a difference.
 */
using System.Collections.Generic;
using StructLibrary;
using Xunit;

namespace StructLibrary.Tests
{
    public class RecordTests
    {
        /// <summary>
        /// Each record with values away from its defaults, beside a fresh one of the same shape.
        /// </summary>
        public static IEnumerable<object[]> Records()
        {
            CGain gain = new CGain(EInOut.In, 1);
            gain.Gain.Value = -6.5f;
            gain.Mute.Enabled = true;
            CGains gains = new CGains(EInOut.Out, 0, 2);
            gains.AllGain[0].Gain.Value = 3;
            gains.AllGain[1].Polarity.Enabled = true;
            CEq eq = new CEq(100, EInOut.In, 0, 0);
            eq.Q.Value = 1.5f;
            eq.En.Value = false;
            EqualizerBank bank = new EqualizerBank(EInOut.In, 0, 100, 1000);
            bank.AllEQ[0].Q.Value = 1.5f;
            bank.AllEQ[0].Gain.Value = 6;
            bank.AllEQ[1].Type.Value = 2;
            bank.AllEQ[1].En.Value = false;
            CHlpf hlpf = new CHlpf(1000, EInOut.In, 0, 0);
            hlpf.CutoffFrequency.Value = 5000;
            hlpf.Type.Value = 3;
            hlpf.Enable.Enabled = false;
            CXover xover = new CXover(EInOut.Out, 2);
            xover.Lpf.CutoffFrequency.Value = 5000;
            xover.Lpf.Type.Value = 3;
            xover.Hpf.CutoffFrequency.Value = 80;
            xover.Hpf.Enable.Enabled = false;
            CLimiter limiter = new CLimiter(EInOut.Out, 0);
            limiter.Threshole.Value = -10;
            limiter.Ratio.Value = 4;
            limiter.Attack.Value = 20;
            limiter.Release.Value = 200;
            limiter.Enable.Enabled = true;
            CPink pink = new CPink(EInOut.In, 0, 0, -80, -20);
            pink.Gain.Value = -35.5f;
            pink.Mute.Enabled = true;
            CLevel level = new CLevel(0, -80);
            level.Level.Value = -12.5f;
            CAddress address = new CAddress(EInOut.In, 0);
            address.Address.Value = 0x0A000102;
            CMode mode = new CMode(EInOut.In, 0);
            mode.Mode.Value = 7;

            // Each pair is a changed record beside one built with the same arguments, so the two
            // differ only in field values.
            yield return new object[] { gain, new CGain(EInOut.In, 1) };
            yield return new object[] { gains, new CGains(EInOut.Out, 0, 2) };
            yield return new object[] { eq, new CEq(100, EInOut.In, 0, 0) };
            yield return new object[] { bank, new EqualizerBank(EInOut.In, 0, 100, 1000) };
            yield return new object[] { hlpf, new CHlpf(1000, EInOut.In, 0, 0) };
            yield return new object[] { xover, new CXover(EInOut.Out, 2) };
            yield return new object[] { limiter, new CLimiter(EInOut.Out, 0) };
            yield return new object[] { pink, new CPink(EInOut.In, 0, 0, -80, -20) };
            yield return new object[] { level, new CLevel(0, -80) };
            yield return new object[] { address, new CAddress(EInOut.In, 0) };
            yield return new object[] { mode, new CMode(EInOut.In, 0) };
        }

        [Fact]
        public void BoundedValueStaysWithinBounds()
        {
            CObject<float> o = new CObject<float>(10, -10, 3);
            o.UBound = 20;
            // UBound cannot rise above the first constructor argument, 10.
            Assert.Equal(10, o.UBound);
            o.UBound = 5;
            o.LBound = -5;
            o.Value = 8;
            // Value clamps to the operating bounds: 8 gives 5 and -8 gives -5.
            Assert.Equal(5, o.Value);
            o.Value = -8;
            Assert.Equal(-5, o.Value);
            // ResetBound lifts the narrowed operating bounds, so 8 is kept.
            o.ResetBound();
            o.Value = 8;
            Assert.Equal(8, o.Value);
            Assert.False(o.Enabled);
            o.Enabled = true;
            // Setting Enabled drives Value to the upper limit 10, and clearing it drives Value to
            // the lower limit -10.
            Assert.Equal(10, o.Value);
            Assert.True(o.Enabled);
            o.Enabled = false;
            Assert.Equal(-10, o.Value);
            CObject<float> to = new CObject<float>(5, 0, 2);
            o.Value = 8;
            o.CopyTo(to);
            // The copied 8 lands at the target's upper limit of 5.
            Assert.Equal(5, to.Value);
        }

        [Fact]
        public void PackedValuesReadBackFromArraysAndFromTheFrontOfLists()
        {
            CLevel r = new CLevel(0, -80);
            List<byte> l = new List<byte>();
            r.PushValue((byte?)7, l);
            r.PushValue(true, l);
            r.PushValue(false, l);
            r.PushValue((ushort?)0x1234, l);
            r.PushValue(1.5f, l);
            // The list holds the byte 7, then true as 00 and false as 01, then 0x1234 as 34 12 and
            // 1.5f as 00 00 C0 3F.
            Assert.Equal(new byte[] { 7, 0, 1, 0x34, 0x12, 0, 0, 0xC0, 0x3F }, l);
            Assert.Equal(7, r.GetByte(l));
            // GetBool reads 00 as true and 01 as false, matching how PushValue wrote them.
            Assert.True(r.GetBool(r.GetByte(l)));
            Assert.False(r.GetBool(r.GetByte(l)));
            Assert.Equal(0x1234, r.GetUShort(l));
            Assert.Equal(1.5f, r.GetFloat(l));
            // Each list read removed its bytes from the front, so all nine bytes are consumed.
            Assert.Empty(l);
            Assert.Equal(-2, r.GetShort(r.ToBytes((short)-2)));
            Assert.Equal(-3L, r.GetLong(r.ToBytes(-3L)));
            Assert.Equal(2.5, r.GetDouble(r.ToBytes(2.5)));
            List<byte> pop = new List<byte>(r.ToBytes(-9));
            Assert.Equal(-9, r.PopInt(pop));
            // With no bytes left, PopInt gives null rather than throwing.
            Assert.Null(r.PopInt(pop));
            r.Level.Value = -12;
            // -12f packs as 00 00 40 C1, and the expected 40 C1 are its upper two bytes.
            Assert.Equal(new byte[] { 0x40, 0xC1 }, r.CutBytes(2, 2));
        }

        [Fact]
        public void EqBytesFollowTheDeviceLayout()
        {
            CEq eq = new CEq(100, EInOut.In, 0, 0);
            eq.Q.Value = 1.5f;
            eq.Gain.Value = 6;
            eq.Type.Value = 2;
            eq.En.Value = false;
            // The expected bytes are Q 1.5f as 00 00 C0 3F and gain 6f as 00 00 C0 40. The
            // frequency 100 follows as 64 00, written in decimal as 100, 0, then Type 2, then En
            // false as 1.
            Assert.Equal(new byte[] { 0, 0, 0xC0, 0x3F, 0, 0, 0xC0, 0x40, 100, 0, 2, 1 }, eq.Bytes);
        }

        [Theory]
        [MemberData(nameof(Records))]
        public void BytesReadBack(CBase record, CBase fresh)
        {
            // Assigning Bytes must parse every field back, so both the re-packed bytes and the
            // text match the source record.
            fresh.Bytes = record.Bytes;
            Assert.Equal(record.Bytes, fresh.Bytes);
            Assert.Equal(record.ToString(), fresh.ToString());
        }

        [Theory]
        [MemberData(nameof(Records))]
        public void TextReadsBackAndAMalformedLineIsIgnored(CBase record, CBase fresh)
        {
            ((IData)fresh).FromString(record.ToString());
            Assert.Equal(record.ToString(), fresh.ToString());
            ((IData)record).FromString("1,2;bad");
            // fresh already matches record here, so this holds only if the malformed text leaves
            // record as it was, without throwing.
            Assert.Equal(fresh.ToString(), record.ToString());
        }

        [Theory]
        [MemberData(nameof(Records))]
        public void CopyToCopiesEveryField(CBase record, CBase fresh)
        {
            ((dynamic)record).CopyTo((dynamic)fresh);
            // The dynamic call picks CopyTo by the runtime types of both records, since the
            // parameters are typed CBase; equal bytes then show that every field was copied.
            Assert.Equal(record.Bytes, fresh.Bytes);
        }

        [Fact]
        public void HumanStringsDescribeTheRecords()
        {
            CLevel level = new CLevel(0, -80);
            level.Level.Value = -20;
            Assert.Equal("-20dB", level.ToHumanString());
            CMode mode = new CMode(EInOut.In, 0);
            mode.Mode.Value = 3;
            Assert.Equal("模式3", mode.ToHumanString());
            // The expected strings fix exact separators: \r\n between the gains, a lone \n for a
            // default crossover, and nothing at all for a default limiter.
            Assert.Equal("gain 0=\r\ngain 1=", new CGains(EInOut.In, 0, 2).ToHumanString());
            Assert.Equal("\n", new CXover(EInOut.In, 0).ToHumanString());
            EqualizerBank bank = new EqualizerBank(EInOut.In, 0, 100, 1000);
            // A default bank shows band 0's Q of 3.2 within 0.7 and 7. The text ends with the last
            // band's frequency 1000, Type 0 and En True.
            Assert.StartsWith("EQ0:Q=最大值=7,最小值=0.7,最大操作限=7,最小操作限=0.7,当前值=3.2,Gain=", bank.ToHumanString());
            Assert.EndsWith("当前值=1000,Type=0,En=True", bank.ToHumanString());
            Assert.Equal(string.Empty, new CLimiter(EInOut.In, 0).ToHumanString());
        }

        [Fact]
        public void DerivedValuesFollowTheFields()
        {
            CAddress address = new CAddress(EInOut.In, 0);
            address.IP = "192.168.1.20";
            Assert.Equal(unchecked((int)0xC0A80114), address.Address.Value);
            Assert.Equal("192.168.1.20", address.IP);
            CLevel level = new CLevel(0, -80);
            level.Level.Value = -20;
            // -20 lies 60 of the 80 steps from -80 up to 0, giving 0.75; the pink record built
            // with -80 and -20 gives the same.
            Assert.Equal(0.75f, level.Persent);
            Assert.Equal(0.75f, new CPink(EInOut.In, 0, 0, -80, -20).Percent);
            EqualizerBank bank = new EqualizerBank(EInOut.In, 0, 100, 1000);
            bank.AllEQ[1].Q.Value = 1.5f;
            bank.AllEQ[1].Gain.Value = 6;
            bank.AllEQ[1].Type.Value = 2;
            bank.AllEQ[1].En.Value = false;
            // Each All array takes one field from every band in order: band 0 keeps its defaults
            // and band 1 has the values set above.
            Assert.Equal(new float[] { 3.2f, 1.5f }, bank.AllQ);
            Assert.Equal(new float[] { -20, 6 }, bank.AllGain);
            Assert.Equal(new ushort[] { 100, 1000 }, bank.AllFc);
            Assert.Equal(new byte[] { 0, 2 }, bank.AllType);
            Assert.Equal(new bool[] { true, false }, bank.AllEn);
        }
    }
}
