namespace Bentley.Units.Core
    {
    /// <summary>
    /// A named system of units ("none", "si", "usCustomary", "both"), held by LibraryUnits.
    /// </summary>
    public class UnitSystem
        {
        public UnitSystem(string name)
            {
            m_name = name;
            }

        public string Name
            {
            get { return m_name; }
            }

        /// <summary>
        /// The unit system of the current library whose name is the stored string; null if none.
        /// </summary>
        public static UnitSystem FromSerializedString(string unitSystemName)
            {
            return LibraryUnits.Current.GetUnitSystem(unitSystemName);
            }

        private string m_name;
        }
    }
