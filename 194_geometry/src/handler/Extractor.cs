/*
 * Holds a shared export-item list and a raw pointer to a native DexDataset, which subclasses reach
 * through Items and Ds. The pointer is stored as given, so the dataset must outlive the extractor.
 */
using System.Collections.Generic;

using belleno.ie;

using Bentley.Geometry.Common; 

using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;

using geometry.ieexport;

namespace handler
{
    unsafe public class Extractor
    {
        private List<IExportItem> items_;
        /// <summary>
        /// Unmanaged pointer that this class never frees.
        /// </summary>
        private DexDataset* ds_;

        public Extractor(List<IExportItem> items, DexDataset* ds) {
            items_ = items;
            ds_    = ds;
        }

        public List<IExportItem> Items {
            get {
                return items_;
            }
            set {
                items_ = value;
            }
        }

        public DexDataset* Ds {
            get {
                return ds_;
            }
        }
    }
}
