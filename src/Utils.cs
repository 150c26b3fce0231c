using C = System.Configuration.ConfigurationSettings;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;

namespace BetaRunner
{
    public static class Utils
    {
        /// <summary>
        /// Logs the full exception text, stack trace included, but shows the user only the type
        /// name and message in a modal box that blocks until dismissed.
        /// </summary>
        public static void HandleExp(Exception exp)
        {
            RunnerLog.Log($"EXCEPTION: {exp}");

            MessageBox.Show(
                $"ERROR: {exp.GetType().FullName}: {exp.Message}"  );
        }

        public static void ShowHelp()
        {
            // The splash form is shown modally and disposed once it closes.
            using (SplashForm splashForm = new SplashForm())
                splashForm.ShowDialog();
        }

        /// <summary>
        /// Reads the whole file into memory before hashing and returns 32 lowercase hex characters.
        /// </summary>
        public static string Md5File(string filePath)
        {
            byte[] hash;
            using (MD5 md5 = MD5.Create())
                hash = md5.ComputeHash(File.ReadAllBytes(filePath));

            StringBuilder sb = new StringBuilder();
            // "x2" gives two lowercase hex digits per byte, so 0x0A becomes "0a" and the 16 hash
            // bytes become 32 characters.
            for (int i = 0; i < hash.Length; ++i)
                sb.Append(hash[i].ToString("x2"));

            return sb.ToString();
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of the string and returns 64 lowercase hex characters.
        /// </summary>
        public static string Sha256String(string str)
        {
            byte[] hash;
            using (SHA256 sha256 = SHA256.Create())
                hash = sha256.ComputeHash(System.Text.Encoding.UTF8.GetBytes(str));

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; ++i)
                sb.Append(hash[i].ToString("x2"));

            return sb.ToString();
        }

        public static bool ReadRegBool(string key, string name)
        {
            // GetValue gives null for a missing key and the default 0 for a missing value name, so
            // both read as false.
            object value = Registry.GetValue(key, name, 0);
            if (value == null)
                return false;

            // Parsing the ToString text accepts DWord values and numeric strings: "2" gives true,
            // while "yes" gives false.
            if (!int.TryParse(value.ToString(), out var val))
                return false;

            return val != 0;
        }

        public static string AgentInstallDirPath
        {
            get
            {
                // Uses Program Files (x86) on a 64-bit OS and Program Files otherwise.
                string filesPath =
                    Path.Combine(
                        Environment.GetFolderPath(Environment.Is64BitOperatingSystem ?
                            Environment.SpecialFolder.ProgramFilesX86 :
                            Environment.SpecialFolder.ProgramFiles),
                            "Belnetia",
                            "Secure DNS Proxy");

                // CreateDirectory does nothing if the folder already exists.
                Directory.CreateDirectory(filesPath);

                return filesPath;
            }
        }

        public static string InstalledAgentVersion
        {
            get
            {
                var agentExePath = Path.Combine(AgentInstallDirPath, "DnsProxySvr.exe");
                if (File.Exists(agentExePath))
                    return FileVersionInfo.GetVersionInfo(agentExePath).FileVersion;

                // Sentinel for a missing executable, which IsAgentInstalled compares against.
                return "0.0.0.0";
            }
        }

        public static bool IsAgentInstalled => InstalledAgentVersion != "0.0.0.0";

        static string RunnerExePath => System.Reflection.Assembly.GetEntryAssembly().Location;
        static string RunnerDirPath => Path.GetDirectoryName(RunnerExePath);

        public static string DocsDirPath
        {
            get
            {
                // Personal is the user's Documents folder.
                string dirPath = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Belnetia Beta Runner");
                Directory.CreateDirectory(dirPath);
                return dirPath;
            }
        }

        public static string RunnerAppStateFilePath => Path.Combine(DocsDirPath, "appstate.json");
        public static string RunnerFeedbackFilePath => Path.Combine(DocsDirPath, "Feedback.log");
        public static string AgentFeedbackFilePath => Path.Combine(AgentInstallDirPath, "BetaRunnerFeedback.log");

        /// <summary>
        /// The version is inserted verbatim, so "1.2.3" gives "Agent-1.2.3.msi" in the documents
        /// folder.
        /// </summary>
        public static string GetAgentMsiFilePath(string version) => Path.Combine(DocsDirPath, $"Agent-{version}.msi");
        public static string GetRunnerMsiFilePath(string version) => Path.Combine(DocsDirPath, $"Runner-{version}.msi");

