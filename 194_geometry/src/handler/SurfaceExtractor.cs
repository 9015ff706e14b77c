/*
 * Walks every TIN surface in the native dataset and hands each one with at least one triangle to
 * CreateTriangleSurface. The walk is exposed as a call operator through the special name
 * op_FunctionCall.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using boost; 
using geometry.ieexport;
using belleno;
using belleno.ie;
using tps.ie;

using Bentley.Geometry.Common; 

using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;

namespace handler
{
    unsafe public sealed partial class SurfaceExtractor : Extractor
    {
        public SurfaceExtractor(List<IExportItem> items, DexDataset* ds) : base(items, ds) {}
        

        // operator
        [SpecialName]
        public void op_FunctionCall() {
            // Without a list or a dataset there is nothing to read or fill, so the call does
            // nothing.
            if (Items == null || Ds == null) {
                return;
            }
            int num = Ds->TINCount();
            int i = 0;
            // A do-while would read index 0 even with zero TINs, so the count is checked first.
            // With num 3 the loop visits indices 0, 1 and 2.
            if (num != 0) {
                do {
                    DexSurface* surface1 = Ds->GetTIN(i);
                    if (surface1->TotalTriangles() > 0) {
                        CreateTriangleSurface(surface1);
                    }
                    i++;
                }  while (i != num);
            }
            return;
        }
    }
}
