namespace Bentley.EC.Controls
    {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Windows.Forms;
    using Bentley.EC.AbstractUI;
    using Bentley.EC.Presentation.Image;
    using Bentley.ECSystem.Repository;
    using System.Threading;
    using Bentley.UI.Controls.WinForms;
    using Bentley.Collections;


    /// <summary>
    /// Image Service Image List
    /// </summary>
    public class ImageServiceImageList
        {
        // Dictionary mapping image moniker to ImageMapItem object, which maps to an image in the list.
        static IDictionary<string, ImageMapItem> m_imageMap = new Dictionary<string, ImageMapItem>();
        // The image's index increments every time we add a different image moniker
        static int m_imageIndex = 0;
        // Two image lists are needed because the system uses a GetSmallImageList() as well as a GetLargeImageList()
        static ImageList m_bigImageList = null;
        /// <summary>
        /// Both lists grow together, so one index always refers to the same image in the small and
        /// the large list.
        /// </summary>
        static ImageList m_smallImageList = null;

        static object m_lock = new object();

        static ImageService m_imageService = null;

        /// <summary>
        /// A new id is issued on every change to the lists. Holders of copies compare ids to know
        /// when to recopy.
        /// </summary>
        static private string m_listChangeId = Guid.NewGuid().ToString();

        /// <summary>
        /// Image Service Image List Constructor
        /// </summary>
        static ImageServiceImageList()
            {
            m_bigImageList = new ImageList();
            m_bigImageList.ColorDepth = ColorDepth.Depth32Bit;
            m_bigImageList.ImageSize = new Size(32, 32);

            m_smallImageList = new ImageList();
            m_smallImageList.ColorDepth = ColorDepth.Depth32Bit;
            m_smallImageList.ImageSize = new Size(16, 16);
            }

        private ImageServiceImageList()
            {
            }

        /// <summary>
        /// Allows you to determine if the list has changed by recomparing the string
        /// </summary>
        internal static string ImageListChangeId
            {
            get { return m_listChangeId; }
            }

        /// <summary>
        /// Marks all items in this list as needing to be refreshed.
        /// </summary>
        internal static void RefreshCache()
            {
            // Only marks entries as stale. Indexes are kept and images are replaced on the next
            // GetImageIndex call.
            bool lockTaken = false;
            try
                {
                Monitor.Enter(m_lock, ref lockTaken);
                foreach (ImageMapItem cachedItem in m_imageMap.Values)
                    cachedItem.NeedToReload = true;
                }
            finally
                {
                if (lockTaken)
                    Monitor.Exit(m_lock);
                }
            }
        
        #region GetImageIndex API
        /// <summary>
        /// Gets 16x16 and 32x32 images from Image Server using the given moniker.  Adds them to the appropriate image lists and returns the index of the image
        /// </summary>
        /// <param name="imageMoniker">
        /// Image Moniker
        /// </param>
        /// <returns>
        /// Index of image
        /// </returns>
        public static int GetImageIndex(RepositoryConnection connection, string imageMoniker)
            {
            if (null == imageMoniker)
                return -1;

            ImageMapItem imageMapItem = null;
            // This lookup is a fast path taken under the lock. It is repeated under the lock before anything
            // is fetched or added.
            lock (m_lock)
                {
                if (m_imageMap.TryGetValue(imageMoniker, out imageMapItem))
                    {
                    if (false == imageMapItem.NeedToReload)
                        {
                        return m_imageMap[imageMoniker].ImageIndex;
                        }
                    }
                }
            bool lockTaken = false;
            try
                {
                Monitor.Enter(m_lock, ref lockTaken);
                if (m_imageMap.TryGetValue(imageMoniker, out imageMapItem))
                    {
                    if (false == imageMapItem.NeedToReload)
                        {
                        return m_imageMap[imageMoniker].ImageIndex;
                        }
                    }
                if (null == m_imageService)
                    m_imageService = ImageServiceFactory.GetService();

                var smallImageKey = new ImageKey(imageMoniker, new Size(16, 16));
                var largeImageKey = new ImageKey(imageMoniker, new Size(32, 32));
                ECImage smallImage = m_imageService.GetImage(connection, smallImageKey);
                ECImage bigImage = m_imageService.GetImage(connection, largeImageKey);

                // Returns -1 when neither size is available. When only one size is available, it
                // fills both lists so their indexes stay aligned.
                if ((null == smallImage || null == smallImage.Image) && (null == bigImage || null == bigImage.Image))
                    return -1;

                if ((null == smallImage || null == smallImage.Image) && (null != bigImage && null != bigImage.Image))
                    smallImage = bigImage;

                if ((null == bigImage || null == bigImage.Image) && (null != smallImage && null != smallImage.Image))
                    bigImage = smallImage;

                m_listChangeId = Guid.NewGuid().ToString();
                // A new moniker takes the next index in both lists. A stale one is overwritten at
                // its existing index.
                if (null == imageMapItem)
                    {
                    m_imageMap.Add(imageMoniker, new ImageMapItem(m_imageIndex));
                    m_smallImageList.Images.Add(smallImage.Image);
                    m_bigImageList.Images.Add(bigImage.Image);
                    return m_imageIndex++;
                    }
                else
                    {
                    imageMapItem.NeedToReload = false;
                    m_smallImageList.Images[imageMapItem.ImageIndex] = smallImage.Image;
                    m_bigImageList.Images[imageMapItem.ImageIndex] = bigImage.Image;
                    return imageMapItem.ImageIndex;
                    }
                }
            finally
                {
                if (lockTaken)
                    Monitor.Exit(m_lock);
                }
            }
        #endregion

        #region Add API
        /// <summary>
        /// Add the image at the next index
        /// </summary>
        /// <param name="image">
        /// Image to add
        /// </param>
        /// <returns>
        /// Index of the new image
        /// </returns>
        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters")]
        public static int Add(Image image)
            {
            // The same image goes into both lists, each scaled to its ImageSize, so both lists
            // stay one-to-one with m_imageIndex.
            lock (m_lock)
                {
                m_smallImageList.Images.Add(image);
                m_bigImageList.Images.Add(image);

                m_listChangeId = Guid.NewGuid().ToString();

                return m_imageIndex++;
                }
            }

        /// <summary>
        /// Adds the image with the given moniker to the list at the next index
        /// </summary>
        /// <param name="imageMoniker">
        /// Image's Moniker
        /// </param>
        /// <param name="image">
        /// Image to add
        /// </param>
        /// <returns>
        /// Index of the new image
        /// </returns>
        public static int Add(string imageMoniker, Image image)
            {
            // Throws when the moniker is already mapped. The map entry takes the index that Add is
            // about to return.
            lock (m_lock)
                {
                m_imageMap.Add(imageMoniker, new ImageMapItem(m_imageIndex));
                return Add(image);
                }
            }
        #endregion

        /// <summary>
        /// Gets a copy of the small image list
        /// </summary>
        /// <returns>
        /// Copy of the small image list
        /// </returns>
        public static ImageList GetCopyOfSmallImageList()
            {
            // The copy holds the current images only. Later additions show up as a change in
            // ImageListChangeId.
            ImageList newSmallImageList = new ImageList();
            newSmallImageList.ColorDepth = m_smallImageList.ColorDepth;
            newSmallImageList.ImageSize = m_smallImageList.ImageSize;
            foreach (Image img in m_smallImageList.Images)
                {
                newSmallImageList.Images.Add(img);
                }
            return newSmallImageList;
            }

        /// <summary>
        /// Gets a copy of the big image list
        /// </summary>
        /// <returns>
        /// Copy of the big image list
        /// </returns>
        public static ImageList GetCopyOfBigImageList()
            {
            ImageList newBigImageList = new ImageList();
            newBigImageList.ColorDepth = m_bigImageList.ColorDepth;
            newBigImageList.ImageSize = m_bigImageList.ImageSize;
            foreach (Image img in m_bigImageList.Images)
                {
                newBigImageList.Images.Add(img);
                }
            return newBigImageList;
            }

        /// <summary>
        /// Gets the small image list
        /// </summary>
        public static ImageList SmallImageList
            {
            get { return m_smallImageList; }
            }

        /// <summary>
        /// Gets the large image list
        /// </summary>
        public static ImageList LargeImageList
            {
            get { return m_bigImageList; }
            }

        #region GetOverlaySlot API

        public static int GetOverlaySlot(RepositoryConnection connection, AUIDisplayItem item)
            {
            int iSlot = 0;

            // Needs m_imageService to have been created by an earlier GetImageIndex call. Returns
            // slot 1 when an overlay exists and 0 when none does.
            ECImage imageInfo = m_imageService.GetOverlayImage(connection, item, null);
            if (null != imageInfo)
                {
                iSlot = 1;

                bool lockTaken = false;
                try
                    {
                    Monitor.Enter(m_lock, ref lockTaken);
                    if (m_imageMap.ContainsKey(imageInfo.Key.Moniker))
                        {
                        int imageIndex = m_imageMap[imageInfo.Key.Moniker].ImageIndex;
                        NativeMethods.ImageList_SetOverlayImage(m_smallImageList.Handle, imageIndex, iSlot);
                        NativeMethods.ImageList_SetOverlayImage(m_bigImageList.Handle, imageIndex, iSlot);
                        }
                    else
                        {
                            {        // Set overlay to image index 
                            // Add increments m_imageIndex, so the index of the new image is
                            // m_imageIndex - 1.
                            Add(imageInfo.Key.Moniker, imageInfo.Image);
                            NativeMethods.ImageList_SetOverlayImage(m_smallImageList.Handle, m_imageIndex - 1, iSlot);
                            NativeMethods.ImageList_SetOverlayImage(m_bigImageList.Handle, m_imageIndex - 1, iSlot);
                            }
                        }

                    }
                finally
                    {
                    if (lockTaken)
                        Monitor.Exit(m_lock);
                    }
                }

            return iSlot;
            }

        /// <summary>
        /// Also registers the overlay on a caller's list. That list is assumed to share indexes
        /// with the shared lists, because it gets the same index and the same appended image.
        /// </summary>
        public static int GetOverlaySlot(RepositoryConnection connection, AUIDisplayItem item, ImageList imageList)
            {
            int iSlot = 0;

            ECImage imageInfo = m_imageService.GetOverlayImage(connection, item, null);

            if (null != imageInfo)
                {
                iSlot = 1;

                bool lockTaken = false;
                try
                    {
                    Monitor.Enter(m_lock, ref lockTaken);
                    
                    if (m_imageMap.ContainsKey(imageInfo.Key.Moniker))
                        {
                        int imageIndex = m_imageMap[imageInfo.Key.Moniker].ImageIndex;

                        NativeMethods.ImageList_SetOverlayImage(m_smallImageList.Handle, imageIndex, iSlot);
                        NativeMethods.ImageList_SetOverlayImage(m_bigImageList.Handle, imageIndex, iSlot);
                        NativeMethods.ImageList_SetOverlayImage(imageList.Handle, imageIndex, iSlot);
                        }
                    else
                        {        // Set overlay to image index 
                        Add(imageInfo.Key.Moniker, imageInfo.Image);
                        imageList.Images.Add(imageInfo.Image);
                        NativeMethods.ImageList_SetOverlayImage(m_smallImageList.Handle, m_imageIndex - 1, iSlot);
                        NativeMethods.ImageList_SetOverlayImage(m_bigImageList.Handle, m_imageIndex - 1, iSlot);
                        NativeMethods.ImageList_SetOverlayImage(imageList.Handle, m_imageIndex - 1, iSlot);
                        }
                    }
                finally
                    {
                    if (lockTaken)
                        Monitor.Exit(m_lock);
                    }
                }

            return iSlot;
            }
        #endregion
        }
    }
