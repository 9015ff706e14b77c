namespace welvaLix.PC.Shape.My.Resources {
    
    // Internal class for Resources - strongly typed resources
    internal static class Resources {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;
        
        // Returns the cached ResourceManager instance being used by this class.
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("welvaLix.PC.Shape.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        // Overrides the current thread's CurrentUICulture property for all resource lookups using this strongly typed resource class.
        internal static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        // Looks up a localized resource of type System.Drawing.Bitmap.
        internal static System.Drawing.Bitmap ico_BendInfoSelected {
            get {
                object obj = ResourceManager.GetObject("ico_BendInfoSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        // Looks up a localized resource of type System.Drawing.Bitmap.
        internal static System.Drawing.Bitmap ico_FlipHorizontal {
            get {
                object obj = ResourceManager.GetObject("ico_FlipHorizontal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        // Looks up a localized resource of type System.Drawing.Bitmap.
        internal static System.Drawing.Bitmap ico_FlipVertical {
            get {
                object obj = ResourceManager.GetObject("ico_FlipVertical", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        // Looks up a localized resource of type System.Drawing.Bitmap.
        internal static System.Drawing.Bitmap ico_NewManagedShape {
            get {
                object obj = ResourceManager.GetObject("ico_NewManagedShape", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        // Looks up a localized resource of type System.Drawing.Bitmap.
        internal static System.Drawing.Bitmap ico_Next {
            get {
                object obj = ResourceManager.GetObject("ico_Next", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        // Looks up a localized resource of type System.Drawing.Bitmap.
        internal static System.Drawing.Bitmap Ico_No {
            get {
                object obj = ResourceManager.GetObject("Ico_No", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        // Looks up a localized resource of type System.Drawing.Bitmap.
        internal static System.Drawing.Bitmap ico_ok {
            get {
                object obj = ResourceManager.GetObject("ico_ok", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        // Looks up a localized resource of type System.Drawing.Bitmap.
        internal static System.Drawing.Bitmap ico_Previous {
            get {
                object obj = ResourceManager.GetObject("ico_Previous", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        // Looks up a localized resource of type System.Drawing.Bitmap.
        internal static System.Drawing.Bitmap ico_RotateShape {
            get {
                object obj = ResourceManager.GetObject("ico_RotateShape", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
