using System;
using System.Linq;
using System.Threading;
using StructLibrary;

namespace Example
{
    /// <summary>
    /// Sets a few records, sends them through a CAllFrames to a pretend device that acknowledges
    /// each frame, then lists the COM ports.
    /// </summary>
    class Program
    {
        static void Main()
        {
            EqualizerBank bank = new EqualizerBank(EInOut.In, 0, 100, 1000, 4000);
            bank.AllEQ[0].Gain.Value = 6;
            bank.AllEQ[1].Q.Value = 1.5f;
            bank.AllEQ[2].En.Value = false;
            CXover xover = new CXover(EInOut.Out, 0);
            xover.Lpf.CutoffFrequency.Value = 5000;
            xover.Hpf.CutoffFrequency.Value = 80;
            Console.WriteLine("EQ:       " + bank);
            Console.WriteLine("Xover:    " + xover);

            CAllFrames frames = new CAllFrames();
            frames.RaiseSend = true;
            frames.SendFrame += (s, e) =>
            {
                CFrame frame = (CFrame)s;
                Console.WriteLine("sent:     " + unitity.ToHexString(frame.ToSendFrame()));
                // The device answers with the same function word and data.
                frames.GotData(new CFrame("ack", frame.Fun, EDir.Ack, frame.Data.Skip(1).ToArray()).ToSendFrame());
            };
            frames.ReveFrame += (s, e) => Console.WriteLine("received: " + ((CFrame)s).f_2log());
            frames.Push(new CFrame("eq", CFrame.RX_Fun_PEQ, EDir.Set, bank.Bytes.ToArray()));
            frames.Push(new CFrame("xover", CFrame.RX_Fun_Lopass, EDir.Set, xover.Bytes.ToArray()));
            while (!frames.DoFinish)
            {
                Thread.Sleep(10);
            }

            Console.WriteLine("COM ports: " + string.Join(", ", COMInfo.GetCOM()));
            Console.WriteLine("Prolific:  " + COMInfo.GetCOMA());
        }
    }
}
