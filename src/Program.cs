/*
 * Starts the Windows Forms app: it sets process-wide DNS and assembly-resolution behavior and
 * turns on DPI awareness on OS major version 6 and above. A named mutex then limits the app to one
 * instance before the splash is shown and handed to the main form.
 */
using System;
using System.Reflection;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace BetaRunner
{
    static class Program
    {
        [DllImport("user32.dll",EntryPoint = "SetProcessDPIAware")]
        static extern bool SetProcessDPIAware();

        [STAThread]
        static void Main()
        {
            // Zero makes cached DNS results expire at once, so new connections resolve their host
            // again.
            ServicePointManager.DnsRefreshTimeout = 0;
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

            if (Environment.OSVersion.Version.Major >= 6) {
                SetProcessDPIAware();
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Mutex mutex = new Mutex(true, "WrBetaRunnerSingleInstance", out bool created);
            if (!created)
            {
                MessageBox.Show("The Beta Runner is already running.");
                return;
            }

            var splash = new SplashForm();
            splash.Show();

            Application.Run(new MainForm(splash));

            // Keeps the mutex reachable until the message loop ends, so collection cannot release
            // the single-instance lock early.
            GC.KeepAlive(mutex);
        }

        static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            var an = new AssemblyName(args.Name);

            // Any requested version of this assembly is answered with the one already loaded;
            // other names return null and fall back to default resolution.
            if (an.Name == "System.Runtime.CompilerServices.Unsafe")
                return typeof(System.Runtime.CompilerServices.Unsafe).Assembly;

            return null;
        }
    }
}
