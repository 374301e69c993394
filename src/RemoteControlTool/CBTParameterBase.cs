/*
 * Declares a field-level attribute that records a section name, a key and a default value as
 * strings, along with enums listing section and key names. The constructors that take enums store
 * the member name from ToString, so renaming an enum member changes the text stored in the
 * attribute.
 */
using System;

namespace RemoteControlTool
{
    class CBTParameterBase
    {
        public CBTParameterBase() { }

        [AttributeUsage(AttributeTargets.Field)]
        public class ParamAttribSettingsField : Attribute
        {
            public string DefValue;
            /// <summary>
            /// No constructor sets this, so it stays false unless it is given as a named argument
            /// where the attribute is applied.
            /// </summary>
            public bool IsCrypt;
            public string Key;
            public string Section;

            /// <summary>
            /// Accepts any strings, so section or key names that are not in the two enums can still
            /// be used.
            /// </summary>
            public ParamAttribSettingsField(string Section, string Key, string DefValue)
            {
                this.Section = Section;
                this.Key = Key;
                this.DefValue = DefValue;
            }

            public ParamAttribSettingsField(eParamSection Section, string Key, string DefValue)
            {
                this.Section = Section.ToString();
                this.Key = Key;
                this.DefValue = DefValue;
            }

            public ParamAttribSettingsField(eParamSection Section, eParamKeys Key, string DefValue)
            {
                this.Section = Section.ToString();
                this.Key = Key.ToString();
                this.DefValue = DefValue;
            }
        }

        public enum eParamKeys
        {
            Language,
            RemoteNetworkAddress,
            Command,
            PreDefCommand1,
            PreDefCommand2,
            PreDefParameter1,
            PreDefParameter2,
            SelectAllParam1,
            SelectAllParam2,
            Port,
            ControlSuffixSend,
            ShowTerminal,
            FunctionKeyCommand1,
            FunctionKeyCommand2,
            DescriptionCommand1,
            DescriptionCommand2,
            LocaleNetworkAddress
        }

        public enum eParamSection
        {
            SECURITY32,
            INTERNATIONAL,
            SETTINGS
        }
    }
}
