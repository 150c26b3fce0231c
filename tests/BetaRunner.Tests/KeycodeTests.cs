using System.IO;
using System.Linq;
using System.Net;
using Xunit;

namespace BetaRunner.Tests
{
    public class KeycodeTests
    {
        [Fact]
        public void GetNetState_ListsBothAgentVersionsWithTheMd5OfTheirFiles()
        {
            var netState = NetState.GetNetState();

            Assert.Equal(new[] { "4.4.1.2", "4.4.0.1" }, netState.agentVersions.Select(v => v.version));
            using (var client = new WebClient())
            {
                // The runner installer is appended, so its MD5 is checked along with both agent
                // installers.
                foreach (var version in netState.agentVersions.Append(netState.runnerVersion))
                {
                    string path = Path.GetTempFileName();
                    client.DownloadFile(version.url, path);
                    Assert.Equal(version.md5, Utils.Md5File(path));
                }
            }
            Assert.True(netState.IsVersionBeta("4.4.0.1"));
            // A version missing from the list is not beta.
            Assert.False(netState.IsVersionBeta("4.3.0.0"));
        }

        [Fact]
        public void GetNewKeycode_KeepsASiteKeycodeAndTurnsTheDemoKeyIntoTheDemoName()
        {
            string demoKey = NetState.GetNetState().demoKey;

            // A full site keycode comes back unchanged. The demo key in lower case and an empty
            // string both come back as DemoKeycodeName.
            Assert.Equal("abcde-12345-FGHIJ-67890", Keycodes.GetNewKeycode("abcde-12345-FGHIJ-67890"));
            Assert.Equal(Utils.DemoKeycodeName, Keycodes.GetNewKeycode(demoKey.ToLower()));
            Assert.Equal(Utils.DemoKeycodeName, Keycodes.GetNewKeycode(""));
        }

        [Fact]
        public void KeycodeRules_CountOnlyLettersAndDigitsAndSeeThroughQuotes()
        {
            // Only letters and digits count, so spaces, dashes and underscores are ignored. 20 of
            // them is valid, and 19 or 21 is not.
            Assert.True(Utils.IsKeycodeValid("ABCDE 12345-FGHIJ_67890"));
            Assert.False(Utils.IsKeycodeValid("ABCDE-12345-FGHIJ-6789"));
            Assert.False(Utils.IsKeycodeValid("ABCDE-12345-FGHIJ-678901"));
            // Input made only of spaces and quotes counts as demo. "demo-key" matches DEMOKEY
            // regardless of case and the dash.
            Assert.True(Utils.IsDemoKeycode(" \" \" ", "DEMOKEY"));
            Assert.True(Utils.IsDemoKeycode("demo-key", "DEMOKEY"));
            Assert.False(Utils.IsDemoKeycode("ABCDE-12345-FGHIJ-67890", "DEMOKEY"));
        }
    }
}
