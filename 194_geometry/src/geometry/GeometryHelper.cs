using System;
using Bentley.Geometry.Common;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using geometry.ieimport;
using CircularArc = geometry.dgn.CircularArc;
using LineString = geometry.dgn.LineString;

namespace geometry
{
	/// <summary>
	/// TEMP
	/// </summary>
	partial struct GeometryHelper
	{
		/// <summary>
		/// bool value for the answer for is it terrain?created for test and debug
		/// </summary>
		private static bool IsTerrainSurface(string name)
		{
			return name == "TERRAINSURFACE";
		}

		/// <summary>
		/// is it group? created for test and debug
		/// </summary>
		/// <param name="instance">ECInstance to be checked</param>
		/// <returns></returns>
		private static bool IsGroup(IECInstance instance)
		{
			var name = instance.ClassDefinition.Name;
			return name.ToUpper() == "TERRAINSURFACE";
		}
		/// <summary>
		/// set symbology
		/// </summary>
		/// <param name="geometry">T1 domain</param>
		/// <param name="item">T2 domain</param>
		private static void SetSymbology(IGeometry geometry, IImportItem item)
		{
			// Only the first matching branch runs, so the order of these tests decides which
			// symbology a type gets.
			if (item != null && geometry != null)
			{
				if (item is Point)
				{
					((Point)item).Symbology = new symb.PointSymb(geometry);
				}
				else if (item is PolyLine)
				{
					((PolyLine)item).Symbology = new symb.PolyLineSymb(geometry);
				}
				else if (item is Polygon)
				{
					((Polygon)item).Symbology = new symb.AreaSymb(geometry);
				}
				else if (item is Item)
				{
					// Only the level comes from the geometry. The rest of the PolyLineSymb keeps
					// its defaults.
					symb.Level level = new symb.Level(geometry);

					((Item)item).Symbology = new symb.PolyLineSymb();
					((Item)item).Symbology.Level = level;
				}
			}
		}

		/// <summary>
		/// set notes
		/// </summary>
		/// <param name="geometry">T1 domain</param>
		/// <param name="item">T2 domain</param>
		private static void SetNotes(IGeometry geometry, IImportItem item)
		{
			if (item != null && geometry != null)
			{
				// Notes come from the "selvatro_notes" extended-data key.
				item.setNotes(symb.ExtendedData.getString(geometry, "selvatro_notes"));
			}
		}

		/// <summary>
		/// Names extract
		/// </summary>
		/// <param name="instance">IECInstance</param>
		/// <returns>Names</returns>
		private static Names ExtractNames(IECInstance instance)
		{
			Names names = new Names();

			// A property is read only when the class defines it. Otherwise that Names field keeps
			// its default.
			if (instance.ClassDefinition["Name"] != null) names.Name = instance["Name"].StringValue;
			if (instance.ClassDefinition["ShortName"] != null) names.ShortName = instance["ShortName"].StringValue;
			if (instance.ClassDefinition["FeatureName"] != null) names.FeatureName = instance["FeatureName"].StringValue;

			return names;
		}

		/// <summary>
		/// Process variable type relation-ship for LineSegment
		/// </summary>
		/// <param name="ieclass">ClassDefinition</param>
		/// <param name="cls">geometry(t1 domain)</param>
		/// <param name="item">Item for importing alignment</param>
		/// <returns>result</returns>
		private static IImportItem arf(IECClass ieclass, Bentley.Geometry.Common.LineSegment cls, relation.Item item)
		{
			// Profile classes become Valignment and alignment classes become Halignment. Any other
			// class returns null so the caller falls back to a plain line item.
			if (relation.Relations.isProfile(ieclass))
				return Valignment.toItem(cls, item);
			else if (relation.Relations.isAlignment(ieclass))
				return Halignment.toItem(cls, item);

			return null;
		}

		/// <summary>
		/// Process variable type relation-ship for LineString
		/// </summary>
		/// <param name="ieclass">ClassDefinition</param>
		/// <param name="cls">geometry(t1 domain)</param>
		/// <param name="item">Item for importing alignment</param>
		/// <returns>result</returns>
		private static IImportItem arh(IECClass ieclass, Bentley.Geometry.Common.LineString cls, relation.Item item)
		{
			if (relation.Relations.isProfile(ieclass))
				return Valignment.toItem(cls, item);
			else if (relation.Relations.isAlignment(ieclass))
				return Halignment.toItem(cls, item);

			return null;
		}

