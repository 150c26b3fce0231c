/*
 * Checks each server in turn for whether TCP connections to port 443 get blocked. Progress goes
 * through the message callback, and the finish callback always runs with any caught exception.
 * Host names resolve to their first address after the DNS cache is flushed. Per server, connect
 * attempts repeat in rounds of about three seconds for up to thirty. The first failed round counts
 * as blocked, while a server still reachable after that window ends the whole test as a timeout.
 * Cancellation is polled through the ref flag between waits.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace BetaRunner
{
    class TestRunner
    {
        [DllImport("dnsapi.dll", EntryPoint = "DnsFlushResolverCache")]
        static extern UInt32 DnsFlushResolverCache();

        public delegate void FinishHandler(Exception exp);
        public delegate void MessageHandler(string msg, Color color);

        public static void RunTest(IEnumerable<string> servers, ref bool cancelBit, MessageHandler msgHandler, FinishHandler finishHandler)
        {
            Exception exp = null;
            int port = 443;
            try
            {
                // Dropping cached lookups makes GetHostEntry below resolve fresh; the return code
                // is ignored.
                DnsFlushResolverCache();

                var server_stopwatch = new Stopwatch();
                foreach (var server in servers)
                {
                    server_stopwatch.Restart();
                    IPAddress ip;
                    if (!IPAddress.TryParse(server, out ip))
                    {
                        var hostEntry = Dns.GetHostEntry(server);

                        // Only the first address is tried, whichever family the resolver lists
                        // first.
                        if (hostEntry == null || hostEntry.AddressList.Length <= 0) {
                            throw new Exception("Server Address Not Found: " + server);
                        }
                        ip = hostEntry.AddressList[0];
                        msgHandler(string.Format("Processing Server: {0} - {1}", server, ip), Color.White);
                    }
                    else
                    {
                        msgHandler("Processing Server: " + server, Color.White);
                    }

                    // detection may fail due to timing issues.
                    // we will keep trying until we time out).
                    var server_endpoint = new IPEndPoint(ip, port);
                    bool reported_connect = false;
                    bool blocked = false;
                    // Each pass makes one connect attempt; passes repeat while connects keep
                    // succeeding, until 30 s have passed since this server started.
                    do
                    {
                        bool could_connect = false;
                        // The attempt runs on a pool thread so the wait below can stop waiting on
                        // it after three seconds.
                        var connect_task = Task.Run(() => {
                            try
                            {
                                using (var tcpClient = new TcpClient())
                                {
                                    tcpClient.Connect(server_endpoint);
                                    could_connect = true;
                                }
                            }
                            catch { }
                        });

                        //-------- this delay followed by talk check is to let the process
                        //--------  run as long as possible, but eventually before timeout ends it.
                        var stopwatch = Stopwatch.StartNew();
                        // Waits until the connect finishes, 3 s pass or cancel is set; a Connect
                        // still pending at 3 s counts as not connected.
                        while (!Task.WaitAll(new Task[] { connect_task }, 100) && stopwatch.Elapsed.TotalSeconds < 3 && !cancelBit) {
                            Thread.Sleep(100);
                        }
                        // A successful connect pads the round out to 3 s, so a server that stays
                        // reachable takes about ten rounds before the 30 s limit ends it.
                        if (could_connect)
                        {
                            if (!reported_connect)
                            {
                                msgHandler("Connection Detected: " + server, Color.Gray);
                                reported_connect = true;
                            }

                            // let it run a little longer after connect.
                            while (stopwatch.Elapsed.TotalSeconds < 3 && !cancelBit)
                            {
                                Thread.Sleep(100);
                            }
                        }
                        else
                        {
                            // One failed round marks the server blocked and moves on without
                            // retrying.
                            Thread.Sleep(1500);
                            msgHandler("Connection Blocked!", Color.Orange);
                            blocked = true;
                            break;
                        }

                        if (cancelBit)
                        {
                            msgHandler("Test Cancelled", Color.White);
                            return;
                        }
                    }
                    while (server_stopwatch.Elapsed.TotalSeconds <= 30);

                    // Getting here unblocked means every round connected until time ran out, and
                    // the remaining servers are skipped.
                    if (!blocked)
                    {
                        msgHandler("DoH detection failed due to timeout. Test Cancelled.", Color.White);
                        return;
                    }

                    msgHandler("", Color.White);
                }

                Thread.Sleep(1500);
                msgHandler("All leak attempts blocked.  Test passed.", Color.White);
                return;
            }
            catch (Exception ex)
            {
                // Lookup failures, including the not-found throw above, land here and reach
                // finishHandler; cancel and timeout return with exp still null.
                exp = ex;
            }
            finally
            {
                finishHandler(exp);
            }
        }
    }
}
