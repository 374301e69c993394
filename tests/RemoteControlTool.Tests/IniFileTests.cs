/*
 * Exercises IniFile on a temporary file: typed reads and writes with defaults, culture-independent
 * numbers, dates and fonts, the section attribute, scrambled values, removal of keys and sections,
 * and deleting the file. WriteValueEx and ReadValueEx convert values to and from the stored text,
 * while ReadValue and WriteValue handle raw strings.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using Xunit;

namespace RemoteControlTool.Tests
{
    public class IniFileTests : IDisposable
    {
        /// <summary>
        /// xUnit creates one instance per test, so each test gets its own file through the new
        /// GUID, and Dispose deletes it.
        /// </summary>
        private readonly string _file = Path.Combine(Path.GetTempPath(), "IniFileTests-" + Guid.NewGuid() + ".ini");
        private readonly IniFile _ini;

        public IniFileTests()
        {
            _ini = new IniFile(_file, "Schlüssel");
        }

        public void Dispose()
        {
            File.Delete(_file);
        }

        [Fact]
        public void TypedValuesReadBackAndMissingKeysGiveTheDefault()
        {
            _ini.WriteValueEx("SETTINGS", "Port", 9100, false);
            _ini.WriteValueEx("SETTINGS", "Active", true, false);
            _ini.WriteValueEx("SETTINGS", "Name", "Jürgen Müller\r\nZeile 2", false);
            _ini.WriteValueEx("SETTINGS", "Suffix", new byte[] { 13, 10 }, false);

            // Section and key are read back in different letter case, so lookups ignore case.
            Assert.Equal(9100, _ini.ReadValueEx(0, "settings", "PORT"));
            Assert.True(_ini.ReadValueEx(false, "SETTINGS", "Active"));
            Assert.Equal("Jürgen Müller\r\nZeile 2", _ini.ReadValueEx("", "SETTINGS", "Name"));
            // A byte array is stored as comma-separated decimals: bytes 13 and 10 give 13,10.
            Assert.Equal("13,10", _ini.ReadValueEx("", "SETTINGS", "Suffix"));
            Assert.Equal(7, _ini.ReadValueEx(7, "SETTINGS", "Missing"));
            Assert.Equal("Vorgabe", _ini.ReadValueEx("Vorgabe", "SETTINGS", "Missing"));
            // With an empty string as the default, a missing key returns null, while a non-empty
            // default such as Vorgabe comes back unchanged.
            Assert.Null(_ini.ReadValueEx("", "SETTINGS", "Missing"));

            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            DateTime date = new DateTime(2026, 12, 14, 8, 30, 0);
            try
            {
                // Each round trip runs under the invariant culture and under de-DE, whose decimal
                // separator is a comma.
                foreach (string name in new[] { "", "de-DE" })
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(name);
                    _ini.WriteValueEx("SETTINGS", "Double", 1.5, false);
                    _ini.WriteValueEx("SETTINGS", "Float", 0.25f, false);
                    _ini.WriteValueEx("SETTINGS", "Date", date, false);
                    _ini.WriteValueEx("SETTINGS", "Font", new Font(FontFamily.GenericSansSerif, 10.5f), false);

                    Assert.Equal(1.5, _ini.ReadValueEx(0.0, "SETTINGS", "Double"));
                    Assert.Equal(0.25f, _ini.ReadValueEx(0f, "SETTINGS", "Float"));
                    Assert.Equal(date, _ini.ReadValueEx(DateTime.Now, "SETTINGS", "Date"));
                    Assert.Equal(date, _ini.ReadValueEx((DateTime?)null, "SETTINGS", "Date"));
                    // The font's size is the second comma-separated part and stays 10.5 under
                    // de-DE, so it is written with a dot whatever the culture.
                    Assert.Equal("10.5", _ini.ReadValueEx("", "SETTINGS", "Font").Split(',')[1]);
                }

                // Written under one culture, read under another.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("th-TH");
                // th-TH formats dates in the Thai Buddhist calendar by default, so reading the
                // date back under de-DE shows that the stored text does not depend on the writing
                // culture.
                _ini.WriteValueEx("SETTINGS", "Date", date, false);
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                Assert.Equal(date, _ini.ReadValueEx(DateTime.Now, "SETTINGS", "Date"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            // The section attribute is added once, on writing and on reading alike.
            _ini.SectionAttribute = "_2";
            _ini.WriteValueEx("SETTINGS", "Port", 9101, false);
            Assert.Equal(9101, _ini.ReadValueEx(0, "SETTINGS", "Port"));
            // Read as raw text under the same attribute, the key gives 9101, not the 9100 written
            // earlier without the attribute.
            Assert.Equal("9101", _ini.ReadValueEx("", "SETTINGS", "Port"));
        }

        [Fact]
        public void EncryptedValuesAreStoredScrambledAndReadBack()
        {
            _ini.WriteValueEx("SECURITY32", "Password", "geheim", true);

            string stored;
            _ini.ReadValue("SECURITY32", "Password", "", out stored);
            // ReadValue returns the stored text unconverted, and that text differs from the plain
            // value.
            Assert.NotEqual("geheim", stored);
            Assert.Equal("geheim", _ini.ReadValueEx("", "SECURITY32", "Password", true));
            Assert.Null(_ini.ReadValueEx("", "SECURITY32", "Missing", true));

            // Writing null with scrambling leaves a value that reads back as empty, not as a
            // missing key, which would give null.
            _ini.WriteValueEx("SECURITY32", "Password", null, true);
            Assert.Equal("", _ini.ReadValueEx("", "SECURITY32", "Password", true));

            _ini.SectionAttribute = "_2";
            _ini.WriteValueEx("SECURITY32", "Password", "geheim", true);
            Assert.Equal("geheim", _ini.ReadValueEx("", "SECURITY32", "Password", true));
        }

        [Fact]
        public void KeysAndSectionsAreRemovedAndSectionsListed()
        {
            _ini.WriteValue("SETTINGS", "A", "1");
            _ini.WriteValue("SETTINGS", "B", "2");
            _ini.WriteValue("INTERNATIONAL", "Language", "de");

            string sections;
            _ini.ReadSections(out sections, _file);
            // Section names come back in the order they were written, each followed by a NUL
            // character, all in one string.
            Assert.Equal("SETTINGS\0INTERNATIONAL\0", sections);

            _ini.RemoveValue("SETTINGS", "A");
            Assert.Null(_ini.ReadValueEx("", "SETTINGS", "A"));
            Assert.Equal("2", _ini.ReadValueEx("", "SETTINGS", "B"));

            // RemoveSection drops every key in the section, so B, still present before, now reads
            // as missing.
            _ini.RemoveSection("SETTINGS");
            _ini.ReadSections(out sections, _file);
            Assert.Equal("INTERNATIONAL\0", sections);
            Assert.Null(_ini.ReadValueEx("", "SETTINGS", "B"));
        }

        [Fact]
        public void DeleteFileRemovesTheFileAndNeedsAName()
        {
            _ini.WriteValue("SETTINGS", "A", "1");

            Assert.True(_ini.DeleteFile());
            Assert.False(File.Exists(_file));
            // An IniFile built without a file name has nothing to delete, so DeleteFile returns
            // false.
            Assert.False(new IniFile().DeleteFile());
        }
    }
}
