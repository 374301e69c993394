/*
 * Helpers shared by the tests: SettingsFiles isolates the two settings files under the common
 * application data folder, and Wait polls a condition. Parallel runs are turned off for the whole
 * assembly because the tests share static program state and these files.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

// The tests share Program.ProgramSettings, Program.Culture and the settings files.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RemoteControlTool.Tests
{
    /// <summary>
    /// The two files that CSettings reads: each test starts without them, and what was there
    /// before is put back afterwards.
    /// </summary>
    public sealed class SettingsFiles : IDisposable
    {
        public static readonly string RemoteControlTool = PathOf("RemoteControlTool");
        public static readonly string DigiControl = PathOf("DigiControl");

        public SettingsFiles()
        {
            // An existing file is copied aside as .bak and deleted, so each test starts as on a
            // machine without settings.
            foreach (string file in new[] { RemoteControlTool, DigiControl })
            {
                if (File.Exists(file))
                {
                    File.Copy(file, file + ".bak", true);
                    File.Delete(file);
                }
            }
        }

        public void Dispose()
        {
            // Whatever the test wrote is deleted first, and then the backup, if there is one, is
            // moved back into place.
            foreach (string file in new[] { RemoteControlTool, DigiControl })
            {
                if (File.Exists(file))
                {
                    File.Delete(file);
                }
                if (File.Exists(file + ".bak"))
                {
                    File.Move(file + ".bak", file);
                }
            }
        }

        private static string PathOf(string folder)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "seldetec", folder, "ApplicationSettings.ini");
        }
    }

    internal static class Wait
    {
        public static void Until(Func<bool> condition)
        {
            // Polls every 20 ms and fails once ten seconds have passed; the condition is checked
            // before the time, so a condition that is already true never fails.
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(10), "timed out");
                Thread.Sleep(20);
            }
        }
    }
}
