/*
 * Models a radial grid made of two kinds of lines: circular lines, told apart by their radius, and
 * radial lines, told apart by their angle. New lines are created as model sub-objects that
 * reference this grid. They are read back by filtering the base grid's lines by kind, and the
 * ordered views sort by "Radius" or "Angle" before casting. The minimum and maximum radius also
 * serve as fallback radial limits for radial lines that set none of their own. The explicit
 * members for the three interface versions all forward to the same public members.
 */
using Bentley.Structural.Ism.Api_5_0;
using System.Collections.Generic;

namespace Bentley.Structural.Ism.ApiImp
{
    using IIsmCircularGridLine = Api_5_0.IIsmCircularGridLine;
	using IIsmGridLine = Api_5_0.IIsmGridLine;
	using IIsmObject = Api_5_0.IIsmObject;
	using IIsmPropertyHolder = Api_5_0.IIsmPropertyHolder;
	using IIsmRadialGrid = Api_5_0.IIsmRadialGrid;
	using IIsmRadialGridLine = Api_5_0.IIsmRadialGridLine;
	using IIsmSubObject = Api_5_0.IIsmSubObject;
	using IsmObjectType = Api_5_0.IsmObjectType;

    /// <summary>
    /// Each interface version gets its own explicit implementation below; the list-returning
    /// members convert element types with SC.Cast3, Cast4 or Cast5, and the rest return the public
    /// member unchanged.
    /// </summary>
    public class IsmRadialGrid : IsmGrid, IIsmRadialGrid, Api_3_0.IIsmRadialGrid, Api_4_0.IIsmRadialGrid
    {
        #region Class initialization

        /// <summary>
        /// Shared by every instance and returned by PropertyHolderInfo; `new` hides the base field
        /// so this class keeps its own RadialGrid description instead of overwriting IsmGrid's.
        /// </summary>
        protected static new IsmPropertyHolderInfo s_propertyHolderInfo;

		/// <summary>
		/// Runs once, before first use of the class: it builds the description for object type
		/// RadialGrid and fills it with the inherited properties.
		/// </summary>
		static IsmRadialGrid()
		{
			s_propertyHolderInfo = new IsmPropertyHolderInfo(IsmObjectType.RadialGrid, "IsmRadialGrid");
			InitializePropertyHolderInfo(s_propertyHolderInfo);
		}

		// This function is needed to force the class to initialize
		public static void InitializeClass() { }

        /// <summary>
        /// Adds nothing beyond IsmGrid's properties; the Radius and Angle values that the grid
        /// sorts and measures by are stored on the line objects, not here.
        /// </summary>
        protected static new void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            IsmGrid.InitializePropertyHolderInfo(info);
        }

        #endregion

        /// <summary>
        /// Wraps an existing EC instance that belongs to the given model; all state lives in that
        /// instance, so the constructor adds nothing.
        /// </summary>
        public IsmRadialGrid(Bentley.ECObjects.Instance.IECInstance ecInstance, IsmModel ismModel)
            : base(ecInstance, ismModel)
        {
        }

        /// <summary>
        /// Lets base-class property access find this class's description rather than the base one.
        /// </summary>
        protected override IsmPropertyHolderInfo PropertyHolderInfo()
        {
            return s_propertyHolderInfo;
        }

