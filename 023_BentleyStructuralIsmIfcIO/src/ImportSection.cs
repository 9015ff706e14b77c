/*
 * Caches imported section data per IFC instance and lets a profile geometry be matched against
 * geometry already cached, so equal profiles can reuse one section.
 */
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.Structural.Ism.ApiImp;

namespace Bentley.Structural.Ism.IfcIO
{
	class ImportSection
	{
		public class Data
		{
			public IsmSection Section;
			public IsmPoint3D Offset;
			public List<ProfileShape> Geom;
		}

		public Data FindByInstance (IECInstance inst)
		{
			Data data = null;
			if (Map.TryGetValue (inst, out data))
				return data;
			return null;
		}

        public void  Add(IECInstance inst, Data data)
        {
            // Dictionary.Add throws if the instance is already mapped.
            this.Map.Add(inst,data);
         }

		public Data FindByGeometry (List<ProfileShape> geom, double precision) {
			foreach (var pair in Map) {
				if (pair.Value.Geom != null && GeomEqual(geom, pair.Value.Geom, precision))
                    {
                    // Returns a new Data that shares the matched entry's Section and Offset with
                    // Geom left null; the first match in dictionary enumeration order wins.
                    var data = new Data { Section = pair.Value.Section, Offset = pair.Value.Offset, Geom = null };
					return data;
                    }
				}
			return null;
			}
        


		#region GeomEqual
		bool GeomEqual (List<ProfileShape> g1, List<ProfileShape> g2, double precision) {
			// Shapes are compared pairwise by position, so the same shapes in a different order do
			// not match.
			int cnt = g1.Count;
			if (cnt != g2.Count)
				return false;
			for (int i=0;  i < cnt;  i++)
				{
				var p1 = g1[i];
				var p2 = g2[i];
				if (!p1.Equals (p2, precision))
					return false;
				}
			return true;
			}
		#endregion

		Dictionary<IECInstance, Data> Map = new Dictionary<IECInstance, Data> ();
		}
	}
