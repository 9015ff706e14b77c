using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.ComponentModel.DataAnnotations;

namespace Bentley.Connect.Project.UI
{
    /// <summary>
    /// View model to handle presentation logic of the component ProjectListView.
    /// </summary>
    public class ProjectData : INotifyPropertyChanged
    {
        #region Property Members

        /// <summary>
        /// Projects created this way are not marked as default.
        /// </summary>
        public ProjectData(System.Guid ID, string number, string name, string industry, string location, string assetType, bool isFavorite, bool isRecent) : this(ID, number, name, industry, location, assetType, isFavorite, isRecent, false)
        {
        }

        /// <summary>
        /// Values set here raise no PropertyChanged; only the property setters notify.
        /// </summary>
        public ProjectData(System.Guid ID, string number, string name, string industry, string location, string assetType, bool isFavorite, bool isRecent, bool isDefault) {
            m_ID = ID;
            m_number = number;
            m_name = name;
            m_industry = industry;
            m_location = location;
            m_assetType = assetType;
            m_isFavorite = isFavorite;
            m_isRecent = isRecent;
            m_isDefault = isDefault;
        }

        /// <summary>
        /// It lets to generate in debug mode the description of a projectData object.
        /// It is rendered only in the third IDE window (the first is code of the method,
        /// the second is the output window where the rendered string is shown and the third is
        /// the local variables region)
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Example output:
            // "ID=<guid>,Name=Alpha,Number=42,Industry=...,IsFavorite=True,IsRecent=False,IsDefault=False".
            // Null text fields appear as empty.
            return string.Format("ID={0},Name={1},Number={2},Industry={3},Location={4},AssetType={5},IsFavorite={6},IsRecent={7},IsDefault={8}",
                this.ID.ToString(),
                this.Name,
                this.Number,
                this.Industry,
                this.Location,
                this.AssetType,
                this.IsFavorite,
                this.IsRecent,
                this.IsDefault);
        }

        /// <summary>
        /// Favorite flag - Using Display attribute  the label associated to the column name is the key form LanguageStrings  asociate to Project.UI project
        /// </summary>
        [Display(Name = "LABEL_COLUMN_ISFAVORITE", ResourceType = typeof(Bentley.Connect.Project.UI.Properties.LanguageStrings), Order = 1)]
        public bool IsFavorite
        {
            get { return m_isFavorite; }
            set
            {
                m_isFavorite = value;                
                // Every set raises PropertyChanged, even when the value is unchanged.
                this.OnPropertyChanged();
            }
        }

		/// <summary>
		/// Unique ID reference for the project
		/// </summary>
        [Browsable(false)]
        public System.Guid ID
        {
            get{ return m_ID; }
            set{
                m_ID = value;
                this.OnPropertyChanged();
            }
        }
        /// <summary>
        /// Number - Using Display attribute  the label associated to the column name is the key form LanguageStrings  asociate to Project.UI project
        /// </summary>
        [Display(Name = "LABEL_COLUMN_NUMBER", ResourceType = typeof(Bentley.Connect.Project.UI.Properties.LanguageStrings), Order = 2)]
        public string Number{
            get{ return m_number; }
            set{
                m_number = value;
                this.OnPropertyChanged();
            }
        }
        /// <summary>
        /// Project Name - Using Display attribute  the label associated to the column name is the key form LanguageStrings  asociate to Project.UI project
        /// </summary>
        [Display(Name = "LABEL_COLUMN_NAME", ResourceType = typeof(Bentley.Connect.Project.UI.Properties.LanguageStrings), Order = 3)]
        public string Name{
            get{ return m_name; }
            set{
                m_name = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Industry - Using Display attribute  the label associated to the column name is the key form LanguageStrings  asociate to Project.UI project
        /// </summary>
        [Display(Name = "LABEL_COLUMN_INDUSTRY", ResourceType = typeof(Bentley.Connect.Project.UI.Properties.LanguageStrings), Order = 5)]
        public string Industry
        {
            get{ return m_industry; }
            set{
                m_industry = value;
                this.OnPropertyChanged();
            }
        }
        /// <summary>
        /// Location - Using Display attribute  the label associated to the column name is the key form LanguageStrings  asociate to Project.UI project
        /// </summary>
        [Display(Name = "LABEL_COLUMN_LOCATION", ResourceType = typeof(Bentley.Connect.Project.UI.Properties.LanguageStrings), Order = 4)]
        public string Location{
            get{ return m_location; }
            set{
                m_location = value;
                this.OnPropertyChanged();
            }
        }
        /// <summary>
        /// Flag that indicates if the project is recent
        /// </summary>
        [Browsable(false)]
        public bool IsRecent
        {
            get { return m_isRecent; }
            set{
                m_isRecent = value;
                this.OnPropertyChanged();
            }
        }
        /// <summary>
        /// Flag that indicates if the project is Default
        /// </summary>
        [Browsable(false)]
        public bool IsDefault
        {
            get { return m_isDefault; }
            set
            {
                m_isDefault = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Asset type - Using Display attribute  the label associated to the column name is the key form LanguageStrings  asociate to Project.UI project
        /// </summary>
        [Display(Name = "LABEL_COLUMN_ASSETTYPE", ResourceType = typeof(Bentley.Connect.Project.UI.Properties.LanguageStrings), Order = 6)]
        public string AssetType
        {
            get{ return m_assetType; }
            set{
                m_assetType = value;
                this.OnPropertyChanged();
            }
        }
        /// <summary>
        /// Checks if a piassed instance is either null or its ID is empty.
        /// </summary>
        public static bool IsNullOrEmpty(ProjectData instance)
        {
            // A Guid.Empty ID counts as "no project", the same as null.
            return instance == null || instance.ID == System.Guid.Empty;
        }
        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// CallerMemberName supplies the calling property's name, so a setter can call this with no
        /// argument. A call from elsewhere must pass the name explicitly.
        /// </summary>
        public void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if( PropertyChanged != null)
            {
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
        }
        #endregion

        #endregion //Properties

        #region Members
        bool m_isFavorite;
		System.Guid m_ID;
		string m_number;
		string m_name;
		string m_industry;
		string m_location;
		string m_assetType;
        bool m_isRecent;
        bool m_isDefault;
        #endregion // Members
    }
}
