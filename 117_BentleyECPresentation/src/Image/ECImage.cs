namespace Bentley.EC.Presentation.Image
{
    using System.Runtime.Serialization;

#pragma warning disable SA1600 // Elements must be documented
    /// <summary>
    /// This class represents an instance of an in memory image associated with a key.  It may be passed to the <see cref="ImageService"/> to store the image in a cache.
    /// </summary>
    [DataContract]
    public class ECImage
    {
#pragma warning disable 649

        /// <summary>
        /// Backing store for <see cref="Key"/>.
        /// </summary>
        [DataMember]
        private ImageKey m_key;

        /// <summary>
        /// Backing store for <see cref="Image"/>.
        /// </summary>
        [DataMember]
        private System.Drawing.Image m_image;

        /// <summary>
        /// Backing store for <see cref="IsDefault"/>.
        /// </summary>
        [DataMember]
        private bool m_isDefault;

        /// <summary>
        /// Backing store for <see cref="SuggestedFileName"/>.
        /// </summary>
        [DataMember]
        private string m_suggestedFileName;

        /// <summary>
        /// Backing store for <see cref="Label"/>.
        /// </summary>
        [DataMember]
        private string m_label;

        /// <summary>
        /// Initializes a new instance of the ECImage class.
        /// </summary>
        public ECImage()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ECImage class.
        /// </summary>
        /// <param name="key">The key for which the image is being created.</param>
        public ECImage(ImageKey key)
        {
            // Only the key is set. The image stays null until it is assigned.
            this.m_key = key;
        }

        /// <summary>
        /// Initializes a new instance of the ECImage class.
        /// </summary>
        /// <param name="type">The ImageKey type value for this image</param>
        /// <param name="id">The ImageKey ID value for the this image</param>
        public ECImage(string type, string id)
        {
            this.m_key = new ImageKey(type, id);
        }

        /// <summary>
        /// Initializes a new instance of the ECImage class.
        /// </summary>
        /// <param name="key">The key that the image is associated with.</param>
        /// <param name="image">The image being associated with the key.</param>
        public ECImage(ImageKey key, System.Drawing.Image image)
        {
            // Goes through the properties. With the current setters this stores the same fields
            // directly.
            this.Key = key;
            this.Image = image;
        }

        #region Image Properties

        /// <summary>
        /// Gets or sets the key that the image is associated with.
        /// </summary>
        public ImageKey Key
        {
            get
            {
                return this.m_key;
            }

            set
            {
                this.m_key = value;
            }
        }

        /// <summary>
        /// Gets or sets the image associated with a key.
        /// </summary>
        public System.Drawing.Image Image
        {
            get
            {
                return this.m_image;
            }

            set
            {
                this.m_image = value;
            }
        }

        /// <summary>
        /// Gets or sets the suggested file name for this image
        /// </summary>
        public string SuggestedFileName
        {
            get
            {
                return m_suggestedFileName;
            }

            set
            {
                m_suggestedFileName = value;
            }
        }

        /// <summary>
        /// Gets or sets the (optional) label for this image.
        /// </summary>
        public string Label
        {
            get
            {
                return m_label;
            }

            set
            {
                m_label = value;
            }
        }

        /// <summary>
        /// Gets or sets whether this image represents a "default" or generic class image.
        /// </summary>
        public bool IsDefault
        {
            get
            {
                return m_isDefault;
            }

            set
            {
                m_isDefault = value;
            }
        }
        #endregion

#pragma warning restore 649
    }
#pragma warning restore SA1600 // Elements must be documented
}
