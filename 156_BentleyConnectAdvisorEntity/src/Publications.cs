/*
 * Serializable shapes for a publication list: result holds entries with a numeric product id, a
 * version, a publication name and a release.
 */
using System;
using System.Collections.Generic;


namespace Bentley.Connect.Advisor.Entity
{
    [Serializable]    
    public class Publications
    {
        public List<Publication> result { get; set; }
    }

    [Serializable]
    public class Publication
    {
        public int productid { get; set; }
        public string productVersion { get; set; }
        public string publicationName { get; set; }
        public string release { get; set; }
    }

}
