namespace FenvaTor2.Properties {

    /// <summary>
    /// User settings that fill UI.Var, with FenvaTor's names and defaults: language "US" is
    /// English, the video folder %USERPROFILE%, the NoPwdNeeded* flags are the passwords' check
    /// flags. LoBrwVideoPath is the local tab's last browse folder, saved when the page reports it.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("US")]
        public string LanguageDict {
            get { return ((string)(this["LanguageDict"])); }
            set { this["LanguageDict"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("%USERPROFILE%")]
        public string VideoSavePath {
            get { return ((string)(this["VideoSavePath"])); }
            set { this["VideoSavePath"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LoBrwVideoPath {
            get { return ((string)(this["LoBrwVideoPath"])); }
            set { this["LoBrwVideoPath"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NoPwdNeeded {
            get { return ((bool)(this["NoPwdNeeded"])); }
            set { this["NoPwdNeeded"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NoPwdNeededDnFile {
            get { return ((bool)(this["NoPwdNeededDnFile"])); }
            set { this["NoPwdNeededDnFile"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NoPwdNeededTag {
            get { return ((bool)(this["NoPwdNeededTag"])); }
            set { this["NoPwdNeededTag"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DnVideoFilePwd {
            get { return ((string)(this["DnVideoFilePwd"])); }
            set { this["DnVideoFilePwd"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string WiSysTagPwd {
            get { return ((string)(this["WiSysTagPwd"])); }
            set { this["WiSysTagPwd"] = value; }
        }
    }
}
