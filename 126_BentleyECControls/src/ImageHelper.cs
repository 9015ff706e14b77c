/*
 * Keeps one process-wide pair of Windows Forms image lists, 16x16 and 32x32, whose indexes stay in
 * step, and fills them on demand from the EC image service by moniker. It also binds toolbar and
 * menu items to AUICommandItem models. ImageServiceImageList holds all its state in static fields
 * guarded by one lock: a moniker-to-ImageMapItem map, a running index counter and a change id that
 * is regenerated whenever images are added or replaced. RefreshCache only flags cached entries;
 * the next GetImageIndex for each one re-fetches its images into the same slot. Each ToolStrip
 * wrapper subscribes to its command item's Updated event and copies the model's state in Update,
 * both at construction and on every change. That state is enabled and visible and, depending on
 * the type, text, check, display style and image.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Bentley.EC.Presentation.Image;
using Bentley.ECSystem.Repository;
using Bentley.UI.Controls.WinForms;
using Bentley.EC.AbstractUI;
using Bentley.Exceptions;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Cache entry for one moniker: the slot it occupies in both shared image lists, fixed at
    /// construction, plus a flag that makes GetImageIndex re-fetch the images into that same slot.
    /// </summary>
    class ImageMapItem
    {
        int     m_imageIndex;
        /// <summary>
        /// Starts false, so a freshly added entry is served from cache until RefreshCache sets it.
        /// </summary>
        bool    m_needToReload;

        public ImageMapItem(int imageIndex)
        {
            m_imageIndex = imageIndex;
        }

        public int ImageIndex
        {
            get
            {
                return m_imageIndex;
            }
            
        }

        public bool NeedToReload
        {
            get
            {
                return m_needToReload;
            }

            set
            {
                m_needToReload = value;
            }

        }
    }

    /// <summary>
    /// Manages an ImageList, which can dynamically add images on demand via moniker
    /// </summary>
    public class ImageServiceImageList
    {
        /// <summary>
        /// Maps a moniker to its slot; entries are only ever added here, never removed, so a mapped
        /// moniker keeps its index.
        /// </summary>
        static IDictionary<string, ImageMapItem>    m_imageMap = new Dictionary<string, ImageMapItem>();
        /// <summary>
        /// Next free slot, equal to the number of images appended to each shared list through this
        /// class; every append to both lists is followed by one increment, so index N names the
        /// same image in the small and the large list.
        /// </summary>
        static int                                  m_imageIndex = 0;
        static ImageList                            m_bigImageList = null;
        static ImageList                            m_smallImageList = null;
        /// <summary>
        /// Guards the map, the counter, the lists and the change id; Monitor locks are re-entrant,
        /// which lets Add(string, Image) and GetOverlaySlot call Add(Image) while already holding
        /// it.
        /// </summary>
        static object                               m_lock = new Object();
        /// <summary>
        /// Obtained lazily from ImageServiceFactory on first use by GetImageIndex or
        /// GetOverlaySlot.
        /// </summary>
        static ImageService                         m_imageService = null;
        /// <summary>
        /// Replaced with a fresh GUID string on each change to the list contents, so a holder of an
        /// earlier value can tell by comparison that its copy is stale; flagging entries in
        /// RefreshCache does not change it.
        /// </summary>
        static string                               m_listChangeId = Guid.NewGuid().ToString();

        /// <summary>
        /// Both lists use 32-bit color so icon alpha channels are kept; only the image size
        /// differs.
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

        /// <summary>
        /// Private, so the type is used only through its static members.
        /// </summary>
        ImageServiceImageList()
        {
        }

        static internal string ImageListChangeId
        {
            get
            {
                return m_listChangeId;
            }

        }

        /// <summary>
        /// Does not touch the lists or the change id. Reloading happens lazily, one moniker at a
        /// time, when GetImageIndex next sees a flagged entry, and the entry keeps its slot. Images
        /// added through Add(Image) have no map entry and are never reloaded.
        /// </summary>
        static internal void RefreshCache()
        {
            lock(m_lock)
            {
                foreach(ImageMapItem item in m_imageMap.Values)
                {
                    item.NeedToReload = true;
                }
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062", Justification = "Not done yet")]
        public static int GetImageIndex(RepositoryConnection connection, string imageMoniker)
        {
            // A null moniker maps to no image and is signalled by -1, the same value as a failed
            // fetch.
            if (null == imageMoniker)
            {
                return -1;
            }
            else
            {
                // TryGetValue leaves this null when the moniker is unmapped; the null test further
                // down uses that to choose between appending a new slot and refilling an existing
                // one.
                ImageMapItem    item = null;

                // Fast path: a moniker that is already mapped and not flagged for
                // reload returns its cached index.
                lock(m_lock)
                {
                    if (m_imageMap.TryGetValue(imageMoniker, out item) && ! item.NeedToReload)
                    {
                        return m_imageMap[imageMoniker].ImageIndex;
                    }
                }

                lock(m_lock)
                {
                    // Checked again inside the lock that performs the fetch, so the map state used
                    // below is read under the same lock as the update.
                    if (m_imageMap.TryGetValue(imageMoniker, out item) && ! item.NeedToReload)
                    {
                        return m_imageMap[imageMoniker].ImageIndex;
                    }
                    else
                    {
                        if (null == m_imageService)
                        {
                            // first call to get image, get image
                            m_imageService = ImageServiceFactory.GetService();
                        }

                        // Both sizes are requested for every moniker so the small and large lists
                        // always receive an image for the same slot.
                        ImageKey 	imageKey = new ImageKey(imageMoniker, new Size(16, 16));
                        ImageKey 	bigImageKey = new ImageKey(imageMoniker, new Size(32, 32));
                        ECImage 	image = m_imageService.GetImage(connection, imageKey);
                        ECImage 	bigImage = m_imageService.GetImage(connection, bigImageKey);
    
                        // With neither size available, nothing is added and -1 is returned; a
                        // flagged entry stays flagged and keeps its old images, so the fetch is
                        // tried again on the next call.
                        if ((null == image || null == image.Image) && 
							(null == bigImage || null == bigImage.Image))
                        {
                            return -1;
                        }
                        else
                        {
                            // If only one size exists it is used for both lists. For example, a
                            // moniker with only a 32x32 image also fills the 16x16 list with that
                            // image, which the list stores at its own size.
                            if ((null == image || null == image.Image) &&  (null != bigImage && null != bigImage.Image))
    							image = bigImage;
                            if (null == bigImage || null == bigImage.Image)
                                bigImage = image;
    
                            // Regenerated before either branch so both a new slot and an in-place
                            // refill count as a change.
                            m_listChangeId = Guid.NewGuid().ToString();
    
                            // New moniker: the entry records the current counter. For example,
                            // with 5 images already present the map gets 5, both lists append at
                            // position 5, 5 is returned and the counter becomes 6.
                            if (null == item)
                            {
                                m_imageMap.Add(imageMoniker, new ImageMapItem(m_imageIndex));
                                m_smallImageList.Images.Add(image.Image);
                                m_bigImageList.Images.Add(bigImage.Image);
    
                                return m_imageIndex++;
                            }
                            else
                            {
                                // Known moniker flagged for reload: the images are overwritten at
                                // the existing slot, so indexes already handed out stay valid.
                                item.NeedToReload = false;
                                m_smallImageList.Images[item.ImageIndex] = image.Image;
                                m_bigImageList.Images[item.ImageIndex] = bigImage.Image;
    
                                return item.ImageIndex;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Add image and return image index
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public static int Add(Image image)
        {
            // Adds the same image to both lists with no map entry, so it cannot be found by
            // moniker or reloaded; the returned value is the slot before the increment.
            lock(m_lock)
            {
                m_smallImageList.Images.Add(image);
                m_bigImageList.Images.Add(image);
                m_listChangeId = Guid.NewGuid().ToString();

                return m_imageIndex++;
            }
        }

        /// <summary>
        /// Add named image and return image index
        /// </summary>
        /// <param name="imageMoniker"></param>
        /// <param name="image"></param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062", Justification = "Not done yet")]
        public static int Add(string imageMoniker, Image image)
        { 
            // Dictionary.Add throws on a null or already mapped moniker before anything is
            // appended, which leaves the lists and counter unchanged. Otherwise the entry takes
            // the current counter, which Add(Image) then returns as the slot it fills.
            lock(m_lock)
            {
                m_imageMap.Add(imageMoniker, new ImageMapItem(m_imageIndex));
            
                return Add(image);
            }
        }
        
        /// <summary>
        /// Gets a copy of the SmallImageList
        /// </summary>
        /// <returns></returns>
        public static ImageList GetCopyOfSmallImageList()
        {
            // Builds a separate list with the same settings and the images in the same order, so
            // indexes valid at the time of the call are valid in the copy; images added to the
            // shared list later do not appear in it.
            ImageList list = new ImageList();
            list.ColorDepth = m_smallImageList.ColorDepth;
            list.ImageSize = m_smallImageList.ImageSize;

            foreach (Image image in m_smallImageList.Images)
            {
                list.Images.Add(image);
            }

            return list;
        }

        /// <summary>
        /// Gets a copy of the BigImageList
        /// </summary>
        /// <returns></returns>
        public static ImageList GetCopyOfBigImageList()
        {
            // Same as GetCopyOfSmallImageList, for the 32x32 list.
            ImageList list = new ImageList();
            list.ColorDepth = m_bigImageList.ColorDepth;
            list.ImageSize = m_bigImageList.ImageSize;

            foreach (Image image in m_bigImageList.Images)
            {
                list.Images.Add(image);
            }

            return list;
        }

        /// <summary>
        /// Returns the shared instance, whose indexes are the ones GetImageIndex and Add return;
        /// images added to it directly would not advance m_imageIndex and would put the two lists
        /// out of step with the counter.
        /// </summary>
        public static ImageList SmallImageList
        {
            get
            {
                return m_smallImageList;
            }

        }

        public static ImageList LargeImageList
        {
            get
            {
                return m_bigImageList;
            }

        }

        /// <summary>
        /// Looks up the overlay image for a display item and registers it as overlay 1 in both
        /// shared lists through the ImageList_SetOverlayImage call. Returns 1 when an overlay was
        /// found and 0 when the service returned none.
        /// </summary>
        public static int GetOverlaySlot(RepositoryConnection connection, AUIDisplayItem item)
        {
            int     result = 0;

            if (null == m_imageService)
                m_imageService = ImageServiceFactory.GetService();
            
            ECImage image = m_imageService.GetOverlayImage(connection, item, null);

            if (null != image)
            {
                result = 1;    // Chances are good.

                lock(m_lock)
                {
                    // An overlay whose moniker is already mapped reuses that slot instead of
                    // appending.
                    if (m_imageMap.ContainsKey(image.Key.Moniker))
                    {
                        int imageIndex = m_imageMap[image.Key.Moniker].ImageIndex;

                        NativeMethods.ImageList_SetOverlayImage(m_smallImageList.Handle, imageIndex, result);
                        NativeMethods.ImageList_SetOverlayImage(m_bigImageList.Handle, imageIndex, result);
                    }
                    else
                    {
                        // Unmapped overlays are appended through Add(Image) without a map entry,
                        // so m_imageIndex-1 is the slot just filled. For example, with the counter
                        // at 7 before the call, the image lands at 7, the counter becomes 8 and
                        // slot 8-1 = 7 is registered. Because no entry is recorded, each call with
                        // that overlay appends another image.
                        Add(image.Image);
                        NativeMethods.ImageList_SetOverlayImage(m_smallImageList.Handle, m_imageIndex-1, result);
                        NativeMethods.ImageList_SetOverlayImage(m_bigImageList.Handle, m_imageIndex-1, result);
                    }
                }
            }

            return result;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062", Justification = "Not done yet")]
        public static int GetOverlaySlot(RepositoryConnection connection, AUIDisplayItem item, ImageList imageList)
        {
            int     result = 0;

            if (null == m_imageService)
                m_imageService = ImageServiceFactory.GetService();
            
            ECImage image = m_imageService.GetOverlayImage(connection, item, null);

            if (null != image)
            {
                result = 1;    // Chances are good.

                lock(m_lock)
                {
                    if (m_imageMap.ContainsKey(image.Key.Moniker))
                    {
                        int imageIndex = m_imageMap[image.Key.Moniker].ImageIndex;

                        NativeMethods.ImageList_SetOverlayImage(m_smallImageList.Handle, imageIndex, result);
                        NativeMethods.ImageList_SetOverlayImage(m_bigImageList.Handle, imageIndex, result);
                        NativeMethods.ImageList_SetOverlayImage(imageList.Handle, imageIndex, result);
                    }
                    else
                    {
                        Add(image.Image);
                        // Appended to the caller's list alongside the shared lists, which keeps
                        // its count equal to theirs if it started equal.
                        imageList.Images.Add(image.Image);
                        NativeMethods.ImageList_SetOverlayImage(m_smallImageList.Handle, m_imageIndex-1, result);
                        NativeMethods.ImageList_SetOverlayImage(m_bigImageList.Handle, m_imageIndex-1, result);
                        NativeMethods.ImageList_SetOverlayImage(imageList.Handle, m_imageIndex-1, result);
                    }
                }
            }

            return result;
        }
    }

    /// <summary>
    /// Represents a ToolStripMenuItem that can be used in ContextMenus, using an AUICommandItem as the model for the presentation.
    /// </summary>
    public class ContextMenuItem : ToolStripMenuItem, IToolBarCommandItem
    {
        AUICommandItem m_commandItem;
        /// <summary>
        /// Kept so the same delegate instance can be removed from the old command item when
        /// CommandItem is reassigned.
        /// </summary>
        AUICommandItem.UpdatedEventHandler m_handler;

        /// <summary>
        /// Create a ContextMenuItem given an AUICommandItem
        /// </summary>
        /// <param name="commandItem"></param>
        public ContextMenuItem(AUICommandItem commandItem)
        {
			// A null model is rejected before subscribing; the exception passes through
			// ThrowingPolicy.Apply before being thrown.
			if (commandItem == null)
                throw ThrowingPolicy.Apply(new System.NullReferenceException("commandItem"));

            m_commandItem = commandItem;
            m_handler = new AUICommandItem.UpdatedEventHandler(OnUpdated);
            m_commandItem.Updated += m_handler;
            // Called last so the item reflects the model immediately rather than only after the
            // first Updated event.
            Update();
        }

        /// <summary>
        /// Gets / sets the CommandItem.
        /// </summary>
        public AUICommandItem CommandItem
        {
            get
            {
                return m_commandItem;
            }

            set
            {
                // Reassigning the same instance does nothing. A new instance is swapped in by
                // unsubscribing from the old one first, so only the current model drives updates.
                // Assigning null throws NullReferenceException at the subscription, after the old
                // handler has already been removed.
                if (m_commandItem != value)
                {
                    m_commandItem.Updated -= m_handler;
                    m_commandItem = value;
                    m_commandItem.Updated += m_handler;
                    Update();
                }
            }

        }
        /// <summary>
        /// Updates the data in the menu item based on the AUICommandItem
        /// </summary>
        private void Update()
        {
            this.Enabled = m_commandItem.Enabled;
            this.Text = m_commandItem.Label;
            this.Visible = m_commandItem.Visible;
            Checked = m_commandItem.Checked;

            // Separator items keep their other state, but their text is replaced after the label
            // is applied.
            if (m_commandItem.IsSeparator)
                this.Text = LocalizedStrings.Dash;

            // Image is assigned whatever the lookup leaves in image, starting from null, so it
            // replaces any earlier image rather than keeping it.
            if (null != m_commandItem.CommandArgs && null != m_commandItem.ImageID)
            {
                Image image = null;

                m_commandItem.CommandArgs.TryGetValueAs<Image>(m_commandItem.ImageID, out image);
                this.Image = image;
            }
		}

        /// <summary>
        /// Target of the Updated subscription; re-reads the whole model rather than only the
        /// changed part.
        /// </summary>
        public void OnUpdated(AUICommandItem item)
        {
            Update();
        }
    }

    /// <summary>
    /// Represents a ToolStripSeparator that can be used in a toolbar, using an AUICommandItem as the model for the data.
    /// </summary>
    public class ToolBarSeparator : ToolStripSeparator
    {
        AUICommandItem m_commandItem;
        AUICommandItem.UpdatedEventHandler m_handler;

        /// <summary>
        /// Create a ToolBarSeparator given an AUICommandItem
        /// </summary>
        /// <param name="commandItem"></param>
        public ToolBarSeparator(AUICommandItem commandItem)
        {
            if (commandItem == null)
                throw new System.NullReferenceException();

            m_commandItem = commandItem;
            m_handler = new AUICommandItem.UpdatedEventHandler(OnUpdated);
            m_commandItem.Updated += m_handler;
            Update();
        }

        /// <summary>
        /// Gets / sets the CommandItem.
        /// </summary>
        public AUICommandItem CommandItem
        {
            get
            {
                return m_commandItem;
            }

            set
            {
                if (m_commandItem != value)
                {
                    m_commandItem.Updated -= m_handler;
                    m_commandItem = value;
                    m_commandItem.Updated += m_handler;
                    Update();
                }
            }

        }

        /// <summary>
        /// Updates the display based on the data in the AUICommandItem Model.
        /// </summary>
        public void Update()
        {
            // Only enabled and visible state are mirrored; a separator has no text or image to
            // update.
            this.Enabled = m_commandItem.Enabled;
            this.Visible = m_commandItem.Visible;
        }

        public void OnUpdated(AUICommandItem item)
        {
            Update();
        }
    }

    /// <summary>
    /// Represents a ToolStripButton that can be used in a toolbar, using an AUICommandItem as the model for the presentation.
    /// </summary>
    public class ToolBarButton : ToolStripButton, IToolBarCommandItem
    {
        AUICommandItem m_commandItem;
        AUICommandItem.UpdatedEventHandler m_handler;

        /// <summary>
        /// Create a ToolBarButton given an AUICommandItem
        /// </summary>
        /// <param name="commandItem"></param>
        public ToolBarButton(AUICommandItem commandItem)
        {
            if (commandItem == null)
                throw new System.NullReferenceException();

            m_commandItem = commandItem;
            m_handler = new AUICommandItem.UpdatedEventHandler(OnUpdated);
            m_commandItem.Updated += m_handler;
            Update();
        }

        /// <summary>
        /// Create a ToolBarButton given an AUICommandItem and a handler for the Click event.
        /// </summary>
        /// <param name="commandItem"></param>
        public ToolBarButton(AUICommandItem commandItem, EventHandler handler)
            : this(commandItem)
        {
            // The chained constructor runs first, so the button is already subscribed and updated
            // before the click handler is attached.
            this.Click += new EventHandler(handler);
        }

        /// <summary>
        /// Gets / sets the CommandItem.
        /// </summary>
        public AUICommandItem CommandItem
        {
            get
            {
                return m_commandItem;
            }

            set
            {
                if (m_commandItem != value)
                {
                    m_commandItem.Updated -= m_handler;
                    m_commandItem = value;
                    m_commandItem.Updated += m_handler;
                    Update();
                }

            }
        }

        /// <summary>
        /// Updates the display based on the data in the AUICommandItem Model.
        /// </summary>
        public void Update()
        {
            this.Enabled = m_commandItem.Enabled;
            this.Text = m_commandItem.Label;
            this.Visible = m_commandItem.Visible;
            Checked = m_commandItem.Checked;
            // Display style values other than these three leave the current style unchanged.
            switch (m_commandItem.DisplayStyle)
            {
                case CommandItemDisplayStyle.Image:
                    this.DisplayStyle = ToolStripItemDisplayStyle.Image;
                    break;
                case CommandItemDisplayStyle.ImageAndText:
                    this.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                    break;
                case CommandItemDisplayStyle.Text:
                    this.DisplayStyle = ToolStripItemDisplayStyle.Text;
                    break;
            }

			// The image is replaced only when the args hold a non-null Image under ImageID, so a
			// missing or null entry keeps the previous image. A stored value of another type makes
			// the cast throw InvalidCastException.
			if (null != m_commandItem.CommandArgs && null != m_commandItem.ImageID && m_commandItem.CommandArgs.ContainsKey (m_commandItem.ImageID))
			{
				Image image = ((Image) m_commandItem.CommandArgs [m_commandItem.ImageID]);
			    if (null != image)
			    {
			        this.Image = image;
			    }
			}
            
            // Applied after the label, so separators always show the Dash text.
            if (m_commandItem.IsSeparator)
                this.Text = LocalizedStrings.Dash;
        }

        public void OnUpdated(AUICommandItem item)
        {
            Update();
        }
    }
     
    /// <summary>
    /// Represents a ToolStripDropDownButton that can be used in a toolbar, using an AUICommandItem as the model for the presentation.
    /// </summary>
    public class ToolBarDropDownButton : ToolStripDropDownButton, IToolBarCommandItem
    {
        AUICommandItem m_commandItem;
        AUICommandItem.UpdatedEventHandler m_handler;

        /// <summary>
        /// Create a ToolBarDropDownButton given an AUICommandItem
        /// </summary>
        /// <param name="commandItem"></param>
        public ToolBarDropDownButton(AUICommandItem commandItem, EventHandler handler)
        {
            if (commandItem == null)
                throw new System.NullReferenceException();

            m_commandItem = commandItem;
            m_handler = new AUICommandItem.UpdatedEventHandler(OnUpdated);
            m_commandItem.Updated += m_handler;
            
            // Click handlers run in subscription order: the caller's handler first, then the popup
            // display below.
            this.Click += handler;

            this.Click += new EventHandler(this.toolStripDropDownButton1_click);
            
            Update();
        }

        /// <summary>
        /// Shows the Popup stored under the Host key of the command args, if there is one, at the
        /// button's lower-left corner as given by Bounds. Bounds are relative to the owning
        /// ToolStrip, which is passed along to Show.
        /// </summary>
        void toolStripDropDownButton1_click(object sender, EventArgs e)
        {
            Popup popup = this.CommandItem.CommandArgs["Host"] as Popup;

            if (null != popup)
                popup.Show(new Point(this.Bounds.Left, this.Bounds.Bottom), this.Owner);
        }

        /// <summary>
        /// Gets / sets the CommandItem.
        /// </summary>
        public AUICommandItem CommandItem
        {
            get
            {
                return m_commandItem;
            }

            set
            {
                if (m_commandItem != value)
                {
                    m_commandItem.Updated -= m_handler;
                    m_commandItem = value;
                    m_commandItem.Updated += m_handler;
                    Update();
                }

            }
        }

        /// <summary>
        /// Updates the display based on the data in the AUICommandItem Model.
        /// </summary>
        public void Update()
        {
            // Unlike ToolBarButton, the checked state is not copied here.
            this.Enabled = m_commandItem.Enabled;
            this.Text = m_commandItem.Label;
            this.Visible = m_commandItem.Visible;
            switch (m_commandItem.DisplayStyle)
            {
                case CommandItemDisplayStyle.Image:
                    this.DisplayStyle = ToolStripItemDisplayStyle.Image;
                    break;
                case CommandItemDisplayStyle.ImageAndText:
                    this.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                    break;
                case CommandItemDisplayStyle.Text:
                    this.DisplayStyle = ToolStripItemDisplayStyle.Text;
                    break;
            }
            
            if (null != m_commandItem.CommandArgs && null != m_commandItem.ImageID && m_commandItem.CommandArgs.ContainsKey (m_commandItem.ImageID ) )
			{
				Image image = (Image) m_commandItem.CommandArgs [m_commandItem.ImageID];
			    if (null != image)
			    {
			        this.Image = image;
			    }
			}

            // Applied after the label, so separators always show the Dash text.
            if (m_commandItem.IsSeparator)
                this.Text = LocalizedStrings.Dash;
        }

        public void OnUpdated(AUICommandItem item)
        {
            Update();
        }
	}
}