		/// <summary>
		/// Process variable type relation-ship for CurveChain
		/// </summary>
		/// <param name="ieclass">ClassDefinition</param>
		/// <param name="cls">geometry(t1 domain)</param>
		/// <param name="item">Item for importing alignment</param>
		/// <returns>result</returns>
		private static IImportItem ari(IECClass ieclass, Bentley.Geometry.Common.CurveChain cls, relation.Item item)
		{
			if (relation.Relations.isProfile(ieclass))
				return Valignment.toItem(cls, item);
			else if (relation.Relations.isAlignment(ieclass))
				return Halignment.toItem(cls, item);

			return null;
		}

		/// <summary>
		/// get group element
		/// </summary>
		/// <param name="instance">ECInstance</param>
		/// <returns>t1 domain</returns>
		private static IImportItem GetGroupElement(IECInstance instance)
		{
			// Only TERRAINSURFACE classes, compared in upper case, give an item. Any other group
			// gives null.
			if (instance.ClassDefinition.Name.ToUpper() == "TERRAINSURFACE")
			{
				return TerrainSurface.toItem(instance);
			}
			return null;
		}

		/// <summary>
		/// This calls the appropriate routine to convert the geometry into an import item
		/// </summary>
		/// <param name="ieclass">ClassDefinition</param>
		/// <param name="item">Item for importing alignment</param>
		/// <param name="geometry">geometry(t1 domain)</param>
		/// <returns>import item</returns>
		private static IImportItem GetElement(IECClass ieclass, relation.Item item, IGeometry geometry)
		{
			// Types are tested in this order and the first match returns. A geometry that matches
			// none of them reaches the throw below.
			IImportItem element = null;

			try
			{
				var pc = geometry as Bentley.Geometry.Common.Coordinate;

				if (pc != null)
				{
					element = Point.toItem(pc);
					return element;
				}

				var cx = geometry as Bentley.Geometry.Common.Polygon;

				if (cx != null)
				{
					element = Polygon.toItem(cx);
					return element;
				}

				var ls = geometry as Bentley.Geometry.Common.LineSegment;

				if (ls != null)
				{
					var rs = arf(ieclass, ls, item);

					// A segment that is not part of a profile or alignment becomes a PolyLine.
					element = rs != null ? rs : PolyLine.toItem(ls);
					return element;
				}

				var pl = geometry as Bentley.Geometry.Common.LineString;

				if (pl != null)
				{
					var rl = arh(ieclass, pl, item);

					// A line string that is not part of a profile or alignment becomes a
					// LineString.
					element = rl != null ? rl : LineString.toItem(pl);
					return element;
				}

				var cc = geometry as Bentley.Geometry.Common.CurveChain;

				if (cc != null)
				{
					var rcc = ari(ieclass, cc, item);

					// A curve chain that is not part of a profile or alignment also becomes a
					// LineString.
					element = rcc != null ? rcc : LineString.toItem(cc);
					return element;
				}

				var m3 = geometry as Bentley.Geometry.Common.IndexedMesh;

				if (m3 != null)
				{
					element = MeshSurface.toItem(m3);
					return element;
				}

				var ar = geometry as Bentley.Geometry.Common.CircularArc;

				if (ar != null)
				{
					element = CircularArc.toItem(ar);
					return element;
				}

				var sp = geometry as Bentley.Geometry.Common.TransitionSpiral;

				if (sp != null)
				{
					// Spirals and B-spline curves both go through PolyLineProxy.
					element = PolyLineProxy.toItem(sp);
					return element;
				}

				var cr = geometry as Bentley.Geometry.Common.BsplineCurve;

				if (cr != null)
				{
					element = PolyLineProxy.toItem(cr);
					return element;
				}

				var sl = geometry as Bentley.Geometry.Common.SingleLineText;

				if (sl != null)
				{
					element = Label.toLabel((ISingleLineText)sl);
					return element;
				}

				// A Group gives null without a log entry, unlike an unsupported type.
				if (geometry is Bentley.Geometry.Common.Group)
				{
					return null;
				}

				var sa = geometry as Bentley.Geometry.Common.SurfacePatch;

				if (sa != null)
				{
					element = SurfacePatch.toItem(sa);
					return element;
				}

				// The throw is caught just below, so the caller only sees null. A null result can
				// therefore mean a group, an unsupported type, or a conversion that failed.
				throw new Exception("GetElementForGeometry - Element not yet implemented:" + geometry.GetType().ToString());
			}
			catch (Exception ex)
			{
				System.Console.WriteLine("Exception in GetElementForGeometry : {0}", ex.Message);
			}

			return null;
		}
	};

}
