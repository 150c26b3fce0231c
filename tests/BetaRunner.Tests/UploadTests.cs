/*
 * Tests package uploads for two triggers: a direct UploadPackage call tagged "FirstRunnerLaunch"
 * and the main form's closing handler tagged "BetaRunnerClosing". Helpers.UploadedZip runs each
 * action, and its return value is opened with Ionic.Zip as the uploaded archive.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ionic.Zip;
using Xunit;

namespace BetaRunner.Tests
{
    public class UploadTests
    {
        [Fact]
        public void UploadPackage_SendsTheAgentLogsToTheServer()
        {
            // This writes to the real prevented-leaks log path, so the package has that file to
            // include and the entry check below can pass.
            File.WriteAllText(Utils.PreventedDnsLeaksLogFilePath, "a prevented leak\n");
            var steps = new List<string>();

            string zip = Helpers.UploadedZip(() => PackageUploader.UploadPackage(steps.Add, "FirstRunnerLaunch"), "FirstRunnerLaunch");

            using (var z = ZipFile.Read(zip))
                Assert.Contains("PreventedDnsLeaks.log", z.EntryFileNames);
            Assert.Equal("All done.", steps.Last());
        }

        [Fact]
        public void Closing_UploadsTheLogsAndStopsTheLogReaders()
        {
            using (var form = new MainForm(null))
            {
                var reader = new LogReader(Path.GetTempFileName(), msg => { }, msg => { });
                reader.ReadLog();
                // The test injects a running reader and sets LaunchedOkay, so the closing handler
                // has a live reader to stop.
                Helpers.Set(form, "m_preventedLeaksReader", reader);
                Helpers.Set(form, "LaunchedOkay", true);

                Helpers.UploadedZip(() => Helpers.Call(form, "MainForm_FormClosing", null, null), "BetaRunnerClosing");

                // Closing must both clear the field and stop the reader, since a second ReadLog on
                // it throws InvalidOperationException.
                Assert.Null(Helpers.Get<LogReader>(form, "m_preventedLeaksReader"));
                Assert.Throws<InvalidOperationException>(() => reader.ReadLog());
            }
        }
    }
}
