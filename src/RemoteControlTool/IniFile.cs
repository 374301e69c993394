using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

using Seldetec.Tools.Crypt.CCryptCRC;
using Seldetec.Tools.File;
using System.Windows.Forms;

namespace RemoteControlTool
{
    /// <summary>
    /// Reads and writes INI values through the Windows profile API. Values are single-line text: CR
    /// LF is stored as %nl% and restored on read. ReadValue and WriteValue append SectionAttribute
    /// to the section name.
    /// </summary>
    public class IniFile
    {
        /// <summary>
        /// Read results are decoded from bytes with this code page.
        /// </summary>
        private const int _EngCodePage = 1252;              // Code-Page 1252 = ANSI Lateinisches Alphabet 1
        
        /// <summary>
        /// Declared without CharSet, so the ANSI variants are bound and strings are marshalled as
        /// single-byte ANSI text.
        /// </summary>
        [DllImport("kernel32", SetLastError = true)]
        private static extern int WritePrivateProfileString(
        string psSection, string psKey, string psValue, string psFile);                 // Alias Name: WritePrivateProfileStringA

        /// <summary>
        /// The result is requested as raw bytes into psrReturn. The return value is the number of
        /// bytes copied, excluding the terminating null.
        /// </summary>
        [DllImport("kernel32", SetLastError = true)]
        private static extern int GetPrivateProfileString(string psSection, string psKey, string psDefault,
        byte[] psrReturn, int piBufferLen, string psFile);                              // Alias Name: GetPrivateProfileStringA

        /// <summary>
        /// A new NumberFormatInfo has invariant settings, so numbers formatted or parsed with it
        /// use a dot, as in 1.5, whatever the current culture.
        /// </summary>
        private readonly NumberFormatInfo _nfi = new NumberFormatInfo();

        private string _ArraySeparator = ",";
        public string _IniFilename = "";
        private readonly string _CryptString;
        /// <summary>
        /// Windows cuts values longer than BufferLen - 1 bytes, since one byte is kept for the
        /// terminating null. With 100001, a value of 100000 bytes still fits.
        /// </summary>
        private int _BufferLen = 100001;
        private string _SectionNameAttribute;
        /// <summary>
        /// Example: "a\r\nb" is stored as "a%nl%b". A value that already contains the literal %nl%
        /// comes back with a line break in its place.
        /// </summary>
        private string strCRLF_Ersatz = "%nl%";

        //#cctdoc SubSection Class Members
        private CryptRC2 _crypt;

        /// <summary>
        /// Name des Sektionszusatzes.
        /// </summary>
        /// <remarks>
        /// Dieser Text wird an den Namen einer zu setzenden Sektionen 
        /// angehängt.
        /// </remarks>
        public string SectionAttribute
        {
            // Null by default, which appends nothing. Example: SETTINGS with attribute _2 becomes
            // SETTINGS_2. RemoveValue, RemoveSection and ReadSections use section names as given.
            get
            {
                return _SectionNameAttribute;
            }
            set
            {
                _SectionNameAttribute = value;
            }
        }

        /// <summary>
        /// Separator for arrays, Point, Size and Font in GetAsString and SetValueToField. Writing
        /// and reading must use the same separator, or the split no longer matches.
        /// </summary>
        public string ArraySeparatorChar
        {
            get
            {
                return _ArraySeparator;
            }
            set
            {
                _ArraySeparator = value;
            }
        }

        /// <summary>
        /// Größe des Such-Puffers.
        /// </summary>
        /// <remarks>
        /// <p>Die Größe des Suchpuffers bestimmt den Maximalwert für das Auslesen 
        /// von Sektion und Keys.</p>
        /// <p>Die Vorbelegung beträgt 100001 Byte.</p>
        /// <p>Diese Eigenschaft sollte nur aus Speicherplatz- oder 
        /// Performancegründen geändert werden.</p>
        /// </remarks>
        public int BufferLen
        {
            get
            {
                return _BufferLen;
            }
            set
            {
                _BufferLen = value;
            }
        }


