namespace BravoLor.Properties {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static System.Resources.ResourceManager resourceMan;
        
        private static System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("BravoLor.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static System.Drawing.Bitmap n_backward {
            get {
                object obj = ResourceManager.GetObject("n_backward", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap n_cancel {
            get {
                object obj = ResourceManager.GetObject("n_cancel", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap n_ccel {
            get {
                object obj = ResourceManager.GetObject("n_ccel", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap n_cfirm {
            get {
                object obj = ResourceManager.GetObject("n_cfirm", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap n_confirm {
            get {
                object obj = ResourceManager.GetObject("n_confirm", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap n_forward {
            get {
                object obj = ResourceManager.GetObject("n_forward", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap n_last_file {
            get {
                object obj = ResourceManager.GetObject("n_last_file", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap n_mute {
            get {
                object obj = ResourceManager.GetObject("n_mute", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap n_next_file {
            get {
                object obj = ResourceManager.GetObject("n_next_file", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap n_open_file {
            get {
                object obj = ResourceManager.GetObject("n_open_file", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap n_pause {
            get {
                object obj = ResourceManager.GetObject("n_pause", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap n_play {
            get {
                object obj = ResourceManager.GetObject("n_play", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap n_retry {
            get {
                object obj = ResourceManager.GetObject("n_retry", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap n_rtry {
            get {
                object obj = ResourceManager.GetObject("n_rtry", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap n_snapshot {
            get {
                object obj = ResourceManager.GetObject("n_snapshot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap n_speaker {
            get {
                object obj = ResourceManager.GetObject("n_speaker", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap n_sshot {
            get {
                object obj = ResourceManager.GetObject("n_sshot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap n_stop {
            get {
                object obj = ResourceManager.GetObject("n_stop", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap p_backward {
            get {
                object obj = ResourceManager.GetObject("p_backward", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap p_cancel {
            get {
                object obj = ResourceManager.GetObject("p_cancel", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap p_ccel {
            get {
                object obj = ResourceManager.GetObject("p_ccel", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap p_cfirm {
            get {
                object obj = ResourceManager.GetObject("p_cfirm", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap p_confirm {
            get {
                object obj = ResourceManager.GetObject("p_confirm", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap p_forward {
            get {
                object obj = ResourceManager.GetObject("p_forward", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap p_last_file {
            get {
                object obj = ResourceManager.GetObject("p_last_file", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap p_mute {
            get {
                object obj = ResourceManager.GetObject("p_mute", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap p_next_file {
            get {
                object obj = ResourceManager.GetObject("p_next_file", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap p_open_file {
            get {
                object obj = ResourceManager.GetObject("p_open_file", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap p_pause {
            get {
                object obj = ResourceManager.GetObject("p_pause", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap p_play {
            get {
                object obj = ResourceManager.GetObject("p_play", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap p_retry {
            get {
                object obj = ResourceManager.GetObject("p_retry", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap p_rtry {
            get {
                object obj = ResourceManager.GetObject("p_rtry", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap p_snapshot {
            get {
                object obj = ResourceManager.GetObject("p_snapshot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap p_speaker {
            get {
                object obj = ResourceManager.GetObject("p_speaker", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap p_sshot {
            get {
                object obj = ResourceManager.GetObject("p_sshot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap p_stop {
            get {
                object obj = ResourceManager.GetObject("p_stop", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Icon FenvaTor {
            get {
                object obj = ResourceManager.GetObject("FenvaTor", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
    }
}
