namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// provides options used when copying IECPropertyValue.PropertyValueDetails to se know which properties do not use the MemeberwiseCopy on copying
    /// </summary>
    public class PropertyValueCopyOptions
        {
        CopyMethod      m_commonGeometry;
        CopyMethod      m_nonCommonGeometryInstalledTypes;

        /// <summary>
        /// The constructor is private, so instances come only from the presets below.
        /// </summary>
        private PropertyValueCopyOptions()
            { }

        ///<summary>
        /// Property for setting and getting the copy methods. 
        ///</summary>
        public CopyMethod CommonGeometry
            {
            get {return m_commonGeometry;}
            set {m_commonGeometry = value;}
            }

        ///<summary>
        /// Property for setting and getting the copy methods. 
        ///</summary>
        public CopyMethod NonCommonGeometryInstalledTypes
            {
            get {return m_nonCommonGeometryInstalledTypes;}
            set {m_nonCommonGeometryInstalledTypes = value;}
            }


        ///<summary>
        /// Default property value options. Common Geometry, and NonCommonGeometryInstalledTypes are all copied by assignment.
        ///</summary>
        public static PropertyValueCopyOptions Default
            {
            // Each access returns a new object, so changing its properties does not affect other
            // callers.
            get
                {
                PropertyValueCopyOptions options = new PropertyValueCopyOptions();
                options.CommonGeometry = CopyMethod.ByAssignment;
                options.NonCommonGeometryInstalledTypes = CopyMethod.ByAssignment;

                return options;
                }
            }

        ///<summary>
        /// When Common geometry and NonCommonGeometryInstalledTypes are found, Duplicate them.
        ///</summary>
        public static PropertyValueCopyOptions ByDuplication
            {
            get
                {
                // Both geometry categories are set to the same method. Set the properties
                // individually to mix methods.
                PropertyValueCopyOptions options = new PropertyValueCopyOptions();
                options.CommonGeometry = CopyMethod.ByDuplication;
                options.NonCommonGeometryInstalledTypes = CopyMethod.ByDuplication;

                return options;
                }
            }

        ///<summary>
        /// When Common geometry and NonCommonGeometryInstalledTypes are found, copy them by serialization.
        ///</summary>
        public static PropertyValueCopyOptions BySerialization
            {
            get
                {
                PropertyValueCopyOptions options = new PropertyValueCopyOptions();
                options.CommonGeometry = CopyMethod.BySerialization;
                options.NonCommonGeometryInstalledTypes = CopyMethod.BySerialization;

                return options;
                }
            }
        }
    }