        /// <summary>
        /// No radial-specific rules: a grid passes or fails on the base grid checks alone.
        /// </summary>
        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
            base.StandardsCheck(checkResults);
        } 

        public IsmCircularGridLine AddCircularGridLine(string id)
        {
            // Only null triggers a generated id; an empty or duplicate string is passed on to the
            // model as given.
            string realId = id ?? IsmIdGenerator.GenerateRegularId();
			// Order matters: the line's InitializeReferences reads element 0 as its id and element
			// 1 as the grid it sets as "Grid".
			object[] references = { realId, this };
			// The model builds the object from the type code; the hard cast assumes that type code
			// yields an IsmCircularGridLine.
			IsmCircularGridLine ismRadialGridLine = (IsmCircularGridLine)Model.AddSubObject(IsmObjectType.CircularGridLine, references);
            return ismRadialGridLine;
        }

        public IsmRadialGridLine AddRadialGridLine(string id)
        {
            string realId = id ?? IsmIdGenerator.GenerateRegularId();
			object[] references = { realId, this };
			IsmRadialGridLine ismRadialGridLine = (IsmRadialGridLine)Model.AddSubObject(IsmObjectType.RadialGridLine, references);
            return ismRadialGridLine;
        }

        public List<IsmCircularGridLine> CircularGridLines
        {
            get
            {
                // Filters the grid's lines down to circular ones; the result is in whatever order
                // GridLinesOfType returns.
                List<IsmGridLine> gridLines = GridLinesOfType(IsmGridLineKind.CircularGridLine);
                return IsmUtilities.CastList<IsmGridLine, IsmCircularGridLine>(gridLines);
            }
        }

        public List<IsmCircularGridLine> CircularGridLinesInOrder
        {
            get
            {
                List<IsmGridLine> gridLines = GridLinesOfType(IsmGridLineKind.CircularGridLine);
                // Sorts the filtered list in place by each line's Radius before the cast, so
                // callers get the innermost circle first under the helper's ordering.
                SortInPropertyValueOrder(gridLines, "Radius");
                return IsmUtilities.CastList<IsmGridLine, IsmCircularGridLine>(gridLines);
            }
        }

        /// <summary>
        /// Tries every line, even after one has failed, because &amp;= does not short-circuit; the
        /// result is true only if every call succeeded, and also true for a grid with no lines.
        /// Example: three radial lines succeed and one circular line fails, so all four are still
        /// attempted and the result is false.
        /// </summary>
        public bool CopyGridLineShadowIds(double angleTolerance, double radiusTolerance)
        {
            bool success = true;
			foreach (IsmRadialGridLine gridLine in RadialGridLines)
			{
				// Radial lines are matched on angle, so they get the angle tolerance.
				success &= gridLine.CopyShadowId(angleTolerance);
			}
			foreach (IsmCircularGridLine gridLine in CircularGridLines)
			{
				// Circular lines are matched on radius, so they get the radius tolerance.
				success &= gridLine.CopyShadowId(radiusTolerance);
			}
			return success;
        }

        /// <summary>
        /// Reads "Angle" across the radial lines only; the nullable result comes straight from
        /// MaximumPropertyValue.
        /// </summary>
        public double? MaximumAngle
        {
            get
            {
                List<IsmGridLine> gridLines = GridLinesOfType(IsmGridLineKind.RadialGridLine);
                return MaximumPropertyValue(gridLines, "Angle");
            }
        }

        /// <summary>
        /// Used by IsmRadialGridLine.EffectiveMaximumRadius as the outer limit for radial lines
        /// that set no MaximumRadius.
        /// </summary>
        public double? MaximumRadius
        {
            get
            {
                List<IsmGridLine> gridLines = GridLinesOfType(IsmGridLineKind.CircularGridLine);
                return MaximumPropertyValue(gridLines, "Radius");
            }
        }

        /// <summary>
        /// Same as MaximumAngle but taken through MinimumPropertyValue.
        /// </summary>
        public double? MinimumAngle
        {
            get
            {
                List<IsmGridLine> gridLines = GridLinesOfType(IsmGridLineKind.RadialGridLine);
                return MinimumPropertyValue(gridLines, "Angle");
            }
        }

        /// <summary>
        /// Used by IsmRadialGridLine.EffectiveMinimumRadius as the inner limit for radial lines
        /// that set no MinimumRadius.
        /// </summary>
        public double? MinimumRadius
        {
            get
            {
                List<IsmGridLine> gridLines = GridLinesOfType(IsmGridLineKind.CircularGridLine);
                return MinimumPropertyValue(gridLines, "Radius");
            }
        }

        /// <summary>
        /// Same filtering as CircularGridLines, but for radial lines.
        /// </summary>
        public List<IsmRadialGridLine> RadialGridLines
        {
            get
            {
                List<IsmGridLine> gridLines = GridLinesOfType(IsmGridLineKind.RadialGridLine);
                return IsmUtilities.CastList<IsmGridLine, IsmRadialGridLine>(gridLines);
            }
        }

        /// <summary>
        /// Sorts radial lines in place by Angle, so the result runs in angular order as decided by
        /// SortInPropertyValueOrder.
        /// </summary>
        public List<IsmRadialGridLine> RadialGridLinesInOrder
        {
            get
            {
                List<IsmGridLine> gridLines = GridLinesOfType(IsmGridLineKind.RadialGridLine);
                SortInPropertyValueOrder(gridLines, "Angle");
                return IsmUtilities.CastList<IsmGridLine, IsmRadialGridLine>(gridLines);
            }
        }

		#region Api_3_0.IIsmRadialGrid Members

		/// <summary>
		/// The version 3 members map one to one onto the public members; only the returned types
		/// differ.
		/// </summary>
		Api_3_0.IIsmCircularGridLine Api_3_0.IIsmRadialGrid.AddCircularGridLine(string id)
		{
			return AddCircularGridLine(id);
		}

		Api_3_0.IIsmRadialGridLine Api_3_0.IIsmRadialGrid.AddRadialGridLine(string id)
		{
			return AddRadialGridLine(id);
		}

		IList<Api_3_0.IIsmCircularGridLine> Api_3_0.IIsmRadialGrid.CircularGridLines
		{
			// Converts the list to one typed with version 3 interface elements.
			get { return SC.Cast3(CircularGridLines); }
		}

		IList<Api_3_0.IIsmCircularGridLine> Api_3_0.IIsmRadialGrid.CircularGridLinesInOrder
		{
			get { return SC.Cast3(CircularGridLinesInOrder); }
		}

		/// <summary>
		/// Forwards without change, so every version behaves the same way for shadow-id copying.
		/// </summary>
		bool Api_3_0.IIsmRadialGrid.CopyGridLineShadowIds(double angleTolerance, double radiusTolerance)
		{
			return CopyGridLineShadowIds(angleTolerance, radiusTolerance);
		}

		double? Api_3_0.IIsmRadialGrid.MaximumAngle
		{
			get { return MaximumAngle; }
		}

		double? Api_3_0.IIsmRadialGrid.MaximumRadius
		{
			get { return MaximumRadius; }
		}

		double? Api_3_0.IIsmRadialGrid.MinimumAngle
		{
			get { return MinimumAngle; }
		}

		double? Api_3_0.IIsmRadialGrid.MinimumRadius
		{
			get { return MinimumRadius; }
		}

		IList<Api_3_0.IIsmRadialGridLine> Api_3_0.IIsmRadialGrid.RadialGridLines
		{
			get { return SC.Cast3(RadialGridLines); }
		}

		IList<Api_3_0.IIsmRadialGridLine> Api_3_0.IIsmRadialGrid.RadialGridLinesInOrder
		{
			get { return SC.Cast3(RadialGridLinesInOrder); }
		}

		#endregion

		#region Api_4_0.IIsmRadialGrid Members

		/// <summary>
		/// The version 4 members repeat the version 3 mapping, with Cast4 for lists.
		/// </summary>
		Api_4_0.IIsmCircularGridLine Api_4_0.IIsmRadialGrid.AddCircularGridLine(string id)
		{
			return AddCircularGridLine(id);
		}

		Api_4_0.IIsmRadialGridLine Api_4_0.IIsmRadialGrid.AddRadialGridLine(string id)
		{
			return AddRadialGridLine(id);
		}

		IList<Api_4_0.IIsmCircularGridLine> Api_4_0.IIsmRadialGrid.CircularGridLines
		{
			get { return SC.Cast4(CircularGridLines); }
		}

		IList<Api_4_0.IIsmCircularGridLine> Api_4_0.IIsmRadialGrid.CircularGridLinesInOrder
		{
			get { return SC.Cast4(CircularGridLinesInOrder); }
		}

		bool Api_4_0.IIsmRadialGrid.CopyGridLineShadowIds(double angleTolerance, double radiusTolerance)
		{
			return CopyGridLineShadowIds(angleTolerance, radiusTolerance);
		}

		double? Api_4_0.IIsmRadialGrid.MaximumAngle
		{
			get { return MaximumAngle; }
		}

		double? Api_4_0.IIsmRadialGrid.MaximumRadius
		{
			get { return MaximumRadius; }
		}

		double? Api_4_0.IIsmRadialGrid.MinimumAngle
		{
			get { return MinimumAngle; }
		}

		double? Api_4_0.IIsmRadialGrid.MinimumRadius
		{
			get { return MinimumRadius; }
		}

		IList<Api_4_0.IIsmRadialGridLine> Api_4_0.IIsmRadialGrid.RadialGridLines
		{
			get { return SC.Cast4(RadialGridLines); }
		}

		IList<Api_4_0.IIsmRadialGridLine> Api_4_0.IIsmRadialGrid.RadialGridLinesInOrder
		{
			get { return SC.Cast4(RadialGridLinesInOrder); }
		}

		#endregion

		#region IIsmRadialGrid Members

		/// <summary>
		/// The current-version members use Cast5; the added line is returned as its interface type.
		/// </summary>
		IIsmCircularGridLine IIsmRadialGrid.AddCircularGridLine(string id)
		{
			return AddCircularGridLine(id);
		}

		IIsmRadialGridLine IIsmRadialGrid.AddRadialGridLine(string id)
		{
			return AddRadialGridLine(id);
		}

		IList<IIsmCircularGridLine> IIsmRadialGrid.CircularGridLines
		{
			get { return SC.Cast5(CircularGridLines); }
		}

		IList<IIsmCircularGridLine> IIsmRadialGrid.CircularGridLinesInOrder
		{
			get { return SC.Cast5(CircularGridLinesInOrder); }
		}

		bool IIsmRadialGrid.CopyGridLineShadowIds(double angleTolerance, double radiusTolerance)
		{
			return CopyGridLineShadowIds(angleTolerance, radiusTolerance);
		}

		double? IIsmRadialGrid.MaximumAngle
		{
			get { return MaximumAngle; }
		}

		double? IIsmRadialGrid.MaximumRadius
		{
			get { return MaximumRadius; }
		}

		double? IIsmRadialGrid.MinimumAngle
		{
			get { return MinimumAngle; }
		}

		double? IIsmRadialGrid.MinimumRadius
		{
			get { return MinimumRadius; }
		}

		IList<IIsmRadialGridLine> IIsmRadialGrid.RadialGridLines
		{
			get { return SC.Cast5(RadialGridLines); }
		}

		IList<IIsmRadialGridLine> IIsmRadialGrid.RadialGridLinesInOrder
		{
			get { return SC.Cast5(RadialGridLinesInOrder); }
		}

		#endregion
	}
}
