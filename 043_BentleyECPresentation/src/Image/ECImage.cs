/*
 * Serializable image record that pairs an ImageKey with a System.Drawing image, plus a label, a
 * suggested file name and a default flag. All state sits in private fields marked DataMember, so a
 * DataContract serializer carries it even though the fields are private.
 */
using System.Drawing;
using System.Runtime.Serialization;

namespace Bentley.EC.Presentation.Image
{
    [DataContract]
    public class ECImage
    {
        [DataMember]
        ImageKey m_key;
        [DataMember]
        Image m_image;
        [DataMember]
        bool m_isDefault;
        [DataMember]
        private string m_suggestedFileName;
        [DataMember]
        private string m_label;

        /// <summary>
        /// Leaves every field unset, so Key and Image are null and IsDefault is false.
        /// </summary>
        public ECImage()
        {
        }

        public ECImage(ImageKey key)
        {
            m_key = key;
        }

        /// <summary>
        /// Builds the key with ImageKey's default 16x16 size. A null type or id makes the ImageKey
        /// constructor throw.
        /// </summary>
        public ECImage(string type, string id)
        {
            m_key = new ImageKey(type, id);
        }

        /// <summary>
        /// Uses the property setters, which store the values directly with no checks.
        /// </summary>
        public ECImage(ImageKey key, Image image)
        {
            this.Key = key;
            this.Image = image;
        }

        public ImageKey Key
        {
            get { return m_key; }
            set { m_key = value; }
        }

        public Image Image
        {
            get { return m_image; }
            set { m_image = value; }
        }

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
    }
}
