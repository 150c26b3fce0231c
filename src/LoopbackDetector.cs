/*
 * Reports whether a loopback address is present by running ipconfig /all and searching its output
 * for the text 127.0.0.1.
 */
using System;
using System.Linq;
using System.Diagnostics;

namespace BetaRunner
{
    internal static class LoopbackDetector
    {
        public static bool IsLoopbackInstalled {
            get {
                using (var p = Process.Start(new ProcessStartInfo() {
                      FileName = "ipconfig.exe",
                      Arguments = "/all",
                      UseShellExecute = false,
                      CreateNoWindow = true,
                      RedirectStandardOutput = true
                })) {
                    // Reading all output before WaitForExit keeps a full output pipe from blocking
                    // the child process.
                    var raw = p.StandardOutput.ReadToEnd();
                    p.WaitForExit();
                    // This is a plain substring match anywhere in the output.
                    return raw.Contains("127.0.0.1");
                }

            }
        }
    }
}
