/*
 * Exercises CFrame's byte form and CAllFrames' receive parsing and send queue. Queue tests move
 * each frame raised by SendFrame into a BlockingCollection so the test can wait for it with a
 * timeout. They feed acknowledgements back through GotData as bytes built by Answer.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using StructLibrary;
using Xunit;

namespace StructLibrary.Tests
{
    public class FrameTests
    {
        static CFrame Next(BlockingCollection<CFrame> sent)
        {
            CFrame frame;
            Assert.True(sent.TryTake(out frame, 5000), "no frame handed out in time");
            return frame;
        }

        static byte[] Answer(ushort fun)
        {
            // An Ack frame with the given function and no payload, as a device would answer.
            return new CFrame("ack", fun, EDir.Ack, new byte[0]).ToSendFrame();
        }

        [Fact]
        public void SendFrameHasHeaderChecksumLengthFunctionAndData()
        {
            CFrame frame = new CFrame("k", 0x50, EDir.Set, new byte[] { 1, 2 });
            // The third byte 0x58 equals the sum of the eight bytes after it: 5 + 0x50 + 1 + 2 =
            // 88.
            Assert.Equal(new byte[] { 0x5A, 0x5A, 0x58, 0, 5, 0, 0x50, 0, 0, 1, 2 }, frame.ToSendFrame());
            Assert.Equal(EDir.Set, frame.Dir);
            frame.CloneData.Clear();
            // Clearing CloneData leaves Data at three bytes, a 00 ahead of the given 1, 2, so
            // CloneData is expected to be a separate copy.
            Assert.Equal(3, frame.Data.Count);
            Assert.Equal("k: Fun = 0050, Data = 00 01 02;", frame.f_2log());
        }

        [Fact]
        public void ReceivedBytesAreSplitIntoCheckedFrames()
        {
            CAllFrames frames = new CAllFrames();
            List<CFrame> got = new List<CFrame>();
            frames.ReveFrame += (s, e) => got.Add((CFrame)s);
            byte[] first = new CFrame("a", 80, EDir.Ack, new byte[] { 9 }).ToSendFrame();
            byte[] bad = new CFrame("b", 86, EDir.Ack, new byte[] { 9 }).ToSendFrame();
            // Altering the third byte makes this frame fail its check, so it must be dropped while
            // the frames on either side still arrive.
            bad[2]++;
            byte[] second = new CFrame("c", 82, EDir.Ack, new byte[] { 9 }).ToSendFrame();

            // Two stray bytes and the first five bytes of a frame complete nothing yet, and the
            // partial frame must survive until the next call supplies the rest.
            frames.GotData(new byte[] { 1, 2 }.Concat(first.Take(5)).ToArray());
            Assert.Empty(got);
            frames.GotData(first.Skip(5).Concat(bad).Concat(second).ToArray());

            Assert.Equal(new ushort[] { 80, 82 }, got.Select(f => f.Fun));
            // Received Data keeps the byte added for the Ack direction, here 2, ahead of the given
            // 9.
            Assert.Equal(new byte[] { 2, 9 }, got[0].Data);
        }

        [Fact]
        public void QueuedFramesGoOutOneAtATimeAsEachIsAcknowledged()
        {
            CAllFrames frames = new CAllFrames();
            BlockingCollection<CFrame> sent = new BlockingCollection<CFrame>();
            frames.SendFrame += (s, e) => sent.Add((CFrame)s);
            frames.Push(new CFrame("a", 1, EDir.Set, new byte[] { 1 }));
            frames.RaiseSend = true;
            frames.PushPuase = true;
            frames.Push(new CFrame("a", 1, EDir.Set, new byte[] { 1 }));
            Assert.Equal(0, frames.FramesCount);
            frames.PushPuase = false;

            frames.Push(new CFrame("a", 1, EDir.Set, new byte[] { 1 }));
            Assert.Equal(1, Next(sent).Fun);
            frames.Push(new CFrame("b", 2, EDir.Set, new byte[] { 1 }));
            frames.Push(new CFrame("b", 2, EDir.Set, new byte[] { 2 }));
            frames.Push(new CFrame("c", 3, EDir.Set, new byte[] { 3 }));
            frames.Persent = 0;
            // A second b with the same key and function replaces the first in the queue instead of
            // adding to it, as the next sent Data 00 02 confirms.
            Assert.Equal(2, frames.FramesCount);
            Assert.Equal(0, frames.Persent);

            frames.GotData(Answer(1));
            Assert.Equal(new byte[] { 0, 2 }, Next(sent).Data);
            // Persent counts against the two frames queued when it was reset: 50 once the first is
            // handed out, and 100 after the last answer.
            Assert.Equal(50, frames.Persent);
            Assert.False(frames.DoFinish);
            frames.GotData(Answer(2));
            Assert.Equal(3, Next(sent).Fun);
            frames.GotData(Answer(3));
            Assert.True(frames.DoFinish);
            Assert.Equal(100, frames.Persent);
        }

        [Fact]
        public void UnansweredFrameIsRetriedThenTheQueueResets()
        {
            CAllFrames frames = new CAllFrames();
            frames.RaiseSend = true;
            frames.TimeOut = 50;
            BlockingCollection<string> sent = new BlockingCollection<string>();
            frames.SendFrame += (s, e) => sent.Add(s == null ? "null" : ((CFrame)s).Key);
            frames.Push(new CFrame("a", 1, EDir.Set, new byte[] { 1 }));

            string key;
            List<string> keys = new List<string>();
            // Stops at four frames or after five silent seconds, so a missing retry shows up as a
            // short list rather than a hang.
            while (keys.Count < 4 && sent.TryTake(out key, 5000))
            {
                keys.Add(key);
            }
            // With no answer fed in, the frame goes out three times. SendFrame then fires once
            // with a null sender, after which RaiseSend is off and the queue reports finished.
            Assert.Equal(new[] { "a", "a", "a", "null" }, keys);
            Assert.False(frames.RaiseSend);
            Assert.True(frames.DoFinish);
        }
    }
}
