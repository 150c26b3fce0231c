/*
 * Tests LogReader's tailing of a file and MainForm's handling of leak-log lines. Each reader test
 * seeds a temp file and starts ReadLog. It pauses before appending, then polls up to five seconds
 * for lines before calling WaitForComplete. Finally it compares the exact list handed to the line
 * callback. The last test feeds tab-separated lines to HandleLeakLogLine and checks the text in
 * the output box.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace BetaRunner.Tests
{
    public class LogTests
    {
        [Fact]
        public void LogReader_PassesOnOnlyTheLinesAddedAfterItStarts()
        {
            string path = Path.GetTempFileName();
            // The seeded "old line" is already in the file, so it must never reach the callback.
            File.WriteAllText(path, "old line\n");
            var lines = new List<string>();
            var reader = new LogReader(path, lines.Add, msg => { });

            reader.ReadLog();
            // The one-second pause puts the appended text after the reader's starting point, so it
            // counts as new.
            Thread.Sleep(1000);
            // The empty line between the two is expected to be dropped, since only two entries are
            // asserted.
            File.AppendAllText(path, "new line 1\n\nnew line 2\n");
            var watch = Stopwatch.StartNew();
            // Polling stops at two lines or five seconds, so a slow or broken reader fails the
            // assert instead of hanging the run.
            while (lines.Count < 2 && watch.Elapsed.TotalSeconds < 5)
                Thread.Sleep(100);
            reader.WaitForComplete();

            Assert.Equal(new[] { "new line 1", "new line 2" }, lines);
        }

        [Fact]
        public void LogReader_IgnoresTextThatWasThereBeforeItsLastLineEnded()
        {
            string path = Path.GetTempFileName();
            // The file ends mid-line, and the " line\n" appended below only finishes that old
            // line. That completed line must be skipped, leaving "new line" as the single
            // delivered entry.
            File.WriteAllText(path, "old line\nold unended");
            var lines = new List<string>();
            var reader = new LogReader(path, lines.Add, msg => { });

            reader.ReadLog();
            Thread.Sleep(1000);
            File.AppendAllText(path, " line\n");
            Thread.Sleep(1000);
            File.AppendAllText(path, "new line\n");
            var watch = Stopwatch.StartNew();
            while (lines.Count < 1 && watch.Elapsed.TotalSeconds < 5)
                Thread.Sleep(100);
            reader.WaitForComplete();

            Assert.Equal(new[] { "new line" }, lines);
        }

        [Fact]
        public void LeakLogLines_ShowDohServersAndNameTheirPreventedLeaks()
        {
            using (var form = new MainForm(null))
            {
                Helpers.Call(form, "HandleLeakLogLine", "INFO\t\tdns.example: 127.0.0.2 doh: 1 dot: 0 dns: 0");
                Helpers.Call(form, "HandleLeakLogLine", "INFO\t\taddress=127.0.0.2,port=443,protocol=tcp");
                Helpers.Call(form, "HandleLeakLogLine", "INFO\t\taddress=127.0.0.3,port=53,protocol=udp");

                string text = Helpers.Get<RichTextBox>(form, "LogOutputTextBox").Text;
                Assert.Contains("DoH Server: dns.example", text);
                Assert.Contains("DNS Leak Prevented: Domain: dns.example - Port: 443", text);
                Assert.Contains("DNS Leak Prevented: IP: 127.0.0.3 - Port: 53", text);
                Assert.DoesNotContain("DoT", text);
            }
        }
    }
}
