namespace Bentley.Structural.Ism.DgnRepository.Support
	{
	using System;
	using System.Collections.Generic;
	using Bentley.DgnPlatform;
	using Bentley.DgnPlatformNET;
	using Bentley.DgnPlatformNET.Elements;
	using Bentley.ECObjects.Instance;
	using Bentley.Geometry.Common;
	using Bentley.GeometryNET;
	using Bentley.Structural.Ism.GeometryUtils;
	using Api = Bentley.Structural.Ism.Api_5_0;
	using Ism = Bentley.Structural.Ism.DgnRepository.Support.IsmSchemaConstants;
	using Dgn = Bentley.DgnPlatformNET;
	using Geom = Bentley.GeometryNET;
	using CurveVector = Bentley.GeometryNET.CurveVector;
	using Convert = System.Convert;
	using DPoint3d = Bentley.GeometryNET.DPoint3d;

	/// <summary>
	/// This class provides static methods for working with shared cells that support the SteelJoist and SteelJoistGirder families.
	/// </summary>

	internal unsafe partial class SteelJoistTemplate
		{
		#region Construction
		/// <summary>
		/// Creates a shared cell representing the given SteelJoist or SteelJoistGirder if necessary.
		/// </summary>
		/// <remarks>
		/// The cell name is generated based upon the section name (via SyncID) and the span of the steel joist girder.
		/// </remarks>
		/// <returns>
		/// True if the shared cell needed to be created, false otherwise.
		/// </returns>

		public static bool Create (Dgn.DgnFile dgnFile, IECInstance instance, uint spanInMM)
			{
			// This is null when SyncId is missing or null, and that null is passed straight on to
			// CreateIfNecessary.
			string       templateName = FormatSharedCellName (instance, spanInMM);
			SteelJoistTemplateParameters userArg= new SteelJoistTemplateParameters (instance);

			// The span is stored in metres, so a span of 12500 mm becomes 12.5.
			userArg.SpanLength = spanInMM * 0.001;	// convert from millimeters to meters.

			// This only builds the components when no cell with this name exists, so it returns
			// false when the cell is already there.
			return SharedCellDefinition.CreateIfNecessary (templateName, dgnFile, CreateComponents, userArg);
			}

		/// <summary>
		/// Updates all shared cells representing the current family (SteelJoist or SteelJoistGirder) pointed to by this ECInstance.
		/// </summary>
		/// <remarks>
		/// We find these shared cell definitions by looking for all shared cells in the input dgn file which start with the same 
		/// base name as the input ECInstance of our family name. A shared cell that cannot be updated is deleted.
		/// </remarks>

		public static void UpdateAll (Dgn.DgnFile dgnFile, IECInstance instance)
			{
			// A null result means there is no SyncId, so no cell can match and there is nothing to
			// update.
			IList<string>    sharedCellNames = FindAll (dgnFile, instance);
			if (null == sharedCellNames)
				return;

			// One parameter object is reused for every cell, and only its span changes from one
			// cell to the next.
			SteelJoistTemplateParameters userArg= new SteelJoistTemplateParameters (instance);
			foreach (string cellName in sharedCellNames)
				{
				// The span comes back from the cell name's suffix, so "ABC 12500" gives 12.5 m; a
				// name that cannot be parsed gives 0.
				userArg.SpanLength = ParseSpanFromName (cellName) * 0.001;

				// A cell that cannot be rebuilt is removed, so a stale definition never stays in
				// the file.
				if (!SharedCellDefinition.Update (cellName, dgnFile, CreateComponents, userArg))
					SharedCellDefinition.Delete (cellName, dgnFile);
				}
			}

		/// <summary>
		/// Deletes all shared cells representing the current family (SteelJoist or SteelJoistGirder) pointed to by this ECInstance.
		/// </summary>

		public static void DeleteAll (Dgn.DgnFile dgnFile, IECInstance instance)
			{
			IList<string>    sharedCellNames = FindAll (dgnFile, instance);
			if (null == sharedCellNames)
				return;

			foreach (string cellName in sharedCellNames)
				SharedCellDefinition.Delete (cellName, dgnFile);
			}
		#endregion
		#region general support
		/// <summary>
		/// Builds the name as SyncId, a space, then the whole-number span in millimetres, for
		/// example "ABC 12500". It returns null when SyncId is missing or null.
		/// </summary>
		public static string FormatSharedCellName (IECInstance instance, uint spanInMM)
			{
			IECPropertyValue p = instance.GetPropertyValue (IsmSchemaConstants.SyncId);
			if ((null != p) && !p.IsNull)
				return p.StringValue + " " + String.Format ("{0:D}", spanInMM);	// create one with Span.

			return null;
			}

		/// <summary>
		/// This function formats the base shared cell name, without the span in millimeters included.
		/// </summary>

		private static string FormatSharedCellBaseName (IECInstance instance)
			{
			IECPropertyValue p = instance.GetPropertyValue (IsmSchemaConstants.SyncId);
			if ((null != p) && !p.IsNull)
				return p.StringValue;

			return null;
			}

		/// <summary>
		/// Parses the span in millimeters from the end of a shared cell name.
		/// </summary>

		private static uint ParseSpanFromName (string cellName)
			{
			// The span is read from the text after the last space, so a SyncId that contains
			// spaces still parses correctly.
			int lastIndex = cellName.LastIndexOf (' ');

			if (-1 == lastIndex)
				return 0;

			string sizeString = cellName.Substring (lastIndex + 1);

			if (String.IsNullOrEmpty (sizeString))
				return 0;

			uint retVal;
			// A suffix that is not a number, or is out of the uint range, gives 0 instead of
			// throwing.
			try
				{ retVal = Convert.ToUInt32 (sizeString); }
			catch (Exception)
				{ return 0; }

			return retVal;
			}

		/// <summary>
		/// Gets a CurveVector that represents the end cap of a beam component based off a profile name and placement point.
		/// </summary>
		/// <remarks>
		/// This method may return null if the profile name is not found.
		/// </remarks>

		private static CurveVector GetComponentEndCap (IGeometry shapeGeom, Api.IsmSectionPlacementPoint placementPoint)
			{
			if (null == shapeGeom)
				return null;

			CurveVector shapeCurve = GeometryPropertyHelper.GetCurveVector (shapeGeom);

			if (null == shapeCurve)
				return null;

			// The centroid placement needs no shift, so the curve is returned untranslated.
			if (Api.IsmSectionPlacementPoint.Centroid == placementPoint)
				return shapeCurve;

			DRange3d range;

			if (!shapeCurve.GetRange (out range))
				return null;

			DPoint3d low  = range.Low;
			DPoint3d high = range.High;
			// The curve is centred on X; for TopCenter it is shifted so that the top edge lies on
			// Y = 0, and for BottomCenter so that the bottom edge does.
			double   xLocation = (high.X + low.X) * 0.5;
			DPoint3d location = new DPoint3d();

			switch (placementPoint)
				{
				case Api.IsmSectionPlacementPoint.TopCenter:
					location.X = -xLocation;
					location.Y = -high.Y;
					break;

				case Api.IsmSectionPlacementPoint.BottomCenter:
					location.X = -xLocation;
					location.Y = -low.Y;
					break;

				// Any placement point other than Centroid, TopCenter or BottomCenter gives null.
				default:
					return null;
				}

			location.Z = 0.0;

			DTransform3d transform = DTransform3d.Identity;
			transform.Translation = location;
			shapeCurve.Transform (ref transform);
			return shapeCurve;
			}

		/// <summary>
		/// Find all of the existing shared cell names which match the base name of the graphics representation.
		/// </summary>

		private static IList<string> FindAll (Dgn.DgnFile dgnFile, IECInstance instance)
			{
			string	 prefix = FormatSharedCellBaseName (instance);

			// if we were unable to create a valid name, the cell can't exist in the dgn file, so don't look for it.
			if (null == prefix)
				return null;

			// The trailing space means a SyncId of "AB" does not match cells whose names start
			// with "ABC".
			string namePrefix = prefix + " ";

			List<string> retVal = new List<string>();
			foreach (SharedCellDefinitionElement section in dgnFile.GetNamedSharedCellDefinitions())
				{
				string name = CellQuery.GetAsCellQuery (section).ExtractName();
				if (name.StartsWith (namePrefix))
					retVal.Add (name);
				}

			return retVal;
			}
		#endregion
		}
	}
