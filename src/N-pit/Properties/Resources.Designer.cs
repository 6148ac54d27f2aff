namespace NPit.Properties {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new global::System.Resources.ResourceManager("NPit.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string BackButton {
            get {
                return ResourceManager.GetString("BackButton", resourceCulture);
            }
        }

        public static string Complated_FirmwareUpdate {
            get {
                return ResourceManager.GetString("Complated-FirmwareUpdate", resourceCulture);
            }
        }

        public static string Complated_Format {
            get {
                return ResourceManager.GetString("Complated-Format", resourceCulture);
            }
        }

        public static string DiskInfo_CurrentVersion {
            get {
                return ResourceManager.GetString("DiskInfo-CurrentVersion", resourceCulture);
            }
        }

        public static string DiskInfo_Disk {
            get {
                return ResourceManager.GetString("DiskInfo-Disk", resourceCulture);
            }
        }

        public static string DiskInfo_Model {
            get {
                return ResourceManager.GetString("DiskInfo-Model", resourceCulture);
            }
        }

        public static string DiskInfo_Size {
            get {
                return ResourceManager.GetString("DiskInfo-Size", resourceCulture);
            }
        }

        public static string DiskInfo_UpdatedVersion {
            get {
                return ResourceManager.GetString("DiskInfo-UpdatedVersion", resourceCulture);
            }
        }

        public static string DiskInfo_Volume {
            get {
                return ResourceManager.GetString("DiskInfo-Volume", resourceCulture);
            }
        }

        public static string DriveName_None {
            get {
                return ResourceManager.GetString("DriveName-None", resourceCulture);
            }
        }

        public static string ErrorCode {
            get {
                return ResourceManager.GetString("ErrorCode", resourceCulture);
            }
        }

        public static string ExecuteButton {
            get {
                return ResourceManager.GetString("ExecuteButton", resourceCulture);
            }
        }

        public static string Failured_FirmwareUpdate {
            get {
                return ResourceManager.GetString("Failured-FirmwareUpdate", resourceCulture);
            }
        }

        public static string Failured_Format {
            get {
                return ResourceManager.GetString("Failured-Format", resourceCulture);
            }
        }

        public static string FirmwareUpdateButton {
            get {
                return ResourceManager.GetString("FirmwareUpdateButton", resourceCulture);
            }
        }

        public static string FormatButton {
            get {
                return ResourceManager.GetString("FormatButton", resourceCulture);
            }
        }

        public static string Info_App_Name {
            get {
                return ResourceManager.GetString("Info_App_Name", resourceCulture);
            }
        }

        public static string Info_App_Version {
            get {
                return ResourceManager.GetString("Info_App_Version", resourceCulture);
            }
        }

        public static string Info_Copyright {
            get {
                return ResourceManager.GetString("Info_Copyright", resourceCulture);
            }
        }

        public static string InfoButton {
            get {
                return ResourceManager.GetString("InfoButton", resourceCulture);
            }
        }

        public static string MainText {
            get {
                return ResourceManager.GetString("MainText", resourceCulture);
            }
        }

        public static string ProgressBar_Firmwareupdate {
            get {
                return ResourceManager.GetString("ProgressBar-Firmwareupdate", resourceCulture);
            }
        }

        public static string ProgressBar_Format {
            get {
                return ResourceManager.GetString("ProgressBar-Format", resourceCulture);
            }
        }

        public static string ReloadButton {
            get {
                return ResourceManager.GetString("ReloadButton", resourceCulture);
            }
        }

        public static string ReWarning_FirmwareUpdate {
            get {
                return ResourceManager.GetString("ReWarning-FirmwareUpdate", resourceCulture);
            }
        }

        public static string ReWarning_Format {
            get {
                return ResourceManager.GetString("ReWarning-Format", resourceCulture);
            }
        }

        public static string ScanningDevices {
            get {
                return ResourceManager.GetString("ScanningDevices", resourceCulture);
            }
        }

        public static string Warning_FirmwareUpdate {
            get {
                return ResourceManager.GetString("Warning-FirmwareUpdate", resourceCulture);
            }
        }

        public static string Warning_FirmwareVersion {
            get {
                return ResourceManager.GetString("Warning-FirmwareVersion", resourceCulture);
            }
        }

        public static string Warning_Format {
            get {
                return ResourceManager.GetString("Warning-Format", resourceCulture);
            }
        }

        public static string Warning_GetDevice {
            get {
                return ResourceManager.GetString("Warning-GetDevice", resourceCulture);
            }
        }
    }
}
