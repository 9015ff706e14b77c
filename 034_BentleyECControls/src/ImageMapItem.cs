using System.Collections.Generic;
using System.Linq;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// Class that represents a map between image monikers and image indexes
    /// </summary>
    internal class ImageMapItem
        {
        int m_imageIndex;
        /// <summary>
        /// Lets the cache reload an image in place at the same index, so indexes already handed out
        /// stay valid.
        /// </summary>
        bool m_needToReload; //Used by Image Service Image List: allows us to mark items as needing to be reloaded rather than having to destroy the image collection every time.

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="imageIndex">
        /// Integer representation of image in list
        /// </param>
        public ImageMapItem(int imageIndex)
            {
            m_imageIndex = imageIndex;
            }

        /// <summary>
        /// Accesses integer representation of image in list
        /// </summary>
        public int ImageIndex
            {
            get { return m_imageIndex; }
            }

        /// <summary>
        /// Lets the list know that we need to reload the image from the image server.
        /// </summary>
        public bool NeedToReload
            {
            get {return m_needToReload;}
            set {m_needToReload = value;}
            }
        }
    }
