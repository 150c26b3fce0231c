using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace BetaRunner.Tests
{
    public class AgentTests
    {
        [Fact]
        public void OpeningTheInstallDialog_MarksEveryListedVersionSeen()
        {
            var state = AppState.GetAppState();
            // Cleared first, so the assertion shows that the constructor alone adds the versions,
            // in listing order (newest first).
            state.SeenAgents.Clear();
            state.Save();

            // The form is only constructed and disposed, never shown.
            using (new InstallVersionForm())
            {
            }

            Assert.Equal(new[] { "4.4.1.2", "4.4.0.1" }, AppState.GetAppState().SeenAgents);
        }

        [Fact]
        public void Install_AppliesTheBetaConfiguration_AndUninstallRemovesTheAgent()
        {
            // Set to 1 beforehand, so that the later check for 0 shows the install flow rewrote
            // it.
            Registry.SetValue(Utils.AgentInstallerSettingsRegKey, "Production", 1, RegistryValueKind.DWord);
            new LeakSettings().Save();

            using (var form = new InstallVersionForm())
            {
                // Called by reflection with the default selection, index 0, which is the newest
                // version, 4.4.1.2.
                Helpers.Call(form, "InstallButton_Click", null, EventArgs.Empty);
                Assert.True(form.DidUnOrInstallAgent);
            }
            // Polls every 100 ms for up to 30 seconds. If it times out, the assertions below still
            // run.
            var watch = Stopwatch.StartNew();
            while (Betanator.IsActive && watch.Elapsed.TotalSeconds < 30)
                Thread.Sleep(100);

            Assert.Equal("4.4.1.2", Utils.InstalledAgentVersion);
            Assert.Equal(0, Registry.GetValue(Utils.AgentInstallerSettingsRegKey, "Production", null));
            var settings = LeakSettings.GetSettings();
            Assert.True(settings.StandardDnsPreventEnabled && settings.DotPreventEnabled && settings.DohPreventEnabled);

            // A new form is needed, because the Uninstall button state and the installed version
            // are read at construction.
            using (var form = new InstallVersionForm())
                Helpers.Call(form, "UninstallButton_Click", null, EventArgs.Empty);

            Assert.False(Utils.IsAgentInstalled);
        }

        [Fact]
        public void StatusTimer_OffersInstallWithoutAnAgentAndUninstallWithOne()
        {
            using (var form = new MainForm(null))
            {
                Helpers.Call(form, "ServiceStatusTimer_Tick", null, EventArgs.Empty);
                Assert.Equal("Not Installed", Helpers.Get<LinkLabel>(form, "FilteringStatusLink").Text);
                Assert.Equal("Install", Helpers.Get<Button>(form, "InstallButton").Text);

                // Writing a file named DnsProxySvr.exe into the agent folder is what makes the
                // next tick see an agent installed. The finally block deletes it so later tests
                // see none.
                string agentExePath = Path.Combine(Utils.AgentInstallDirPath, "DnsProxySvr.exe");
                using (var client = new WebClient())
                    client.DownloadFile(NetState.GetNetState().agentVersions[0].url, agentExePath);
                try
                {
                    Helpers.Call(form, "ServiceStatusTimer_Tick", null, EventArgs.Empty);
                    Assert.Equal(Services.GetState(Utils.AgentServiceName), Helpers.Get<LinkLabel>(form, "FilteringStatusLink").Text);
                    Assert.Equal("Uninstall", Helpers.Get<Button>(form, "InstallButton").Text);
                }
                finally
                {
                    File.Delete(agentExePath);
                }
            }
        }
    }
}
