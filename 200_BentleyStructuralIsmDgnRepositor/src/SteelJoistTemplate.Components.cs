namespace Bentley.Structural.Ism.DgnRepository.Support
	{
	using System;
	using System.Collections.Generic;
	using Bentley.DgnPlatform;
	using Bentley.DgnPlatform.Store;
	using Bentley.DgnPlatformNET.Elements;
	using Bentley.ECObjects.Instance;
	using DgnModel = Bentley.DgnPlatformNET.DgnModel;
	using DPoint3d = Bentley.GeometryNET.DPoint3d;

	internal partial class SteelJoistTemplate
		{
		/// <summary>
		/// Matches SharedCellDefinition.ComponentsProvider: the joist's chords and webs, along z over its span like a
		/// section template, in design-file units: the top chord on y = 0, the parallel bottom chord the joist's depth
		/// below it and between them a Warren web of panels about as long as the joist is deep, each a line string.
		/// False without the parameters, a depth or a span.
		/// </summary>
		private static unsafe bool CreateComponents (ElementAgenda* components, DgnModel dgnModel, object userArg)
			{
			SteelJoistTemplateParameters parameters = userArg as SteelJoistTemplateParameters;
			IECPropertyValue depthValue = null == parameters ? null : parameters.Instance.GetPropertyValue (IsmSchemaConstants.Depth);
			double depth;
			if (null == depthValue || !depthValue.TryGetDoubleValue (out depth) || depth <= 0.0 || parameters.SpanLength <= 0.0)
				return false;

			double scale = MSElementHelper.GetIsmToDgnScaleFactor (dgnModel), span = parameters.SpanLength * scale, bottom = -depth * scale;
			int    halfPanels = 2 * Math.Max (1, (int)Math.Round (parameters.SpanLength / depth));
			List<DPoint3d> web = new List<DPoint3d> ();
			for (int i = 0; i <= halfPanels; i++)
				web.Add (new DPoint3d (0.0, 0 == i % 2 ? 0.0 : bottom, span * i / halfPanels));

			return MSElementHelper.ConstructLineString (components, new[] { new DPoint3d (0.0, 0.0, 0.0), new DPoint3d (0.0, 0.0, span) })
				&& MSElementHelper.ConstructLineString (components, new[] { new DPoint3d (0.0, bottom, 0.0), new DPoint3d (0.0, bottom, span) })
				&& MSElementHelper.ConstructLineString (components, web);
			}
		}

	internal static class CellQueryName
		{
		/// <summary>The cell's name: the text that the host stand-in's store keeps with the cell element (empty when none).</summary>
		internal static unsafe string ExtractName (this CellQuery cell)
			{
			ElementData element = null == cell ? null : NativeStore.Element (cell.NativeElementRef);
			return null == element || null == element.Text ? String.Empty : element.Text;
			}
		}
	}
