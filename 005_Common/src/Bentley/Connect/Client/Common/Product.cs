using System;
using System.Drawing;
using System.Resources;       // resource manager
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

using Bentley.Select.Shareable;
using Bentley.Select.Shareable.Logging.V1;

namespace Bentley.Connect.Client.Common
{
    /// <summary>
    /// Provides Icon access.
    /// </summary>
    public abstract class IconProvider
    {
        /// <summary>
        /// The file name of a generic folder icon.
        /// </summary>
        public const string Folder = "Folder.ico";

        /// <summary>
        /// The default image that is available if an image cannot be found.
        /// </summary>
        public const string DefaultImage = "B_logo.png";

        /// <summary>
        /// Static dictionary of all available icons.
        /// </summary>
        private static Dictionary<string, IList<Image>> s_images = null;

        /// <summary>
        /// Returns an image based on the filename and size. If the filename is an absolute URL then the image
        /// is downloaded from that URL.
        /// </summary>
        /// <param name="filename">The file name of the image in the resource space. If the filename is an absolute URL then the image will be downloaded from there.</param>
        /// <param name="size">The size of the image to get.</param>
        /// <returns>The image, or null if it cannot be found.</returns>
        public static Image GetImage(string filename, Size size)
        {
            if (String.IsNullOrEmpty(filename))
                return null;

            // make sure we have images
            if (null == s_images)
                Images();

            if (!s_images.ContainsKey(filename))
            {
                // is it a web url?
                if (Uri.IsWellFormedUriString(filename, UriKind.Absolute))
                {
                    // Create a new WebClient and open a stream to the image
                    System.Net.WebClient wc = new System.Net.WebClient();
                    System.IO.Stream stream = null;
                    try
                    {
                        stream = wc.OpenRead(filename);
                        Image img;
                        using (Image streamImg = Image.FromStream(stream))
                            img = new Bitmap(streamImg);
                        img.Tag = filename;

                        // Size the image to the requested size
                        img = ResizeImage(img, size);

                        return img;
                    }
                    catch
                    {
                        ILogger logger = LoggerManager.GetLogger("Bentley.Connect.Client");
                        logger.Error("Could not read image \"{0}\" from stream. Using default image.", filename);
                        return GetImage(DefaultImage, size);
                    }
                    finally
                    {
                        // Clean up the streams
                        if (stream != null)
                            stream.Close();
                    }
                }

                // not a defect, also null for non-valid urls.
                return null;
            }

            // pick the available size closest to the requested size
            IList<Image> list = s_images[filename];
            Image result = null;
            double distance = Double.MaxValue;
            for (int i = 0; i < list.Count; i++)
            {
                double dist = Math.Sqrt(Math.Pow(size.Width - list[i].Width, 2) + Math.Pow(size.Height - list[i].Height, 2));
                if (dist < distance)
                {
                    distance = dist;
                    result = list[i];
                }
            }

            return ResizeImage(result, size);
        }

        /// <summary>
        /// Loads all image resources in each of their available sizes.
        /// </summary>
        /// <returns>The images by resource name.</returns>
        public static Dictionary<string, IList<Image>> Images()
        {
            if (null != s_images)
                return s_images;

            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            string[] resources = executingAssembly.GetManifestResourceNames();
            
            s_images = new Dictionary<string, IList<Image>>();

            foreach( string resource in resources )
            {
                string extension = System.IO.Path.GetExtension(resource).ToLower();
                if( !(extension.Equals(".ico") || extension.Equals(".bmp") || extension.Equals(".jpg") || extension.Equals(".png")) )
                    continue;

                System.IO.Stream s = executingAssembly.GetManifestResourceStream(resource);
                if (null == s)
                    continue;

                List<Image> images = new List<Image>();
                if (extension.Equals(".ico"))
                {
                    General.IconExtractionHelper helper = new General.IconExtractionHelper(s);
                    Size[] iconSizes = helper.GetSizes();
                    for (int i = 0; i < iconSizes.Length; i++)
                    {
                        if (iconSizes[i].Height < 1 || iconSizes[i].Width < 1)
                            continue;

                        Icon icon = helper.GetIcon(iconSizes[i], 32);
                        Bitmap image = icon.ToBitmap();
                        image.Tag = resource;
                        images.Add(image);
                    }
                }
                else
                {
                    Bitmap image = new Bitmap(s);
                    image.Tag = resource;
                    images.Add(image);
                }

                s_images[resource] = images;
            }

            return s_images;
        }