        /// <summary>
        /// Im Konstruktor wird der INI-Dateiname und ob üerhaupt verschlüsselt werden soll, definiert.
        /// Wenn der Parameter "CryptString" nicht leer ist, werden die Push/Pop-Methoden verschlüsseln.
        /// anderenfalls wird der String unverändert zurückgegeben.
        /// </summary>
        /// <param name="IniFilename"></param>
        /// <param name="CryptString"></param>
        public IniFile(string IniFilename, string CryptString)
        {
            // Nothing is read or created here; the file is touched only by the individual calls.
            _IniFilename = IniFilename;
            _CryptString = CryptString;
        }

        /// <summary>
        /// Leaves _IniFilename empty. The overloads without a file name need _IniFilename set
        /// first.
        /// </summary>
        public IniFile()
        { }

        public bool DeleteFile()
        {
            // Returns false without touching the disk when no file name is set.
            if (_IniFilename.Length > 0)
            {
                return CBTFilePaths.FileDelete(_IniFilename);                //#function deletefile
            }

            return false;
        }

        /// <summary>
        /// Holt den Inhalt eines Key der angegebenen Sektion (Überladung mit Dateiname)
        /// </summary>
        /// <param name="strSection">Name der Sektion</param>
        /// <param name="strKey">Name des Key welcher gelesen werden soll</param>
        /// <param name="strDefault">Der Rückgabewert welcher im Fehlerfall zurückgegeben wird.</param>
        /// <param name="strReturnString">Der Inhalt des Key</param>
        /// <param name="strFilename">Dateiname der INI-Datei</param>
        /// <returns>Anzahl der gelesenen Zeichen</returns>
        public int ReadValue(string strSection, string strKey, string strDefault, out string strReturnString, string strFilename)
        {
            
            int intCharCount;
            byte[] strBuffer = new byte[_BufferLen];
            Encoding enc = System.Text.Encoding.GetEncoding(_EngCodePage);

            // When the key or section is missing, Windows copies strDefault into the buffer, so
            // the count is then the default's length. A count of 0 means an empty value, or a
            // missing key with an empty default.
            intCharCount = GetPrivateProfileString(strSection + _SectionNameAttribute, strKey, strDefault,
            strBuffer, _BufferLen, strFilename);

            // Decodes only the copied bytes, so the terminating null and the unused buffer are
            // dropped.
            strReturnString = enc.GetString(strBuffer, 0, intCharCount);
            strReturnString = strReturnString.Replace(strCRLF_Ersatz, "\r\n");

            return intCharCount;
        }


        /// <summary>
        /// Holt den Inhalt eines Key der angegebenen Sektion (mit dem Dateinamen der mit property Filename angegeben werden soll)
        /// </summary>
        /// <param name="strSection">Name der Sektion</param>
        /// <param name="strKey">Name des Key welcher gelesen werden soll</param>
        /// <param name="strDefault">Der Rückgabewert welcher im Fehlerfall zurückgegeben wird.</param>
        /// <param name="strReturnString">Der Inhalt des Key</param>
        /// <returns>Anzahl der gelesenen Zeichen</returns>
        public int ReadValue(string strSection, string strKey, string strDefault, out string strReturnString)
        {
            int intCharCount;   
            byte[] strBuffer = new byte[_BufferLen];
            Encoding enc = System.Text.Encoding.GetEncoding(_EngCodePage);

            intCharCount = GetPrivateProfileString(strSection + _SectionNameAttribute, strKey, strDefault,
            strBuffer, _BufferLen, _IniFilename);

            strReturnString = enc.GetString(strBuffer, 0, intCharCount);
            strReturnString = strReturnString.Replace(strCRLF_Ersatz, "\r\n");

            return intCharCount;
        }

