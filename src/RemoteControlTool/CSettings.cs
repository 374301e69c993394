/*
 * Loads and saves the tool's settings in an INI file under the common application data folder.
 * LoadSettings picks the UI language first and sets Program.Culture from it. It then fills the
 * public fields, using a built-in default for any key that is missing. SaveSettings writes the
 * same keys back in matching formats, so a save followed by a load gives the same values. Both
 * methods open a fresh IniFile each time, and the CSettings object shares no other state between
 * them.
 */
namespace RemoteControlTool
{
    using System;
    using System.IO;
    using System.Net;
    using System.Globalization;
    
    using PostSharp.Aspects;

    public class CSettings
    {
        private const string FILENAME = "ApplicationSettings.ini";
        private const string REMOTECONTROLTOOL = "RemoteControlTool";
        private const string DIGICONTROL = "DigiControl";
        
        /// <summary>
        /// Both paths end in the same file name and differ only in their subfolder. The first is
        /// only read, for the language; the second holds everything this class loads and saves.
        /// </summary>
        private readonly string FilePathNameDigiControl  = string.Format("{0}\\{1}\\{2}\\{3}" , Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) ,"seldetec", DIGICONTROL        , FILENAME);
        private readonly string FilePathNameRemoteControlTool = string.Format("{0}\\{1}\\{2}\\{3}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "seldetec", REMOTECONTROLTOOL, FILENAME);

        //Terminal Parameter
        public IPAddress RemoteNetworkAddress;
        public int Port;
        public byte[] ControlSuffixSend;//Steuerzeichen die beim "Drucken" noch automatisch angehängt werden sollen
        public bool ShowTerminal;
        public string Command;

        public string PreDefCommand1;
        public string PreDefCommand2;
        public string PreDefParameter1;
        public string PreDefParameter2;

        public string FunctionKeyCommand1;
        public string FunctionKeyCommand2;
        public string DescriptionCommand1;
        public string DescriptionCommand2;
        
        public bool SelectAllParam1;
        public bool SelectAllParam2;

        /// <summary>
        /// Set the Language of the Programm
        /// </summary>
        private String InitCulture()
        {
            string Result;
            // The five LCIDs listed below give "de" and any other LCID gives "en". For example, a
            // Swiss German system (2055) gives "de".
            int LCID = CultureInfo.CurrentCulture.LCID;

            //https://de.wikipedia.org/wiki/Sprachencode_(Microsoft)

            //de - Austria
            //de - Germany
            //de - Liechtenstein
            //de - Luxembourg
            //de - Swiss

            //de - 1031
            //de - (Switzerland): 2055
            //de - (Austria): 3079
            //de - (Luxembourg): 4103
            //de - (Liechtenstein): 5127

            if( LCID == 1031 | LCID == 3079 | LCID == 2055 | LCID == 4103 | LCID == 5127)//de
                Result = "de";
            else //en
                Result = "en";

            return Result;
        }

        /// <summary>
        /// Diese methode liest alle ini-Strings und setzt die Objekt-Properties entsprechend.
        /// </summary>
        public bool LoadSettings()
        {
            string strReturnString;
            string strCulture;

            // CreateDirectory does nothing if the folder already exists, so this is cheap to
            // repeat on every load.
            Directory.CreateDirectory(Path.GetDirectoryName(FilePathNameDigiControl));

            //load special settings of DigiControl
            IniFile Ini = new IniFile(FilePathNameDigiControl, "");
            // The default is empty, so an empty result means the other file has no language key.
            // Only then is the Windows culture asked for.
            Ini.ReadValue(CBTParameterBase.eParamSection.INTERNATIONAL.ToString(), CBTParameterBase.eParamKeys.Language.ToString(), "", out strCulture);

            if (String.IsNullOrEmpty(strCulture))
                strCulture = InitCulture(); //get Language of windows

            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(this.FilePathNameRemoteControlTool));

            //don't forget to reinit ini. ist set back to the original file by the DigiControl Settings above.
            Ini = new IniFile(FilePathNameRemoteControlTool, "");
            // strCulture is both the default and the output. A language stored in this tool's own
            // file overrides the one found above; if that key is missing, the earlier value is
            // kept.
            Ini.ReadValue(CBTParameterBase.eParamSection.INTERNATIONAL.ToString(), CBTParameterBase.eParamKeys.Language.ToString(), strCulture, out strCulture); 
            // The name must be one CultureInfo accepts. SaveSettings writes
            // Program.Culture.ToString() back, so "de" is read back as "de".
            Program.Culture = new CultureInfo(strCulture);

            string MachineName = Dns.GetHostName();
            IPHostEntry ipHostEntry = Dns.GetHostByName(MachineName);
            // The first address of the local host is only the fallback for a missing
            // RemoteNetworkAddress key.
            string defaultLocalAdress = ipHostEntry.AddressList[0].ToString();

            Ini.ReadValue(CBTParameterBase.eParamSection.SETTINGS.ToString(), CBTParameterBase.eParamKeys.RemoteNetworkAddress.ToString(), defaultLocalAdress, out strReturnString);
            // If the text is not an IP address, TryParse leaves RemoteNetworkAddress null.
            // SaveSettings then writes "" and so deletes the key.
            IPAddress.TryParse(strReturnString, out this.RemoteNetworkAddress);

            // For each key, ReadValue returns the stored text, or the default given here when the
            // key is absent. Any "%nl%" in the text is turned back into a line break.
            Ini.ReadValue(CBTParameterBase.eParamSection.SETTINGS.ToString(), CBTParameterBase.eParamKeys.Command.ToString(),                "GM",        out this.Command);
            Ini.ReadValue(CBTParameterBase.eParamSection.SETTINGS.ToString(), CBTParameterBase.eParamKeys.PreDefCommand1.ToString(),         "SU %%",     out this.PreDefCommand1);
            Ini.ReadValue(CBTParameterBase.eParamSection.SETTINGS.ToString(), CBTParameterBase.eParamKeys.PreDefCommand2.ToString(),         "SO 0 %%",   out this.PreDefCommand2);
            Ini.ReadValue(CBTParameterBase.eParamSection.SETTINGS.ToString(), CBTParameterBase.eParamKeys.PreDefParameter1.ToString(),       "Hans Mustermann", out this.PreDefParameter1);
            Ini.ReadValue(CBTParameterBase.eParamSection.SETTINGS.ToString(), CBTParameterBase.eParamKeys.PreDefParameter2.ToString(),       "INFO?",     out this.PreDefParameter2);
            // bool.Parse accepts "True" and "False" in any case. SaveSettings writes
            // bool.ToString(), which parses back to the same value.
            Ini.ReadValue(CBTParameterBase.eParamSection.SETTINGS.ToString(), CBTParameterBase.eParamKeys.SelectAllParam1.ToString(),        "true",      out strReturnString); this.SelectAllParam1 = bool.Parse(strReturnString);
            Ini.ReadValue(CBTParameterBase.eParamSection.SETTINGS.ToString(), CBTParameterBase.eParamKeys.SelectAllParam2.ToString(),        "true",      out strReturnString); this.SelectAllParam2 = bool.Parse(strReturnString);
            Ini.ReadValue(CBTParameterBase.eParamSection.SETTINGS.ToString(), CBTParameterBase.eParamKeys.Port.ToString(),                   "9100",      out strReturnString); this.Port = int.Parse(strReturnString);

            // The value is a comma list of decimal byte values. For example, the default "13,10"
            // splits into two parts and gives a two-byte array {13, 10}. Each part must be 0–255
            // for byte.Parse.
            Ini.ReadValue(CBTParameterBase.eParamSection.SETTINGS.ToString(), CBTParameterBase.eParamKeys.ControlSuffixSend.ToString(),      "13,10",     out strReturnString);
            string[] parts = strReturnString.Split(',');
            // The array length always equals the number of comma parts, so "7" gives one byte.
            this.ControlSuffixSend = new byte[ parts.Length];
            for(int i=0; i<parts.Length; i++)
                ControlSuffixSend[i] = byte.Parse(parts[i]);

            Ini.ReadValue(CBTParameterBase.eParamSection.SETTINGS.ToString(), CBTParameterBase.eParamKeys.ShowTerminal.ToString(),           "false",     out strReturnString); this.ShowTerminal = bool.Parse(strReturnString);

            Ini.ReadValue(CBTParameterBase.eParamSection.SETTINGS.ToString(), CBTParameterBase.eParamKeys.FunctionKeyCommand1.ToString(),    "F7",        out this.FunctionKeyCommand1);
            Ini.ReadValue(CBTParameterBase.eParamSection.SETTINGS.ToString(), CBTParameterBase.eParamKeys.FunctionKeyCommand2.ToString(),    "F8",        out this.FunctionKeyCommand2);

            Ini.ReadValue(CBTParameterBase.eParamSection.SETTINGS.ToString(), CBTParameterBase.eParamKeys.DescriptionCommand1.ToString(),    "SetUser",                   out this.DescriptionCommand1);
            Ini.ReadValue(CBTParameterBase.eParamSection.SETTINGS.ToString(), CBTParameterBase.eParamKeys.DescriptionCommand2.ToString(),    "SetOrder INFO?",            out this.DescriptionCommand2);

            // Returns true whenever it gets this far. A parse error in any line above ends the
            // method with an exception instead.
            return true;
        }

