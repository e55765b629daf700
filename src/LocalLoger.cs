/*
 * Formats each entry as one line of local time to the millisecond, level, title and text, and
 * passes it to Trace.WriteLine; Info and Error differ only in the level word they write.
 */
using System;
using System.Diagnostics;
namespace StructLibrary
{
    /// <summary>
    /// 日誌，每條一行（時間、級別、標題、內容），經 System.Diagnostics.Trace 輸出
    /// </summary>
    public class LocalLoger
    {
        public static LocalLoger Logs = new LocalLoger();

        public void Info(string title, string text)
        {
            Write("INFO", title, text);
        }
        public void Info(string text)
        {
            // With the empty title the line reads "time INFO : text".
            Write("INFO", string.Empty, text);
        }
        public void Error(string title, string text)
        {
            Write("ERROR", title, text);
        }
        void Write(string level, string title, string text)
        {
            Trace.WriteLine(string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1} {2}: {3}", DateTime.Now, level, title, text));
        }
    }
}
