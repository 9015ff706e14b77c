/*
 * Holds one material-mapping rule: a keyword, how a name is matched against it (equal, prefix,
 * suffix or substring), and the ISM material type it yields; the constructor sets all three.
 */
using System;

namespace Bentley.Structural.Ism.IfcIO
{
    internal class MaterialMappingTemplate
    {
        public String Keyword { get; set; }

        public MatchType TemplateMatchType { get; set; }

        public IsmMaterialType IsmMaterialType { get; set; }

        public MaterialMappingTemplate (String keyword, MatchType matchType, IsmMaterialType ismMaterialType)
        {
            Keyword = keyword;
            TemplateMatchType = matchType;
            IsmMaterialType = ismMaterialType;
        }

        internal enum MatchType
        {
            /// <summary>
            /// Explicit values fix each match kind's integer number independently of declaration
            /// order.
            /// </summary>
            Equals = 0,
            StartsWith = 1,
            EndsWith = 2,
            Contains = 3
        }
    }
}
