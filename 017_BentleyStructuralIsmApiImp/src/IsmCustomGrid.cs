using System;
using System.Collections.Generic;
using System.Linq;


using Bentley.ECObjects.Instance;

using Bentley.Geometry;

using Bentley.Structural.Ism.Api_5_0;
using IApi = Bentley.Structural.Ism.Api_5_0.IIsmCustomGrid;

namespace Bentley.Structural.Ism.ApiImp {
    /// <summary>
    /// Represents a 'custom' grid.
    /// </summary>
    public class IsmCustomGrid : IsmGrid, IIsmCustomGrid {

        #region Static initialization

        static private IsmPropertyHolderInfo s_propertyHolderInfo;

        /// <summary>
        /// Built once per type. PropertyHolderInfo returns this shared instance for every
        /// IsmCustomGrid.
        /// </summary>
        static IsmCustomGrid() {
            s_propertyHolderInfo = new IsmPropertyHolderInfo(IsmObjectType.CustomGrid, "IsmCustomGrid");
            InitializePropertyHolderInfo(s_propertyHolderInfo);
        }

        /// <summary>
        /// Initialize this class. Required only in .NET 1.1 to ensure class initializer is called
        /// before any static members used. This is called by IsmNativeFactory.
        /// </summary>
        static public void InitializeClass() {
        }

        /// <summary>
        /// Initialize Ism property holder info
        /// </summary>
        protected static new void InitializePropertyHolderInfo(IsmPropertyHolderInfo info) {
            IsmGrid.InitializePropertyHolderInfo(info);
            // AxisGroups exists only from API version 5 on.
            info.AddEcStringArrayProperty("AxisGroups", Api.V5, Api.V5, PropertyEditability.Editable);
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Create a new IsmCustomGrid wrapper around the given ECInstance.
        /// </summary>
        /// <param name="ecInstance">ECInstance</param>
        /// <param name="ismModel">Ism model</param>
        public IsmCustomGrid(IECInstance ecInstance, IsmModel ismModel) : base(ecInstance, ismModel) {
        }

        /// <summary>
        /// Return PropertyHolderInfo for this object
        /// </summary>
        override protected IsmPropertyHolderInfo PropertyHolderInfo() {
            return s_propertyHolderInfo;
        }

        #endregion

        /// <inheritdoc />
        public override void StandardsCheck(IsmStandardsCheckResults checkResults) {
            base.StandardsCheck(checkResults);
        }


        /// <summary>
        /// Add a new custom grid line.
        /// </summary>
        public IsmCustomGridLine AddCustomGridLine(string id) {
            // The id and this grid are passed as the references of the new subobject.
            string usedId = id != null ? id : IsmIdGenerator.GenerateRegularId();     // must specify ID to allow rebuilding of shadow
            object[] references = new object[] { usedId, this };
            IsmCustomGridLine customGridLine = (IsmCustomGridLine)Model.AddSubObject(IsmObjectType.CustomGridLine, references);
            return customGridLine;
        }

        /// <summary>
        /// Convenience function to copy shadow property 'TemplateGridLineId' from grid lines to shadow grid lines.
        /// </summary>
        public bool CopyGridLineShadowIds(double tolerance) {
            bool result = true;
            foreach (IsmCustomGridLine gridLine in GridLines) {
                // Non-short-circuit AND, so every line is still tried after one fails. The result
                // is false if any line fails and true when there are no lines.
                result &= gridLine.CopyShadowId(tolerance);
            }
            return result;
        }

        /// <summary>
        /// Get custom grid lines in given axis group or all custom grid lines if axis group == null
        /// Note: returned lines *not* in any order
        /// </summary>
        public IEnumerable<IsmCustomGridLine> GetCustomGridLines(string axisGroup) {
            // This is an iterator, so GridLines is read only when enumeration starts, not when the
            // method is called. A null or empty axisGroup yields every custom line.
            List<IsmGridLine> gridLines = GridLinesOfType(IsmGridLineKind.IsmCustomGridLineKind);
            if (String.IsNullOrEmpty(axisGroup)) {
                foreach (IsmCustomGridLine customGridLine in gridLines.Cast<IsmCustomGridLine>()) {
                    yield return customGridLine;
                }
            }
            else {
                // note: grid line could be the wrong type in base class
                foreach (var gridLine in gridLines) {
                    IsmCustomGridLine customGridLine = gridLine as IsmCustomGridLine;
                    // Ordinal comparison, so axis group names match case-sensitively and character
                    // by character.
                    if (String.CompareOrdinal(customGridLine.AxisGroup, axisGroup) == 0) {
                        yield return customGridLine;
                    }
                }
            }
        }

        /// <inheritdoc cref="Bentley.Structural.Ism.Api_5_0.IIsmCustomGrid.AxisGroups" />
        public List<string> AxisGroups {
            get { return (List<string>)GetProperty("AxisGroups"); }
            set { SetProperty("AxisGroups", value); }
        }

        #region API Glue Methods (show up only in ISM5.0)
        bool IApi.CopyGridLineShadowIds(double tolerance) {
            return CopyGridLineShadowIds(tolerance);
        }
        Bentley.Structural.Ism.Api_5_0.IIsmCustomGridLine IApi.AddCustomGridLine(string id) {
            return AddCustomGridLine(id);
        }
        /// <summary>
        /// ToList runs the deferred iterator at once, so the returned list is a snapshot of the
        /// current lines.
        /// </summary>
        IList<Bentley.Structural.Ism.Api_5_0.IIsmCustomGridLine> IApi.CustomGridLines { get { return SC.Cast5(GetCustomGridLines(null).ToList()); } }
        IList<Bentley.Structural.Ism.Api_5_0.IIsmCustomGridLine> IApi.GetCustomGridLinesInAxisGroup(string axisGroup) { return SC.Cast5(GetCustomGridLines(axisGroup).ToList()); }
        IList<string> IApi.AxisGroups { get { return AxisGroups; } set { AxisGroups = SC.Cast(value); } }
        #endregion
    }
}
