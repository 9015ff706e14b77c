namespace Bentley.Licensing.ServiceUI.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings.
    /// </summary>
    public class Resources {
        private static global::System.Resources.ResourceManager resourceMan;

        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Bentley.Licensing.ServiceUI.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        ///   Looks up a localized string similar to No Versions Available.
        /// </summary>
        public static string NoVersionAvailable {
            get {
                return ResourceManager.GetString("NoVersionAvailable", Culture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to OK (the prompts' OK button, as the licence tool labels it).
        /// </summary>
        public static string ServiceUI_OK => ResourceManager.GetString("ServiceUI_OK", Culture);
    }
}