        /// <summary>
        /// resizes an image
        /// </summary>
        /// <param name="imgToResize">The image to resize.</param>
        /// <param name="size">The size to fit the image into.</param>
        /// <returns>The resized image.</returns>
        private static Image ResizeImage(Image imgToResize, Size size)
        {
            int sourceWidth = imgToResize.Width;
            int sourceHeight = imgToResize.Height;

            float nPercent = 0;
            float nPercentW = 0;
            float nPercentH = 0;

            nPercentW = ((float)size.Width / (float)sourceWidth);
            nPercentH = ((float)size.Height / (float)sourceHeight);

            if (nPercentH < nPercentW)
                nPercent = nPercentH;
            else
                nPercent = nPercentW;

            if (nPercent == 1) // image already sized correctly ...
                return imgToResize;

            int destWidth = (int)(sourceWidth * nPercent);
            int destHeight = (int)(sourceHeight * nPercent);

            Bitmap b = new Bitmap(destWidth, destHeight);
            Graphics g = Graphics.FromImage((Image)b);
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

            g.DrawImage(imgToResize, 0, 0, destWidth, destHeight);
            g.Dispose();
            b.Tag = imgToResize.Tag;

            return b;
        }
    }

    /// <summary>
    /// Provides a strongly typed Attribute Key.
    /// </summary>
    public enum ClientAttrKey
    {
        /// <summary>
        /// ExtendedPlatform
        /// </summary>
        ExtendedPlatform,

        /// <summary>
        /// DigitalPenId
        /// </summary>
        DigitalPenId,

        /// <summary>
        /// Vendor
        /// </summary>
        Vendor,

        /// <summary>
        /// DbVersion
        /// </summary>
        DbVersion,

        /// <summary>
        /// Region
        /// </summary>
        Region
    };

    /// <summary>
    /// A set of all supported languages in the CONNECT eco system. The language can be resolved to the MSFT name
    /// through the CultureInfo.GetCultures(CultureTypes) class.
    /// </summary>
    /// <example>string MsftName = System.Globalization.CultureInfo.GetCultureInfo((int)Client.MessageLanguage.Russian).Name</example>
    public enum MessageLanguage
    {
        /// <summary>
        /// English
        /// </summary>
        English = 0x09,

        /// <summary>
        /// German
        /// </summary>
        German = 0x07,

        /// <summary>
        /// Chinese Simplified
        /// </summary>
        SimpChinese = 0x04,

        /// <summary>
        /// Chinese Traditional
        /// </summary>
        TradChinese = 0x7C04,

        /// <summary>
        /// Japanese
        /// </summary>
        Japanese = 0x11,

        /// <summary>
        /// Korean
        /// </summary>
        Korean = 0x12,

        /// <summary>
        /// French
        /// </summary>
        French = 0x0C,

        /// <summary>
        /// Swedish
        /// </summary>
        Swedish = 0x1D,

        /// <summary>
        /// Czech
        /// </summary>
        Czech = 0x05,

        /// <summary>
        /// Spanish
        /// </summary>
        Spanish = 0x0A,

        /// <summary>
        /// Finnish
        /// </summary>
        Finnish = 0x0B,

        /// <summary>
        /// Italian
        /// </summary>
        Italian = 0x10,

        /// <summary>
        /// Polish
        /// </summary>
        Polish = 0x15,

        /// <summary>
        /// Russian
        /// </summary>
        Russian = 0x19
    }

    /// <summary>
    /// Provides platform types.
    /// </summary>
    public enum PlatformType
    {
        /// <summary>
        /// Unknown platform.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// MicroStation
        /// </summary>
        MicroStation = 1,

        /// <summary>
        /// AutoCAD
        /// </summary>
        AutoCAD = 2,

        /// <summary>
        /// ArcGIS
        /// </summary>
        ArcGIS = 3,

        /// <summary>
        /// Standalone
        /// </summary>
        Standalone = 4,

