/*
 * Holds a role's numeric identifier and its description, and raises PropertyChanged whenever
 * either one is set, so that bound views refresh; ToString returns the description for display.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Bentley.Connect.Project.UI
{
    /// <summary>
    /// Role item - an identifier with its description
    /// </summary>
    public class RoleItem : INotifyPropertyChanged
    {        
        public RoleItem(uint roleID, string roleDescription)
        {
            m_roleID = roleID;
            m_roleDescription = roleDescription;
        }

        public uint ID
        {
            get { return m_roleID; }
            set
            {
                m_roleID = value;
                // With no argument, CallerMemberName fills in "ID". The event is raised even when
                // the new value equals the old one.
                this.OnPropertyChanged();
            }
        }
        
        public string Description
        {
            get { return m_roleDescription; }
            set {
                m_roleDescription = value;
                this.OnPropertyChanged();
            }
        }

        public override string ToString()
        {
            // Returns null if the role was built with a null description.
            return m_roleDescription;
        }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

            
        public void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // The event is null until a handler subscribes, so this check avoids a
            // NullReferenceException.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region Property Members
        uint m_roleID;
        string m_roleDescription;
        #endregion
    }
}
