/*
 * Converts object identifiers between full and short forms for a data-object type, which it looks
 * up by name in the site's object support model. ContractIdentifier drops catalog and schema parts
 * that equal the data source's defaults. ExpandIdentifier fills null or empty catalog and schema
 * parts with those defaults. Both first right-align the given parts into an array sized to the
 * type's identifier count, so parts 0 and 1 are the ones treated as catalog and schema.
 */
using System;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Renbevia.DotNetDSI;

namespace Renbevia.Net.DDEX
{
    internal class RenbeviaDataObjectIdentifierResolver : DataObjectIdentifierResolver
    {
        public override Object[] ContractIdentifier(String typeName, Object[] fullIdentifier)
        {
            // An empty type name goes straight to the base resolver, with no lookup in the support
            // model.
            if (string.IsNullOrEmpty(typeName))
            {
                return base.ContractIdentifier(typeName, fullIdentifier);
            }
            var service = base.Site.GetService( typeof( IVsDataObjectSupportModel ) ) as IVsDataObjectSupportModel;
            IVsDataObjectType dataObjectTypeArg = null;
            // A type name the support model does not know gives ArgumentException.
            if (!service.Types.TryGetValue(typeName, out dataObjectTypeArg))
            {
                throw new ArgumentException();
            }
            var objArray = new object[dataObjectTypeArg.Identifier.Count];
            if (fullIdentifier != null)
            {
                if (fullIdentifier.Length > objArray.Length)
                {
                    throw new FormatException();
                }
                // Copying to the end right-aligns the parts: for a three-part type, ["Orders"]
                // becomes [null, null, "Orders"]. Passing more parts than the type has gives
                // FormatException.
                fullIdentifier.CopyTo(objArray, objArray.Length - fullIdentifier.Length);
            }
            var service2 = base.Site.GetService( typeof( IVsDataSourceInformation ) ) as IVsDataSourceInformation;
            var service3 = base.Site.GetService( typeof( IVsDataObjectMemberComparer ) ) as IVsDataObjectMemberComparer;
            if ((0 < objArray.Length) && !string.IsNullOrEmpty((objArray[0] as string)))
            {
                string str3 = service2["DefaultCatalog"] as string;
                // The site's member comparer decides whether part 0 matches the default catalog.
                // With default catalog "Sales", ["Sales", "dbo", "Orders"] becomes [null, "dbo",
                // "Orders"].
                if (service3.Compare(string.Empty, objArray, 0, str3) == 0)
                {
                    objArray[0] = null;
                }
            }
            // Only a non-empty schema part is compared, and a null part stays null.
            if ((1 < objArray.Length) && !string.IsNullOrEmpty((objArray[1] as string)))
            {
                string str4 = service2["DefaultSchema"] as string;
                if (service3.Compare(string.Empty, objArray, 1, str4) == 0)
                {
                    objArray[1] = null;
                }
            }
            return objArray;
        }

        public override Object[] ExpandIdentifier(String typeName, Object[] partialIdentifier)
        {
            Utilities.NullCheck("typeName", typeName);
            var service =  base.Site.GetService( typeof( IVsDataObjectSupportModel ) ) as IVsDataObjectSupportModel;
            IVsDataObjectType dataObjectTypeArg = null;
            if (!service.Types.TryGetValue(typeName, out dataObjectTypeArg))
            {
                throw new ArgumentException();
            }
            var objArray = new object[dataObjectTypeArg.Identifier.Count];
            if (partialIdentifier != null)
            {
                if (partialIdentifier.Length > objArray.Length)
                {
                    throw new FormatException();
                }
                // This is the same right-alignment as in ContractIdentifier. For a three-part
                // type, ["Orders"] becomes [null, null, "Orders"], and the defaults then fill
                // parts 0 and 1, giving for example ["Sales", "dbo", "Orders"].
                partialIdentifier.CopyTo(objArray, objArray.Length - partialIdentifier.Length);
            }
            var service2 =  base.Site.GetService( typeof( IVsDataSourceInformation ) ) as IVsDataSourceInformation;
            // Only null or empty leading parts get the defaults; a given catalog or schema stays.
            if ((0 < objArray.Length) && string.IsNullOrEmpty((objArray[0] as string)))
            {
                objArray[0] = service2["DefaultCatalog"] as string;
            }
            if ((1 < objArray.Length) && string.IsNullOrEmpty((objArray[1] as string)))
            {
                objArray[1] = service2["DefaultSchema"] as string;
            }
            return objArray;
        }
    }
}