        /// <summary>
        /// Diese methode speichert alle Properties eines Objekts im ini als String.
        /// </summary>
        public bool SaveSettings()
        {
            // The INI file can only be created if its folder exists.
            Directory.CreateDirectory(Path.GetDirectoryName(FilePathNameRemoteControlTool));

            IniFile Ini = new IniFile(FilePathNameRemoteControlTool, "");

            // Language goes to this tool's own file, where LoadSettings gives it priority over the
            // other file.
            Ini.WriteValue(CBTParameterBase.eParamSection.INTERNATIONAL.ToString(), CBTParameterBase.eParamKeys.Language.ToString(), Program.Culture.ToString());

            // A missing address (null) gives "" and deletes the key, so the next load takes the
            // default again.
            Ini.WriteValue(CBTParameterBase.eParamSection.SETTINGS.ToString(), CBTParameterBase.eParamKeys.RemoteNetworkAddress.ToString(), Convert.ToString(RemoteNetworkAddress));

            // WriteValue stores line breaks as "%nl%", which ReadValue turns back into "\r\n", so
            // multi-line commands round-trip. An empty string deletes the key, and the next load
            // then takes the default. A null field makes WriteValue catch an exception and write
            // nothing, so the old value stays.
            Ini.WriteValue(CBTParameterBase.eParamSection.SETTINGS.ToString(), CBTParameterBase.eParamKeys.Command.ToString(), Command);
            Ini.WriteValue(CBTParameterBase.eParamSection.SETTINGS.ToString(), CBTParameterBase.eParamKeys.PreDefCommand1.ToString(), PreDefCommand1);
            Ini.WriteValue(CBTParameterBase.eParamSection.SETTINGS.ToString(), CBTParameterBase.eParamKeys.PreDefCommand2.ToString(), PreDefCommand2);
            Ini.WriteValue(CBTParameterBase.eParamSection.SETTINGS.ToString(), CBTParameterBase.eParamKeys.PreDefParameter1.ToString(), PreDefParameter1);
            Ini.WriteValue(CBTParameterBase.eParamSection.SETTINGS.ToString(), CBTParameterBase.eParamKeys.PreDefParameter2.ToString(), PreDefParameter2);

            Ini.WriteValue(CBTParameterBase.eParamSection.SETTINGS.ToString(), CBTParameterBase.eParamKeys.SelectAllParam1.ToString(), SelectAllParam1.ToString());
            Ini.WriteValue(CBTParameterBase.eParamSection.SETTINGS.ToString(), CBTParameterBase.eParamKeys.SelectAllParam2.ToString(), SelectAllParam2.ToString());
            
            // Written as plain decimal so that int.Parse in LoadSettings reads it back.
            Ini.WriteValue(CBTParameterBase.eParamSection.SETTINGS.ToString(), CBTParameterBase.eParamKeys.Port.ToString(), Port.ToString());

            // Joins the bytes with commas, the inverse of the split in LoadSettings. For example,
            // {13, 10} becomes "13,10". An empty array gives "", which deletes the key, so the
            // next load restores "13,10".
            string complete = "";
            foreach (byte b in ControlSuffixSend)
            {
                if (complete.Length > 0)
                    complete += ",";
                complete += b.ToString();
            }
            Ini.WriteValue(CBTParameterBase.eParamSection.SETTINGS.ToString(), CBTParameterBase.eParamKeys.ControlSuffixSend.ToString(), complete);
            Ini.WriteValue(CBTParameterBase.eParamSection.SETTINGS.ToString(), CBTParameterBase.eParamKeys.ShowTerminal.ToString(), ShowTerminal.ToString());


            Ini.WriteValue(CBTParameterBase.eParamSection.SETTINGS.ToString(), CBTParameterBase.eParamKeys.FunctionKeyCommand1.ToString(), FunctionKeyCommand1);
            Ini.WriteValue(CBTParameterBase.eParamSection.SETTINGS.ToString(), CBTParameterBase.eParamKeys.FunctionKeyCommand2.ToString(), FunctionKeyCommand2);

            Ini.WriteValue(CBTParameterBase.eParamSection.SETTINGS.ToString(), CBTParameterBase.eParamKeys.DescriptionCommand1.ToString(), DescriptionCommand1);
            Ini.WriteValue(CBTParameterBase.eParamSection.SETTINGS.ToString(), CBTParameterBase.eParamKeys.DescriptionCommand2.ToString(), DescriptionCommand2);

            // WriteValue catches its own exceptions, so reaching this line does not mean every key
            // was written.
            return true;
        }
    }
}
