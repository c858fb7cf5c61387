namespace FITSreaderWPF.Properties
{
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "14.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public double DiskSize
        {
            get
            {
                return ((double)(this["DiskSize"]));
            }
            set
            {
                this["DiskSize"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("32768")]
        public double bzero
        {
            get
            {
                return ((double)(this["bzero"]));
            }
            set
            {
                this["bzero"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double bscale
        {
            get
            {
                return ((double)(this["bscale"]));
            }
            set
            {
                this["bscale"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double ErRangeMult
        {
            get
            {
                return ((double)(this["ErRangeMult"]));
            }
            set
            {
                this["ErRangeMult"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1000")]
        public double FocalLength
        {
            get
            {
                return ((double)(this["FocalLength"]));
            }
            set
            {
                this["FocalLength"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("500")]
        public double ENCcpr
        {
            get
            {
                return ((double)(this["ENCcpr"]));
            }
            set
            {
                this["ENCcpr"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("500")]
        public double ENCcpr2
        {
            get
            {
                return ((double)(this["ENCcpr2"]));
            }
            set
            {
                this["ENCcpr2"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("15.04")]
        public double SidRate
        {
            get
            {
                return ((double)(this["SidRate"]));
            }
            set
            {
                this["SidRate"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double SigmaMult
        {
            get
            {
                return ((double)(this["SigmaMult"]));
            }
            set
            {
                this["SigmaMult"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public double starFindRange
        {
            get
            {
                return ((double)(this["starFindRange"]));
            }
            set
            {
                this["starFindRange"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public double RollerSize
        {
            get
            {
                return ((double)(this["RollerSize"]));
            }
            set
            {
                this["RollerSize"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public double RollerSize2
        {
            get
            {
                return ((double)(this["RollerSize2"]));
            }
            set
            {
                this["RollerSize2"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("median")]
        public string BackgroundFilter
        {
            get
            {
                return ((string)(this["BackgroundFilter"]));
            }
            set
            {
                this["BackgroundFilter"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool WEInv
        {
            get
            {
                return ((bool)(this["WEInv"]));
            }
            set
            {
                this["WEInv"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DiagEr
        {
            get
            {
                return ((bool)(this["DiagEr"]));
            }
            set
            {
                this["DiagEr"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool readFL
        {
            get
            {
                return ((bool)(this["readFL"]));
            }
            set
            {
                this["readFL"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CalcTrack
        {
            get
            {
                return ((bool)(this["CalcTrack"]));
            }
            set
            {
                this["CalcTrack"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool CalcPoint
        {
            get
            {
                return ((bool)(this["CalcPoint"]));
            }
            set
            {
                this["CalcPoint"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <string>FITSreaderWPF</string>\r\n  <string>Copyright © 2016</string>\r\n</ArrayOfString>")]
        public global::System.Collections.Specialized.StringCollection copyright
        {
            get
            {
                return ((global::System.Collections.Specialized.StringCollection)(this["copyright"]));
            }
            set
            {
                this["copyright"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <string>FITS files are read through the nom.tam.fits classes of CSharpFITS.</string>\r\n</ArrayOfString>")]
        public global::System.Collections.Specialized.StringCollection csfitslicence
        {
            get
            {
                return ((global::System.Collections.Specialized.StringCollection)(this["csfitslicence"]));
            }
            set
            {
                this["csfitslicence"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <string>FITSreaderWPF 1.0.0.0</string>\r\n</ArrayOfString>")]
        public global::System.Collections.Specialized.StringCollection author
        {
            get
            {
                return ((global::System.Collections.Specialized.StringCollection)(this["author"]));
            }
            set
            {
                this["author"] = value;
            }
        }
    }
}
