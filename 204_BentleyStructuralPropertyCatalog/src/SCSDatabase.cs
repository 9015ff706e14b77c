/*
 * Holds a named database entry that can be written to and read back from XML, and passes queries
 * on to a driver object loaded by reflection from an assembly file. CreateFromXml reads the name
 * attribute, rebuilds the connection string from its child element (placing a relative Data Source
 * under the data directory), and loads the driver named by a Driver element. The query methods
 * call the driver directly, so they need LoadDriver to have set _driver first. Errors while
 * reading the XML are swallowed, and the caller gets whatever was built so far, or null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Xml;
using System.IO;



using Bentley.Structural.PropertyCatalog.DBDriver;


namespace Bentley.Structural.PropertyCatalog.ServerData
{
    public class SCSDatabase : IDisposable
    {
        private string _name;
        private string _ConnectionString;
        private ISCSDBDriver _driver;

        public SCSDatabase()
        {
        }

        public SCSDatabase(string name)
        {
            _name = name;
        }

        public string Name { get { return _name; } set { _name = value; } }
        public string ConnectionString { get { return _ConnectionString; } set { _ConnectionString = value; } }

        /// <summary>
        /// Writes only the name and the connection string, with no Driver element, so reading this
        /// output back produces an entry without a driver.
        /// </summary>
        public XmlElement SaveToXml(XmlDocument doc)
        {
            XmlElement xdb = doc.CreateElement("Database");
            xdb.SetAttribute("name", _name);
            XmlElement xConnection = doc.CreateElement("ConnectionString");
            xConnection.InnerText = _ConnectionString;
            xdb.AppendChild(xConnection);
           
            return xdb;
        }

        public static SCSDatabase CreateFromXml(XmlElement elt, string strDataDir)
        {
            SCSDatabase sdb = null;

            try
            {
                string strName = elt.GetAttribute("name");
                // GetAttribute returns an empty string when the attribute is missing, so a
                // nameless element yields null.
                if ("" != strName)
                {
                    sdb = new SCSDatabase(strName);

                    foreach (XmlNode node in elt.ChildNodes)
                    {
                        switch (node.Name)
                        {
                            
                            case "ConnectionString":
                                string ConstrString = node.InnerText;
                                // The string is split on ';' and then on '='. Parts that do not
                                // split into exactly two pieces are dropped, so "Password=a=b" is
                                // lost. A repeated key makes Add throw; the outer catch then
                                // returns the entry without a connection string.
                                string[] strArr = ConstrString.Split(';');
                                Dictionary<string, string> connStrOverwites = new Dictionary<string, string>();

                                foreach (string str in strArr)
                                {
                                    string[] arr2 = str.Split('=');
                                    if (arr2.Length == 2)
                                    {
                                        connStrOverwites.Add(arr2[0].Trim(), arr2[1].Trim());
                                    }
                                }

                                if (connStrOverwites.ContainsKey("Data Source")) 
                                {
                                    string dataSource = connStrOverwites["Data Source"];
                                    string dir = Path.GetDirectoryName(dataSource);
                                    // A Data Source with no directory part, or whose directory
                                    // does not exist, is placed under strDataDir only if the
                                    // result has an extension. For example, "steel.mdb" with
                                    // "C:\Data\" becomes "C:\Data\Databases//steel.mdb".
                                    // strDataDir is concatenated as is, so it needs a trailing
                                    // separator.
                                    if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir))
                                    {
                                        string absoluteDataSource = strDataDir + "Databases//" + dataSource;
                                        if (!string.IsNullOrEmpty(Path.GetExtension(absoluteDataSource)))
                                        {
                                            connStrOverwites["Data Source"] = absoluteDataSource;
                                        }
                                        else
                                        {
                                            connStrOverwites["Data Source"] = dataSource;
                                        }
                                    }
                                }

                                // Each pair is rebuilt as "key = value;" in the order the
                                // dictionary enumerates its keys.
                                sdb.ConnectionString = "";
                                foreach (string key in connStrOverwites.Keys)
                                {
                                    sdb.ConnectionString += key + " = " + connStrOverwites[key] + ";";
                                }
                                break;

                            case "Driver":
                                // GetNamedItem returns null for a missing attribute, so reading
                                // .Value throws. The catch below then returns the entry without a
                                // driver.
                                string strAssembly = node.Attributes.GetNamedItem("assembly").Value;
                                string strType = node.Attributes.GetNamedItem("type").Value;
                                sdb.LoadDriver(strAssembly, strType, strDataDir);
                                break;
                        }
                    }
                }
            }
            catch
            {
            }

            return sdb;
        }

        public void Dispose()
        {
        }


        public DataSet ExecuteQuery(string strSQL)
        {
            return _driver.ExecuteQuery(_ConnectionString,strSQL);
        }

        /// <summary>
        /// Unlike the other two query methods, this one uses the caller's connection string rather
        /// than the stored one.
        /// </summary>
        public string UpdateDBusingDataTable(DataTable deltaDataTable, string strConnectionString)
        {
            return _driver.UpdateDBusingDataTable(deltaDataTable, strConnectionString);
        }

        public bool ExecuteDMLQuery(string strDMLQuery)
        {
            return _driver.ExecuteDMLQuery(_ConnectionString, strDMLQuery);
        }

        public void LoadDriver(string strAssembly, string strType, string strdataDir)
        {
            string strAssemblyPath = null;

            // A bare file name that exists relative to the current directory is expanded to its
            // full path. Any other name is combined with the folder of the executing assembly, and
            // Path.Combine keeps a rooted name unchanged. strdataDir is not used.
            if (string.IsNullOrEmpty(Path.GetDirectoryName(strAssembly)) && File.Exists(strAssembly))
            {
                FileInfo fi = new FileInfo(strAssembly);
                strAssemblyPath = fi.FullName;
            }
            if (strAssemblyPath == null)
            {
                strAssemblyPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), strAssembly);
            }
            // If no file is found, _driver keeps its earlier value. CreateInstance returns null
            // for an unknown type name, and the cast throws if the object does not implement
            // ISCSDBDriver.
            if (File.Exists(strAssemblyPath))
            {
                Assembly ass = Assembly.LoadFile(strAssemblyPath);
                _driver = (ISCSDBDriver)ass.CreateInstance(strType);
            }
        }

    }
}
