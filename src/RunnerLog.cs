/*
 * Appends timestamped lines to the runner log file, opening one shared writer in append mode on
 * first use.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace BetaRunner
{
    public static class RunnerLog
    {
        static StreamWriter sm_writer;

        public static void Log(string msg)
        {
            if (sm_writer == null) {
                sm_writer = new StreamWriter(Utils.RunnerLogFilePath, true);
                // Each line reaches disk at once, because this class never closes the writer.
                sm_writer.AutoFlush = true;
                sm_writer.WriteLine("Log opened: " + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));
            }
            sm_writer.WriteLine(DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + " - " + msg);
        }

        public static void ShowLog(string msg)
        {
            Log(msg);
            MessageBox.Show(msg);
        }
    }
}
