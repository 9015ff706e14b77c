/*
 * Data holder for one DetailsListBox row: title, details text, tooltip text, a small and a large
 * image, and a caller tag, all set by the constructor and replaceable through properties.
 * DetailsListBox draws LargeImage or SmallImage depending on its ShowDetails flag, shows ToolTip
 * on hover, and raises ItemDisplaying while both images are null.
 */
using System.Windows.Forms;
using System.Drawing;
using Bentley.UI.Controls;

namespace Bentley.EC.Controls
    {
    class DetailsListBoxItem
        {
        public DetailsListBoxItem (string title, string details, string tooltip, Image imageSmall, Image imageLarge, object tag)
            {
            m_title = title;
            m_details = details;
            m_tooltip = tooltip;
            m_imageSmall = imageSmall;
            m_imageLarge = imageLarge;
            m_tag = tag;
            }

        public string Title
            {
            get { return m_title; }
            set { m_title = value; }
            }

        public string Details
            {
            get { return m_details; }
            set { m_details = value; }
            }

        public string ToolTip
            {
            get { return m_tooltip; }
            set { m_tooltip = value; }
            }

        public Image SmallImage
            {
            get { return m_imageSmall; }
            set { m_imageSmall = value; }
            }

        public Image LargeImage
            {
            get { return m_imageLarge; }
            set { m_imageLarge = value; }
            }

        public object Tag
            {
            get { return m_tag; }
            set { m_tag = value; }
            }

        private string m_title;
        private string m_details;
        private string m_tooltip;
        private Image m_imageSmall;
        private Image m_imageLarge;

        /// <summary>
        /// Only stored and returned; DetailsListBox never reads it.
        /// </summary>
        private object m_tag;
        }

    }
