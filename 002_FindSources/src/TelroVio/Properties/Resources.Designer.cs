namespace TelroVio.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TelroVio.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static System.Drawing.Bitmap Meldefen_MainLogo
        {
            get
            {
                object obj = ResourceManager.GetObject("Meldefen_MainLogo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Icon_Elipsis_Green
        {
            get
            {
                object obj = ResourceManager.GetObject("Icon_Elipsis_Green", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Icon_Elipsis_White
        {
            get
            {
                object obj = ResourceManager.GetObject("Icon_Elipsis_White", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Icon_Group_Green
        {
            get
            {
                object obj = ResourceManager.GetObject("Icon_Group_Green", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Icon_Group_White
        {
            get
            {
                object obj = ResourceManager.GetObject("Icon_Group_White", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Icon_HDMI_Green
        {
            get
            {
                object obj = ResourceManager.GetObject("Icon_HDMI_Green", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Icon_HDMI_White
        {
            get
            {
                object obj = ResourceManager.GetObject("Icon_HDMI_White", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Icon_Headset_Green
        {
            get
            {
                object obj = ResourceManager.GetObject("Icon_Headset_Green", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Icon_Headset_White
        {
            get
            {
                object obj = ResourceManager.GetObject("Icon_Headset_White", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Icon_Play_Green
        {
            get
            {
                object obj = ResourceManager.GetObject("Icon_Play_Green", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Icon_Play_White
        {
            get
            {
                object obj = ResourceManager.GetObject("Icon_Play_White", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Icon_SDI_Green
        {
            get
            {
                object obj = ResourceManager.GetObject("Icon_SDI_Green", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Icon_SDI_White
        {
            get
            {
                object obj = ResourceManager.GetObject("Icon_SDI_White", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Icon_Settings_Green
        {
            get
            {
                object obj = ResourceManager.GetObject("Icon_Settings_Green", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Icon_Settings_White
        {
            get
            {
                object obj = ResourceManager.GetObject("Icon_Settings_White", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Icon_Speaker_Green
        {
            get
            {
                object obj = ResourceManager.GetObject("Icon_Speaker_Green", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Icon_Speaker_White
        {
            get
            {
                object obj = ResourceManager.GetObject("Icon_Speaker_White", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap NDI_Logo
        {
            get
            {
                object obj = ResourceManager.GetObject("NDI_Logo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
