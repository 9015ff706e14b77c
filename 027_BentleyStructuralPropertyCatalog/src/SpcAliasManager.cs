/*
 * Maps each reference table ID to the path of the XML alias file that names it; the map is built
 * by scanning one directory and queried by table ID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.XPath;

namespace Bentley.Structural.PropertyCatalog.Client
    {
    /// <summary>
    /// This class is to manage the Added value aliases after Shape Catalog databse is built
    /// </summary>
    class SpcAliasManager
        {
        /// <summary>
        /// Keys are ReferanceTable attribute values and values are file paths, with one file per
        /// table.
        /// </summary>
        private Dictionary<string, string> _aliasFiles = new Dictionary<string, string>();

        internal String GetAliasFilePathName(string strTableID)
            {
            string strFileName = string.Empty;
            // Returns null, not an empty string, when no alias file names the table.
            if (_aliasFiles.TryGetValue(strTableID, out strFileName))
                return strFileName;
            return null;
            }

        /// <summary>
        /// Collects the alias files of the given directory by their reference table
        /// </summary>
        /// <param name="strDirectoryPath"></param>
        internal void LoadAliases(string strDirectoryPath)
            {
            // The map is cleared first, so a reload replaces earlier entries; if the directory
            // cannot be listed, the exception reaches the caller with the map already empty.
            _aliasFiles.Clear();
            // Only .xml files directly in the directory are scanned; subfolders are not.
            string[] strFiles = Directory.GetFiles(strDirectoryPath, "*.xml");
            foreach (string strFile in strFiles)
                {
                try
                    {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(strFile);

                    XPathNavigator catalogNav = xmlDoc.CreateNavigator();
                    XPathNodeIterator catalogNodeIt = catalogNav.Select("/ALIASTABLE");
                    // Only the root ALIASTABLE element is read; a file lacking it or its
                    // ReferanceTable attribute is ignored.
                    if (catalogNodeIt.MoveNext())
                        {
                        string strReferanceTableID = catalogNodeIt.Current.GetAttribute("ReferanceTable", String.Empty);
                        if (!String.IsNullOrEmpty(strReferanceTableID))
                            {
                            // Add throws on a table ID already present, so a later file for the
                            // same table is skipped by the catch, as is any unreadable file.
                            _aliasFiles.Add(strReferanceTableID, strFile);
                            }
                        }
                    }
                catch
                    {
                    //// skip it
                    }
                }
            }
        }
    }
