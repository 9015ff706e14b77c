/*
 * Adds nothing to Extractor. It only forwards the item list and dataset pointer to the base
 * constructor.
 */
using System.Collections.Generic;

using boost; 
using belleno.ie;

using Bentley.Geometry.Common; 

using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using geometry.ieexport;

namespace handler
{
    unsafe public sealed class ItemExtractor : Extractor
    {
        public ItemExtractor(List<IExportItem> items, DexDataset* ds) : base(items, ds) {}
    }
}
