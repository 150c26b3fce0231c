/*
 * Maps three DNS leak-prevention flags and an exclusion list to registry values. GetSettings reads
 * them back. When the master Enable-Filtering value is off, all three flags count as off whatever
 * their stored values. Save writes the master value as the OR of the three flags, then each flag
 * as a DWORD, then the exclusions joined by ';'.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace BetaRunner
{
    public class LeakSettings
    {
        /// <summary>
        /// Computed, not stored; Save persists it as the master switch under its own registry key.
        /// </summary>
        public bool LeakPreventEnabled => StandardDnsPreventEnabled || DotPreventEnabled || DohPreventEnabled;
        public bool StandardDnsPreventEnabled { get; set; } = false;
        public bool DotPreventEnabled { get; set; } = false;
        public bool DohPreventEnabled { get; set; } = false;
        public List<string> ExcludedAddresses { get; set; } = new List<string>();

        public static LeakSettings GetSettings() {
            var settings = new LeakSettings();

            // The master value lives in a different key from the individual Filter-* values.
            if (Utils.ReadRegBool(Utils.LeakPreventionEnabledRegKey, "Enable-Filtering")) {
                settings.StandardDnsPreventEnabled = Utils.ReadRegBool(
                        Utils.RunnerSettingsRegKey,
                        "Filter-DNS");
                settings.DotPreventEnabled = Utils.ReadRegBool(
                        Utils.RunnerSettingsRegKey,
                        "Filter-DoT");
                settings.DohPreventEnabled = Utils.ReadRegBool(
                        Utils.RunnerSettingsRegKey,
                        "Filter-DoH");
            }
            else {
                settings.StandardDnsPreventEnabled = false;
                settings.DotPreventEnabled = false;
                settings.DohPreventEnabled = false;
            }
            // Registry.GetValue returns null when the key itself is absent, and the "" default
            // when only the value is absent.
            var v = Registry.GetValue(
                    Utils.RunnerSettingsRegKey, 
                    "Excluded-Address-List", 
                    "");
            // For example, "x;y;" splits into "x", "y" and "", and the empty entry is removed
            // below.
            settings.ExcludedAddresses = v == null
                    ? new List<string>()
                    : new List<string>(v.ToString().Split(';'));
            // Remove drops only the first empty entry, such as the one a trailing ';' leaves; an
            // empty stored string gives an empty list.
            settings.ExcludedAddresses.Remove("");

            return settings;
        }

        public void Save() {
            // Written first; turning off all three flags also switches the master value off.
            Registry.SetValue(Utils.LeakPreventionEnabledRegKey, 
                    "Enable-Filtering", 
                    LeakPreventEnabled ? 1 : 0, 
                    RegistryValueKind.DWord);

            Registry.SetValue(Utils.RunnerSettingsRegKey, 
                    "Filter-DNS", 
                    StandardDnsPreventEnabled ? 1 : 0, 
                    RegistryValueKind.DWord);

            Registry.SetValue(Utils.RunnerSettingsRegKey, 
                    "Filter-DoT", 
                    DotPreventEnabled ? 1 : 0, 
                    RegistryValueKind.DWord);

            Registry.SetValue(Utils.RunnerSettingsRegKey, 
                    "Filter-DoH", 
                    DohPreventEnabled ? 1 : 0, 
                    RegistryValueKind.DWord);

            // An empty list is written as "", which GetSettings reads back as an empty list.
            Registry.SetValue(Utils.RunnerSettingsRegKey, 
                    "Excluded-Address-List",
                    string.Join(";", ExcludedAddresses),
                    RegistryValueKind.String);
            }
    }
}
