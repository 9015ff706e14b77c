/*
 * Holds the icon, name, tooltip and optional web link of one play list entry, and raises
 * PropertyChanged with the property's name after each setter stores its new value. Items are built
 * by one of the two constructors and then read, for example by PlayListView, which fills its
 * PlayList collection from arrays of them and publishes the Name of the one the user selects.
 */
namespace Bentley.Connect.Project.UI
{
    using System.Drawing;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    public class PlayListItem
    {
        /// <summary>  
        /// Multicast event for property change notifications which will be consumed by the View   
        /// </summary>  
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// PropertyChanged is raised only when at least one handler is attached; with no
        /// subscribers nothing happens. When this is called without an argument from a property,
        /// CallerMemberName fills in that property's name, though the setters below pass the name
        /// explicitly.
        /// </summary>
        public void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private Bitmap m_icon;
        private string m_name;
        private string m_tooltip;
        private string m_webLink;

        /// <summary>
        /// The web link is left as an empty string rather than null, which
        /// StringVisibilityConverter maps to Hidden.
        /// </summary>
        public PlayListItem(Bitmap icon, string name, string tooltip)
        {
            m_icon = icon;
            m_name = name;
            m_tooltip = tooltip;
            m_webLink = string.Empty;
        }

        public PlayListItem(Bitmap icon, string name, string tooltip, string webLink)
        {
            m_icon = icon;
            m_name = name;
            m_tooltip = tooltip;
            m_webLink = webLink;
        }

        public Bitmap Icon
        {
            get
            {
                return m_icon;
            }
            set
            {
                m_icon = value;
                OnPropertyChanged("Icon");
            }
        }
        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
                OnPropertyChanged("Name");
            }
        }
        public string Tooltip
        {
            get
            {
                return m_tooltip;
            }
            set
            {
                m_tooltip = value;
                OnPropertyChanged("Tooltip");
            }
        }
        public string WebLink
        {
            get
            {
                return m_webLink;
            }
            set
            {
                m_webLink = value;
                OnPropertyChanged("WebLink");
            }
        }
    }
}
