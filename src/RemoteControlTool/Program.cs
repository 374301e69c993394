using System;
using System.Globalization;
using System.Windows.Forms;
using RemoteControlTool.Properties;

namespace RemoteControlTool
{
    internal static class Program
    {
        public const string BUILD_DATE = "06.06.2012";
        public static CSettings ProgramSettings;

        public static CultureInfo Culture
        {
            get { return Resources.Culture; }
            set { Resources.Culture = value; }
        }

        /// <summary>
        ///   Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Settings must be loaded before Main is created, because the form and the client read
            // Program.ProgramSettings.
            ProgramSettings = new CSettings();
            ProgramSettings.LoadSettings();
            Application.Run(new Main());
            // Runs only after the main window closes, so changes are saved on a normal exit.
            ProgramSettings.SaveSettings();
        }

        /// <summary>
        ///   Retournes the translation of the string of the current culture
        /// </summary>
        /// <param name = "resId">ID of the translated string</param>
        /// <returns></returns>
        public static string GetStringResource(string resId)
        {
            // Looks up the text in the culture set through Program.Culture, which is shared with
            // the generated Resources class.
            string resString = Resources.ResourceManager.GetString(resId, Culture);
            if (string.IsNullOrEmpty(resString))
            {
                // A missing or empty translation shows its id instead of failing, e.g. "MISSRESID:
                // Title".
                resString = string.Format("MISSRESID: {0}", resId);
            }
            return resString;
        }
    }
}
