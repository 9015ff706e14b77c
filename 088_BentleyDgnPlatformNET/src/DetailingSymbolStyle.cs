using Bentley.DgnPlatform;
using Bentley.Exceptions;
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
{
    /// <summary> Defines default and actual detail symbol settings </summary>
    public partial class DetailingSymbolStyle : IDisposable
    {
        /// <summary>
        /// Pointer to the native style that every property reads and writes directly, so edits take
        /// effect on the native object at once and reach the file only through Write.
        /// </summary>
        private unsafe Bentley.DgnPlatform.DetailingSymbolStyle* m_native;
        /// <summary>
        /// Marshaller owned by this wrapper; on the finalizer path it is the only thing released.
        /// </summary>
        private unsafe ReleaseMarshaller* m_marshaller;

        /// <summary>
        /// Hands out the raw native pointer without copying, so callers must not use it after this
        /// wrapper is disposed.
        /// </summary>
        internal unsafe Bentley.DgnPlatform.DetailingSymbolStyle* GetNativeP() => this.m_native;

        /// <summary>
        /// Write modified DetailingSymbolStyle settings to file.
        /// </summary>
        public unsafe StatusInt Write()
        {
            // Property setters only change the native object; nothing is saved to the file until
            // this call, and its native status is returned unchanged.
            return new StatusInt(Bentley.DgnPlatform.DetailingSymbolStyle.Write(this.m_native));
        }

        /// <summary>Get the id of a detail symbol style. </summary>
        public unsafe ElementId GetID()
        {
            // The native id is wrapped in a new ElementId value on each call.
            return new ElementId(Bentley.DgnPlatform.DetailingSymbolStyle.GetID(this.m_native));
        }

        /// <summary> Check whether a style is being used by a detail symbol. </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsStyleInUse()
        {
            return Bentley.DgnPlatform.DetailingSymbolStyle.IsStyleInUse(this.m_native);
        }

        /// <summary> Get the file that contains a style. </summary>
        public unsafe DgnFile GetFile()
        {
            // The native file pointer is converted to its managed wrapper on each call.
            return Convert.ToDgnFileNET(Bentley.DgnPlatform.DetailingSymbolStyle.GetDgnFile(this.m_native));
        }

        /// <summary> Get/set the name of the terminator cell on a detail callout's main anchor. </summary>
        public string DetailCalloutMainTerminatorCellName
        {
            get
            {
                // Every cell name property goes through this helper with its own enum member, so a
                // property that passes the wrong member reads another slot silently.
                return GetCellNameProperty(DetailSymbolStyleCellNameProperty.CalloutMainTerminator);
            }
            set
            {
                SetCellNameProperty(DetailSymbolStyleCellNameProperty.CalloutMainTerminator, value);
            }
        }

        /// <summary>
        ///   Get/set the color of the terminator cell on a detail callout's main anchor.
        /// </summary>
        public uint DetailCalloutMainTerminatorColor
        {
            get
            {
                // Colors are raw unsigned values passed straight through; no range is enforced
                // here.
                return GetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.CalloutMainTerminator);
            }
            set
            {
                SetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.CalloutMainTerminator, value);
            }
        }

        ///         <summary> Get/set the line style of the terminator cell on a detail callout's main anchor. </summary>
        public int DetailCalloutMainTerminatorLineStyle
        {
            get
            {
                // Line styles are plain ints passed through unchecked to the native setting.
                return GetLineStyleProperty(DetailSymbolStyleLineStyleProperty.CalloutMainTerminator);
            }
            set
            {
                SetLineStyleProperty(DetailSymbolStyleLineStyleProperty.CalloutMainTerminator, value);
            }
        }

        ///         <summary> Get/set the line weight of the terminator cell on a detail callout's main anchor. </summary>
        public int DetailCalloutMainTerminatorWeight
        {
            get
            {
                // Weights are plain ints passed through unchecked to the native setting.
                return GetWeightProperty(DetailSymbolStyleWeightProperty.CalloutMainTerminator);
            }
            set
            {
                SetWeightProperty(DetailSymbolStyleWeightProperty.CalloutMainTerminator, value);
            }
        }

        ///         <summary> Get/set the color of the detail area of a detail callout. </summary>
        /// <returns> color value. </returns>
        public uint DetailCalloutDetailAreaColor
        {
            get
            {
                return GetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.CalloutDetailArea);
            }
            set
            {
                SetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.CalloutDetailArea, value);
            }
        }

        ///         <summary> Get/set the line color of the callout leader of a detail callout. IOW, the line that attaches the selection rectangle to the bubble. </summary>
        /// <returns> color value. </returns>
        public uint DetailCalloutLeaderColor
        {
            get
            {
                return GetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.CalloutLeader);
            }
            set
            {
                SetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.CalloutLeader, value);
            }
        }

        ///         <summary> Get/set the line style of the detail area of a detail callout. </summary>
        /// <returns> line style value. </returns>
        public int DetailCalloutDetailAreaLineStyle
        {
            get
            {
                return GetLineStyleProperty(DetailSymbolStyleLineStyleProperty.CalloutDetailArea);
            }
            set
            {
                SetLineStyleProperty(DetailSymbolStyleLineStyleProperty.CalloutDetailArea, value);
            }
        }

        ///         <summary> Get/set the line style of the callout leader of a detail callout. IOW, the line that attaches the selection rectangle to the bubble. </summary>
        /// <returns> line style value. </returns>
        public int DetailCalloutLeaderLineStyle
        {
            get
            {
                return GetLineStyleProperty(DetailSymbolStyleLineStyleProperty.CalloutLeader);
            }
            set
            {
                SetLineStyleProperty(DetailSymbolStyleLineStyleProperty.CalloutLeader, value);
            }
        }

        ///         <summary> Get/set the line weight of the detail area of a detail callout. </summary>
        /// <returns> weight value. </returns>
        public int DetailCalloutDetailAreaWeight
        {
            get
            {
                return GetWeightProperty(DetailSymbolStyleWeightProperty.CalloutDetailArea);
            }
            set
            {
                SetWeightProperty(DetailSymbolStyleWeightProperty.CalloutDetailArea, value);
            }
        }

        ///         <summary> Get/set the line weight of the callout leader of a detail callout. IOW, the line that attaches the selection rectangle to the bubble. </summary>
        /// <returns> weight value. </returns>
        public int DetailCalloutLeaderWeight
        {
            get
            {
                return GetWeightProperty(DetailSymbolStyleWeightProperty.CalloutLeader);
            }
            set
            {
                SetWeightProperty(DetailSymbolStyleWeightProperty.CalloutLeader, value);
            }
        }

        ///         <summary> Get/set the level of a detail callout. </summary>
        /// <returns> Ref to the level. </returns>
        public LevelId DetailCalloutLevel
        {
            get
            {
                // Level ids pass through as-is; whether a level exists in the file is not checked
                // here.
                return GetLevelProperty(DetailSymbolStyleLevelProperty.Callout);
            }
            set
            {
                SetLevelProperty(DetailSymbolStyleLevelProperty.Callout, value);
            }
        }

        ///         <summary> Get/set the name of the terminator cell on a detail boundary's main anchor. </summary>
        public string DrawingBoundaryMainTerminatorCellName
        {
            get
            {
                return GetCellNameProperty(DetailSymbolStyleCellNameProperty.DrawingBoundaryMainTerminator);
            }
            set
            {
                SetCellNameProperty(DetailSymbolStyleCellNameProperty.DrawingBoundaryMainTerminator, value);
            }
        }

        /// <summary> Get/set the name of the detail number cell on a detail boundary's main anchor. </summary>
        public string DrawingBoundaryTitleCellName
        {
            get
            {
                return GetCellNameProperty(DetailSymbolStyleCellNameProperty.DrawingBoundaryTitle);
            }
            set
            {
                SetCellNameProperty(DetailSymbolStyleCellNameProperty.DrawingBoundaryTitle, value);
            }
        }

        ///         <summary> Get/set the color of the terminator cell on a detail boundary's main anchor. </summary>
        /// <returns> color value. </returns>
        public uint DrawingBoundaryMainTerminatorColor
        {
            get
            {
                return GetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.DrawingBoundaryMainTerminator);
            }
            set
            {
                SetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.DrawingBoundaryMainTerminator, value);
            }
        }

        ///         <summary> Get/set the color of the detail number cell on a detail boundary's main anchor.</summary>
        /// <returns> color value. </returns>
        public uint DrawingBoundaryTitleColor
        {
            get
            {
                return GetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.DrawingBoundaryTitle);
            }
            set
            {
                SetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.DrawingBoundaryTitle, value);
            }
        }

        ///         <summary> Get/set the line style of the terminator cell on a detail boundary's main anchor. </summary>
        /// <returns> line style value. </returns>
        public int DrawingBoundaryMainTerminatorLineStyle
        {
            get
            {
                return GetLineStyleProperty(DetailSymbolStyleLineStyleProperty.DrawingBoundaryMainTerminator);
            }
            set
            {
                SetLineStyleProperty(DetailSymbolStyleLineStyleProperty.DrawingBoundaryMainTerminator, value);
            }
        }

        ///         <summary> Get/set the line style of the detail number cell on a detail boundary's main anchor.</summary>
        /// <returns> line style value. </returns>
        public int DrawingBoundaryTitleLineStyle
        {
            get
            {
                return GetLineStyleProperty(DetailSymbolStyleLineStyleProperty.DrawingBoundaryTitle);
            }
            set
            {
                SetLineStyleProperty(DetailSymbolStyleLineStyleProperty.DrawingBoundaryTitle, value);
            }
        }

        /// <summary> Get/set the line weight of the terminator cell on a detail boundary's main anchor.</summary>
        /// <returns> weight value. </returns>
        public int DrawingBoundaryMainTerminatorWeight
        {
            get
            {
                return GetWeightProperty(DetailSymbolStyleWeightProperty.DrawingBoundaryMainTerminator);
            }
            set
            {
                SetWeightProperty(DetailSymbolStyleWeightProperty.DrawingBoundaryMainTerminator, value);
            }
        }

        ///         <summary> Get/set the line weight of the detail number cell on a detail boundary's main anchor.</summary>
        /// <returns> weight value. </returns>
        public int DrawingBoundaryTitleWeight
        {
            get
            {
                return GetWeightProperty(DetailSymbolStyleWeightProperty.DrawingBoundaryTitle);
            }
            set
            {
                SetWeightProperty(DetailSymbolStyleWeightProperty.DrawingBoundaryTitle, value);
            }
        }

        ///         <summary> Get/set the level of a detail boundary. </summary>
        /// <returns> Ref to the level. </returns>
        public LevelId DrawingBoundaryLevel
        {
            get
            {
                return GetLevelProperty(DetailSymbolStyleLevelProperty.DrawingBoundary);
            }
            set
            {
                SetLevelProperty(DetailSymbolStyleLevelProperty.DrawingBoundary, value);
            }
        }

        ///         <summary> Get whether the detail number is displayed or not. </summary>
        public bool DrawingBoundaryDisplayAnnotation
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // The detail number display flag has no setter in this wrapper and is read-only
                // here.
                return GetDrawingBoundaryDisplayAnnotation();
            }
        }

        ///         <summary> Get whether the detail boundary should be displayed. </summary>
        public bool DrawingBoundaryDisplayBoundary
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // The boundary display flag is read-only here as well.
                return GetDrawingBoundaryDisplayBoundary();
            }
        }

        ///         <summary> Get the the underline length of a detail boundary. </summary>
        public double DrawingBoundaryUnderLineLength
        {
            get
            {
                // The underline length is read-only; no setter is exposed for it.
                return GetDrawingBoundaryUnderlineLength();
            }
        }

        ///         <summary> Get the underline distance of a detail boundary. </summary>
        public double DrawingBoundaryUnderLineMargin
        {
            get
            {
                // The underline margin is read-only; no setter is exposed for it.
                return GetDrawingBoundaryUnderlineMargin();
            }
        }

        ///         <summary> Get the bubble side type of a detail boundary. (false means right) </summary>
        public bool DrawingBoundaryBubbleSideLeft
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // A true result means the bubble is on the left; false means the right side.
                return GetDrawingBoundaryBubbleSideType();
            }
        }

        ///         <summary> Get/set the name of the stationary wing cell on an elevation callout's main anchor. </summary>
        public string ElevationCalloutMainWingCellName
        {
            get
            {
                return GetCellNameProperty(DetailSymbolStyleCellNameProperty.ElevationCalloutMainWing);
            }
            set
            {
                SetCellNameProperty(DetailSymbolStyleCellNameProperty.ElevationCalloutMainWing, value);
            }
        }

        ///         <summary> Get/set the name of the terminator cell on an elevation callout's main anchor. </summary>
        public string ElevationCalloutMainTerminatorCellName
        {
            get
            {
                return GetCellNameProperty(DetailSymbolStyleCellNameProperty.ElevationCalloutMainTerminator);
            }
            set
            {
                SetCellNameProperty(DetailSymbolStyleCellNameProperty.ElevationCalloutMainTerminator, value);
            }
        }

        ///         <summary> Get/set the color of the terminator cell on an elevation callout's main anchor.</summary>
        /// <returns> color value. </returns>
        public uint ElevationCalloutMainTerminatorColor
        {
            get
            {
                return GetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.ElevationCalloutMainTerminator);
            }
            set
            {
                SetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.ElevationCalloutMainTerminator, value);
            }
        }

        ///         <summary> Get/set the color of the stationary wing on an elevation callout's main anchor. </summary>
        /// <returns> color value. </returns>
        public uint ElevationCalloutMainWingColor
        {
            get
            {
                return GetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.ElevationCalloutMainWing);
            }
            set
            {
                SetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.ElevationCalloutMainWing, value);
            }
        }

        ///         <summary> Get/set the line style of the terminator cell on an elevation callout's main anchor.</summary>
        /// <returns> line style value. </returns>
        public int ElevationCalloutMainTerminatorLineStyle
        {
            get
            {
                return GetLineStyleProperty(DetailSymbolStyleLineStyleProperty.ElevationCalloutMainTerminator);
            }
            set
            {
                SetLineStyleProperty(DetailSymbolStyleLineStyleProperty.ElevationCalloutMainTerminator, value);
            }
        }

        ///         <summary> Get/set the line style of the stationary wing on an elevation callout's main anchor. </summary>
        /// <returns> line style value. </returns>
        public int ElevationCalloutMainWingLineStyle
        {
            get
            {
                return GetLineStyleProperty(DetailSymbolStyleLineStyleProperty.ElevationCalloutMainWing);
            }
            set
            {
                SetLineStyleProperty(DetailSymbolStyleLineStyleProperty.ElevationCalloutMainWing, value);
            }
        }

        ///         <summary> Get/set the line weight of the terminator cell on an elevation callout's main anchor.</summary>
        /// <returns> weight value. </returns>
        public int ElevationCalloutMainTerminatorWeight
        {
            get
            {
                return GetWeightProperty(DetailSymbolStyleWeightProperty.ElevationCalloutMainTerminator);
            }
            set
            {
                SetWeightProperty(DetailSymbolStyleWeightProperty.ElevationCalloutMainTerminator, value);
            }
        }

        ///         <summary> Get/set the line weight of the stationary wing on an elevation callout's main anchor. </summary>
        /// <returns> weight value. </returns>
        public int ElevationCalloutMainWingWeight
        {
            get
            {
                return GetWeightProperty(DetailSymbolStyleWeightProperty.ElevationCalloutMainWing);
            }
            set
            {
                SetWeightProperty(DetailSymbolStyleWeightProperty.ElevationCalloutMainWing, value);
            }
        }

        ///         <summary> Get/set the level of an elevation callout. </summary>
        /// <returns> Ref to the level. </returns>
        public LevelId ElevationCalloutLevel
        {
            get
            {
                return GetLevelProperty(DetailSymbolStyleLevelProperty.ElevationCallout);
            }
            set
            {
                SetLevelProperty(DetailSymbolStyleLevelProperty.ElevationCallout, value);
            }
        }

        ///         <summary> Get/set the name of the stationary wing on an interior elevation callout's main anchor. </summary>
        public string InteriorElevationCalloutMainWingCellName
        {
            get
            {
                return GetCellNameProperty(DetailSymbolStyleCellNameProperty.InteriorElevationCalloutMainWing);
            }
            set
            {
                SetCellNameProperty(DetailSymbolStyleCellNameProperty.InteriorElevationCalloutMainWing, value);
            }
        }

        ///         <summary> Get/set the name of the terminator cell on an interior elevation callout's main anchor. </summary>
        public string InteriorElevationCalloutMainTerminatorCellName
        {
            get
            {
                return GetCellNameProperty(DetailSymbolStyleCellNameProperty.InteriorElevationCalloutMainTerminator);
            }
            set
            {
                SetCellNameProperty(DetailSymbolStyleCellNameProperty.InteriorElevationCalloutMainTerminator, value);
            }
        }

        ///         <summary> Get/set the color of the stationary wing on an interior elevation callout's main anchor. </summary>
        /// <returns> color value. </returns>
        public uint InteriorElevationCalloutMainWingColor
        {
            get
            {
                return GetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.InteriorElevationCalloutMainWing);
            }
            set
            {
                SetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.InteriorElevationCalloutMainWing, value);
            }
        }

        ///         <summary> Get/set the color of the terminator cell on an interior elevation callout's main anchor.</summary>
        /// <returns> color value. </returns>
        public uint InteriorElevationCalloutMainTerminatorColor
        {
            get
            {
                return GetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.InteriorElevationCalloutMainTerminator);
            }
            set
            {
                SetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.InteriorElevationCalloutMainTerminator, value);
            }
        }

        ///         <summary> Get/set the line style of the stationary wing on an interior elevation callout's main anchor. </summary>
        /// <returns> line style value. </returns>
        public int InteriorElevationCalloutMainWingLineStyle
        {
            get
            {
                return GetLineStyleProperty(DetailSymbolStyleLineStyleProperty.InteriorElevationCalloutMainWing);
            }
            set
            {
                SetLineStyleProperty(DetailSymbolStyleLineStyleProperty.InteriorElevationCalloutMainWing, value);
            }
        }

        ///         <summary> Get/set the line style of the terminator cell on an interior elevation callout's main anchor.</summary>
        /// <returns> line style value. </returns>
        public int InteriorElevationCalloutMainTerminatorLineStyle
        {
            get
            {
                return GetLineStyleProperty(DetailSymbolStyleLineStyleProperty.InteriorElevationCalloutMainTerminator);
            }
            set
            {
                SetLineStyleProperty(DetailSymbolStyleLineStyleProperty.InteriorElevationCalloutMainTerminator, value);
            }
        }

        ///         <summary> Get/set the line weight of the stationary wing on an interior elevation callout's main anchor. </summary>
        /// <returns> weight value. </returns>
        public int InteriorElevationCalloutMainWingWeight
        {
            get
            {
                return GetWeightProperty(DetailSymbolStyleWeightProperty.InteriorElevationCalloutMainWing);
            }
            set
            {
                SetWeightProperty(DetailSymbolStyleWeightProperty.InteriorElevationCalloutMainWing, value);
            }
        }

        ///         <summary> Get/set the line weight of the terminator cell on an interior elevation callout's main anchor.</summary>
        /// <returns> weight value. </returns>
        public int InteriorElevationCalloutMainTerminatorWeight
        {
            get
            {
                return GetWeightProperty(DetailSymbolStyleWeightProperty.InteriorElevationCalloutMainTerminator);
            }
            set
            {
                SetWeightProperty(DetailSymbolStyleWeightProperty.InteriorElevationCalloutMainTerminator, value);
            }
        }

        ///         <summary> Get/set the level of an interior elevation callout. </summary>
        /// <returns> Ref to the level. </returns>
        public LevelId InteriorElevationCalloutLevel
        {
            get
            {
                return GetLevelProperty(DetailSymbolStyleLevelProperty.InteriorElevationCallout);
            }
            set
            {
                SetLevelProperty(DetailSymbolStyleLevelProperty.InteriorElevationCallout, value);
            }
        }

        ///         <summary> Get/set the name of the terminator cell on a plan callout's main anchor. </summary>
        public string PlanCalloutMainTerminatorCellName
        {
            get
            {
                return GetCellNameProperty(DetailSymbolStyleCellNameProperty.PlanCalloutMainTerminator);
            }
            set
            {
                SetCellNameProperty(DetailSymbolStyleCellNameProperty.PlanCalloutMainTerminator, value);
            }
        }

        /// <summary> Get/set the name of the stationary wing cell on a plan callout's main anchor. </summary>
        public string PlanCalloutMainWingCellName
        {
            get
            {
                return GetCellNameProperty(DetailSymbolStyleCellNameProperty.PlanCalloutMainWing);
            }
            set
            {
                SetCellNameProperty(DetailSymbolStyleCellNameProperty.PlanCalloutMainWing, value);
            }
        }

        ///         <summary> Get/set the name of the stationary wing cell on a plan callout's sheet anchor. </summary>
        public string PlanCalloutTailWingCellName
        {
            get
            {
                return GetCellNameProperty(DetailSymbolStyleCellNameProperty.PlanCalloutTailWing);
            }
            set
            {
                SetCellNameProperty(DetailSymbolStyleCellNameProperty.PlanCalloutTailWing, value);
            }
        }

        ///         <summary> Get/set the name of the terminator cell on a plan callout's sheet anchor. </summary>
        public string PlanCalloutTailTerminatorCellName
        {
            get
            {
                return GetCellNameProperty(DetailSymbolStyleCellNameProperty.PlanCalloutTailTerminator);
            }
            set
            {
                SetCellNameProperty(DetailSymbolStyleCellNameProperty.PlanCalloutTailTerminator, value);
            }
        }

        ///         <summary> Get/set the color of the leader of a plan callout. </summary>
        /// <returns> color value. </returns>
        public uint PlanCalloutLeaderColor
        {
            get
            {
                return GetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.PlanCalloutLeader);
            }
            set
            {
                SetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.PlanCalloutLeader, value);
            }
        }

        /// <summary> Get/set the color of the terminator cell on a plan callout's main anchor. </summary>
        /// <returns> color value. </returns>
        public uint PlanCalloutMainTerminatorColor
        {
            get
            {
                return GetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.PlanCalloutMainTerminator);
            }
            set
            {
                SetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.PlanCalloutMainTerminator, value);
            }
        }

        ///         <summary> Get/set the color of the stationary wing on a plan callout's main anchor.</summary>
        /// <returns> color value. </returns>
        public uint PlanCalloutMainWingColor
        {
            get
            {
                return GetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.PlanCalloutMainWing);
            }
            set
            {
                SetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.PlanCalloutMainWing, value);
            }
        }

        ///         <summary> Get/set the color of the stationary wing on a plan callout's sheet anchor.</summary>
        /// <returns> color value. </returns>
        public uint PlanCalloutTailWingColor
        {
            get
            {
                return GetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.PlanCalloutTailWing);
            }
            set
            {
                SetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.PlanCalloutTailWing, value);
            }
        }

        ///         <summary> Get/set the color of the terminator cell on a plan callout's sheet anchor.</summary>
        /// <returns> color value. </returns>
        public uint PlanCalloutTailTerminatorColor
        {
            get
            {
                return GetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.PlanCalloutTailTerminator);
            }
            set
            {
                SetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.PlanCalloutTailTerminator, value);
            }
        }

        ///         <summary> Get/set the line style of the terminator cell on a plan callout's main anchor.</summary>
        /// <returns> line style value. </returns>
        public int PlanCalloutMainTerminatorLineStyle
        {
            get
            {
                return GetLineStyleProperty(DetailSymbolStyleLineStyleProperty.PlanCalloutMainTerminator);
            }
            set
            {
                SetLineStyleProperty(DetailSymbolStyleLineStyleProperty.PlanCalloutMainTerminator, value);
            }
        }

        ///         <summary> Get/set the line style of the stationary wing on a plan callout's main anchor.</summary>
        /// <returns> line style value. </returns>
        public int PlanCalloutMainWingLineStyle
        {
            get
            {
                return GetLineStyleProperty(DetailSymbolStyleLineStyleProperty.PlanCalloutMainWing);
            }
            set
            {
                SetLineStyleProperty(DetailSymbolStyleLineStyleProperty.PlanCalloutMainWing, value);
            }
        }

        ///         <summary> Get/set the line style of the leader of a plan callout.</summary>
        /// <returns> line style value. </returns>
        public int PlanCalloutLeaderLineStyle
        {
            get
            {
                return GetLineStyleProperty(DetailSymbolStyleLineStyleProperty.PlanCalloutLeader);
            }
            set
            {
                SetLineStyleProperty(DetailSymbolStyleLineStyleProperty.PlanCalloutLeader, value);
            }
        }

        ///         <summary> Get/set the line style of the stationary wing on a plan callout's sheet anchor.</summary>
        /// <returns> line style value. </returns>
        public int PlanCalloutTailWingLineStyle
        {
            get
            {
                return GetLineStyleProperty(DetailSymbolStyleLineStyleProperty.PlanCalloutTailWing);
            }
            set
            {
                SetLineStyleProperty(DetailSymbolStyleLineStyleProperty.PlanCalloutTailWing, value);
            }
        }

        ///         <summary> Get/set the line style of the terminator cell on a plan callout's sheet anchor.</summary>
        /// <returns> line style value. </returns>
        public int PlanCalloutTailTerminatorLineStyle
        {
            get
            {
                return GetLineStyleProperty(DetailSymbolStyleLineStyleProperty.PlanCalloutTailTerminator);
            }
            set
            {
                SetLineStyleProperty(DetailSymbolStyleLineStyleProperty.PlanCalloutTailTerminator, value);
            }
        }

        ///         <summary> Get/set the line weight of the leader of a plan callout.</summary>
        /// <returns> weight value. </returns>
        public int PlanCalloutLeaderWeight
        {
            get
            {
                return GetWeightProperty(DetailSymbolStyleWeightProperty.PlanCalloutLeader);
            }
            set
            {
                SetWeightProperty(DetailSymbolStyleWeightProperty.PlanCalloutLeader, value);
            }
        }

        ///         <summary> Get/set the line weight of the terminator cell on a plan callout's main anchor.</summary>
        /// <returns> weight value. </returns>
        public int PlanCalloutMainTerminatorWeight
        {
            get
            {
                return GetWeightProperty(DetailSymbolStyleWeightProperty.PlanCalloutMainTerminator);
            }
            set
            {
                SetWeightProperty(DetailSymbolStyleWeightProperty.PlanCalloutMainTerminator, value);
            }
        }

        ///         <summary> Get/set the line weight of the stationary wing on a plan callout's main anchor.</summary>
        /// <returns> weight value. </returns>
        public int PlanCalloutMainWingWeight
        {
            get
            {
                return GetWeightProperty(DetailSymbolStyleWeightProperty.PlanCalloutMainWing);
            }
            set
            {
                SetWeightProperty(DetailSymbolStyleWeightProperty.PlanCalloutMainWing, value);
            }
        }

        ///         <summary> Get/set the line weight of the stationary wing on a plan callout's sheet anchor.</summary>
        /// <returns> weight value. </returns>
        public int PlanCalloutTailWingWeight
        {
            get
            {
                return GetWeightProperty(DetailSymbolStyleWeightProperty.PlanCalloutTailWing);
            }
            set
            {
                SetWeightProperty(DetailSymbolStyleWeightProperty.PlanCalloutTailWing, value);
            }
        }

        ///         <summary> Get/set the line weight of the terminator cell on a plan callout's sheet anchor.</summary> 
        /// <returns> weight value. </returns>
        public int PlanCalloutTailTerminatorWeight
        {
            get
            {
                return GetWeightProperty(DetailSymbolStyleWeightProperty.PlanCalloutTailTerminator);
            }
            set
            {
                SetWeightProperty(DetailSymbolStyleWeightProperty.PlanCalloutTailTerminator, value);
            }
        }

        /// <summary> Get/set the level of a plan callout. </summary>
        /// <returns> Ref to the level. </returns>
        public LevelId PlanCalloutLevel
        {
            get
            {
                return GetLevelProperty(DetailSymbolStyleLevelProperty.PlanCallout);
            }
            set
            {
                SetLevelProperty(DetailSymbolStyleLevelProperty.PlanCallout, value);
            }
        }

        ///         <summary> Get/set the name of the terminator cell on a section callout's main anchor. </summary>
        public string SectionCalloutMainTerminatorCellName
        {
            get
            {
                return GetCellNameProperty(DetailSymbolStyleCellNameProperty.SectionCalloutMainTerminator);
            }
            set
            {
                SetCellNameProperty(DetailSymbolStyleCellNameProperty.SectionCalloutMainTerminator, value);
            }
        }

        /// <summary> Get/set the name of the terminator cell on a section callout's sheet anchor. </summary>
        public string SectionCalloutTailTerminatorCellName
        {
            get
            {
                return GetCellNameProperty(DetailSymbolStyleCellNameProperty.SectionCalloutTailTerminator);
            }
            set
            {
                SetCellNameProperty(DetailSymbolStyleCellNameProperty.SectionCalloutTailTerminator, value);
            }
        }

        ///         <summary> Get/set the name of the stationary wing cell on a section callout's main anchor. </summary>
        public string SectionCalloutMainWingCellName
        {
            get
            {
                return GetCellNameProperty(DetailSymbolStyleCellNameProperty.SectionCalloutMainWing);
            }
            set
            {
                SetCellNameProperty(DetailSymbolStyleCellNameProperty.SectionCalloutMainWing, value);
            }
        }

        /// <summary> Get/set the name of the stationary wing cell on a section callout's sheet anchor. </summary>
        public string SectionCalloutTailWingCellName
        {
            get
            {
                return GetCellNameProperty(DetailSymbolStyleCellNameProperty.SectionCalloutTailWing);
            }
            set
            {
                SetCellNameProperty(DetailSymbolStyleCellNameProperty.SectionCalloutTailWing, value);
            }
        }

        ///         <summary> Get/set the color of the leader of a section callout. </summary>
        /// <returns> color value. </returns>
        public uint SectionCalloutLeaderColor
        {
            get
            {
                return GetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.SectionCalloutLeader);
            }
            set
            {
                SetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.SectionCalloutLeader, value);
            }
        }

        /// <summary> Get/set the color of the terminator cell on a section callout's main anchor. </summary>
        /// <returns> color value. </returns>
        public uint SectionCalloutMainTerminatorColor
        {
            get
            {
                return GetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.SectionCalloutMainTerminator);
            }
            set
            {
                SetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.SectionCalloutMainTerminator, value);
            }
        }

        ///         <summary> Get/set the color of the terminator cell on a section callout's sheet anchor.</summary>
        /// <returns> color value. </returns>
        public uint SectionCalloutTailTerminatorColor
        {
            get
            {
                return GetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.SectionCalloutTailTerminator);
            }
            set
            {
                SetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.SectionCalloutTailTerminator, value);
            }
        }

        ///         <summary> Get/set the color of the stationary wing on a section callout's main anchor.</summary>
        /// <returns> color value. </returns>
        public uint SectionCalloutMainWingColor
        {
            get
            {
                return GetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.SectionCalloutMainWing);
            }
            set
            {
                SetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.SectionCalloutMainWing, value);
            }
        }

        ///         <summary> Get/set the color of the stationary wing on a section callout's sheet anchor.</summary>
        /// <returns> color value. </returns>
        public uint SectionCalloutTailWingColor
        {
            get
            {
                return GetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.SectionCalloutTailWing);
            }
            set
            {
                SetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.SectionCalloutTailWing, value);
            }
        }

        ///         <summary> Get/set the line style of the leader of a section callout.</summary>
        /// <returns> line style value. </returns>
        public int SectionCalloutLeaderLineStyle
        {
            get
            {
                return GetLineStyleProperty(DetailSymbolStyleLineStyleProperty.SectionCalloutLeader);
            }
            set
            {
                SetLineStyleProperty(DetailSymbolStyleLineStyleProperty.SectionCalloutLeader, value);
            }
        }

        ///         <summary> Get/set the line style of the terminator cell on a section callout's main anchor.</summary>
        /// <returns> line style value. </returns>
        public int SectionCalloutMainTerminatorLineStyle
        {
            get
            {
                return GetLineStyleProperty(DetailSymbolStyleLineStyleProperty.SectionCalloutMainTerminator);
            }
            set
            {
                SetLineStyleProperty(DetailSymbolStyleLineStyleProperty.SectionCalloutMainTerminator, value);
            }
        }

        ///         <summary> Get/set the line style of the terminator cell on a section callout's sheet anchor.</summary>
        /// <returns> line style value. </returns>
        public int SectionCalloutTailTerminatorLineStyle
        {
            get
            {
                return GetLineStyleProperty(DetailSymbolStyleLineStyleProperty.SectionCalloutTailTerminator);
            }
            set
            {
                SetLineStyleProperty(DetailSymbolStyleLineStyleProperty.SectionCalloutTailTerminator, value);
            }
        }

        ///         <summary> Get/set the line style of the stationary wing on a section callout's main anchor.</summary>
        /// <returns> line style value. </returns>
        public int SectionCalloutMainWingLineStyle
        {
            get
            {
                return GetLineStyleProperty(DetailSymbolStyleLineStyleProperty.SectionCalloutMainWing);
            }
            set
            {
                SetLineStyleProperty(DetailSymbolStyleLineStyleProperty.SectionCalloutMainWing, value);
            }
        }

        ///         <summary> Get/set the line style of the stationary wing on a section callout's sheet anchor.</summary>
        /// <returns> line style value. </returns>
        public int SectionCalloutTailWingLineStyle
        {
            get
            {
                return GetLineStyleProperty(DetailSymbolStyleLineStyleProperty.SectionCalloutTailWing);
            }
            set
            {
                SetLineStyleProperty(DetailSymbolStyleLineStyleProperty.SectionCalloutTailWing, value);
            }
        }

        ///         <summary> Get/set the line weight of the leader of a section callout.</summary>
        /// <returns> weight value. </returns>
        public int SectionCalloutLeaderWeight
        {
            get
            {
                return GetWeightProperty(DetailSymbolStyleWeightProperty.SectionCalloutLeader);
            }
            set
            {
                SetWeightProperty(DetailSymbolStyleWeightProperty.SectionCalloutLeader, value);
            }
        }

        ///         <summary> Get/set the line weight of the terminator cell on a section callout's main anchor.</summary>
        /// <returns> weight value. </returns>
        public int SectionCalloutMainTerminatorWeight
        {
            get
            {
                return GetWeightProperty(DetailSymbolStyleWeightProperty.SectionCalloutMainTerminator);
            }
            set
            {
                SetWeightProperty(DetailSymbolStyleWeightProperty.SectionCalloutMainTerminator, value);
            }
        }

        ///         <summary> Get/set the line weight of the terminator cell on a section callout's sheet anchor.</summary>
        /// <returns> weight value. </returns>
        public int SectionCalloutTailTerminatorWeight
        {
            get
            {
                return GetWeightProperty(DetailSymbolStyleWeightProperty.SectionCalloutTailTerminator);
            }
            set
            {
                SetWeightProperty(DetailSymbolStyleWeightProperty.SectionCalloutTailTerminator, value);
            }
        }

        ///         <summary> Get/set the line weight of the stationary wing on a section callout's main anchor.</summary>
        /// <returns> weight value. </returns>
        public int SectionCalloutMainWingWeight
        {
            get
            {
                return GetWeightProperty(DetailSymbolStyleWeightProperty.SectionCalloutMainWing);
            }
            set
            {
                SetWeightProperty(DetailSymbolStyleWeightProperty.SectionCalloutMainWing, value);
            }
        }

        ///         <summary> Get/set the line weight of the stationary wing on a section callout's sheet anchor.</summary>
        /// <returns> weight value. </returns>
        public int SectionCalloutTailWingWeight
        {
            get
            {
                return GetWeightProperty(DetailSymbolStyleWeightProperty.SectionCalloutTailWing);
            }
            set
            {
                SetWeightProperty(DetailSymbolStyleWeightProperty.SectionCalloutTailWing, value);
            }
        }

        ///         <summary> Get/set the level of a section callout. </summary>
        /// <returns> Ref to the level. </returns>
        public LevelId SectionCalloutLevel
        {
            get
            {
                return GetLevelProperty(DetailSymbolStyleLevelProperty.SectionCallout);
            }
            set
            {
                SetLevelProperty(DetailSymbolStyleLevelProperty.SectionCallout, value);
            }
        }

        ///         <summary> Get/set the name of the title cell on a detail title text. </summary>
        public string TitleTextTitleCellName
        {
            get
            {
                return GetCellNameProperty(DetailSymbolStyleCellNameProperty.TitleText);
            }
            set
            {
                SetCellNameProperty(DetailSymbolStyleCellNameProperty.TitleText, value);
            }
        }

        /// <summary> Get/set the color of a detail title text. </summary>
        /// <returns> color value. </returns>
        public uint TitleTextTitleColor
        {
            get
            {
                return GetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.TitleText);
            }
            set
            {
                SetDetailSymbolStyleColor(DetailSymbolStyleColorProperty.TitleText, value);
            }
        }

        ///         <summary> Get/set the line style of a detail title text. </summary>
        /// <returns> line style value. </returns>
        public int TitleTextTitleLineStyle
        {
            get
            {
                return GetLineStyleProperty(DetailSymbolStyleLineStyleProperty.TitleText);
            }
            set
            {
                SetLineStyleProperty(DetailSymbolStyleLineStyleProperty.TitleText, value);
            }
        }

        ///         <summary> Get/set the line weight of a detail title text. </summary>
        /// <returns> weight value. </returns>
        public int TitleTextTitleWeight
        {
            get
            {
                return GetWeightProperty(DetailSymbolStyleWeightProperty.TitleText);
            }
            set
            {
                SetWeightProperty(DetailSymbolStyleWeightProperty.TitleText, value);
            }
        }

        ///         <summary> Get/set the level of a detail title text. </summary>
        /// <returns> Ref to the level. </returns>
        public LevelId TitleTextLevel
        {
            get
            {
                return GetLevelProperty(DetailSymbolStyleLevelProperty.TitleText);
            }
            set
            {
                SetLevelProperty(DetailSymbolStyleLevelProperty.TitleText, value);
            }
        }

        /// <summary> Destructor for class that implements IDisposable interface. </summary>

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // When called from Dispose the native style object is freed; when called from the
            // finalizer only the marshaller is released, so the two paths free different things
            // and must not be merged without checking both helpers.
            if (disposing)
                this.FreeNativeObject();
            else
            {
                this.FreeMarshaller();
            }
        }

        /// <summary>
        /// Allow Dispose method to release resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // Suppressing finalization after an explicit Dispose keeps the finalizer path from
            // running a second release on the same native pointers.
            GC.SuppressFinalize(this);
        }

    }

    /// <summary> Provides enumeration of detail symbol styles in a design file </summary>
    public partial class DetailingSymbolStyleEnumerator : IEnumerator<DetailingSymbolStyle>, IDisposable
    {
        private DgnFile m_designFile;

        private unsafe DetailingSymbolStyleEnumeratorImpl* m_impl;

        private DetailingSymbolStyle m_currentMember;

        /// <summary>
        /// Keeps the cached member in step with the native position; MoveNext does the same work
        /// inline.
        /// </summary>
        private void SetCurrentMember() => this.m_currentMember = this.GetMember();

        /// <summary> Create a detail symbol style enumerator for a specified design file. </summary>

        internal DetailingSymbolStyleEnumerator(DgnFile designFile)
        {
            // Only the file is stored here; no native enumeration state exists until MoveNext
            // first runs.
            this.m_designFile = designFile;
        }

        /// <summary> Move the enumerator to the next entry in the enumeration, if any. </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool MoveNext()
        {
            // The step result is captured before the current member is refreshed, so Current is
            // rebuilt from the native position after every call, including the final one that
            // returns false.
            bool result = MoveNextInternal();
            // Current is replaced on every call rather than only on success, so after the
            // enumeration ends Current reflects whatever GetMember yields at the end position.
            this.m_currentMember = this.GetMember();
            return result;
        }

        /// <summary> Reset the enumerator, releasing resources such as locks. </summary>

        public virtual void Reset()
        {
            // Current is cleared before the native impl is freed, so no call to Current after
            // Reset can return a style tied to released native state.
            this.m_currentMember = null;
            // Freeing the impl rather than rewinding it means the next MoveNext has to start the
            // native enumeration over from the beginning.
            FreeImpl();
        }

        /// <summary>
        /// The non-generic Current returns the same cached member as the typed Current, so both
        /// views always agree.
        /// </summary>
        object System.Collections.IEnumerator.Current
        {
            get
            {
                return this.m_currentMember;
            }
        }

        /// <summary> Get the current detail symbol style. </summary>
        public virtual DetailingSymbolStyle Current
        {
            get
            {
                // Current only reads the cached member; it never touches native state, so it is
                // cheap to call repeatedly and is null after Reset.
                return this.m_currentMember;
            }
        }

        /// <summary>
        /// The finalize and dispose paths both end in the same FreeImpl call.
        /// </summary>
        private void NativeFinalize() => FreeImpl();

        private void NativeDispose() => FreeImpl();

        /// <summary> Destructor </summary>

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The native impl is released whether this runs from Dispose or from the finalizer,
            // since only native memory is held here; the managed file reference needs no cleanup
            // on either path.
            if (disposing)
                FreeImpl();
            else
            {
                FreeImpl();
            }
        }

        /// <summary> Allow Dispose method to release resources. </summary>

        public void Dispose()
        {
            this.Dispose(true);
            // Suppressing finalization after Dispose keeps FreeImpl from being reached again
            // through the finalizer path.
            GC.SuppressFinalize(this);
        }
    }

    /// <summary> Provides enumeration of detail symbol styles in a design file for foreach loops.For consistency with other managed code, GetEnumerator() may also be used to obtain an enumerator. </summary>

    public class DetailingSymbolStyleCollection : IEnumerable<DetailingSymbolStyle>
    {
        private DgnFile m_designFile;

        /// <summary> Create a detail symbol style collection based on the detail symbol styles in the specified design file. </summary>

        public DetailingSymbolStyleCollection(DgnFile designFile)
        {
            // The collection holds only the file; each enumeration builds its own enumerator, so
            // several loops over one collection do not share state.
            this.m_designFile = designFile;
        }

        /// <summary> Get a raw enumerator. </summary>

        public virtual System.Collections.IEnumerator RawGetEnumerator() => this.GetEnumerator();

        /// <summary>
        /// The non-generic interface is routed through RawGetEnumerator, so overriding either
        /// virtual method changes what a plain foreach over the non-generic interface sees.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => this.RawGetEnumerator();

        /// <summary> Get a typed enumerator. </summary>

        public virtual IEnumerator<DetailingSymbolStyle> GetEnumerator() => new DetailingSymbolStyleEnumerator(this.m_designFile);
    }
}
