/*
 * Builds SQL SELECT text for catalog lookups, grouped by database connection. Callers first
 * register (connection, table, type ID) triples through AddToDBConnectionInfo, which groups tables
 * under each connection key and skips a table name already registered for that connection. One of
 * the three Add...QueryString methods then writes an SQLStatement onto the units. The
 * SingleTableQuery flag chooses between one plain statement, built from the first table of the
 * first connection, and a UNION of one SELECT per registered table. In the UNION, each SELECT is
 * tagged with its type ID as CATALOG_TYPE and a running FORCED_ORDER number, and every branch
 * filters on obsolete = 0 after any caller condition.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
    /// <summary>
    /// Pairs a table name with the type ID that the generated SQL emits as the literal CATALOG_TYPE
    /// column for rows from that table.
    /// </summary>
    public class SCSTypeInfo
    {
        public SCSTypeInfo(string dbTableName,string typeID)
        {
            DBTableName = dbTableName;
            TypeID = typeID;
        }
        public string DBTableName;
        public string TypeID;
    }

    /// <summary>
    /// Holds, for one connection name, the tables to query and the SQL text that the
    /// Add...QueryString methods write back.
    /// </summary>
    public class SCSQueryInputUnit
    {
        public SCSQueryInputUnit()
        {
            // The list is created here, so AddToDBConnectionInfo can append to it without a null
            // check.
            TypeInfoList = new List<SCSTypeInfo>();
        }
        public string DBConnectionName;
        public List <SCSTypeInfo>TypeInfoList;
        public string SQLStatement;
    }

    /// <summary>
    /// Keyed by connection string; a unit created by AddToDBConnectionInfo carries that same string
    /// in DBConnectionName.
    /// </summary>
    public class SCSQueryInput:Dictionary<String,SCSQueryInputUnit>
    {
        public void AddToDBConnectionInfo(string strConnection,string strTable,string typeID)
        {

            SCSQueryInputUnit aSCSInput = null;
            // When the key is absent, TryGetValue leaves aSCSInput null, which selects the else
            // branch that creates the unit.
            TryGetValue(strConnection, out aSCSInput);

            if (aSCSInput != null)
            {
                // Duplicates are detected by table name only, so a repeated table keeps its first
                // type ID: ("c","T","A") then ("c","T","B") leaves a single entry T/A.
                IEnumerable<SCSTypeInfo> found = aSCSInput.TypeInfoList.Where(s => s.DBTableName == strTable);
                if (found.Count() == 0)
                {
                    aSCSInput.TypeInfoList.Add(new SCSTypeInfo(strTable,typeID));
                }
            }
            else
            {
                aSCSInput = new SCSQueryInputUnit();
                aSCSInput.DBConnectionName = strConnection;
                aSCSInput.TypeInfoList.Add(new SCSTypeInfo(strTable,typeID));
                // This branch runs only when the key was not found, so Add does not meet an
                // existing key.
                this.Add(strConnection, aSCSInput);
            }
        }
        /// <summary>
        /// strPart1 is used as the start of every SELECT, and the method appends ",
        /// '&lt;TypeID&gt;' as CATALOG_TYPE" right after it, so strPart1 must end in a column list.
        /// </summary>
        public void AddQueryString(string strPart1,string strCondition,string strSortOrder)
        {
            // In the UNION path iCount is shared by all connections, so FORCED_ORDER does not
            // restart per unit: two connections with 2 and 1 tables get 1, 2 and then 3.
            int iCount = 1;
            if (SingleTableQuery == true)
            {
                // Only the first connection and its first table are read here, and only that unit
                // receives an SQLStatement; ElementAt throws if the dictionary or list is empty.
                SCSQueryInputUnit aSCSQueryInputUnit = this.ElementAt(0).Value;
                SCSTypeInfo aSCSTypeInfo = aSCSQueryInputUnit.TypeInfoList.ElementAt(0);
                string strSQL = string.Empty;
                // The single-table statement has a CATALOG_TYPE column but no FORCED_ORDER column.
                strSQL = strPart1 + ", '" + aSCSTypeInfo.TypeID + "' as CATALOG_TYPE FROM [" + aSCSTypeInfo.DBTableName + "]";
                if (string.IsNullOrEmpty(strCondition) == false)
                {
                    // With condition "D > 10" this yields " where D > 10 and obsolete =0".
                    strSQL = strSQL + " where " + strCondition + " and obsolete =0";
                }
                else
                {
                    strSQL = strSQL + " where obsolete = 0";
                }
                if (String.IsNullOrEmpty(strSortOrder) == false)
                {
                    strSQL = strSQL + " order by " + strSortOrder;
                }
                aSCSQueryInputUnit.SQLStatement = strSQL;
            }
            else
            {
                foreach (SCSQueryInputUnit idx in this.Values)
                {
                    string strSQL = String.Empty;
                    bool bFirstOne = true;
                    // The same WHERE text is reused for every SELECT in the union of this unit.
                    string strWhere = (string.IsNullOrEmpty(strCondition) == false) ? " where " + strCondition + " and obsolete =0" : " where obsolete = 0";
                    foreach (SCSTypeInfo aSCSTypeInfo in idx.TypeInfoList)
                    {
                        {
                            if (bFirstOne == true)
                            {
                                // For TypeID "W", table "T1" and iCount 1, with no condition:
                                // strPart1 + ", 'W' as CATALOG_TYPE, 1 as FORCED_ORDER FROM [T1]
                                // where obsolete = 0".
                                strSQL = strPart1 + ", '" + aSCSTypeInfo.TypeID + "' as CATALOG_TYPE, " + iCount.ToString() + " as FORCED_ORDER FROM [" + aSCSTypeInfo.DBTableName + "]" + strWhere;
                                bFirstOne = false;
                                iCount++;
                            }
                            else
                            {
                                // UNION removes duplicate rows, but FORCED_ORDER differs between
                                // SELECTs, so rows from different tables stay distinct.
                                strSQL = strSQL + " UNION " + strPart1 + ", '" + aSCSTypeInfo.TypeID + "' as CATALOG_TYPE, " + iCount.ToString() + " as FORCED_ORDER FROM [" + aSCSTypeInfo.DBTableName + "]" + strWhere;
                                iCount++;
                            }
                        }
                    }//foreach
                    // Sorting on FORCED_ORDER first keeps rows grouped in table registration
                    // order; the caller's sort order applies only within each group.
                    strSQL = strSQL + " order by FORCED_ORDER";
                    if (String.IsNullOrEmpty(strSortOrder) == false)
                    {
                        strSQL = strSQL + ", " + strSortOrder;
                    }
                    idx.SQLStatement = strSQL;
                }
            }
        }

        /// <summary>
        /// Works like AddQueryString but rewrites the Designation column into an expression built
        /// from SeriesName, D, Gage and CW; Replace needs the exact text including the trailing
        /// space, and otherwise leaves strPart1 unchanged.
        /// </summary>
        public void AddMetalDeckQueryString(string strPart1, string strCondition, string strSortOrder)
        {
            int iCount = 1;
            // Each rewrite starts from this untouched copy, so one table's replacement never
            // builds on another's.
            string strPart1Org = strPart1;
            if (SingleTableQuery == true)
            {
                SCSQueryInputUnit aSCSQueryInputUnit = this.ElementAt(0).Value;
                SCSTypeInfo aSCSTypeInfo = aSCSQueryInputUnit.TypeInfoList.ElementAt(0);
                string strSQL = string.Empty;
                // Type IDs containing "CELLULAR" (case-sensitive) also get an 'X'+FPGage part in
                // the designation.
                if(aSCSTypeInfo.TypeID.Contains("CELLULAR"))
                    strPart1 = strPart1Org.Replace("RTRIM([Designation]) as Designation ", "RTRIM(SeriesName)+'_D'+RTRIM(D)+' G'+RTRIM(Gage)+'X'+RTRIM(FPGage)+' CW'+RTRIM(CW) as Designation ");
                else
                    strPart1 = strPart1Org.Replace("RTRIM([Designation]) as Designation ", "RTRIM(SeriesName)+'_D'+RTRIM(D)+' G'+RTRIM(Gage)+' CW'+RTRIM(CW) as Designation ");
                
                // The series table name comes from the text before the first underscore:
                // "ABC_Deck" gives [ABC_Series_Table]; a name without an underscore is used whole.
                string[] ssss = aSCSTypeInfo.DBTableName.Split('_');
                strSQL = strPart1 + " FROM [" + aSCSTypeInfo.DBTableName + "]";
                // The join on SeriesID has already opened the WHERE clause, so the caller's
                // condition and the obsolete filter follow with "and"; this path emits no
                // CATALOG_TYPE column.
                strSQL = strSQL + ",  [" + ssss[0] + "_Series_Table] where [" + aSCSTypeInfo.DBTableName+"].[SeriesID] =  [" + ssss[0] + "_Series_Table].[SeriesID]" ;
                if (string.IsNullOrEmpty(strCondition) == false)
                {
                    strSQL = strSQL + " and " + strCondition + " and obsolete =0";
                }
                else
                {
                    strSQL = strSQL + " and obsolete = 0";
                }
                if (string.IsNullOrEmpty(strSortOrder) == false)
                {
                    strSQL = strSQL + " order by " + strSortOrder;
                }
                aSCSQueryInputUnit.SQLStatement = strSQL;
            }
            else
            {
                foreach (SCSQueryInputUnit idx in this.Values)
                {
                    string strSQL = String.Empty;
                    bool bFirstOne = true;
                    // Unlike the single-table branch, each SELECT here names only the deck table
                    // in FROM, with no series-table join.
                    string strWhere = (string.IsNullOrEmpty(strCondition) == false) ? " where " + strCondition + " and obsolete =0" : " where obsolete = 0";
                    foreach (SCSTypeInfo aSCSTypeInfo in idx.TypeInfoList)
                    {
                        if (aSCSTypeInfo.TypeID.Contains("CELLULAR"))
                            strPart1 = strPart1Org.Replace("RTRIM([Designation]) as Designation ", "RTRIM([SeriesName])+'_D'+RTRIM(D)+' G'+RTRIM(Gage)+'X'+RTRIM(FPGage)+' CW'+RTRIM(CW) as Designation ");
                        else
                            strPart1 = strPart1Org.Replace("RTRIM([Designation]) as Designation ", "RTRIM([SeriesName])+'_D'+RTRIM(D)+' G'+RTRIM(Gage)+' CW'+RTRIM(CW) as Designation ");

                        if (bFirstOne == true)
                        {
                            strSQL = strPart1 + ", '" + aSCSTypeInfo.TypeID + "' as CATALOG_TYPE, " + iCount.ToString() + " as FORCED_ORDER FROM [" + aSCSTypeInfo.DBTableName + "]" + strWhere;
                            bFirstOne = false;
                            iCount++;
                        }
                        else
                        {
                            strSQL = strSQL + " UNION " + strPart1 + ", '" + aSCSTypeInfo.TypeID + "' as CATALOG_TYPE, " + iCount.ToString() + " as FORCED_ORDER FROM [" + aSCSTypeInfo.DBTableName + "]" + strWhere;
                            iCount++;
                        }
                    }//foreach
                    strSQL = strSQL + " order by FORCED_ORDER";
                    if (String.IsNullOrEmpty(strSortOrder) == false)
                    {
                        strSQL = strSQL + ", " + strSortOrder;
                    }
                    idx.SQLStatement = strSQL;
                }
            }
        }

        /// <summary>
        /// Material variant: for type IDs containing "LIGHT", Name becomes name-DensityName and
        /// [ConcreteDensityTable] is added to FROM as a comma join with no join condition of its
        /// own.
        /// </summary>
        public void AddMaterialQueryString(string strPart1, string strCondition, string strSortOrder)
        {
            int iCount = 1;
            string strPart1Org = strPart1;
            if (SingleTableQuery == true)
            {
                SCSQueryInputUnit aSCSQueryInputUnit = this.ElementAt(0).Value;
                SCSTypeInfo aSCSTypeInfo = aSCSQueryInputUnit.TypeInfoList.ElementAt(0);
                string strSQL = string.Empty;
                // In the single-table path the density rewrite and the extra table are applied
                // whatever the TypeID is.
                strPart1 = strPart1Org.Replace("RTRIM([Name]) as Name ", "RTRIM(name)+ '-' +RTRIM(DensityName) as Name ");
                strSQL = strPart1 + ", '" + aSCSTypeInfo.TypeID + "' as CATALOG_TYPE FROM [" + aSCSTypeInfo.DBTableName + "],  [ConcreteDensityTable]";
                if (string.IsNullOrEmpty(strCondition) == false)
                {
                    strSQL = strSQL + " where " + strCondition + " and obsolete =0";
                }
                else
                {
                    strSQL = strSQL + " where obsolete = 0";
                }
                if (String.IsNullOrEmpty(strSortOrder) == false)
                {
                    strSQL = strSQL + " order by " + strSortOrder;
                }
                aSCSQueryInputUnit.SQLStatement = strSQL;
            }
            else
            {
                foreach (SCSQueryInputUnit idx in this.Values)
                {
                    string strSQL = String.Empty;
                    bool bFirstOne = true;
                    string strWhere = (string.IsNullOrEmpty(strCondition) == false) ? " where " + strCondition + " and obsolete =0" : " where obsolete = 0";
                    foreach (SCSTypeInfo aSCSTypeInfo in idx.TypeInfoList)
                    {
                        if (aSCSTypeInfo.TypeID.Contains("LIGHT"))
                        {
                            strPart1 = strPart1Org.Replace("RTRIM([Name]) as Name ", "RTRIM(name)+ '-' +RTRIM(DensityName) as Name ");
                            if (bFirstOne == true)
                            {
                                strSQL = strPart1 + ", '" + aSCSTypeInfo.TypeID + "' as CATALOG_TYPE, " + iCount.ToString() + " as FORCED_ORDER  FROM [" + aSCSTypeInfo.DBTableName + "],  [ConcreteDensityTable]" + strWhere;
                                bFirstOne = false;
                            }
                            else
                            {
                                strSQL = strSQL + " UNION " + strPart1 + ", '" + aSCSTypeInfo.TypeID + "' as CATALOG_TYPE, " + iCount.ToString() + " as FORCED_ORDER  FROM [" + aSCSTypeInfo.DBTableName + "],  [ConcreteDensityTable]" + strWhere;
                            }
                        }
                        else
                        {
                            if (bFirstOne == true)
                            {
                                strSQL = strPart1 + ", '" + aSCSTypeInfo.TypeID + "' as CATALOG_TYPE, " + iCount.ToString() + " as FORCED_ORDER FROM [" + aSCSTypeInfo.DBTableName + "]" + strWhere;
                                bFirstOne = false;
                            }
                            else
                            {
                                strSQL = strSQL + " UNION " + strPart1 + ", '" + aSCSTypeInfo.TypeID + "' as CATALOG_TYPE, " + iCount.ToString() + " as FORCED_ORDER FROM [" + aSCSTypeInfo.DBTableName + "]" + strWhere;
                            }
                        }
                        // iCount advances once per table after either branch, giving each SELECT
                        // its own FORCED_ORDER value as in the other builders.
                        iCount++;
                    }//foreach
                    strSQL = strSQL + " order by FORCED_ORDER";
                    if (String.IsNullOrEmpty(strSortOrder) == false)
                    {
                        strSQL = strSQL + ", " + strSortOrder;
                    }
                    idx.SQLStatement = strSQL;
                }
            }
        }

        /// <summary>
        /// Set by the caller before calling a builder; true selects the single-table statement, and
        /// false selects the per-connection UNION.
        /// </summary>
        public bool SingleTableQuery;
    }
}
