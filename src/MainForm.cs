/*
 * Runs the beta runner's main window: it shows the keycode, agent version and service status,
 * opens the install, settings, feedback and connection-test dialogs, and streams two agent log
 * files into a colored log pane. On load it waits for the splash form to close, uploads a first
 * package, offers runner and agent upgrades, then starts a LogReader for each log file; both
 * readers hand their lines to HandleLeakLogLine. Most handlers finish by calling UpdateUi, which
 * rereads AppState and closes any pacifier window opened by Pacify. A two-second timer refreshes
 * service status, and the connection test runs on a background thread that reports back through
 * Invoke-marshalled callbacks and watches m_testCancelled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;

namespace BetaRunner
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Keeps the splash form so MainForm_Load can wait for it to disappear before restoring
        /// this window.
        /// </summary>
        public MainForm(SplashForm form)
        {
            InitializeComponent();
            SplashForm = form;
        }

        /// <summary>
        /// Set to null once MainForm_Load has waited for and disposed the splash form.
        /// </summary>
        SplashForm SplashForm;
        /// <summary>
        /// Becomes true only after loading finishes without an exception; it gates the closing log
        /// upload and stops a second run of MainForm_Load.
        /// </summary>
        bool LaunchedOkay;
        /// <summary>
        /// False while the log pane still holds placeholder text, so the first real line clears the
        /// pane before it is written.
        /// </summary>
        bool m_anyLogsRead = false;

        /// <summary>
        /// Created and started in MainForm_Load; FormClosing waits for it to complete before
        /// releasing it.
        /// </summary>
        LogReader m_preventedLeaksReader = null;
        LogReader m_dohDetectionsReader = null;

        /// <summary>
        /// The one open pacifier window, or null; Pacify creates it lazily and DonePacify closes
        /// it.
        /// </summary>
        PacifierForm m_pacifier = null;

        /// <summary>
        /// Shows progress text in a pacifier window centered over this form and logs the same text;
        /// it is also handed to PackageUploader as its progress callback.
        /// </summary>
        void Pacify(string msg)
        {
            if (m_pacifier == null)
            {
                m_pacifier = new PacifierForm();
                m_pacifier.StartPosition = FormStartPosition.Manual;
                m_pacifier.Show();
                // The position is set after Show, once the pacifier's size is known; e.g. Top 100,
                // Height 600 and pacifier Height 100 give 100 + 300 - 50 = 350.
                m_pacifier.Top = (Top + Height / 2) - (m_pacifier.Height / 2);
                m_pacifier.Left = (Left + Width / 2) - (m_pacifier.Width / 2);
            }
            m_pacifier.UpdateStatus(msg);
            RunnerLog.Log(msg);
        }

        void DonePacify()
        {
            if (m_pacifier != null)
            {
                m_pacifier.Close();
                m_pacifier = null;
            }
        }

        /// <summary>
        /// Reentrancy guard: UpdateUi can call InstallButton_Click, whose finally calls UpdateUi
        /// again, and DoEvents can run handlers that also call it; nested calls return at once.
        /// </summary>
        bool m_inUpdateUi = false;

        void UpdateUi()
        {
            if (m_inUpdateUi)
                return;
            m_inUpdateUi = true;

            try
            {
                // Every refresh closes the pacifier, so progress shown during a handler disappears
                // when that handler's finally calls UpdateUi.
                DonePacify();

                var state = AppState.GetAppState();
                string keycode = state.Keycode;
                if (keycode == Utils.DemoKeycodeName)
                    KeycodeTextBox.Text = "Beta";
                else if (Utils.IsKeycodeValid(keycode))
                {
                    // Keeps only letters and digits, uppercased, and then splits them into five
                    // groups of four, e.g. "abcd1234efgh5678ijkl" becomes
                    // "ABCD-1234-EFGH-5678-IJKL"; the Substring calls need at least 20 characters
                    // to remain.
                    keycode = new string(keycode.ToUpper().Where(c => char.IsLetterOrDigit(c)).ToArray());
                    KeycodeTextBox.Text = keycode.Substring(0, 4) + "-" + keycode.Substring(4, 4) + "-" + keycode.Substring(8, 4) + "-" + keycode.Substring(12, 4) + "-" + keycode.Substring(16, 4);
                }
                else
                    KeycodeTextBox.Text = "(not set)";

                if (Utils.IsAgentInstalled)
                {
                    VersionTextBox.Text = Utils.InstalledAgentVersion;
                    if (NetState.GetNetState().IsVersionBeta(VersionTextBox.Text))
                        VersionTextBox.Text += " (beta)";
                }
                else
                    VersionTextBox.Text = "(not installed)";

                // The flag is raised by UpdateKeyCode and cleared before the prompt, so the
                // reinstall question appears once for each change.
                if (m_keycodeChanged)
                {
                    m_keycodeChanged = false;
                    // Pending paint messages are processed so the refreshed fields show before the
                    // modal box blocks.
                    Application.DoEvents();
                    // Choosing OK runs the ordinary install flow; its own UpdateUi call returns at
                    // once because of the guard.
                    if (MessageBox.Show("Keycode changes require that the agent be reinstalled.", "Keycode Changed", MessageBoxButtons.OKCancel) == DialogResult.OK)
                        InstallButton_Click(null, null);
                }

                StatusBarLabel.Text = "Ready.  Copyright 2023-2024 - AlraVia, Inc. - Beta Runner " + Utils.RunnerExeVersion;
            }
            catch (Exception exp)
            {
                Utils.HandleExp(exp);
            }
            finally
            {
                m_inUpdateUi = false;
            }
        }

        public void ClearLogOutput()
        {
            LogOutputTextBox.Text = "Log output from the test will appear here...";
            m_anyLogsRead = false;
        }

        /// <summary>
        /// Compares the runner's version string with the one the server recommends and, if they
        /// differ and the user agrees, downloads, checks and installs the recommended MSI, then
        /// ends this process.
        /// </summary>
        void CheckForNewVersion()
        {
            try
            {
                RunnerLog.Log("MainForm.CheckForNewVersion");

                Pacify("Checking for new DNS Beta Runner...");
                Version newVersionObj = NetState.GetNetState().runnerVersion;

                string currVersion = Utils.RunnerExeVersion;
                string newVersion = newVersionObj.version;
                // Only an exact string match skips the prompt; any other value, older or newer, is
                // offered.
                if (currVersion == newVersion)
                    return;

                if (MessageBox.Show("You are running Belnetia DNS Beta Runner version:\n\n" + currVersion + "\n\nRecommended Version:\n\n" + newVersion + "\n\nInstall the recommended version now?", "Recommended Belnetia DNS Beta Runner", MessageBoxButtons.YesNo) != DialogResult.Yes)
                    return;

                RunnerLog.Log("MainForm.CheckForNewVersion - Installing " + newVersion);
                string localpath = Utils.GetRunnerMsiFilePath(newVersion);
                // An earlier file at the same path is removed first, so the MD5 check below runs
                // on the fresh download only.
                if (File.Exists(localpath))
                    File.Delete(localpath);
                Pacify("Downloading Beta Runner installer...");
                using (var client = new System.Net.WebClient())
                {
                    client.DownloadFile(newVersionObj.url, localpath);
                }
                Pacify("Validating Beta Runner installer...");
                // A hash mismatch stops the upgrade and leaves the downloaded file on disk.
                if (Utils.Md5File(localpath) != newVersionObj.md5)
                {
                    RunnerLog.ShowLog("File downloaded does not match file on server.  Please try again.");
                    return;
                }

                Pacify("Upgrading Beta Runner...");
                // cmd's & runs the three commands one after another, each regardless of the
                // previous result; the ping only delays the uninstall for about a second, giving
                // this process time to exit.
                var waitCommand = "ping 127.0.0.1 -n 2";
                var uninstallCommand = "msiexec.exe /q /x {55FC5CE0-FDA1-49D7-89E1-7686CC64E8F0}";
                var installCommand = "msiexec.exe /i \"" + localpath + "\"";

                var upd = new System.Diagnostics.ProcessStartInfo();
                upd.FileName = "cmd.exe";
                upd.Arguments = "/C (" + waitCommand + ")&(" + uninstallCommand + ")&(" + installCommand + ")";
                upd.CreateNoWindow = true;
                upd.UseShellExecute = false;
                System.Diagnostics.Process.Start(upd);
                // The process kills itself right after starting the detached cmd, so the
                // uninstaller does not find the runner still running.
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
            catch (Exception exp)
            {
                Utils.HandleExp(exp);
            }
            finally
            {
                UpdateUi();
            }
        }

        /// <summary>
        /// Prompts to install when the server lists any agent version that AppState.SeenAgents
        /// lacks; an empty list never prompts.
        /// </summary>
        void CheckForNewAgentVersion()
        {
            try
            {
                RunnerLog.Log("MainForm.CheckForNewAgentVersion");
                Pacify("Checking for new DNS Agent...");

                bool havNew = false;

                var state = AppState.GetAppState();
                var netState = NetState.GetNetState();
                var versions = netState.agentVersions;
                foreach (var info in versions)
                {
                    string version = info.version;
                    if (!state.SeenAgents.Contains(version))
                    {
                        havNew = true;
                        break;
                    }
                }

                if (havNew && MessageBox.Show("A new version of the DNS Agent is available!  Install now?", "New Belnetia DNS Agent", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    using (var form = new InstallVersionForm())
                    {
                        form.ShowDialog();
                        // A package is uploaded only when the dialog reports that an agent was
                        // actually installed or uninstalled.
                        if (form.DidUnOrInstallAgent)
                        {
                            PackageUploader.UploadPackage(Pacify, "InstallNow");
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                Utils.HandleExp(exp);
            }
            finally
            {
                UpdateUi();
            }
        }

        /// <summary>
        /// Maps a server IP to the name found for it in DoH detection lines, so a later leak line
        /// for that IP can show the name instead of the address.
        /// </summary>
        Dictionary<string, string> m_detectedServerIps = new Dictionary<string, string>();

        /// <summary>
        /// Parses one line from either log reader and writes zero or more colored lines to the log
        /// pane; reader threads are marshalled onto the UI thread first, so the shared IP map is
        /// only touched there.
        /// </summary>
        void HandleLeakLogLine(string msg)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<string>(HandleLeakLogLine), msg);
                return;
            }

            if (String.IsNullOrEmpty(msg))
                return;

            if (!m_anyLogsRead)
            {
                m_anyLogsRead = true;
                LogOutputTextBox.Text = "";
            }

            // Field 1 of the tab-separated line is taken as a timestamp and shown in local time,
            // such as "3:04:05 PM"; if it does not parse, the raw field is used as the prefix.
            var timestampParts = msg.Split('\t');
            string prefix = "";
            if (timestampParts.Length >= 2)
            {
                prefix = timestampParts[1];
                DateTime dt;
                if (!string.IsNullOrWhiteSpace(prefix) && DateTime.TryParse(prefix, out dt))
                {
                    dt = dt.ToLocalTime();
                    prefix = dt.ToString("h:mm:ss tt");
                }
            }
            // The message proper is whatever follows the last tab; a line without tabs is kept
            // whole.
            int lastTab = msg.LastIndexOf('\t');
            if (lastTab > 0)
                msg = msg.Substring(lastTab + 1);
            msg = msg.Trim();

            bool isLeakLog = false; // Else doh
            var parts = msg.Split(',');
            var outputLines = new List<string>();
            if (parts.Length == 3 && parts[0].StartsWith("address="))
            {
                string ipaddr = parts[0].Substring(parts[0].IndexOf('=') + 1);
                string port = parts[1].Substring(parts[1].IndexOf('=') + 1);
                string domainName = null;
                m_detectedServerIps.TryGetValue(ipaddr, out domainName);

                outputLines.Add(prefix + " DNS Leak Prevented: " + (string.IsNullOrEmpty(domainName) ? "IP: " + ipaddr : "Domain: " + domainName) + " - Port: " + port);
                isLeakLog = true;
            }
            else
            {
                int colindex = msg.IndexOf(':');
                if (colindex > 0)
                {
                    string key = msg.Substring(0, colindex).Trim();
                    msg = msg.Substring(colindex + 1).Trim();
                    int dohStart = msg.LastIndexOf("doh:");
                    // The status text must begin after position 0; a line whose only "doh:" is at
                    // the very start gives no output.
                    if (dohStart > 0)
                    {
                        string servers = msg.Substring(0, dohStart).Trim();
                        foreach (var server in servers.Split(','))
                            m_detectedServerIps[server.Trim()] = key;

                        string status = msg.Substring(dohStart).Trim();
                        var services = new List<string>();
                        if (status.Contains("doh: 1"))
                            services.Add("DoH");
                        // Both "dot 1" and "dot: 1" count as DoT being reported.
                        if (status.Contains("dot 1") || status.Contains("dot: 1"))
                            services.Add("DoT");
                        if (status.Contains("dns: 1"))
                            services.Add("DNS");

                        foreach (var serv in services)
                            outputLines.Add(prefix + " " + serv + " Server: " + (string.IsNullOrEmpty(key) ? servers : key));
                    }
                }
            }
            // Lines that match neither format produce nothing, and nothing is written for them.
            if (outputLines.Count == 0)
                return;

            var color = isLeakLog ? System.Drawing.Color.LightGreen : System.Drawing.Color.CornflowerBlue;
            foreach (var line in outputLines)
                WriteToLogWindow(line, color);
        }

        /// <summary>
        /// Callback passed to TestRunner; it moves to the UI thread and writes the test message in
        /// the given color.
        /// </summary>
        void HandleTestMsg(string msg, System.Drawing.Color color)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<string, System.Drawing.Color>(HandleTestMsg), msg, color);
                return;
            }

            WriteToLogWindow(msg, color);
        }

        void WriteToLogWindow(string msg, System.Drawing.Color color)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<string, System.Drawing.Color>(WriteToLogWindow), msg, color);
                return;
            }
            if (String.IsNullOrEmpty(msg))
                return;

            RunnerLog.Log(msg);

            var box = LogOutputTextBox;
            // Placing a zero-length selection at the end and setting its color before AppendText
            // makes only the appended text take that color.
            box.SuspendLayout();

            box.SelectionStart = LogOutputTextBox.TextLength;
            box.SelectionLength = 0;
            box.SelectionColor = color;
            box.AppendText(msg.Trim() + "\n");

            box.ResumeLayout();
        }

        /// <summary>
        /// TestRunner.RunTest receives this field by ref, so setting it from the UI (cancel or
        /// close) is seen by the running test.
        /// </summary>
        bool m_testCancelled = false;

        /// <summary>
        /// Called when the test ends, on success with null; the button is always restored to its
        /// idle "Test" look, even if reporting the exception throws.
        /// </summary>
        void HandleTestFinish(Exception testExp)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<Exception>(HandleTestFinish), testExp);
                return;
            }
            try
            {
                if (testExp != null)
                {
                    Utils.HandleExp(testExp);
                }
            }
            catch
            {
            }
            finally
            {
                LeakproofButton.Text = "Test";
                LeakproofButton.Enabled = true;
                LeakproofButton.ForeColor = Color.FromKnownColor(KnownColor.ControlText);
                LeakproofButton.BackColor = Color.FromKnownColor(KnownColor.Control);
                UpdateUi();
            }
        }

        /// <summary>
        /// Set when a saved keycode differs from the old one while an agent is installed; UpdateUi
        /// consumes it and offers a reinstall.
        /// </summary>
        bool m_keycodeChanged = false;

        /// <summary>
        /// Shows the keycode dialog and saves its result on OK; it returns the dialog result so
        /// InstallButton_Click can stop when the user cancels.
        /// </summary>
        DialogResult UpdateKeyCode()
        {
            DialogResult dlg = DialogResult.None;
            try
            {
                RunnerLog.Log("MainForm.UpdateKeycode");

                var state = AppState.GetAppState();
                using (var form = new KeycodeForm(state.Keycode))
                {
                    dlg = form.ShowDialog();
                    if (dlg == DialogResult.OK)
                    {
                        bool keychanged = state.Keycode != form.Keycode;
                        state.Keycode = form.Keycode;
                        state.Save();
                        if (keychanged)
                        {
                            if (Utils.IsAgentInstalled)
                                m_keycodeChanged = true;
                        }
                    }
                }

                RunnerLog.Log("MainForm.UpdateKeycode: Complete");
            }
            catch (Exception exp)
            {
                Utils.HandleExp(exp);
            }
            finally
            {
                UpdateUi();
            }

            return dlg;
        }

        /// <summary>
        /// With WSA installed, installing is blocked until a valid, non-demo keycode is stored; the
        /// keycode dialog reopens until that holds or the user cancels it.
        /// </summary>
        private void InstallButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Don't allow install until keycode set!
                while (Utils.IsWsaInstalled)
                {
                    string keycode = AppState.GetAppState().Keycode;
                    string expDemokey = NetState.GetNetState().demoKey;
                    if (Utils.IsKeycodeValid(keycode) && !Utils.IsDemoKeycode(keycode, expDemokey))
                        break;
                    if (UpdateKeyCode() != DialogResult.OK)
                        return;
                }

                using (var form = new InstallVersionForm())
                {
                    form.ShowDialog();

                    if (form.DidUnOrInstallAgent)
                    {
                        // The upload reason follows the state after the dialog: an agent present
                        // now means it was installed, otherwise uninstalled.
                        PackageUploader.UploadPackage(Pacify, Utils.IsAgentInstalled ? "InstallAgent" : "UninstallAgent");
                        // Setting Checked raises CheckedChanged when the value changes, which
                        // saves the leak settings to match the new install state.
                        PreventLeaksCheckBox.Checked = Utils.IsAgentInstalled;
                    }
                }
            }
            catch (Exception exp)
            {
                Utils.HandleExp(exp);
            }
            finally
            {
                UpdateUi();
            }
        }

        private void LeakSettingsButton_Click(object sender, EventArgs e)
        {
            try
            {
                using (var form = new LeakPreventionForm())
                    form.ShowDialog();
            }
            catch (Exception exp)
            {
                Utils.HandleExp(exp);
            }
            finally
            {
                UpdateUi();
            }
        }

        /// <summary>
        /// The designer starts this form minimized and out of the taskbar; it is shown that way,
        /// waits for the splash to close by polling every 200 ms, and only then restores itself.
        /// </summary>
        void MainForm_Load(object sender, System.EventArgs e)
        {
            try
            {
                Show();
                while (SplashForm != null && SplashForm.Visible)
                {
                    Application.DoEvents();
                    Thread.Sleep(200);
                }
                if (SplashForm != null)
                {
                    SplashForm.Dispose();
                    SplashForm = null;
                }
                WindowState = FormWindowState.Normal;
                ShowInTaskbar = true;
                // Under Mono, changing ShowInTaskbar recreates the handle, which runs this handler
                // again from inside that call; once that run has launched, this one is done.
                if (LaunchedOkay)
                    return;

                // Upload first package after window appears so user knows we are doing work...
                while (true)
                {
                    try
                    {
                        AppState state = AppState.GetAppState();
                        if (!state.SentInitialPackage)
                        {
                            PackageUploader.UploadPackage(Pacify, "FirstRunnerLaunch");
                            // The flag is saved only after a successful upload, so a failed or
                            // declined upload is tried again on the next launch.
                            state.SentInitialPackage = true;
                            state.Save();
                        }
                        break;
                    }
                    catch (Exception exp)
                    {
                        Utils.HandleExp(exp);
                        if (MessageBox.Show("Retry uploading initial logs?", "Belnetia DNS Beta", MessageBoxButtons.YesNo) != DialogResult.Yes)
                        {
                            this.Close();
                            return;
                        }
                    }
                }

                CheckForNewVersion();
                CheckForNewAgentVersion();

                // Both readers report through the same handler; the DoH reader is created and
                // started first so that its lines can fill the IP-to-name map the leak lines look
                // up.
                m_dohDetectionsReader = new LogReader(Utils.DohDetectionsLogFilePath, HandleLeakLogLine, msg => WriteToLogWindow(msg, System.Drawing.Color.Gray));
                m_dohDetectionsReader.ReadLog();

                m_preventedLeaksReader = new LogReader(Utils.PreventedDnsLeaksLogFilePath, HandleLeakLogLine, msg => WriteToLogWindow(msg, System.Drawing.Color.Gray));
                m_preventedLeaksReader.ReadLog();

                // Syncing the checkbox raises CheckedChanged when the value differs, which writes
                // the settings back.
                PreventLeaksCheckBox.Checked = LeakSettings.GetSettings().LeakPreventEnabled;
                LaunchedOkay = true;
            }
            catch (Exception exp)
            {
                Utils.HandleExp(exp);
            }
            finally
            {
                UpdateUi();
            }
        }

        private void UploadFeedbackButton_Click(object sender, EventArgs e)
        {
            try
            {
                using (var form = new UploadFeedbackForm())
                    form.ShowDialog();
            }
            catch (Exception exp)
            {
                Utils.HandleExp(exp);
            }
            finally
            {
                UpdateUi();
            }
        }

        void MainForm_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            Utils.ShowHelp();
        }

        void SetKeycodeButton_Click(object sender, EventArgs e)
        {
            UpdateKeyCode();
        }
        /// <summary>
        /// Runs every two seconds and maps service states to status text, color and button caption,
        /// e.g. agent "Running" with leak prevention on but the driver stopped shows "Loading..."
        /// with a disabled "Wait" button.
        /// </summary>
        void ServiceStatusTimer_Tick(object sender, System.EventArgs e)
        {
            try
            {
                bool isAgentInstalled = Utils.IsAgentInstalled;
                string serviceState = isAgentInstalled ? Services.GetState(Utils.AgentServiceName) : "Not Installed";
                // Fully running needs the agent service running and the loopback installed, plus
                // the driver service running only when leak prevention is enabled.
                bool isFullyRunning = serviceState == "Running" && LoopbackDetector.IsLoopbackInstalled && (!LeakSettings.GetSettings().LeakPreventEnabled || Services.GetState(Utils.DriverServiceName) == "Running");

                string statusText;
                Color statusColor;
                string buttonText;

                if (!isAgentInstalled)
                {
                    statusText = "Not Installed";
                    statusColor = Color.Gray;
                    buttonText = "Install";
                }
                else if (Betanator.IsActive)
                {
                    statusText = "Loading...";
                    statusColor = Color.Black;
                    buttonText = "Wait";
                }
                else if (isFullyRunning)
                {
                    statusText = "Active";
                    statusColor = Color.Green;
                    buttonText = "Stop";
                }
                else
                {
                    if (serviceState == "Running")
                    {
                        statusText = "Loading...";
                        statusColor = Color.Black;
                        buttonText = "Wait";
                    }
                    else
                    {
                        statusText = serviceState;
                        statusColor = Color.Gray;
                        // Only "Stopped" can be started; any other non-running state shows a
                        // disabled Wait button.
                        buttonText = serviceState == "Stopped" ? "Start" : "Wait";
                    }
                }

                FilteringStatusLink.Text = statusText;
                FilteringStatusLink.LinkColor = statusColor;
                FilteringButton.Text = buttonText;
                FilteringButton.Visible = isAgentInstalled;
                FilteringButton.Enabled = (buttonText != "Wait");
                InstallButton.Text = isAgentInstalled ? "Uninstall" : "Install";
                // Leak prevention can only be toggled while the whole filtering chain is up.
                PreventLeaksCheckBox.Enabled = isFullyRunning;
            }
            catch (Exception exp)
            {
                // Failures are only logged, so a check that keeps failing does not raise a dialog
                // on every tick.
                RunnerLog.Log(String.Format("ServiceStatusTimer EXCEPTION: {0}", exp));
            }
        }

        /// <summary>
        /// Serves as both start and cancel: any caption other than "Test" means a test is running,
        /// and the click only sets the cancel flag and disables the button until HandleTestFinish
        /// restores it.
        /// </summary>
        private void LeakproofButton_Click(object sender, EventArgs e)
        {
            try
            {
                RunnerLog.Log("MainForm.TestButton");

                // Computed before the dialog opens; it decides whether the agent's cached server
                // info must be reset and what the log reports.
                bool running = Utils.IsAgentInstalled && LeakSettings.GetSettings().LeakPreventEnabled && Services.GetState(Utils.AgentServiceName) == "Running" && Services.GetState(Utils.DriverServiceName) == "Running" && LoopbackDetector.IsLoopbackInstalled;

                if (LeakproofButton.Text != "Test")
                {
                    RunnerLog.Log("User cancels test");
                    LeakproofButton.Enabled = false;
                    m_testCancelled = true;
                    return;
                }

                List<string> servers = null;
                using (var form = new TestForm())
                {
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        servers = form.Servers;
                    }
                }
                if (servers == null || servers.Count == 0)
                    return;
                RunnerLog.Log("Servers to test with: " + String.Join(", ", servers));

                if (running)
                {
                    var watch = Stopwatch.StartNew();
                    Utils.SetAgentForget();
                    Thread.Sleep(500);
                    // Integer division keeps the loop going until 4000 ms have passed, since 3999
                    // / 1000 = 3, polling every 500 ms.
                    while (watch.ElapsedMilliseconds / 1000 <= 3)
                    {
                        if (Utils.AgentForgotYet)
                            break;
                        Thread.Sleep(500);
                    }
                    if (!Utils.AgentForgotYet)
                    {
                        WriteToLogWindow("Cached server info could not be reset", System.Drawing.Color.Red);
                        return;
                    }
                }

                LeakproofButton.Text = "Cancel Test";
                LeakproofButton.Enabled = true;
                LeakproofButton.ForeColor = Color.White;
                LeakproofButton.BackColor = Color.Green;
                m_testCancelled = false;
                // Marked as already read so incoming agent log lines do not clear the test output.
                m_anyLogsRead = true;
                LogOutputTextBox.Text = "";

                WriteToLogWindow("DNS Server Connection Test Started", System.Drawing.Color.White);
                WriteToLogWindow("DNS Leak Prevention: " + (running ? "ENABLED" : "NOT ENABLED"), (running ? System.Drawing.Color.White : System.Drawing.Color.Orange));
                var th = new Thread((state) =>
                {
                    // The test runs on a background thread so the UI keeps responding, and it does
                    // not keep the process alive after the form closes.
                    TestRunner.RunTest(servers, ref m_testCancelled, HandleTestMsg, HandleTestFinish);
                });

                th.IsBackground = true;
                th.Start();

                RunnerLog.Log("MainForm.TestButton: OK");
            }
            catch (Exception exp)
            {
                Utils.HandleExp(exp);
            }
        }

        /// <summary>
        /// Uploads a closing package only if startup completed, retrying until success or the user
        /// declines, then waits for both log readers and signals any running test to stop.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (LaunchedOkay)
                {
                    RunnerLog.Log("MainForm.FormClosing: Uploading logs");
                    while (true)
                    {
                        try
                        {
                            PackageUploader.UploadPackage(Pacify, "BetaRunnerClosing");
                            break;
                        }
                        catch (Exception exp)
                        {
                            Utils.HandleExp(exp);
                            if (MessageBox.Show("Retry uploading logs?", "Belnetia DNS Beta", MessageBoxButtons.YesNo) != DialogResult.Yes)
                                break;
                        }
                    }
                    RunnerLog.Log("MainForm.FormClosing: Uploading logs: Done");
                }

                if (m_preventedLeaksReader != null)
                {
                    m_preventedLeaksReader.WaitForComplete();
                    m_preventedLeaksReader = null;
                }
                if (m_dohDetectionsReader != null)
                {
                    m_dohDetectionsReader.WaitForComplete();
                    m_dohDetectionsReader = null;
                }
                m_testCancelled = true;
            }
            finally
            {
                // No UpdateUi runs here, so the pacifier shown during the upload is closed
                // directly.
                DonePacify();
            }
        }

        private void ViewPreventedLeaksButton_Click(object sender, EventArgs e)
        {
            try
            {
                RunnerLog.Log("MainForm.ViewPreventedLeaks");

                if (!File.Exists(Utils.PreventedDnsLeaksLogFilePath))
                {
                    RunnerLog.ShowLog("No leaks detected");
                    return;
                }

                // Opens the log file with the application Windows associates with its type.
                Process.Start(Utils.PreventedDnsLeaksLogFilePath);

                RunnerLog.Log("MainForm.ViewPreventedLeaks: Complete");
            }
            catch (Exception exp)
            {
                Utils.HandleExp(exp);
            }
            finally
            {
                UpdateUi();
            }
        }

        private void ViewDohDetectionsButton_Click(object sender, EventArgs e)
        {
            try
            {
                RunnerLog.Log("MainForm.ViewDohDetections");

                if (!File.Exists(Utils.DohDetectionsLogFilePath))
                {
                    RunnerLog.ShowLog("No detections made");
                    return;
                }

                Process.Start(Utils.DohDetectionsLogFilePath);

                RunnerLog.Log("MainForm.ViewDohDetections: Complete");
            }
            catch (Exception exp)
            {
                Utils.HandleExp(exp);
            }
            finally
            {
                UpdateUi();
            }
        }

        /// <summary>
        /// Without an agent this starts the install flow; otherwise it starts a stopped agent
        /// service or stops a running one.
        /// </summary>
        void FilteringButton_Click(object sender, EventArgs e)
        {
            try
            {
                RunnerLog.Log("MainForm.FilteringButtonClick");
                if (!Utils.IsAgentInstalled)
                {
                    InstallButton_Click(sender, e);
                    return;
                }
                var curState = Services.GetState(Utils.AgentServiceName);
                if (curState == "Stopped")
                    Services.Start(Utils.AgentServiceName);
                else if (curState == "Running")
                    Services.Stop(Utils.AgentServiceName);
                else
                    RunnerLog.ShowLog("The DNS Agent cannot be stopped or started in state " + curState);

                RunnerLog.Log("MainForm.FilteringButton: Complete");
            }
            catch (Exception exp)
            {
                Utils.HandleExp(exp);
            }
            finally
            {
                UpdateUi();
            }
        }

        /// <summary>
        /// Also fires when code sets Checked; when the box disagrees with LeakPreventEnabled, all
        /// three prevention kinds are switched together, and the settings are saved in every case.
        /// </summary>
        private void PreventLeaksCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                RunnerLog.Log("MainForm.PreventLeaksCheckBox");
                bool enable = PreventLeaksCheckBox.Checked;
                var settings = LeakSettings.GetSettings();
                if (settings.LeakPreventEnabled != enable)
                {
                    settings.DohPreventEnabled = enable;
                    settings.DotPreventEnabled = enable;
                    settings.StandardDnsPreventEnabled = enable;
                }
                settings.Save();
                RunnerLog.Log("MainForm.PreventLeaksCheckBox: Complete");
            }
            catch (Exception exp)
            {
                Utils.HandleExp(exp);
            }
            finally
            {
                UpdateUi();
            }
        }
    }
}
