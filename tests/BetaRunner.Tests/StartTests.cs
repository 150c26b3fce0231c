/*
 * Builds a SplashForm and a MainForm that receives the splash. It checks the splash blurb is
 * non-empty and the main banner image is loaded. It also checks that the settings button sits
 * inside groupBox1 with the text "Settings".
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BetaRunner.Tests
{
    public class StartTests
    {
        [Fact]
        public void SplashAndMainWindow_OpenWithTheirResourcesAndTheSettingsButton()
        {
            using (var splash = new SplashForm())
            using (var form = new MainForm(splash))
            {
                Assert.NotEmpty(Helpers.Get<TextBox>(splash, "BlurbTextBox").Text);
                Assert.NotNull(form.BannerPictureBox.Image);
                var settingsButton = Helpers.Get<Button>(form, "LeakSettingsButton");
                Assert.Contains(settingsButton, Helpers.Get<GroupBox>(form, "groupBox1").Controls.Cast<Control>());
                Assert.Equal("Settings", settingsButton.Text);
            }
        }
    }
}
