using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace BetaRunner
{
    /* Tails the log file, passing new log lines to the log handler.
     *
     * Any text already in the log file when reading starts is ignored.
     */
    public class LogReader
    {
        private string m_logFilePath;
        private MessageHandler m_logHandler, m_errHandler;

        private Thread m_thread;
        private bool m_keepRunning = true;

        public LogReader(string logFilePath, MessageHandler logHandler, MessageHandler errHandler)
        {
            m_logFilePath = logFilePath;
            m_logHandler = logHandler;
            m_errHandler = errHandler;
        }

        /// <summary>
        /// Single use: once WaitForComplete() clears the run flag, a further call throws.
        /// </summary>
        public void ReadLog()
        {
            if (!m_keepRunning) {
                throw new InvalidOperationException("Already ran, cannot call ReadLog() twice");
            }

            m_thread = new Thread(DoReadLog);
            m_thread.IsBackground = true;
            m_thread.Start();
        }

        public void WaitForComplete()
        {
            if (m_thread != null)
            {
                // The loop checks this flag once per pass, so Join can wait up to one poll
                // interval plus the current read.
                m_keepRunning = false;
                m_thread.Join();
                m_thread = null;
            }
        }

        private void DoReadLog()
        {
            Stopwatch sw = new Stopwatch();

            // Starting at -1 makes the first pass see a size change and read the whole file,
            // establishing the baseline.
            long fileSize = -1;
            bool firstRun = true;
            byte[] buffer = new byte[64 * 1024];
            char[] chars = new char[Encoding.UTF8.GetMaxCharCount(buffer.Length)];
            StringBuilder sb = new StringBuilder(buffer.Length);
            List<string> lastFileLines = new List<string>();
            List<string> allLinesRead = new List<string>();

            while (m_keepRunning)
            {
                sw.Restart();

                if (File.Exists(m_logFilePath))
                {
                    // determine if log file has changed size
                    long newFileSize = -1;
                    try {
                        newFileSize = new FileInfo(m_logFilePath).Length;
                    }
                    catch (Exception exp) {
                        m_errHandler("Error reading log file info: " + exp.GetType().FullName + ": " + exp.Message);
                        // Keeping the old size means a stat failure counts as unchanged and
                        // triggers no read this pass.
                        newFileSize = fileSize;
                    }

                    // Size alone drives change detection; a file rewritten to the same length is
                    // not reread.
                    if (newFileSize < fileSize)
                    {
                        /* If new size is smaller, then log was truncated or recreated (from rotation).
                         * Start reading the file from the beginning again.
                         */
                        allLinesRead.Clear();
                        m_errHandler("Log file truncated, reading from beginning");
                    }

                    bool hasSizeChanged = (newFileSize != fileSize);
                    fileSize = newFileSize;
                    if (hasSizeChanged)
                    {
                        // read the log file into a string buffer
                        string sessionText = "";
                        try {
                            sb.Clear();
                            Decoder decoder = Encoding.UTF8.GetDecoder();
                            using (FileStream fileStream = File.Open(m_logFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) {
                                while (true) {
                                    int bytesRead = fileStream.Read(buffer, 0, buffer.Length);
                                    if (bytesRead == 0) {
                                        break;
                                    }

                                    sb.Append(chars, 0, decoder.GetChars(buffer, 0, bytesRead, chars, 0));
                                }
                            }
                            sessionText = sb.ToString();
                        }
                        catch (Exception exp) {
                            m_errHandler("Error reading log file: " + exp.GetType().FullName + ": " + exp.Message);
                        }

                        // if the log file is not complete, read it again later
                        if (sessionText.EndsWith("\n"))
                        {
                            // read all lines in the file now
                            lastFileLines.Clear();
                            // Blank lines are dropped and \r removed by Trim, so line positions
                            // are counted over non-empty lines only.
                            lastFileLines.AddRange(sessionText.Split('\n').Select(s => s.Trim()).Where(s => !string.IsNullOrEmpty(s)));

                            // figure out which of those lines are new and should be output
                            // compare them with whatever was previously immediately cached.
                            int lastGoodLine = -1;
                            // Finds the longest shared prefix with lines already seen; with 5 seen
                            // and 7 now read, matching lines 0–4 emit only lines 5 and 6.
                            for (int i = 0, cnt = Math.Min(allLinesRead.Count, lastFileLines.Count); i < cnt; i++)
                            {
                                if (allLinesRead[i] != lastFileLines[i])
                                {
                                    // log file has changed since last read at a certain point, perform the log entries after that
                                    break;
                                }
                                lastGoodLine = i;
                            }

                            // When lines diverge mid-file, the stale tail is cut off before the new
                            // lines are appended.
                            allLinesRead.RemoveRange(lastGoodLine + 1, allLinesRead.Count - lastGoodLine - 1);
                            for (int l = lastGoodLine + 1; l < lastFileLines.Count; l++)
                            {
                                string line = lastFileLines[l];
                                allLinesRead.Add(line);


                                // as of first run, it reads all the same old lines again.  skip those.
                                if (firstRun)
                                {
                                    // Lines are recorded but not emitted on the first pass, so
                                    // text present before tailing starts is ignored.
                                    continue;
                                }

                                m_logHandler(line);
                            }
                        }
                    }
                }

                // The first pass lasts until the text already in the file has been recorded whole.
                firstRun = firstRun && fileSize > 0 && allLinesRead.Count == 0;
                // Each pass is padded to at least 500 ms; a pass that takes longer runs the next
                // one immediately.
                int sleep = (int)sw.ElapsedMilliseconds;
                if (sleep < 500) {
                    Thread.Sleep(500 - sleep);
                }
            }
        }

        public delegate void MessageHandler(string msg);
    }
}
