namespace ProppFrexx.Properties
{
    using System.Reflection;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal partial class Resources {
        
        private static global::System.Resources.ResourceManager XZW;
        
        private static global::System.Globalization.CultureInfo XZK;
        
        internal Resources() {
            Ek.YJ.TnqDxz();
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((XZW == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ProppFrexx.Properties.Resources", typeof(Resources).Assembly);
                    XZW = temp;
                }
                return XZW;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return XZK;
            }
            set {
                XZK = value;
            }
        }

        internal static System.Drawing.Bitmap Cue_In_Pos {
            get {
                object obj = ResourceManager.GetObject(AO.ON.bbQ(291900), XZK);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Fade_In_Time {
            get {
                object obj = ResourceManager.GetObject(AO.ON.bbQ(291924), XZK);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Fade_Out_Pos {
            get {
                object obj = ResourceManager.GetObject(AO.ON.bbQ(291952), XZK);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Fade_Out_Time {
            get {
                object obj = ResourceManager.GetObject(AO.ON.bbQ(291980), XZK);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Fader_LightLightGray_Negative {
            get {
                object obj = ResourceManager.GetObject(AO.ON.bbQ(292010), XZK);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Fader_LightLightGray_Positive {
            get {
                object obj = ResourceManager.GetObject(AO.ON.bbQ(292072), XZK);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Fader_LightLightGray_Zero {
            get {
                object obj = ResourceManager.GetObject(AO.ON.bbQ(292134), XZK);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Fader_LightYellow_Negative {
            get {
                object obj = ResourceManager.GetObject(AO.ON.bbQ(292188), XZK);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Fader_LightYellow_Positive {
            get {
                object obj = ResourceManager.GetObject(AO.ON.bbQ(292244), XZK);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Fader_LightYellow_Zero {
            get {
                object obj = ResourceManager.GetObject(AO.ON.bbQ(292300), XZK);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Left3 {
            get {
                object obj = ResourceManager.GetObject(AO.ON.bbQ(292348), XZK);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Mix_Delay_Time {
            get {
                object obj = ResourceManager.GetObject(AO.ON.bbQ(292362), XZK);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Mix_Next_Pos {
            get {
                object obj = ResourceManager.GetObject(AO.ON.bbQ(292394), XZK);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Mix_Settings {
            get {
                object obj = ResourceManager.GetObject(AO.ON.bbQ(292422), XZK);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PFTAG {
            get {
                object obj = ResourceManager.GetObject(AO.ON.bbQ(292450), XZK);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Right3 {
            get {
                object obj = ResourceManager.GetObject(AO.ON.bbQ(292464), XZK);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap TAGEdit1 {
            get {
                object obj = ResourceManager.GetObject(AO.ON.bbQ(292480), XZK);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Total_Mix_Time {
            get {
                object obj = ResourceManager.GetObject(AO.ON.bbQ(292500), XZK);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