        /// <summary>
        /// Navigator
        /// </summary>
        Navigator = 5
    }

    /// <summary>
    /// Provides architecture types.
    /// </summary>
    public enum Architecture
    {
        /// <summary>
        /// The x86 architecture.
        /// </summary>
        X86 = 0,
        /// <summary>
        /// The x64 architecture.
        /// </summary>
        X64 = 1
    }

    /// <summary>
    /// Provides access to product descriptions.
    /// </summary>
    [System.Serializable]
    [DataContractAttribute(Namespace = "http://vendor.example/services/myselect")]
    public class Product
    {
        #region Product Status
        /// <summary>
        /// Provides access to the product status.
        /// Note that the numbers are provided to match the values the server sends back.
        /// </summary>
        public enum ProductStatus
        {
            /// <summary>
            /// An error status.
            /// </summary>
            Error = -1,
            /// <summary>
            /// The product is functional - either a new serial number, demo, used serial number or VTO entitlement.
            /// </summary>
            Ok = 101,
            /// <summary>
            /// The product is functional but only Offline.
            /// </summary>
            Offline = 102,
            /// <summary>
            /// The product is not functional and needs configuration to be functional.
            /// </summary>
            Crippled = 103,
            /// <summary>
            /// The product is a trial - only valid for CONNECTION client dlls.
            /// </summary>
            Trial = 104,
            /// <summary>
            /// The product has expired - only valid for CONNECTION client dlls.
            /// </summary>
            Expired = 105
        } //ProductStatus
        #endregion

        private ProductStatus m_status = ProductStatus.Ok;
        private MessageLanguage m_language = MessageLanguage.English;
        private PlatformType m_platformType = PlatformType.Unknown;
        private string m_platformVersion = String.Empty;
        private string m_osVersion = String.Empty;
        private Architecture m_architecture = Architecture.X86;

        private string m_productId;
        private string m_features;
        private string m_version;

        private string m_name = null;

        private bool m_isCheckedOut;

        private int m_daysLeft;

        private AttributeMap m_additionalAttributes = new AttributeMap();


        /// <summary>
        /// Create a member of this class.
        /// </summary>
        public Product()
        {
        }

        /// <summary>
        /// Create a Product object with the specified identifier and version.
        /// </summary>
        /// <param name="id">The product Id for the product.</param>
        /// <param name="features">The space delimited features in a product.</param>
        /// <param name="version">The version of the product.</param>
        public Product(string id, string features, string version)
        {
            m_productId = id;
            m_features = features;
            m_version = version;
        }

        /// <summary>
        /// Create a Product object with the specified identifier and version.
        /// </summary>
        /// <param name="id">The product Id for the product.</param>
        /// <param name="features">The space delimited features in a product.</param>
        /// <param name="version">The version of the product.</param>
        /// <param name="name">The name of the product.</param>
        /// <param name="status">The status of the product.</param>
        public Product(string id, string features, string version,
            string name, ProductStatus status)
            : this(id, features, version)
        {
            m_name = name;
            m_status = status;
        }

        /// <summary>
        /// Create a Product object with the specified identifier and version.
        /// </summary>
        /// <param name="id">The product Id for the product.</param>
        /// <param name="features">The space delimited features in a product.</param>
        /// <param name="version">The version of the product.</param>
        /// <param name="name">The name of the product.</param>
        /// <param name="status">The status of the product.</param>
        /// <param name="language">The language of the product.</param>
        public Product(string id, string features, string version,
            string name, ProductStatus status, MessageLanguage language)
            : this(id, features, version, name, status)
        {
            m_language = language;
        }

        /// <summary>
        /// The product ID.
        /// </summary>
        [DataMember]
        public string ID
        {
            get
            {
                return m_productId;
            }
            set
            {
                m_productId = value;
            }
        }

        /// <summary>
        /// The product features.
        /// </summary>
        [DataMember]
        public string Features
        {
            get
            {
                return m_features;
            }
            set
            {
                m_features = value;
            }
        }

        /// <summary>
        /// The product version.
        /// </summary>
        [DataMember]
        public string Version
        {
            get
            {
                return m_version;
            }
            set
            {
                m_version = value;
            }
        }