        /// <summary>
        /// Holt den dechiffreierten String mit optionalem Defaultstring für nicht vorhandene Keys.
        /// </summary>
        /// <param name="Default">Defaultstring</param>
        /// <param name="strSection">Name der Sektion</param>
        /// <param name="strKey">Name des Key</param>
        /// <remarks>
        /// <p>Ist die Länge des Defaultstrings nicht 0 wird dieser zurückgegeben wenn der Key nicht vorhanden ist,
        /// es wird somit nie ein Nothing zurückgegeben, mit dieser Methode wird immer die Gleichung:</p>
        /// 
        /// <p> null != Wert </p>
        /// <p> Länge eines Values kann immer mit Value.Length abgefragt werden</p>
        /// </remarks>
        public string ReadValueEx(string Default, string strSection, string strKey)
        {
            // With an empty Default, the result is null when the key is missing or its value is
            // empty.
            string Result = Default;

            if (Default.Length == 0)
            {
                Result = null;
            }


            int ret;
            string strValue;
            // An empty default is passed so the returned count shows whether Windows found text.
            ret = ReadValue(strSection, strKey, "", out strValue);

            // Sind von Windows mehr als 0 Zeichen zurückgegeben worden ?
            if (ret > 0)
            {
                Result = strValue;
            }
            return Result;
        }



        /// <summary>
        /// Holt den dechiffreierten String mit optionalem Defaultstring für nicht vorhandene Keys.
        /// </summary>
        /// <param name="Default">Defaultstring</param>
        /// <param name="strSection">Name der Sektion</param>
        /// <param name="strKey">Name des Key</param>
        /// <remarks>
        /// <p>Ist die Länge des Defaultstrings nicht 0 wird dieser zurückgegeben wenn der Key nicht vorhanden ist,
        /// es wird somit nie ein Nothing zurückgegeben, mit dieser Methode wird immer die Gleichung:</p>
        /// 
        /// <p> null != Wert </p>
        /// <p> Länge eines Values kann immer mit Value.Length abgefragt werden</p>
        /// </remarks>
        public string ReadValueEx(string Default, string strSection, string strKey, bool Crypt)
        {
            string Result;

            // Decryption runs on the result of the plain read, so the file holds the encrypted
            // form.
            Result = ReadValueEx(Default, strSection, strKey);

            if (Crypt) //#function_cryptmethod
            {
                // nur wenn nötig Objekt-Referenz holen
                if (_crypt == null)
                {
                    // CryptRC2 is created on first use and reused by every crypt path of this
                    // instance.
                    _crypt = new CryptRC2(_CryptString);
                }
                Result = _crypt.Decrypt(Result);
            }
            return Result;
        }



        /// <summary>
        /// Holt den Integer-Wert mit optionalem Defaultwert für nicht vorhandene Keys.
        /// </summary>
        /// <param name="Default">Defaultwert</param>
        /// <param name="strSection">Name der Sektion</param>
        /// <param name="strKey">Name des Key</param>
        /// <remarks>
        /// <p>Ist Eingegebene integer welcher zurückgegeben würde wenn der Key nicht vorhanden wäre</p>
        /// </remarks>
        public int ReadValueEx(int Default, string strSection, string strKey)
        {
            int Result;

            int ret;
            string strValue;

            Result = Default;
            ret = ReadValue(strSection, strKey, "", out strValue);

            // Sind von Windows mehr als 0 Zeichen zurückgegeben worden ?
            if (ret > 0)
            {
                // On text that is not a valid int, TryParse sets Result to 0. The Default
                // therefore applies only to a missing or empty key.
                int.TryParse(strValue, out Result);
            }

            return Result;
        }

        public bool ReadValueEx(bool Default, string strSection, string strKey)
        {
            bool Result;

            int ret;
            string strValue;

            Result = Default;
            ret = ReadValue(strSection, strKey, "", out strValue);

            // Sind von Windows mehr als 0 Zeichen zurückgegeben worden ?
            if (ret > 0)
            {
                // Text that is not a valid bool sets Result to false, not to Default.
                bool.TryParse(strValue, out Result);
            }

            return Result;
        }

