/*
 * Queues outgoing protocol frames and sends them one at a time from a thread-pool loop, and
 * rebuilds incoming bytes into frames. Push queues a frame only while RaiseSend is true and
 * PushPuase is false, replacing any queued frame with the same Key. SendLoop polls every 10 ms,
 * takes the head of the queue, raises SendFrame with it as sender and sets WaittingACK until
 * ParseFrame sees a received frame whose Fun equals the pending frame's Fun. On timeout the same
 * frame is raised again until its RetryCount goes negative; then Reset empties everything and
 * SendFrame is raised with a null sender. GotData appends bytes under the receive lock and raises
 * ReveFrame for each complete frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
namespace StructLibrary
{
    /// <summary>
    /// 這是一個緩存通訊幀的類
    /// 函數功能描述如下：
    /// 1.可以緩存格式化好的多幀數據，等待通訊通道完成後一併發送
    /// 2.可以對接收到的數據進行解析，如果完整則觸發 ReveFrame事件
    /// 3.如果判定為發送丟失，且未到達重試次數會觸發 SendFrame 事件
    /// 4.當這幀數據所有的重試都結束了，會觸發 SendFrame 事件，但是會WaittingACK與Data都為空
    /// </summary>
    public class  CAllFrames
    {
        /// <summary>
        /// Set by SendLoop when a frame is dispatched and cleared by ParseFrame on a matching reply
        /// or by Reset; while true no further queued frame is sent.
        /// </summary>
        public bool WaittingACK;
        CFrame cur;
        bool running;
        /// <summary>
        /// Push drops every frame while this is false; the class itself only clears it (in Reset,
        /// also after retries run out), so the owner must set it true again before queuing resumes.
        /// </summary>
        public bool RaiseSend;
        /// <summary>
        /// 如果沒有在重試計數內獲得答案，會觸發Event事件
        /// 也就是說當等待答案的計數為0時依然會觸發事件，
        /// 這時CFrame中的WaitACK = false,Data = null
        /// 這表示已經有一個保存的幀已經超時了
        /// </summary>
        public event EventHandler SendFrame;
        /// <summary>
        /// 事件，收到一個包完整的數據幀後就會觸發
        /// </summary>
        public event EventHandler ReveFrame;
        /// <summary>
        /// 等待回復的超時時間，單位毫秒
        /// </summary>
        double timeOut = 10000;
        /// <summary>
        /// Queue length recorded by the Persent setter; -1 means none, which makes Persent report
        /// 100.
        /// </summary>
        int queueTotal = -1;
        
        public bool PushPuase;

        /// <summary>
        /// 發送數據的類型，count / queueTotal = 百分比的進度
        /// </summary>
        public int Persent
        {
            // Share of the recorded queue already taken: with queueTotal 20 and 5 frames left, (20
            // - 5) * 100 / 20 = 75.
            get
            {
                if (queueTotal <= 0)
                    return 100;
                else
                    return (int)(((queueTotal - FramesCount) * 100f) / queueTotal);
            }
            // The assigned value is ignored; any assignment records the current queue length as
            // the 100% reference.
            set
            {
                queueTotal = FramesCount;
            }
        }
        /// <summary>
        /// 等待發送的幀
        /// </summary>
        List<CFrame> queue = new List<CFrame>();
        /// <summary>
        /// 緩存接收到的數據幀，解析析過後回將內容取出
        /// </summary>
        List<byte> rece = new List<byte>();
        /// <summary>
        /// The send loop starts here, so SendFrame can fire as soon as a frame is pushed.
        /// </summary>
        public CAllFrames()
        {
            running = true;
            ThreadPool.QueueUserWorkItem(RunSendLoop, "");
        }

        /// <summary>
        /// 復位
        /// </summary>
        public void Reset()
        {
            // Clears RaiseSend so later Push calls are refused, then empties the send queue and
            // the receive buffer; cur keeps the last frame object.
            RaiseSend = false;
            Clear();
            WaittingACK = false;
            lock (rece)
            {
                rece.Clear();
            }
        }
       /// <summary>
       /// 重新的超時時間
       /// </summary>
        public double TimeOut
        {
            get { return timeOut; }
            set { timeOut = value; }
        }



        /// <summary>
        /// 當收到數據時就會解析接收的內容，直到完整的一幀數據出來就直接
        /// </summary>
        /// <param name="buffer">返回的每一個字節</param>
        public void GotData(byte[] buffer)
        {
            // The receive lock is held through the whole parse, including the 10 ms pause between
            // frames, so concurrent GotData and Reset calls wait. A true result means bytes were
            // consumed and another frame may follow.
            lock (rece)
            {
                rece.AddRange(buffer);
                //要支援黏包，因為切割數據後也要馬上接者解包
                while (ParseFrame()) {  Thread.Sleep(10); }
            }
        }
        /// <summary>
        /// Layout: two head bytes, a ushort checksum at offset 2, a ushort length at 4 counting the
        /// Fun word plus data, Fun at 6, data from 8. Returns false when more bytes are needed,
        /// true after consuming some.
        /// </summary>
        private bool ParseFrame()
        {

            while (rece.Count > 8)
            {
                if (rece[0] == CFrame.HeadByte[0] && rece[1] == CFrame.HeadByte[1])
                    break;
                rece.RemoveAt(0);
            }
            //未找到開始字符
            if (rece.Count < 9)
            {
                LocalLoger.Logs.Info("count <= 8", unitity.ToHexString( rece.ToArray()));
                return false;
            }
            const int fix_size = 6;
            ushort len = BitConverter.ToUInt16(rece.ToArray(), 4);
            //長度至少包含功能字
            if (len < 2)
            {
                LocalLoger.Logs.Info("len < 2", unitity.ToHexString(rece.ToArray()));
                // A length below 2 cannot hold the Fun word, so only the head is dropped and the
                // next call rescans from the following byte.
                rece.RemoveRange(0, 2);
                return true;
            }
            // The 6 bytes before Fun plus len; e.g. len 5 (Fun plus 3 data bytes) gives an 11-byte
            // frame.
            int isize = fix_size + len;
            if (rece.Count < isize)
            {
                LocalLoger.Logs.Info("count < 8 + " + isize, unitity.ToHexString(rece.ToArray()));

                return false;
            }

            LocalLoger.Logs.Info("增加数据", unitity.ToHexString(rece.ToArray()));

            byte[] frame = new byte[isize];
            //頭部檢驗碼
            rece.CopyTo(0, frame, 0, frame.Length);
            // The frame leaves the buffer before the checksum test, so a frame with a bad checksum
            // is discarded and parsing goes on with the next bytes.
            rece.RemoveRange(0, isize);
            ushort check = BitConverter.ToUInt16(frame, 2);
            // Sums the len + 2 bytes from offset 4 (length, Fun, data), the same span ToSendFrame
            // sums; the modulo 65536 below matches its wrapping ushort total.
            ulong acc = 0;

            //和校验只会是data和len和fun
            for (int i = 0; i < len + 2; i++)
            {
                acc += frame[4+i];
            }

            if (acc % 65536 != check)           //int 是4个字节 ushort 是两个字节
            {
                LocalLoger.Logs.Info("acc % 65535 != check", "check:" + check + ",calc:" + acc);
                return true;
            }
            List<byte> fdata = new List<byte>(frame);
            fdata.RemoveRange(0, 8);
            byte[] data = fdata.ToArray();
            ushort fun = BitConverter.ToUInt16(frame, fix_size);
            CFrame received = new CFrame(DateTime.Now.ToString("HH:mm:ss"), fun, data);
            // ReveFrame fires before the acknowledgement check, and the match is on Fun alone, so
            // any received frame with the pending frame's Fun ends the wait.
            if (ReveFrame != null)
                ReveFrame(received, null);

            //收到一個命令回復
            if (cur != null && fun == cur.Fun)
                WaittingACK = false;
            LocalLoger.Logs.Info("RecieveData", WaittingACK.ToString());

            return true;
        }
        /// <summary>
        /// 要發出的緩存在緩衝區的
        /// </summary>
        /// <param name="frame">發送的指令</param>
        public void Push(CFrame frame)
        {
            // An equal Key replaces the queued frame and moves it to the tail, so repeated updates
            // for one target send only the latest.
            if (PushPuase)
                return;
            if (!RaiseSend)
            {
                LocalLoger.Logs.Info("no socket", WaittingACK.ToString());
                return;
            }
            lock (queue)
            {
                queue.RemoveAll(x => x.Key == frame.Key);
                queue.Add(frame);
            }
        }
        /// <summary>
        /// 當一個新的數據幀驗證通過的時候，就會調用引發發送的情口，但主要的是這個函數可以Peek住當時要發送的幀
        /// 然後送到硬件的通訊系統上，完成發送。
        /// </summary>
        /// <returns></returns>
        CFrame Peek()
        {
            // Returns null when empty; SendLoop checks for that because the queue can be cleared
            // between its count check and this call.
            lock (queue)
            {
                CFrame cf = null;
                if(FramesCount > 0)
                {
                    cf = queue[0];
                    queue.RemoveAt(0);
                }
                return cf;
            }
        }
        void Clear()
        {
            lock (queue)
            {
                queue.Clear();
            }
        }
        public int FramesCount { get { return queue.Count; } }
        public bool DoFinish
        {
            get
            {
                return this.FramesCount == 0 && !WaittingACK;
            }
        }

        /// <summary>
        /// 完成超時檢驗，當這個類的實例被GC回收，這個線程會退出循環
        /// </summary>
        void SendLoop()
        {
            // A frame with RetryCount 2 is sent three times: the first timeout decrements it to 1
            // and resends, the second to 0 and resends, the third to -1 and resets.
            DateTime respTime = DateTime.Now;
            while (running)
            {
                Thread.Sleep(10);
                if (WaittingACK)
                {
                    if (respTime < DateTime.Now)
                    {
                        var cur = this.cur;//下面的Pull會改變狀態 
                        if (--cur.RetryCount < 0)
                        {
                            LocalLoger.Logs.Info("Timer out" + this.TimeOut.ToString(), WaittingACK.ToString());

                            // The null sender tells subscribers the pending frame gave up; Reset
                            // has already dropped the queued frames.
                            Reset();
                            if (SendFrame != null)
                                SendFrame(null, null);
                        }
                        else
                        {
                            respTime = DateTime.Now.AddMilliseconds(TimeOut);
                            if (SendFrame != null)
                                SendFrame(cur, null);
                        }
                    }
                }
                else
                {
                    if (FramesCount != 0)
                    {
                        cur = Peek();
                        if (cur == null)
                            continue;
                        respTime = DateTime.Now.AddMilliseconds(timeOut);
                        WaittingACK = true;
                        if (SendFrame != null)
                            SendFrame(cur, null);
                    }
                }
            }
        }
        ~CAllFrames()
        {
            running = false;
        }

        void RunSendLoop(object state)
        {
            SendLoop();
        }
    }
}