        /// <summary>
        /// The name properties.
        /// </summary>
        [DataMember]
        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
            }
        }

        /// <summary>
        /// The product status.
        /// </summary>
        [DataMember]
        public ProductStatus Status
        {
            get
            {
                return m_status;
            }
            set
            {
                m_status = value;
            }
        }

        /// <summary>
        /// Gets and Sets IsCheckedOut for a given product.
        /// </summary>
        [DataMember]
        public bool IsCheckedOut
        {
            get { return m_isCheckedOut; }
            set { m_isCheckedOut = value; }
        }

        /// <summary>
        /// The days left.  Product is either -2 (offline) -1 (infinite) or 0 to 365+ for trial products, and it is
        /// always 0 for non-trial products.
        /// </summary>
        [DataMember]
        public int DaysLeft
        {
            get { return m_daysLeft; }
            set { m_daysLeft = value; }
        }

        /// <summary>
        /// Gets or sets the language of the product.
        /// </summary>
        /// <value>The language.</value>
        [DataMember]
        public MessageLanguage Language
        {
            get { return m_language == 0 ? MessageLanguage.English : m_language; }
            set { m_language = value; }
        }

        /// <summary>
        /// provides access to the platform type.
        /// </summary>
        [DataMember]
        public PlatformType PlatformType
        {
            get { return m_platformType; }
            set { m_platformType = value; }
        }

        /// <summary>
        /// Provides the CONNECT version: "09.xx.xx.xxx".
        /// </summary>
        [DataMember]
        public string PlatformVersion
        {
            get { return m_platformVersion; }
            set { m_platformVersion = value; }
        }

        /// <summary>
        /// Provides the OS/User Name: "XP (6.01.7601.65536): [PC\User]".
        /// </summary>
        [DataMember]
        public string OSVersion
        {
            get { return m_osVersion; }
            set { m_osVersion = value; }
        }

        /// <summary>
        /// Provides the architecture type of a product.
        /// </summary>
        [DataMember]
        public Architecture Architecture
        {
            get { return m_architecture; }
            set { m_architecture = value; }
        }

        /// <summary>
        /// Gets the additional attributes.
        /// </summary>
        /// <value>The additional attributes.</value>
        public AttributeMap AdditionalAttributes
        {
            get { return m_additionalAttributes; }
            set { m_additionalAttributes = value; }
        }

        /// <summary>
        /// Returns the name, version and status of the product as the string representation of this object.
        /// </summary>
        /// <returns>String representation of this object.</returns>
        public override string ToString()
        {
            return Name + "\t" + this.Version + "\t" + Status;
        }
    }

    /// <summary>
    /// The AttributeMap.
    /// </summary>
    [System.Serializable]
    [DataContractAttribute( Namespace = "http://vendor.example/services/myselect" )]
    public class AttributeMap : Dictionary<ClientAttrKey, AttributeData>
    {
        internal AttributeMap()
            : base()
        {

        }
    }

    /// <summary>
    /// Provides access to user information.
    /// </summary>
    [System.Serializable]
    [DataContractAttribute(Namespace = "http://vendor.example/services/myselect")]
    public class UserToken
    {
        private string m_name;
        private string m_bPID;
        private string m_email1;
        private string m_inboxUrl;
        private string[] m_roles;



        public UserToken()
            : base()
        {
        }



        ///<summary>
        ///The name property
        ///</summary>
        [DataMemberAttribute]
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }



        ///<summary>
        ///The BPID property
        ///</summary>
        [DataMemberAttribute]
        [Obsolete("Do Not Use Anymore", false)]
        public string BPID {
            get { return m_bPID; }
            set { m_bPID = value; }
        }



        ///<summary>
        ///The email1 property
        ///</summary>
        [DataMemberAttribute]
        public string Email1 
        {
            get { return m_email1; }
            set { m_email1 = value; }
        }

        ///<summary>
        ///The inboxUrl property
        ///</summary>
        [DataMemberAttribute]
        public string InboxUrl
        {
            get { return m_inboxUrl; }
            set { m_inboxUrl = value; }
        }

        ///<summary>
        ///The roles property
        ///</summary>
        [DataMemberAttribute]
        public string[] Roles
        {
            get { return m_roles; }
            set { m_roles = value; }
        }

    } //UserToken

}
