using System;
using System.Collections.Generic;

namespace Bentley.Structural.PropertyCatalog.Client.Joists
{
    /// <summary>
    /// Each finder forwards to SpcCatalogManager.GetJoists and passes an empty string for every
    /// criterion that does not apply to the series.
    /// </summary>
    public class CMSJoistQuery
    {
        internal CMSJoistQuery() { }
        /*
         *  Find K Series standard Open Web joist that meets a single set of Span, Load and Joist Designation user inputs
         */
        public static List<CMSJoist> FindKSeriesJoist(SpcCatalogManager SpcClient, string strJoistType, string strLoadSpec, string strSpan, string SeriesID, string strLiveLoad, string strDeadLoad, bool dCriteria, string strOrderByClause)
        {
            List<CMSJoist> returnList = SpcClient.GetJoists(strJoistType, strLoadSpec, strSpan, SeriesID, strLiveLoad, strDeadLoad, "", "", dCriteria, strOrderByClause);
            return returnList;
        }
        /*
         *  Find DLH Series standard Open Web joist that meets a single set of Load and Joist Designation user inputs
         */    
        public static List<CMSJoist> FindDLHSeriesJoist(SpcCatalogManager SpcClient, string strJoistType, string strLoadSpec, string SeriesID, string strLiveLoad, string strDeadLoad, bool dCriteria, string strOrderByClause)
        {
            // DLH and LH searches send no span, and KCS replaces live and dead load with shear and
            // moment capacity.
            List<CMSJoist> returnList = SpcClient.GetJoists(strJoistType, strLoadSpec, "", SeriesID, strLiveLoad, strDeadLoad, "", "", dCriteria, strOrderByClause);

            return returnList;
        }
        /*
        *  Find LH Series standard Open Web joist that meets a single set of Load and Joist Designation user inputs
        */
        public static List<CMSJoist> FindLHSeriesJoist(SpcCatalogManager SpcClient, string strJoistType, string strLoadSpec, string SeriesID, string strLiveLoad, string strDeadLoad, bool dCriteria, string strOrderByClause)
        {
            List<CMSJoist> returnList = SpcClient.GetJoists(strJoistType, strLoadSpec, "", SeriesID, strLiveLoad, strDeadLoad, "", "", dCriteria, strOrderByClause);
            return returnList;
        }

        /*
        *  Find KCS Series standard Open Web joist that meets a single set of Shear and Moment capacity and Joist Designation user inputs
        */
        public static List<CMSJoist> FindKCSSeriesJoist(SpcCatalogManager SpcClient, string strJoistType, string strLoadSpec, string SeriesID, string strShearCapacity, string strMomentCapacity, bool dCriteria, string strOrderByClause)
        {
            List<CMSJoist> returnList = SpcClient.GetJoists(strJoistType, strLoadSpec, "", SeriesID, "", "", strShearCapacity, strMomentCapacity, dCriteria, strOrderByClause);

            return returnList;
        }
    }

}
