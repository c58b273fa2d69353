/*
 * Appends timestamped error lines to one text file per day, in a Logs folder under the application
 * base directory. TELSALIA.LogLib.LogWriter creates the single Logger, and GS.LogLib.LogWriter
 * hands out that same instance, so both entry points write to the same files. Write formats each
 * line as time, level and message, and swallows any failure.
 */
using System;
using System.IO;

namespace TELSALIA.LogLib
{
    /// <summary>
    /// 日志写入:LogWriter.Log.Error(...) 把一行写到 Logs/yyyy-MM-dd.log(程序目录下)
    /// </summary>
    public static class LogWriter
    {
        public static readonly GS.LogLib.Log4Net.Logger Log = new GS.LogLib.Log4Net.Logger();
    }
}

namespace GS.LogLib.Log4Net
{
    /// <summary>
    /// 按日写文本日志
    /// </summary>
    public class Logger
    {
        private static readonly object locker = new object();

        public void Error(object message)
        {
            Write("ERROR", message);
        }

        private void Write(string level, object message)
        {
            try
            {
                string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs");
                // The lock is static, so every Logger instance shares it and lines written at the
                // same time from several threads don't interleave.
                lock (locker)
                {
                    Directory.CreateDirectory(dir);
                    File.AppendAllText(Path.Combine(dir, DateTime.Now.ToString("yyyy-MM-dd") + ".log"),
                        string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2}{3}", DateTime.Now, level, message, Environment.NewLine));
                }
            }
            catch (Exception)
            {
                //日志写不进去时不影响业务
            }
        }
    }
}

namespace GS.LogLib
{
    /// <summary>
    /// 网页程序使用的日志入口，与 TELSALIA.LogLib 写同一份日志
    /// </summary>
    public static class LogWriter
    {
        public static readonly Log4Net.Logger Log = TELSALIA.LogLib.LogWriter.Log;
    }
}