        public static string RunnerExeVersion => FileVersionInfo.GetVersionInfo(RunnerExePath).FileVersion;
        /// <summary>
        /// The log files live in the agent install folder, not the documents folder.
        /// </summary>
        public static string RunnerLogFilePath => Path.Combine(AgentInstallDirPath, "BetaRunner.log");
        public static string PreventedDnsLeaksLogFilePath => Path.Combine(AgentInstallDirPath, "PreventedDnsLeaks.log");
        public static string DohDetectionsLogFilePath => Path.Combine(AgentInstallDirPath, "DohServerDetections.log");

        /// <summary>
        /// Read from appSettings on each access. A missing setting yields null.
        /// </summary>
        public static string RunnerSettingsRegKey => C.AppSettings.Get("RunnerSettingsRegKey");
        public static string LeakPreventionEnabledRegKey => C.AppSettings.Get("LeakPreventionEnabledRegKey");
        public static string AgentInstallerSettingsRegKey => C.AppSettings.Get("AgentInstallerSettingsRegKey");
        public static string AgentMainRegKey => C.AppSettings.Get("AgentMainRegKey");

        /// <summary>
        /// The helper executables are expected beside the runner's entry assembly.
        /// </summary>
        public static string AgentCleanupCmdExePath => Path.Combine(RunnerDirPath, "DnsAgentCleanup.exe");
        public static string LeakproofCmdExePath => Path.Combine(RunnerDirPath, "LeakProof.exe");

        public static string AgentServiceName => "DnsProxyAgent";
        public static string DriverServiceName => "dnspdriver";

        /// <summary>
        /// Short-circuits, so the service startup type is queried only when the agent is installed.
        /// </summary>
        public static bool DoesAgentStartAutomatic => IsAgentInstalled && Services.GetStartup(AgentServiceName) == "Automatic";
        public static string DemoKeycodeName = "";

        /// <summary>
        /// Matches in two ways: the raw text, trimmed of whitespace and double quotes, compared
        /// case-insensitively to DemoKeycodeName, or the normalized form equal to demoKey.
        /// </summary>
        public static bool IsDemoKeycode(string kc, string demoKey) => kc.Trim().Trim('"').Trim().Equals(DemoKeycodeName, StringComparison.OrdinalIgnoreCase) || NormalizeKeycode(kc) == demoKey;
        /// <summary>
        /// Uppercases the text and keeps only letters and digits, so "ab-12 cd" becomes "AB12CD".
        /// </summary>
        public static string NormalizeKeycode(string kc) => new string(kc.ToUpper().Where(c => Char.IsLetterOrDigit(c)).ToArray());

        public static bool IsWsaInstalled => File.Exists(Path.Combine(Environment.GetFolderPath(Environment.Is64BitOperatingSystem ?
                                                            Environment.SpecialFolder.ProgramFilesX86 :
                                                            Environment.SpecialFolder.ProgramFiles),
                                                            "Belnetia",
                                                            "WRSA.exe"));

        /// <summary>
        /// Separators are ignored, so "ABCDE-FGHIJ-KLMNO-PQRST" has 20 letters and is valid.
        /// </summary>
        public static bool IsKeycodeValid(string keycode) => keycode.Where(c => Char.IsLetterOrDigit(c)).Count() == 20;

        /// <summary>
        /// Writes three DWord values. SetValue creates the keys if they are missing.
        /// </summary>
        public static void MarkAgentNonProd()
        {
            Registry.SetValue(AgentInstallerSettingsRegKey, "Production", 0, RegistryValueKind.DWord);
            Registry.SetValue(AgentMainRegKey, "Prevented-Leaks-Update-Seconds", 1, RegistryValueKind.DWord);
            Registry.SetValue(AgentMainRegKey, "ConnectionInspectorIntervalSeconds", 3, RegistryValueKind.DWord);
        }

        public static void SetAgentForget() => Registry.SetValue(AgentMainRegKey, "WipeServerDetections", 1, RegistryValueKind.DWord);
        /// <summary>
        /// True only when the value reads back as 0. While it is 1 or missing (null), the result is
        /// false.
        /// </summary>
        public static bool AgentForgotYet => ((int?)Registry.GetValue(AgentMainRegKey, "WipeServerDetections", null)) == 0;
    }
}
