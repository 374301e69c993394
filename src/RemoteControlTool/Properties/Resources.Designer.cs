using System.Globalization;
using System.Resources;

namespace RemoteControlTool.Properties
{
    /// <summary>
    /// Zugriff auf die übersetzten Texte des Programms (Resources.resx und Resources.de.resx).
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        /// <summary>
        /// Der ResourceManager für die Texte dieser Assembly.
        /// </summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("RemoteControlTool.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Die Sprache, in der die Texte gesucht werden.
        /// </summary>
        internal static CultureInfo Culture { get; set; }
    }
}
