/*
 * A section type that adds no behaviour of its own and always registers as a solid section.
 */
namespace Bentley.Structural.PropertyCatalog.Client.Sections
{
    public class SpcCompositeSection : SpcSection
    {
        public SpcCompositeSection (SpcCatalogManager catalogManager, string strName): base(catalogManager, strName, SpcSectionCategory.SolidSection)
        {
        }
    }
}
