/*
 * Checks CSettings against the two settings files, which SettingsFiles removes before each test
 * and restores after it. The tests cover the defaults when no file exists, a round trip of every
 * public field, the order in which the language is chosen, removal of keys for empty values and a
 * malformed port. Each test builds a fresh CSettings through Load. Tests change both
 * Program.Culture and the thread culture, so Dispose puts the thread culture back before the files
 * are restored.
 */
using System;
using System.Globalization;
using System.Net;
using System.Reflection;
using System.Threading;
using Xunit;

namespace RemoteControlTool.Tests
{
    public class CSettingsTests : IDisposable
    {
        private readonly SettingsFiles _files = new SettingsFiles();
        /// <summary>
        /// Captured when xUnit creates the instance for a test, before the test body changes the
        /// thread culture.
        /// </summary>
        private readonly CultureInfo _systemCulture = Thread.CurrentThread.CurrentCulture;

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = _systemCulture;
            _files.Dispose();
        }

        /// <summary>
        /// LoadSettings is expected to report success even when neither file exists.
        /// </summary>
        private static CSettings Load()
        {
            CSettings settings = new CSettings();
            Assert.True(settings.LoadSettings());
            return settings;
        }

        [Fact]
        public void MissingFilesGiveTheDefaults()
        {
            // Both files are absent, so every value below is a default.
            CSettings settings = Load();

            Assert.NotNull(settings.RemoteNetworkAddress);
            Assert.Equal(9100, settings.Port);
            // The default send suffix is CR LF, bytes 13 and 10.
            Assert.Equal(new byte[] { 13, 10 }, settings.ControlSuffixSend);
            Assert.False(settings.ShowTerminal);
            Assert.Equal("GM", settings.Command);
            Assert.Equal("SU %%", settings.PreDefCommand1);
            Assert.Equal("SO 0 %%", settings.PreDefCommand2);
            Assert.Equal("Hans Mustermann", settings.PreDefParameter1);
            Assert.Equal("INFO?", settings.PreDefParameter2);
            Assert.Equal("F7", settings.FunctionKeyCommand1);
            Assert.Equal("F8", settings.FunctionKeyCommand2);
            Assert.Equal("SetUser", settings.DescriptionCommand1);
            Assert.Equal("SetOrder INFO?", settings.DescriptionCommand2);
            Assert.True(settings.SelectAllParam1);
            Assert.True(settings.SelectAllParam2);
        }

        [Fact]
        public void EverySettingIsSavedAndLoadedBack()
        {
            CSettings settings = Load();
            settings.RemoteNetworkAddress = IPAddress.Parse("127.0.0.1");
            settings.Port = 9200;
            settings.ControlSuffixSend = new byte[] { 3, 13 };
            settings.ShowTerminal = true;
            settings.Command = "ST";
            settings.PreDefCommand1 = "NAME %%";
            settings.PreDefCommand2 = "ORDER 1 %%";
            settings.PreDefParameter1 = "Jürgen Müller";
            settings.PreDefParameter2 = "Größe";
            settings.FunctionKeyCommand1 = "F2";
            settings.FunctionKeyCommand2 = "F3";
            settings.DescriptionCommand1 = "Benutzer";
            settings.DescriptionCommand2 = "Auftrag";
            settings.SelectAllParam1 = false;
            settings.SelectAllParam2 = false;
            // The language is set just before saving, so SaveSettings stores the current
            // Program.Culture along with the fields.
            Program.Culture = new CultureInfo("de");
            Assert.True(settings.SaveSettings());

            // Switching to English before loading shows that the loaded language comes from the
            // file, not from what was set last.
            Program.Culture = new CultureInfo("en");
            CSettings loaded = Load();

            Assert.Equal("de", Program.Culture.Name);
            // Every public field of CSettings is compared, so a field added to the class is
            // checked by this round trip without changing the test.
            foreach (FieldInfo field in typeof(CSettings).GetFields())
            {
                Assert.Equal(field.GetValue(settings), field.GetValue(loaded));
            }
        }

        [Fact]
        public void TheLanguageComesFromThisToolsFileThenDigiControlsThenTheSystem()
        {
            // With no files, de-AT is reduced to its neutral language, de.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-AT");
            Load();
            Assert.Equal("de", Program.Culture.Name);

            // French falls back to English.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
            Load();
            Assert.Equal("en", Program.Culture.Name);

            // An entry in the other folder's file outranks the system culture.
            new IniFile(SettingsFiles.DigiControl, "").WriteValue("INTERNATIONAL", "Language", "de");
            Load();
            Assert.Equal("de", Program.Culture.Name);

            // An entry in this tool's own file outranks the other file's entry.
            new IniFile(SettingsFiles.RemoteControlTool, "").WriteValue("INTERNATIONAL", "Language", "en");
            Load();
            Assert.Equal("en", Program.Culture.Name);
        }

        [Fact]
        public void AnEmptyValueDeletesItsKeySoTheDefaultComesBack()
        {
            CSettings settings = Load();
            settings.Command = "";
            settings.ControlSuffixSend = new byte[0];
            Program.Culture = new CultureInfo("en");
            settings.SaveSettings();

            string stored;
            // The default "none" comes back, which shows that saving an empty value removed the
            // key instead of storing an empty string.
            new IniFile(SettingsFiles.RemoteControlTool, "").ReadValue("SETTINGS", "Command", "none", out stored);
            Assert.Equal("none", stored);
            CSettings loaded = Load();
            // With the keys gone, loading brings back the defaults GM and CR LF.
            Assert.Equal("GM", loaded.Command);
            Assert.Equal(new byte[] { 13, 10 }, loaded.ControlSuffixSend);
        }

        [Fact]
        public void AMalformedPortThrows()
        {
            Load();
            // A port that is not all digits makes LoadSettings throw FormatException instead of
            // using the default.
            new IniFile(SettingsFiles.RemoteControlTool, "").WriteValue("SETTINGS", "Port", "91OO");

            Assert.Throws<FormatException>(() => new CSettings().LoadSettings());
        }
    }
}
