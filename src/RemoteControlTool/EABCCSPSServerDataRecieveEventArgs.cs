/*
 * Splits a received line into a command and up to three parameters separated by spaces. CR and LF
 * are dropped, and text between single quotes is treated as one token whose spaces are kept.
 * IsValid is set only when a non-empty command was found.
 */
using System;
using System.Text;

namespace RemoteControlTool
{
    public class EABCCSPSServerDataRecieveEventArgs : EventArgs
    {
        public string Comand;
        public bool IsProtError;
        public bool IsValid;
        public string Parameter1;
        public string Parameter2;
        public string Parameter3;
        public string RecieveString;

        public EABCCSPSServerDataRecieveEventArgs(string recieveString)
        {
            // Null or empty input leaves every field unset, including RecieveString.
            if (string.IsNullOrEmpty(recieveString))
            {
                IsValid = false;
                return;
            }
            RecieveString = recieveString;
            var sbTextCommand = new StringBuilder();
            var sbTextParam1 = new StringBuilder();
            var sbTextParam2 = new StringBuilder();
            var sbTextParam3 = new StringBuilder();

            StringBuilder[] sbParams = {sbTextCommand, sbTextParam1, sbTextParam2, sbTextParam3};

            var isString = false;
            var iCount = 0;
            var sb = sbTextCommand;

            foreach (var c in RecieveString.ToCharArray())
            {
                switch (c)
                {
                        //IEEE
                    case '\n':
                        continue;
                    case '\r':
                        continue;
                        //Strings
                    case '\'':
                        // The quote only toggles quoting and is not itself kept, so 'a b' becomes
                        // the single token a b.
                        isString = isString == false; //wenn false dann true und umgekehrt
                        break;
                    // Each unquoted space moves to the next builder, so repeated spaces leave
                    // empty parameters. Past the third parameter, spaces are kept instead: "SET A
                    // B C D" gives Parameter3 "C D".
                    case ' ':
                        if (isString == false)
                        {
                            iCount += 1;
                            if (sbParams.Length > iCount)
                            {
                                sb = sbParams[iCount];
                            }
                            else
                            {
                                sb.Append(c);
                            }
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                    default:
                        sb.Append(c);
                        break;
                }
            }
            Comand = sbTextCommand.ToString();
            Parameter1 = sbTextParam1.ToString();
            Parameter2 = sbTextParam2.ToString();
            Parameter3 = sbTextParam3.ToString();
            // A leading space moves on before any character is stored, which leaves the command
            // empty and the data invalid.
            if (Comand.Length > 0 && !IsProtError)
            {
                IsValid = true;
            }
        }

        /// <summary>
        /// Neither response property is set by the constructor.
        /// </summary>
        public string ResponseIo { get; set; }

        public string ResponseValue { get; set; }

        public string GetParametersAsStringStartByParameter1()
        {
            // TrimEnd drops the blanks left by empty trailing parameters but not leading ones: "",
            // "B", "" gives " B".
            return string.Format("{0} {1} {2}", Parameter1, Parameter2, Parameter3).TrimEnd();
        }

        public string GetParametersAsStringStartByParameter2()
        {
            return string.Format("{0} {1}", Parameter2, Parameter3).TrimEnd();
        }
    }
}
