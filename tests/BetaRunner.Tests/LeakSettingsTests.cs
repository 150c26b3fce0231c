/*
 * Tests of how LeakSettings is saved and read back, and of the two UIs that write it: MainForm's
 * PreventLeaksCheckBox and LeakPreventionForm. Each test starts by saving its own settings, so
 * earlier tests do not affect the result.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace BetaRunner.Tests
{
    public class LeakSettingsTests
    {
        [Fact]
        public void GetSettings_ReadsTheFiltersOnlyWhileTheMasterFlagIsSet()
        {
            // Only the DoT flag is on. The exclusions must come back in the same order.
            new LeakSettings { DotPreventEnabled = true, ExcludedAddresses = new List<string> { "127.0.0.2", "localhost" } }.Save();
            var settings = LeakSettings.GetSettings();
            Assert.True(settings.DotPreventEnabled);
            Assert.False(settings.DohPreventEnabled || settings.StandardDnsPreventEnabled);
            Assert.Equal(new[] { "127.0.0.2", "localhost" }, settings.ExcludedAddresses);

            // Clearing this registry flag makes GetSettings report DoT off even though it was
            // saved on.
            Registry.SetValue(Utils.LeakPreventionEnabledRegKey, "Enable-Filtering", 0, RegistryValueKind.DWord);
            Assert.False(LeakSettings.GetSettings().DotPreventEnabled);

            // A default LeakSettings reads back with an empty exclusion list, not null.
            new LeakSettings().Save();
            Assert.Empty(LeakSettings.GetSettings().ExcludedAddresses);
        }

        [Fact]
        public void PreventLeaksBox_SwitchesTheFiltersAndKeepsTheExcludedAddresses()
        {
            new LeakSettings { DohPreventEnabled = true, ExcludedAddresses = new List<string> { "127.0.0.2" } }.Save();

            using (var form = new MainForm(null))
            {
                // UpdateUi reads the runner's version from the entry assembly, which the test host lacks.
                Helpers.Set(form, "m_inUpdateUi", true);
                var box = Helpers.Get<CheckBox>(form, "PreventLeaksCheckBox");
                // Only DoH was saved. Turning the box on leaves Standard and DoT off and keeps the
                // exclusion.
                box.Checked = true;
                var settings = LeakSettings.GetSettings();
                Assert.False(settings.StandardDnsPreventEnabled || settings.DotPreventEnabled);
                Assert.Equal(new[] { "127.0.0.2" }, settings.ExcludedAddresses);

                // Turning the box off reads back as LeakPreventEnabled false. Turning it on again
                // then gives all three filters on, with the exclusion still kept.
                box.Checked = false;
                Assert.False(LeakSettings.GetSettings().LeakPreventEnabled);
                box.Checked = true;
                settings = LeakSettings.GetSettings();
                Assert.True(settings.StandardDnsPreventEnabled && settings.DotPreventEnabled && settings.DohPreventEnabled);
                Assert.Equal(new[] { "127.0.0.2" }, settings.ExcludedAddresses);
            }
        }

        [Fact]
        public void LeakPreventionForm_ShowsTheSettingsAndOkSavesThem()
        {
            new LeakSettings { DohPreventEnabled = true }.Save();

            // The constructor shows the saved flags: DoH checked, Standard unchecked.
            using (var form = new LeakPreventionForm())
            {
                Assert.True(Helpers.Get<CheckBox>(form, "DohCheckBox").Checked);
                Assert.False(Helpers.Get<CheckBox>(form, "StandardDnsCheckBox").Checked);
                Helpers.Get<CheckBox>(form, "StandardDnsCheckBox").Checked = true;
                // The trailing ';' and the space before "localhost" are dropped on save, giving
                // two entries.
                Helpers.Get<TextBox>(form, "ExcludedAddressesTextBox").Text = "127.0.0.2; localhost;";
                Helpers.Call(form, "TheOkayButton_Click", null, EventArgs.Empty);
            }

            var settings = LeakSettings.GetSettings();
            Assert.True(settings.StandardDnsPreventEnabled && settings.DohPreventEnabled);
            // DoT was never checked in the form, so it stays off after OK.
            Assert.False(settings.DotPreventEnabled);
            Assert.Equal(new[] { "127.0.0.2", "localhost" }, settings.ExcludedAddresses);
        }
    }
}