        public float ReadValueEx(float Default, string strSection, string strKey)
        {
            float Result;

            int ret;
            string strValue;

            Result = Default;
            ret = ReadValue(strSection, strKey, "", out strValue);

            // Sind von Windows mehr als 0 Zeichen zurückgegeben worden ?
            if (ret > 0)
            {
                // Text that is not a valid float sets Result to 0, not to Default.
                float.TryParse(strValue, NumberStyles.Float | NumberStyles.AllowThousands, _nfi, out Result);
            }

            return Result;
        }

        public double ReadValueEx(double Default, string strSection, string strKey)
        {
            double Result;
            int ret;
            string strValue;

            Result = Default;
            ret = ReadValue(strSection, strKey, "", out strValue);

            // Sind von Windows mehr als 0 Zeichen zurückgegeben worden ?
            if (ret > 0)
            {
                // Text that is not a valid double sets Result to 0, not to Default.
                double.TryParse(strValue, NumberStyles.Float | NumberStyles.AllowThousands, _nfi, out Result);
            }

            return Result;
        }

        public DateTime ReadValueEx(DateTime Default, string strSection, string strKey)
        {
            System.DateTime Result;
            int ret;
            string strValue;

            Result = Default;
            ret = ReadValue(strSection, strKey, "", out strValue);

            // Sind von Windows mehr als 0 Zeichen zurückgegeben worden ?
            if (ret > 0)
            {
                // Text that is not a valid date sets Result to DateTime.MinValue, not to Default.
                DateTime.TryParseExact(strValue, "dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out Result);
            }

            return Result;
        }


        public DateTime? ReadValueEx(DateTime? Default, string strSection, string strKey)
        {
            DateTime? Result;
            int ret;
            string strValue;

            Result = Default;
            ret = ReadValue(strSection, strKey, "", out strValue);

            // Sind von Windows mehr als 0 Zeichen zurückgegeben worden ?
            if (ret > 0)
            {
                DateTime dt;
                // Text that is not a valid date keeps Default.
                if (DateTime.TryParseExact(strValue, "dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                    Result = dt;
            }

            return Result;
        }

        /// <summary>
        /// Schreibt einen Key -> Inhalt innerhalb einer Sektion.
        /// </summary>
        /// <param name="strSection">Name der Sektion.</param>
        /// <param name="strKey">Name des zu setzenden Key.</param>
        /// <param name="strValue">Wert des Key.</param>
        /// <remarks>
        /// Überladung der WriteValue Methode bei welcher die IniDatei
        /// direkt mit angegeben wird.
        /// </remarks>
        public void WriteValue(string strSection, string strKey, string strValue, string strIniFilename)
        {
            try
            {
                // An empty value deletes the key instead of writing an empty entry, because a null
                // value tells Windows to remove it.
                if (strValue.Length > 0)
                {
                    strValue = strValue.Replace("\r\n", strCRLF_Ersatz);
                    WritePrivateProfileString(strSection + _SectionNameAttribute, strKey, strValue, strIniFilename);
                }
                else
                {
                    WritePrivateProfileString(strSection + _SectionNameAttribute, strKey, null, strIniFilename);
                }
            }
            catch { }
            // Pumps the calling thread's message queue after every write, so UI event handlers can
            // run between the writes of one save. Exceptions above, e.g. from a null strValue, are
            // swallowed and not reported.
            Application.DoEvents();
        }

        /// <summary>
        /// Same as the overload above, but writes to _IniFilename.
        /// </summary>
        public void WriteValue(string strSection, string strKey, string strValue)
        {
            try
            {
                if (strValue.Length > 0)
                {
                    strValue = strValue.Replace("\r\n", strCRLF_Ersatz);
                    WritePrivateProfileString(strSection + _SectionNameAttribute, strKey, strValue, _IniFilename);
                }
                else
                {
                    WritePrivateProfileString(strSection + _SectionNameAttribute, strKey, null, _IniFilename);
                }
            }
            catch { }
            Application.DoEvents();
        }


        /// <summary>
        /// Entfernen eines Key in der ini.
        /// </summary>
        /// <param name="psSection">Name der Sektion</param>
        /// <param name="psKey">Name des zu löschenden Key</param>
        /// <param name="strIniFilename">Optionaler Dateiname der INI-Datei</param>
        public void RemoveValue(string psSection, string psKey, string strIniFilename)
        {
            // A null value deletes the key.
            WritePrivateProfileString(psSection, psKey, null, strIniFilename);
        }

        /// <summary>
        /// Entfernen eines Key in der ini.
        /// </summary>
        /// <param name="psSection">Name der Sektion</param>
        /// <param name="psKey">Name des zu löschenden Key</param>
        public void RemoveValue(string psSection, string psKey)
        {
            WritePrivateProfileString(psSection, psKey, null, _IniFilename);
        }


        public int ReadSections(out string strReturnString, string strIniFilename)
        {
            int intCharCount;
            byte[] strBuffer = new byte[_BufferLen];
            Encoding enc = System.Text.Encoding.GetEncoding(_EngCodePage);

            // A null section asks Windows for all section names, each ending in a null character,
            // e.g. "INTERNATIONAL\0SETTINGS\0". Split on '\0' to get the names.
            intCharCount = GetPrivateProfileString(null, null, null, strBuffer, _BufferLen, strIniFilename);

            strReturnString = enc.GetString(strBuffer, 0, intCharCount);
            return intCharCount;
        }

        /// <summary>
        /// Löscht die ganze Sektion in der ini.
        /// </summary>
        /// <param name="psSection">Name der Sektion</param>
        public void RemoveSection(string psSection)
        {
            // A null key removes the whole section with all its keys.
            WritePrivateProfileString(psSection, null, null, _IniFilename);
        }

        /// <summary>
        /// Setzen des Defaultwertes aus dem Attribut in das angegebene Feld des übergebenen Ziel-Objekts
        /// </summary>
        /// <param name="Ziel">Ziel</param>
        /// <param name="fieldInfo">Feld</param>
        /// <param name="CustAttrib">Attribute</param>
        private bool SetValueToField(object Ziel, FieldInfo fieldInfo, CBTParameterBase.ParamAttribSettingsField CustAttrib)
        {
            // Converts the attribute's DefValue text into the field's type, chosen by the type's
            // short name, and assigns it to Ziel. Any exception, including an unsupported type,
            // gives false without passing the reason on.
            Type t;
            try
            {
                t = fieldInfo.FieldType;

                // The decrypted text is stored back into CustAttrib.DefValue before it is parsed.
                if (CustAttrib.IsCrypt)
                {
                    // nur wenn nötig Objekt-Referenz holen
                    if (_crypt == null)
                    {
                        _crypt = new CryptRC2(_CryptString);
                    }
                    CustAttrib.DefValue = _crypt.Decrypt(CustAttrib.DefValue);
                }

                if (t.Name == "String")
                {
                    fieldInfo.SetValue(Ziel, CustAttrib.DefValue);
                }

                else if (t.Name == "String[]")
                {
                    // Array text is split on _ArraySeparator with empty parts kept. A numeric or
                    // bool array such as "1,,2" therefore fails to parse, and the method returns
                    // false.
                    string[] SplitParam = { _ArraySeparator };
                    string[] val = CustAttrib.DefValue.Split(SplitParam, StringSplitOptions.None);
                    fieldInfo.SetValue(Ziel, val);
                }
                else if (t.Name == "Single")
                {
                    // _nfi makes the dot the decimal separator here, e.g. "1.5".
                    float val = float.Parse(CustAttrib.DefValue, _nfi);
                    fieldInfo.SetValue(Ziel, val);
                }
                else if (t.Name == "Single[]")
                {
                    string[] SplitParam = { _ArraySeparator };
                    string[] val = CustAttrib.DefValue.Split(SplitParam, StringSplitOptions.None);
                    int len = val.Length;
                    float[] vret = new float[len];
                    for (int i = 0; i < len; i++)
                    {
                        vret[i] = float.Parse(val[i], _nfi);
                    }
                    fieldInfo.SetValue(Ziel, vret);
                }
                else if (t.Name == "Int16")
                {
                    short sval = short.Parse(CustAttrib.DefValue);
                    fieldInfo.SetValue(Ziel, sval);
                }
                else if (t.Name == "Int16[]")
                {
                    string[] SplitParam = { _ArraySeparator };
                    string[] val = CustAttrib.DefValue.Split(SplitParam, StringSplitOptions.None);
                    int len = val.Length;
                    short[] vret = new short[len];
                    for (int i = 0; i < len; i++)
                    {
                        vret[i] = short.Parse(val[i], _nfi);
                    }
                    fieldInfo.SetValue(Ziel, vret);
                }
                else if (t.Name == "Int32")
                {
                    int val = int.Parse(CustAttrib.DefValue);
                    fieldInfo.SetValue(Ziel, val);
                }
                else if (t.Name == "Int32[]")
                {
                    string[] SplitParam = { _ArraySeparator };
                    string[] val = CustAttrib.DefValue.Split(SplitParam, StringSplitOptions.None);
                    int len = val.Length;
                    int[] vret = new int[len];
                    for (int i = 0; i < len; i++)
                    {
                        vret[i] = int.Parse(val[i], _nfi);
                    }
                    fieldInfo.SetValue(Ziel, vret);
                }
                else if (t.Name == "Boolean" | t.Name == "bool")
                {
                    bool bval = bool.Parse(CustAttrib.DefValue);
                    fieldInfo.SetValue(Ziel, bval);
                }
                else if (t.Name == "Boolean[]" | t.Name == "bool[]")
                {
                    string[] SplitParam = { _ArraySeparator };
                    string[] val = CustAttrib.DefValue.Split(SplitParam, StringSplitOptions.None);
                    int len = val.Length;
                    bool[] vret = new bool[len];
                    for (int i = 0; i < len; i++)
                    {
                        vret[i] = bool.Parse(val[i]);
                    }
                    fieldInfo.SetValue(Ziel, vret);
                }
                else if (t.Name == "DateTime")
                {
                    System.DateTime dtval = System.DateTime.Parse("1.1.1");
                    if (CustAttrib.DefValue.Length > 0)
                    {
                        dtval = System.DateTime.Parse(CustAttrib.DefValue);
                    }
                    fieldInfo.SetValue(Ziel, dtval);
                }
                else if (t.Name == "Nullable`1")
                {
                    // Empty or unparseable text gives null.
                    DateTime? val = null;
                    DateTime dval;
                    if (DateTime.TryParse(CustAttrib.DefValue, out dval))
                    {
                        val = dval;
                    }

                    fieldInfo.SetValue(Ziel, val);
                }
                else if (t.BaseType.Name == "Enum")
                {
                    int env = int.Parse(CustAttrib.DefValue);
                    fieldInfo.SetValue(Ziel, env);
                }
                else if (t.Name == "Color")
                {
                    // The text holds the ARGB integer as GetAsString writes it; e.g. -16777216 is
                    // opaque black.
                    int ienv = int.Parse(CustAttrib.DefValue);
                    Color cr = Color.FromArgb(ienv);
                    fieldInfo.SetValue(Ziel, cr);
                }
                else if (t.Name == "Double")
                {
                    double val = double.Parse(CustAttrib.DefValue, _nfi);
                    fieldInfo.SetValue(Ziel, val);
                }
                else if (t.Name == "Double[]")
                {
                    string[] SplitParam = { _ArraySeparator };
                    string[] val = CustAttrib.DefValue.Split(SplitParam, StringSplitOptions.None);
                    int len = val.Length;
                    double[] vret = new double[len];
                    for (int i = 0; i < len; i++)
                    {
                        vret[i] = double.Parse(val[i], _nfi);
                    }
                    fieldInfo.SetValue(Ziel, vret);
                }
                else if (t.Name == "Byte")
                {
                    byte val = byte.Parse(CustAttrib.DefValue);
                    fieldInfo.SetValue(Ziel, val);
                }
                else if (t.Name == "Byte[]")
                {
                    string[] SplitParam = { _ArraySeparator };
                    string[] val = CustAttrib.DefValue.Split(SplitParam, StringSplitOptions.None);
                    int len = val.Length;
                    byte[] vret = new byte[len];
                    for (int i = 0; i < len; i++)
                    {
                        vret[i] = byte.Parse(val[i], _nfi);
                    }
                    fieldInfo.SetValue(Ziel, vret);
                }
                else if (t.Name == "Point")
                {
                    // Expects "x,y", e.g. "10,20". If either part fails to parse, the point is
                    // (0,0). Fewer than two parts throws, and the method returns false.
                    string[] SplitParam = { _ArraySeparator };
                    string[] val = CustAttrib.DefValue.Split(SplitParam, StringSplitOptions.None);

                    int xval;
                    int yval;
                    bool bX;
                    bool bY;

                    bX = int.TryParse(val[0], out xval);
                    bY = int.TryParse(val[1], out yval);

                    Point pt;
                    if (bX & bY)
                    {
                        pt = new Point(xval, yval);
                    }
                    else
                    {
                        pt = new Point(0, 0);
                    }
                    fieldInfo.SetValue(Ziel, pt);
                }
                else if (t.Name == "Size")
                {
                    // Expects "width,height" with the same fallback to (0,0) as Point.
                    string[] SplitParam = { _ArraySeparator };
                    string[] val = CustAttrib.DefValue.Split(SplitParam, StringSplitOptions.None);

                    int wVal;
                    int hVal;
                    bool bW;
                    bool bH;

                    bW = int.TryParse(val[0], out wVal);
                    bH = int.TryParse(val[1], out hVal);

                    Size sz;
                    if (bW & bH)
                    {
                        sz = new Size(wVal, hVal);
                    }
                    else
                    {
                        sz = new Size(0, 0);
                    }
                    fieldInfo.SetValue(Ziel, sz);
                }
                else if (t.Name == "Font")
                {
                    string[] SplitParam = { _ArraySeparator };
                    string[] val = CustAttrib.DefValue.Split(SplitParam, StringSplitOptions.None);

                    // Expects "name,size,bold,italic,underline", the order GetAsString writes,
                    // e.g. "Arial,9,True,False,False". Styles start from Regular, so each XOR only
                    // switches a flag on.
                    Font fnt = new Font(val[0], Convert.ToSingle(val[1], _nfi), FontStyle.Regular);
                    bool styleOn;


                    bool.TryParse(val[2], out styleOn);
                    if (styleOn)
                        fnt = new Font(fnt, fnt.Style ^ FontStyle.Bold);

                    bool.TryParse(val[3], out styleOn);
                    if (styleOn)
                        fnt = new Font(fnt, fnt.Style ^ FontStyle.Italic);

                    bool.TryParse(val[4], out styleOn);
                    if (styleOn)
                        fnt = new Font(fnt, fnt.Style ^ FontStyle.Underline);

                    fieldInfo.SetValue(Ziel, fnt);
                }
                else
                {
                    string x = "Unbehandelter FieldType in Basisklasse!" + Environment.NewLine + fieldInfo.FieldType.Name;
                    throw (new SystemException(x));
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Converts Value with GetAsString and writes it to _IniFilename. An empty result deletes
        /// the key, as in WriteValue.
        /// </summary>
        public void WriteValueEx(string Section, string Key, object Value, bool WantedCrypt)//Schreibmethode die inmmer Informationen in einen INI Datei schreibt
        {
            WriteValue(Section, Key, GetAsString(Value, WantedCrypt));
        }
        private string GetAsString(object Value, bool WantedCrypt)
        {
            if (WantedCrypt) //#function_cryptmethod
            {
                // nur wenn nötig Objekt-Referenz holen
                if (_crypt == null)
                {
                    _crypt = new CryptRC2(_CryptString);
                }
                // After encryption Value is a string, so the switch below takes the String branch.
                Value = _crypt.Encrypt(Convert.ToString(Value));
            }

            // A null Value gives TypeCode.Empty and ends in the default branch as "".
            TypeCode ct = Convert.GetTypeCode(Value);
            switch (ct)
            {
                case TypeCode.Boolean:
                    {
                        if (((bool)Value) == true)
                        {
                            // bool.Parse reads "TRUE" and "FALSE" back because it ignores case.
                            return "TRUE";
                        }
                        else
                        {
                            return "FALSE";
                        }
                    }
                case TypeCode.DateTime:
                    {
                        // Day first, separated by dots, with 24-hour time, whatever the culture.
                        return ((DateTime)Value).ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                    }
                case TypeCode.Single:
                    {
                        return ((float)Value).ToString(_nfi);
                    }
                case TypeCode.Double:
                    {
                        return ((double)Value).ToString(_nfi);
                    }
                case TypeCode.Decimal:
                    {
                        return ((decimal)Value).ToString(_nfi);
                    }
                case TypeCode.Int32:
                    {
                        return ((int)Value).ToString();
                    }
                case TypeCode.String:
                    {
                        if (Value == null)
                        {
                            return "";
                        }
                        else
                        {
                            return Value.ToString();
                        }
                    }
                // Covers types without a TypeCode of their own: Color, arrays, Point, Size and
                // Font. Any other object is written as "".
                case TypeCode.Object:
                    {
                        if (Value is Color)
                        {
                            return ((Color)Value).ToArgb().ToString();
                        }
                        else if(Value is Array)
                        {
                            System.Array arr = Value as Array;
                            StringBuilder tmp = new StringBuilder();
                            for (int i = 0; i < arr.Length; i++)
                            {
                                // Elements are formatted without encryption, e.g. int[] { 1, 2, 3
                                // } gives "1,2,3" and an empty array gives "".
                                tmp.Append(GetAsString(arr.GetValue(i), false));
                                if (i < arr.Length - 1)
                                {
                                    tmp.Append(_ArraySeparator);
                                }
                            }
                            return tmp.ToString();
                        }
                        else if (Value is Point)
                        {
                            Point pt = (Point)Value;
                            StringBuilder tmp = new StringBuilder();
                            tmp.Append(pt.X);
                            tmp.Append(_ArraySeparator);
                            tmp.Append(pt.Y);
                            return tmp.ToString();
                        }
                        else if (Value is Size)
                        {
                            Size sz = (Size)Value;
                            StringBuilder tmp = new StringBuilder();
                            tmp.Append(sz.Width);
                            tmp.Append(_ArraySeparator);
                            tmp.Append(sz.Height);
                            return tmp.ToString();
                        }
                        else if (Value is Font)
                        {
                            Font fnt = Value as Font;
                            StringBuilder tmp = new StringBuilder();
                            // The order must match the parse in SetValueToField: name, size, bold,
                            // italic, underline.
                            tmp.Append(fnt.Name + _ArraySeparator);
                            tmp.Append(fnt.Size.ToString(_nfi) + _ArraySeparator);
                            tmp.Append(fnt.Bold + _ArraySeparator);
                            tmp.Append(fnt.Italic + _ArraySeparator);
                            tmp.Append(fnt.Underline);
                            return tmp.ToString();
                        }
                        else
                        {
                            return "";
                        }
                    }
                // Handles the remaining TypeCodes, such as Byte, Int16 and Int64, with their
                // ToString.
                default:
                    {
                        if (Value == null)
                        {
                            return "";
                        }
                        else
                        {
                            return Value.ToString();
                        }
                    }
            }
        }
    }
}
