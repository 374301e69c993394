/*
 * Checks the culture-dependent string resources, and checks that the settings dialog builds fully
 * in German and in English, with SettingsFiles keeping the settings files apart.
 */
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace RemoteControlTool.Tests
{
    public class ProgramTests : System.IDisposable
    {
        private readonly SettingsFiles _files = new SettingsFiles();

        public void Dispose()
        {
            _files.Dispose();
        }

        [Fact]
        public void StringsComeInTheCurrentCultureAndAMissingIdIsMarked()
        {
            Program.Culture = new CultureInfo("de");
            Assert.Equal("Abbrechen", Program.GetStringResource("Cancel"));
            Program.Culture = new CultureInfo("en");
            Assert.Equal("Cancel", Program.GetStringResource("Cancel"));
            // An unknown id returns the marker MISSRESID: followed by the id instead of throwing.
            Assert.Equal("MISSRESID: NoSuchText", Program.GetStringResource("NoSuchText"));
        }

        [Fact]
        public void TheSettingsDialogOpensWithItsIconAndEveryTextInEitherLanguage()
        {
            Program.ProgramSettings = new CSettings();
            Program.ProgramSettings.LoadSettings();
            foreach (string[] language in new[] { new[] { "de", "Voreinstellungen" }, new[] { "en", "Settings" } })
            {
                Program.Culture = new CultureInfo(language[0]);
                using (Settings settings = new Settings())
                {
                    Assert.NotNull(settings.Icon);
                    Assert.Equal(language[1], settings.Text);
                    // A control whose text still starts with MISSRESID had no resource in that
                    // language.
                    Assert.DoesNotContain(AllControls(settings), control => control.Text.StartsWith("MISSRESID"));
                }
            }
        }

        private static Control[] AllControls(Control parent)
        {
            // Flattens the control tree depth first, each control followed by all its descendants,
            // so nested containers are searched too.
            return parent.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(AllControls(child))).ToArray();
        }
    }
}
