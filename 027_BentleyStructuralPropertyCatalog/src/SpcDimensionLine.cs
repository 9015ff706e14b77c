/*
 * Holds a dimension line between two 2D points together with its label text, stand-off value, end
 * style, text placement and direction, and whether extension lines are drawn.
 */
using System;
using Bentley.Structural.PropertyCatalog.Calc;

namespace Bentley.Structural.PropertyCatalog.Client
{
	// Dimension Line geometry entity
	public class SpcDimensionLine : CMSGeomEntity
	{
		private SpcPoint                    _startPoint;
		private SpcPoint                    _endPoint;
		private SpcDimLineEndStyle          _dimLineEndStyle;
		private SpcDimLineTextPoint         _dimLineTextPoint;
		private SpcDimLineTextDirection     _dimLineTextDirection;
		private bool                        _drawExtensionLine;
		private string                      _dimensionText;
		private float                       _standOff; 

		public SpcDimensionLine(string dimensionId, string dimensionText, Double startPointX, Double startPointY, Double endPointX, Double endPointY, float standOff) : base(dimensionId, CMSGeomEntityType.cmsDimentionLine)
		{
			// Both constructors build fresh point objects from the coordinates, so no caller-owned
			// point is held at construction.
			_startPoint     = new SpcPoint();
			_startPoint.X   = startPointX;
			_startPoint.Y   = startPointY;

			_endPoint       = new SpcPoint();
			_endPoint.X     = endPointX;
			_endPoint.Y     = endPointY;

			_dimensionText  = dimensionText;
			_standOff       = standOff;

			// The short constructor defaults to simple ends, inline text at the centre and no
			// extension lines.
			_dimLineEndStyle        = SpcDimLineEndStyle.Simple;
			_dimLineTextDirection   = SpcDimLineTextDirection.Inline;
			_dimLineTextPoint       = SpcDimLineTextPoint.Centre;
			_drawExtensionLine      = false;

		}

		/// <summary>
		/// This overload registers the entity as cmsDimentionLine, like the other constructor, so
		/// code that dispatches on entity type treats both constructors' results alike.
		/// </summary>
		public SpcDimensionLine(string dimensionId, string dimensionText, Double startPointX, Double startPointY, Double endPointX, Double endPointY, float standOff, SpcDimLineEndStyle endStyle, SpcDimLineTextPoint textPoint, SpcDimLineTextDirection textDirection, bool drawExtensionLine) : base(dimensionId, CMSGeomEntityType.cmsDimentionLine)
		{
			_startPoint     = new SpcPoint();
			_startPoint.X   = startPointX;
			_startPoint.Y   = startPointY;

			_endPoint       = new SpcPoint();
			_endPoint.X     = endPointX;
			_endPoint.Y     = endPointY;

			_dimensionText  = dimensionText;
			_standOff       = standOff;

			_dimLineEndStyle        = endStyle;
			_dimLineTextPoint       = textPoint;
			_dimLineTextDirection   = textDirection;
			_drawExtensionLine      = drawExtensionLine;
		}

		/// <summary>
		/// Only the two end points can be replaced after construction. The setters store the given
		/// instance itself, so later changes to that object show up here. Every other setting is
		/// read-only and fixed by the constructor.
		/// </summary>
		public SpcPoint StartPoint
		{
			get{return _startPoint;}
			set{_startPoint = value;}
		}
		public SpcPoint EndPoint
		{
			get{return _endPoint;}
			set{_endPoint = value;}
		}
		public string ID
		{
			get{return _strID;}
		}
		public string DimensionText
		{
			get{return _dimensionText;}
		}
		public float StandOff
		{
			get{return _standOff;}
		}
		
		public SpcDimLineEndStyle DimLineEndStyle
		{
			get{return _dimLineEndStyle;}
		}
		public SpcDimLineTextPoint DimLineTextPoint
		{
			get{return _dimLineTextPoint;}
		}
		public SpcDimLineTextDirection DimLineTextDirection
		{
			get{return _dimLineTextDirection;}
		}
		public bool DrawExtensionLine
		{
			get{return _drawExtensionLine;}
		}

	}
}
