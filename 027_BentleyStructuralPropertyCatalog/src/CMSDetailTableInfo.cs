/*
 * Holds three strings describing a detail table (an ID, a table name and a condition), set through
 * the constructor and changeable afterwards through plain properties with no checks.
 */
namespace Bentley.Structural.PropertyCatalog.Client
{
    public class CMSDetailTableInfo
    {
        string _strID;
        string _strTableName;
        string _strCondition;

        public string ID
        {
            get { return _strID; }
            set { _strID = value; }
        }

        public string TableName
        {
            get { return _strTableName; }
            set { _strTableName = value; }
        }

        public string Condition
        {
            get { return _strCondition; }
            set { _strCondition = value; }
        }

        /// <summary>
        /// Stores the arguments as given; null or empty values are accepted.
        /// </summary>
        public CMSDetailTableInfo(string sID, string sTableName, string sCondition)
        {
            _strID = sID;
            _strTableName = sTableName;
            _strCondition = sCondition;
        }

    }
}
