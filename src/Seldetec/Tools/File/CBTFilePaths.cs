namespace Seldetec.Tools.File
{
    /// <summary>
    /// Hilfsfunktionen für Dateien.
    /// </summary>
    public static class CBTFilePaths
    {
        /// <summary>
        /// Die Datei löschen. True, wenn sie danach nicht mehr besteht; false, wenn sie nicht
        /// gelöscht werden konnte.
        /// </summary>
        public static bool FileDelete(string fileName)
        {
            try
            {
                System.IO.File.Delete(fileName);
            }
            catch (System.Exception)
            {
                return false;
            }
            return !System.IO.File.Exists(fileName);
        }
    }
}
