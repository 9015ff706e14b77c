namespace Bentley.Transformation.Denormalization
    {
    /// <summary>
    /// This is a helper class for the DenormalizationClass that stores the name of a given property
    /// on a EC class.
    /// We needed a different class object for this because we needed to maintain generic typing for
    /// the UI and our rich list controls.
    /// </summary>
    public class DenomalizationProperty
        {
        /// <summary>
        /// The name of our property on our class.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Name")]
        public string ClassPropertyName;

        /// <summary>
        /// The name that this property will be known as during the flattening process in constrast to its name on the class
        /// </summary>
        [System.Xml.Serialization.XmlElement("TargetName")]
        public string TargetName;

        /// <summary>
        /// Whether or not we display this property in the rest of the flattening process.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Selected")]
        public bool Selected;

        /// <summary>
        /// serializable constructor
        /// </summary>
        public DenomalizationProperty()
            : this("TestProperty")
            {
            }

        /// <summary>
        /// the full constructor
        /// </summary>
        /// <param name="displayname">The displayed name of the following property</param>
        /// <param name="propertyname">The name that the property is known in the original ec classes.</param>
        public DenomalizationProperty(string displayname, string propertyname)
            {
            TargetName = displayname;
            ClassPropertyName = propertyname;
            Selected = true;
            }

        /// <summary>
        /// the constructor that assumes that the class name and the propertyname are the same. This is a normal case.
        /// </summary>
        /// <param name="propertyname"></param>
        public DenomalizationProperty(string propertyname) : this(propertyname, propertyname)
            {

            }

        /// <summary>
        /// deep copy constructor
        /// </summary>
        /// <param name="copy"></param>
        public DenomalizationProperty(DenomalizationProperty copy)
            {
            TargetName = copy.TargetName;
            ClassPropertyName = copy.ClassPropertyName;
            Selected = copy.Selected;
            }
        }
    }
