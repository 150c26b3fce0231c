/*
 * Loads and saves the runner's persisted state as indented JSON at one fixed file path. A missing
 * or unreadable file yields a fresh default state, whose keycode is the demo keycode name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace BetaRunner
{
    public class AppState {
        public string Keycode { get; set; } = Utils.DemoKeycodeName;
        public bool SentInitialPackage { get; set; }
        public List<string> SeenAgents { get; set; } = new List<string>();

        public static AppState GetAppState() {
            if (File.Exists(Utils.RunnerAppStateFilePath)) {
                try {
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<AppState>(System.IO.File.ReadAllText(Utils.RunnerAppStateFilePath));
                } catch (Exception e) {
                    // After the error is handled, control falls through and a default state is
                    // returned.
                    Utils.HandleExp(e);
                }
            }

            return new AppState();
        }

        public void Save() {
            var newAppState = Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
            // Overwrites the whole file with every public property.
            File.WriteAllText(Utils.RunnerAppStateFilePath, newAppState);
        }
    }
}
