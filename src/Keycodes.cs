/*
 * Validates a keycode entered by the user and derives the keycode handed to the agent. Both
 * methods compare against the demo key from NetState.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.ServiceProcess;

namespace BetaRunner
{
    public static class Keycodes {
        public static string GetNewKeycode(string keycode) {
            var newKeycode = keycode;
            var netState = NetState.GetNetState();
            var demoKey = netState.demoKey;

            // This check comes before the demo mapping, so with the anti-virus present a demo or
            // blank keycode is refused rather than mapped to the demo name.
            if (Utils.IsWsaInstalled) {
                if (Utils.IsDemoKeycode(newKeycode, demoKey) || string.IsNullOrEmpty(newKeycode)) {
                    RunnerLog.ShowLog("Belnetia SecureAnywhere anti-virus is installed, you must enter its keycode.");
                    return null;
                }
            }

            if (Utils.IsDemoKeycode(newKeycode, demoKey)) {
                // Demo keycodes are stored under the fixed demo name, not as typed.
                newKeycode = Utils.DemoKeycodeName;
            }
            else if (!Utils.IsKeycodeValid(newKeycode)) {
                RunnerLog.ShowLog("Invalid Keycode.  Please enter a valid Site keycode or leave this field blank.");
                // Null signals rejection to the caller, after the message has been shown.
                return null;
            }

            return newKeycode;

        }

        /// <summary>
        /// The keycode as the beta server and the agent installer take it: a demo keycode becomes
        /// the server's demo key, and only letters and digits are kept.
        /// </summary>
        public static string GetAgentKeycode() {
            var keycode = AppState.GetAppState().Keycode;

            var netState = NetState.GetNetState();

            if (Utils.IsDemoKeycode(keycode, netState.demoKey)) {
                keycode = netState.demoKey;
            }

            // For example, "AB-12 34" becomes "AB1234".
            return new string(keycode.Where(c => Char.IsLetterOrDigit(c)).ToArray());
        }
    }
}
