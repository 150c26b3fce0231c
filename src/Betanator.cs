/*
 * Runs a one-shot background job that reconfigures the dnsproxyagent service for beta use. The job
 * waits until a loopback address shows up, stops the service, writes leak-prevention settings to
 * the registry, and starts the service again. Betanate starts the job unless its thread is still
 * alive. The thread clears the shared static field when it ends, so a later call can start a new
 * run. Any exception ends the job early and is only logged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace BetaRunner
{
    internal static class Betanator
    {
        /// <summary>
        /// Shared between Betanate, IsActive and the worker thread, which resets it to null in its
        /// finally block.
        /// </summary>
        private static Thread sm_thread = null;

        public static void Betanate()
        {
            RunnerLog.Log("Betanator: Betanate() called");
            if (Betanator.IsActive)
            {
                RunnerLog.Log("Betanator: Thread already running");
                return; // already running
            }

            RunnerLog.Log("Betanator: Spawning thread");
            Betanator.sm_thread = new Thread(() => Betanator.DoBetanate());
            // As a background thread it does not keep the process alive at exit.
            Betanator.sm_thread.IsBackground = true;
            Betanator.sm_thread.Start();
        }

        public static bool IsActive {
            get {
                return Betanator.sm_thread != null 
                    && Betanator.sm_thread.IsAlive;
            }
        }

        private static void DoBetanate() {
            try {

                RunnerLog.Log("Betanator: Waiting on loopback installation...");
                // Polls once a second with no time limit, and each check launches ipconfig.
                while (!LoopbackDetector.IsLoopbackInstalled) {
                    Thread.Sleep(1000);
                }

                // Stopping first puts the new settings in place before the agent starts again.
                RunnerLog.Log("Betanator: Stopping Agent...");
                {
                    ProcessStartInfo si = new ProcessStartInfo();
                        si.FileName = "net.exe";
                        si.Arguments = "stop dnsproxyagent";
                        si.UseShellExecute = false;
                        si.CreateNoWindow = true;
                    using (var p = Process.Start(si)) {
                        p.WaitForExit();
                        // The exit code is only logged, so a failed stop does not halt the
                        // remaining steps.
                        RunnerLog.Log($"Betanator: Stop Agent Result: {p.ExitCode}");
                    }
                }

                RunnerLog.Log("Betanator: Applying Beta configuration...");
                Utils.MarkAgentNonProd();
                // With all three flags set, Save writes Enable-Filtering as 1; any stored
                // exclusions are replaced by an empty list.
                new LeakSettings() {
                    ExcludedAddresses = new List<string>(),
                    DohPreventEnabled = true,
                    DotPreventEnabled = true,
                    StandardDnsPreventEnabled = true
                }.Save();

                RunnerLog.Log("Betanator: Starting Agent...");
                {
                    ProcessStartInfo si = new ProcessStartInfo();
                        si.FileName = "net.exe";
                        si.Arguments = "start dnsproxyagent";
                        si.UseShellExecute = false;
                        si.CreateNoWindow = true;
                    using (var p = Process.Start(si)) {
                        p.WaitForExit();
                        RunnerLog.Log($"Betanator: Start Agent Result: {p.ExitCode}");
                    }
                }

            } 
            catch (Exception e) {
                RunnerLog.Log($"Betanator EXCEPTION: {e}");
            }
            finally {
                // Runs even after an exception, so IsActive turns false and Betanate can start
                // again.
                Betanator.sm_thread = null;
                RunnerLog.Log("Betanator: Completes.");
            }
        }
    }
}
