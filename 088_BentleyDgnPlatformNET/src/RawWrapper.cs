using System;
using System.Runtime.InteropServices;
using Bentley.GeometryNET;
namespace Bentley.DgnPlatformNET
{
	public unsafe partial class LsStroke
	{
		private Bentley.DgnPlatform.LsStroke* m_native;
		/// <summary>
		/// Holds the component or definition that owns the native stroke, so the GC cannot collect
		/// the owner while this wrapper still points into it.
		/// </summary>
		private object m_container;

		public Bentley.DgnPlatform.LsStroke* GetNativeP ()
		{
			// Returns the raw native pointer. It stays valid only while the owning container is
			// alive.
			return m_native;
		}

		/// <summary>
		/// The container is kept only to root its owner. Passing null leaves the native stroke with
		/// nothing on the managed side keeping its owner alive.
		/// </summary>
		internal LsStroke (Bentley.DgnPlatform.LsStroke* peer, object container)
		{
			m_native = peer;
			m_container = container;
		}

		/// <summary>Gets and sets whether the stroke is a dash.</summary>
		public bool IsDash
		{
			// Marshals the native bool as one byte, matching a one-byte native bool rather than
			// the default four-byte Win32 BOOL.
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return LsStroke_isDash (m_native);
			}

			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				LsStroke_setIsDash (m_native, value);
			}
		}

		/// <summary>Gets and sets whether the stroke is the first dash.</summary>
		public bool IsDashFirst
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return LsStroke_isDashFirst (m_native);
			}

			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				LsStroke_setIsDashFirst (m_native, value);
			}
		}

		/// <summary>Gets and sets whether the stroke is the last dash.</summary>
		public bool IsDashLast
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return LsStroke_isDashLast (m_native);
			}

			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				LsStroke_setIsDashLast (m_native, value);
			}
		}

		/// <summary>Gets and sets whether the stroke is stretchable.</summary>
		public bool IsStretchable
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return LsStroke_isStretchable (m_native);
			}

			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				LsStroke_setIsStretchable (m_native, value);
			}
		}

		/// <summary>Gets and sets whether the stroke is rigid.</summary>
		public bool IsRigid
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return LsStroke_isRigid (m_native);
			}

			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				LsStroke_setIsRigid (m_native, value);
			}
		}

		/// <summary>Gets the stroke length.</summary>
		public double Length
		{
			get
			{
				return LsStroke_getLength (m_native);
			}
		}

		/// <summary>Gets the width of the stroke at its start.</summary>
		public double StartWidth
		{
			get
			{
				return LsStroke_getStartWidth (m_native);
			}
		}

		/// <summary>Gets the width of the stroke at its end.</summary>
		public double EndWidth
		{
			get
			{
				return LsStroke_getEndWidth (m_native);
			}
		}

		/// <summary>Gets and sets whether the stroke is tapered.</summary>
		public bool IsTaper
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return LsStroke_isTaper (m_native);
			}

			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				LsStroke_setIsTaper (m_native, value);
			}
		}

		/// <summary>Gets and sets whether the stroke is tapered at its end.</summary>
		public bool IsTaperEnd
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return LsStroke_isTaperEnd (m_native);
			}

			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				LsStroke_setIsTaperEnd (m_native, value);
			}
		}

		/// <summary>Mode for how linestyle stroke symbols are capped at ends.</summary>
		public enum CapMode
		{
			/// <summary>
			/// Cap mode for a symbol is unknown .
			/// </summary>
			/// <remarks>This is set for compound SPC symbols.</remarks>
			Arc = 30,
			/// <summary>Set symbols to extend beyond the segment end points.</summary>
			Extended = 2,
			/// <summary>Cap symbols with circular line element styles at stroke endpoint.</summary>
			Closed = 0,
			/// <summary>Cap symbols with circular line element style at stroke end points.</summary>
			Decagon = 5,
			/// <summary>Cap symbols with circular line element style at stroke endpoint.</summary>
			Octagon = 4,
			/// <summary>Cap symbols with circular line element style at stroke endpoint.</summary>
			Hexagon = 3,
			/// <summary>Open symbols at end points of stroke segment.</summary>
			Open = 1,
		}

		/// <summary>Flags defining width modes.</summary>
		public enum WidthMode
		{
			/// <summary>No width modes set.</summary>
			None = 0,
			/// <summary>Turn on all width modes.</summary>
			Full = 3,
			/// <summary>Turn off right width flag.</summary>
			Right = 2,
			/// <summary>Turn off left width flag.</summary>
			Left = 1,
		}
		/// <summary>Gets the cap mode of the stroke.</summary>
		///<returns>the desired CapMode</returns>
		public LsStroke.CapMode GetCapMode ()
		{
			// The native value is cast without a range check. The CapMode numbers are not
			// contiguous: 0 to 5, then 30.
			return (CapMode) LsStroke_GetCapMode (m_native);
		}

		/// <summary>Gets the width mode of the stroke.</summary>
		///<returns>the desired WidthMode</returns>
		public LsStroke.WidthMode GetWidthMode ()
		{
			// The cast is by numeric value. Full is 3, which equals Left (1) combined with Right
			// (2).
			return (WidthMode) LsStroke_GetWidthMode (m_native);
		}
	}
	/// <summary>
	/// linestyle component that contains multiple strokes and gaps.
	/// </summary>
	/// <remarks>
	/// LineStyle stroke pattern components are composed of strokes and gaps that
	///  make up the length of a linestyle graphic element. Strokes are identified as "dash" or
	///  "gap" types depending whether the left graphic element is drawn (dash) or not (gap).
	///  Each new linestyle stroke pattern has two strokes and one gap. 
	///  
	///  The total length of a linestyle component is the sum of the strokes and gap lengths. A
	///  dash in a user linestyle may or may not resemble a dash, just as a linestyle gap stroke
	///  may or may not resemble a gap. LinestyleStroke width and caps allow you to customize the
	///  apperance of the segments.
	///  
	///  If cosmetic is true, the size of the individual is measured in units of pixel size.
	///  Otherwise, the size is measured in map units.
	///  
	///  The following documentation in MicroStation Help is relevant:
	///       - "LineStyles" miscellaneous information about MicroStation line styles 
	///       - "Custom Line Styles Dialog" shows you how to create line styles and how
	///         they affect the stroke properties. 
	///       - "Settings >> LineStyles >> Edit" shows more details about the
	///         look and feel of line style properties.
	/// </remarks>
	public unsafe partial class LsStrokePatternComponent : LsComponent
	{
		private Bentley.DgnPlatform.LsStrokePatternComponent* m_peer;

		internal Bentley.DgnPlatform.LsStrokePatternComponent* GetNativeLsStrokePatternComponentP ()
		{
			return m_peer;
		}

		/// <summary>Flags that control repetition of a stroke pattern.</summary>
		public enum PhaseMode
		{
			/// <summary>This allows the line style to have a hard stop at the vertex points.</summary>
			Automatic = 2,
			/// <summary>Nothing special happens.</summary>
			None = 0,
			/// <summary>The pattern is essentially anchored at the vertex points.</summary>
			Fixed = 1,
		}

		/// <summary>[Read-only] True if the stroke pattern has an iteration limit.</summary>
		/// <returns>If true, the stroke pattern has an iteration limit.</returns>
		public bool HasIterationLimit
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return LsStrokePatternComponent_hasIterationLimit (m_peer);
			}
		}

		/// <summary>Gets or sets the iteration limit.</summary>
		/// <remarks>
		/// <para>Loop limit value; max dashes and gaps </para>
		///   <para>If the
		///  limit is set to zero, the pattern is repeated as often as needed to cover the distance
		///  of the line.
		/// </para>
		/// </remarks>
		/// <returns>desired iteration limit value</returns>
		public int IterationLimit
		{
			get
			{
				return LsStrokePatternComponent_getIterationLimit (m_peer);
			}

			set
			{
				LsStrokePatternComponent_setIterationLimit (m_peer, value);
			}
		}

		/// <summary>Gets or Sets the "linestyle phase" value.</summary>
		public double Phase
		{
			get
			{
				return LsStrokePatternComponent_getPhase (m_peer);
			}

			set
			{
				LsStrokePatternComponent_setPhase (m_peer, value);
			}
		}

		/// <summary>Gets or sets the auto phase.</summary>
		public double AutoPhase
		{
			get
			{
				return LsStrokePatternComponent_getAutoPhase (m_peer);
			}

			set
			{
				LsStrokePatternComponent_setAutoPhase (m_peer, value);
			}
		}

		/// <summary>Determines if this component is processed in single segment mode.</summary>
		/// <returns>True if stroke pattern component is processed in single segment mode.</returns>
		public bool IsSingleSegment
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return LsStrokePatternComponent_isSingleSegment (m_peer);
			}
		}

		/// <summary>Gets the number of strokes in the component.</summary>
		/// <returns>Returns the number of strokes (dashes, gaps, and symbols) contained in the
		///  component.</returns>
		public uint GetNumberStrokes ()
		{
			return LsStrokePatternComponent_getNumberStrokes (m_peer);
		}

		/// <summary>Gets the stroke structure at a specified zero based index.</summary>
		/// <remarks>The strokes are stored in a zero-based array internal LStyle class.</remarks>
		/// <param name="index">The zero based index.</param>
		/// <returns>Returns a reference to the stroke at the specified zero based
		///  index.</returns>
		public LsStroke GetStroke (uint index)
		{
			// Passes this pattern as the container, so the returned LsStroke keeps its pattern
			// alive. The index is handed to the native call unchecked.
			return WrapperHelper.ConvertLsStrokeToManaged (LsStrokePatternComponent_getStroke (m_peer, index), this);
		}

		/// <summary>Shifts strokes down, inserts them at the given location, and redefines a pattern based on
		///  the new stroke information.</summary>
		/// <remarks>
		/// <para>This method inserts a stroke after stroke</para>
		///   <para><paramref name="index" /></para>
		///   <para />
		///   <para>Users should choose to call either this method or
		///   <see cref="InsertFirstStroke" /></para>
		///   <para />
		///   <para>Width units are always specified in Working Units. The
		///  cosmetic flag dynamically modifies the display of the line style in such a way that all
		///  of the associated attributes are treated "cosmetic". The line styles are rebuilt when
		///  a plot is made if workingdgn and masterdgn units are different. For stroke pattern
		///  cases only the 'spacing' part will be scaled (strokes will be same). For point cases
		///  'lsspacing' is similarly handled.</para>
		/// </remarks>
		/// <permission cref="Bentley.DgnPlatformNET.LineStylePermission.Modify">Bentley.DgnPlatformNET.LineStylePermission.Modify</permission>
		/// <param name="length">
		/// <para>Stroke length </para>
		///   <para />
		/// </param>
		/// <param name="startWidth">
		/// <para>width of stroke at start </para>
		///   <para />
		/// </param>
		/// <param name="endWidth">
		/// <para>width of stroke at end (for tapering) </para>
		///   <para />
		/// </param>
		/// <param name="widthMode">
		/// <para>width mode </para>
		///   <para />
		/// </param>
		/// <param name="capMode">
		/// <para>end cap mode </para>
		///   <para />
		/// </param>
		/// <returns>The inserted stroke, or null if unable to insert because not in first
		///  segment mode or in linecode compatibility mode.</returns>
		public LsStroke InsertStroke (double length, double startWidth, double endWidth, LsStroke.WidthMode widthMode, LsStroke.CapMode capMode)
		{
			// Both enums are cast by numeric value, so their members must keep the native numbers.
			// The native insert returns null if it cannot insert, and that null is passed to the
			// converter.
			return WrapperHelper.ConvertLsStrokeToManaged (LsStrokePatternComponent_insertStroke (m_peer, length, startWidth, endWidth, (Bentley.DgnPlatform.LsStroke.WidthMode) widthMode, (Bentley.DgnPlatform.LsStroke.CapMode) capMode), this);
		}

		/// <summary>Gets the "phase mode" setting.</summary>
		/// <remarks><b> Phase Mode</b> 
		/// <para>LineStyle phase mode determines how the phase value is applied to linestyle
		///  elements. In all modes, the distance along a item is measured and the line style is
		///  applied to the difference.</para>
		///   <para>None - For a fixed spacing the first full
		///  repeating pattern of the line style is drawn right away. The remaining portion of the
		///  pattern that does not fit a complete repetition is saved and used to start the next
		///  line style element. </para>
		///   <para>Fixed - Occurs when the line style component's
		///  GetPhaseMode is ( LS_ModePhaseFixed | LS_ModePhaseShift ). For a fixed spacing, the
		///  pattern does not change if the first element changes. Phase Mode should not be used for
		///  stroke mode, because it has no effect. </para>
		///   <para>Phase (LS_ModePhaseShift) - The phase value is only used when the line style is
		///  applied to a point string.The phase property is disregarded otherwise. If
		///  GetIterationLimit() is 1, then only whole repetitions of the line style pattern can be
		///  drawn; fractional dashes and gaps are not drawn.</para>
		///   <para>Continuous
		///  (LS_ModePhasePartial) - The phase mode was formerly known as continuous mode. The phase
		///  is configured by the price value only in point strings. For a continuous spacing, the
		///  vertices in complicated elements are treated as one long element. This means the
		///  pattern is drawn across vertices as if they were not present, so the pattern has no
		///  correspondence to the shape of the element. If iterationLimit is 1, then only whole
		///  repetitions of the line style pattern can be drawn; fractional dashes and gaps are not
		///  drawn. </para>
		///  
		/// <b> PhasePoints</b> 
		/// <para>setPhase and setAutoPhase are mutually exclusive. Setting one, clears the other.
		///  The former applies an arbitrary additional shift. The sum of the shifts from each path
		///  segment are used. That means that the phase point shift for a path is part of a shift
		///  from the start of the path. The latter uses the phase point, previously defined, of
		///  each line segment.</para>
		/// </remarks>
		public LsStrokePatternComponent.PhaseMode GetPhaseMode ()
		{
			// The native int is cast without a range check, so a value outside 0 to 2 gives an
			// unnamed PhaseMode.
			return (PhaseMode) LsStrokePatternComponent_getPhaseMode (m_peer);
		}

		/// <summary>Sets the mode that controls how a linestyle component limits its forward repetition.</summary>
		/// <permission cref="Bentley.DgnPlatformNET.LineStylePermission.Modify">Bentley.DgnPlatformNET.LineStylePermission.Modify</permission>
		/// <remarks>If the default is true, elements are drawn such that an entire pattern fits on
		///  the path only. When the mode is false, a portion of a pattern is drawn if it is
		///  necessary to make an element fit.</remarks>
		/// <param name="limited">
		/// <para>New iteration limit setting </para>
		///   <para>If true, iteration behavior limits alignment to
		///   the repetitions of a entire pattern on the path only. If false, a portion of the
		///   pattern will be drawn to stretch the pattern onto a path and no iteration limit will
		///   be processed. </para>
		/// </param>
		///<returns>Returns the default iteration mode of limiting to whole patterns.</returns>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool SetIterationMode ([MarshalAs(UnmanagedType.U1)] bool limited)
		{
			// The bool is marshalled as a single byte in both directions.
			return LsStrokePatternComponent_setIterationMode (m_peer, limited);
		}

		/// <summary>Turns on or off whether a line style component operates in Single Segment mode.</summary>
		/// <remarks>
		/// <para>Pass true to turn on single segment mode.</para>
		///   <para>Pass false to turn off single segment mode.</para>
		///   <para>A user defined line style operates in one of two modes -- single segment or
		///  complete shape mode. In Complete Shape mode, an element line style is calculated from
		///  end to end. Using a line style in this mode occasionally causes problems when the
		///  pattern is used for to many segments. In these situations, single segment mode allows
		///  the patter to be restarted for each calculation segment. In complete shape mode, the
		///  strokes are evaluated from end to end on the shape, producing a pattern that may not be
		///  useful on some segments because they are short or because of the pattern.</para>
		/// </remarks>
		public void SetSegmentMode ([MarshalAs(UnmanagedType.U1)] bool a)
		{
			LsStrokePatternComponent_setSegmentMode (m_peer, a);
		}

		/// <summary>Sets the phase mode.</summary>
		/// <param name="mode">
		/// <para>Pass 2 to turn on automatic phase control </para>
		///   <para>Pass 1 to turn on fixed phase control</para>
		///   <para>Pass 0 to
		///   turn no phase control </para>
		/// </param>
		public void SetPhaseMode (int mode)
		{
			// Takes a raw int rather than PhaseMode. Values 0, 1 and 2 match None, Fixed and
			// Automatic.
			LsStrokePatternComponent_setPhaseMode (m_peer, mode);
		}

		/// <summary>Sets the phase point to the middle stroke of the line style.</summary>
		/// <remarks>This allows the nulls (non-dash) of a line style to occur on vertices, while the
		///  dashes occur in between the vertices. This method changes the phase mode as well. It is
		///  functionally equivalent to "setPhase(strokes.getGetStrokePhaseSum /2)" then
		///  "setPhaseMode(2)". </remarks>
		public void SetCenterPhaseMode ()
		{
			LsStrokePatternComponent_setCenterPhaseMode (m_peer);
		}
	}
	public unsafe partial class LsPointComponent : LsComponent
	{
		private Bentley.DgnPlatform.LsPointComponent* m_peer;

		/// <summary>Gets the number of symbols.</summary>
		/// <returns>Returns a number of symbols.</returns>
		public uint GetNumberSymbols ()
		{
			return LsPointComponent_getNumberSymbols (m_peer);
		}

		/// <summary>Gets the symbol.</summary>
		/// <param name="arrayIndex">
		/// <para>index to position in vector </para>
		///   <para />
		/// </param>
		/// <returns>SbComponent or NULL if not found </returns>
		public LsSymbolReference GetSymbol (uint arrayIndex)
		{
			// Passes this component as the container, so the returned reference keeps it
			// reachable.
			return WrapperHelper.ConvertLsSymbolReferenceToManaged (LsPointComponent_getSymbol (m_peer, arrayIndex), this);
		}

		/// <summary>Gets the symbol.</summary>
		/// <param name="strokeNumber">
		/// <para>"stroke number" of symbol </para>
		///   <para />
		/// </param>
		/// <returns>NULL if not found </returns>
		public LsSymbolReference GetSymbolForStroke (int strokeNumber)
		{
			// Passes this component as the container, so the returned reference keeps it
			// reachable.
			return WrapperHelper.ConvertLsSymbolReferenceToManaged (LsPointComponent_getSymbolForStroke (m_peer, strokeNumber), this);
		}

		/// <summary>Gets the symbol.</summary>
		/// <param name="vertexMask">
		/// <para>whether mid vertex or end vertex </para>
		///   <para />
		/// </param>
		/// <returns>LsSymbolReference Symbol at vertex if found.</returns>
		public LsSymbolReference GetSymbolForVertex (LsSymbolReference.VertexMask vertexMask)
		{
			// Passes this component as the container, so the returned reference keeps it
			// reachable. The mask is cast numerically to the native enum.
			return WrapperHelper.ConvertLsSymbolReferenceToManaged (LsPointComponent_getSymbolForVertex (m_peer, (Bentley.DgnPlatform.LsSymbolReference.VertexMask) vertexMask), this);
		}

		/// <summary>Gets the stroke pattern component.</summary>
		/// <returns>Returns a reference to the stroke pattern component.</returns>
		public LsStrokePatternComponent GetStrokeComponent ()
		{
			// Passes this component as the container, so the returned reference keeps it
			// reachable.
			return WrapperHelper.ConvertLsStrokePatternComponentToManaged (LsPointComponent_getStrokeComponent (m_peer), this);
		}

		/// <summary>Sets the stroke component.</summary>
		/// <remarks>This method sets the stroke component used to reposition symbols along the
		///  path.</remarks>
		/// <permission cref="Bentley.DgnPlatformNET.LineStylePermission.Modify">Bentley.DgnPlatformNET.LineStylePermission.Modify</permission>
		/// <param name="newStrokeComponent">
		/// <para>new stroke id </para>
		///   <para />
		/// </param>
		public void SetStrokeComponent (LsStrokePatternComponent newStrokeComponent)
		{
			// Checks for null before the native pointer is taken from the argument.
			StatusHandler.VerifyNotNull (newStrokeComponent, "newStrokeComponent");
			LsPointComponent_setStrokeComponent (m_peer, newStrokeComponent.GetNativeLsStrokePatternComponentP ());
			// Keeps newStrokeComponent alive until the native call has returned.
			GC.KeepAlive (newStrokeComponent);
		}

		/// <permission cref="Bentley.DgnPlatformNET.LineStylePermission.Modify">Bentley.DgnPlatformNET.LineStylePermission.Modify</permission>
		/// <param name="symbolReference"></param>
		public void DeleteSymbolForStroke (LsSymbolReference symbolReference)
		{
			// Checks for null before the native pointer is taken from the argument.
			StatusHandler.VerifyNotNull (symbolReference, "symbolReference");
			LsPointComponent_deleteSymbolForStroke (m_peer, symbolReference.GetNativeP ());
			// Keeps symbolReference alive until the native delete has finished using its pointer.
			GC.KeepAlive (symbolReference);
		}

		/// <summary>Adds a LineStyle Symbol Reference from the given LineStyle Symbol Component.</summary>
		/// <permission cref="Bentley.DgnPlatformNET.LineStylePermission.Modify">Bentley.DgnPlatformNET.LineStylePermission.Modify</permission>
		/// <param name="symbol"></param>
		/// <param name="xOffset">
		/// <para>LineStyle symbol offset for x coordinate </para>
		///   <para />
		/// </param>
		/// <param name="yOffset">
		/// <para>LineStyle symbol offset for y coordinate </para>
		///   <para />
		/// </param>
		/// <param name="radians">
		/// <para>rotation for Symbol Reference (radians about z) </para>
		///   <para />
		/// </param>
		/// <param name="strokeNo">
		/// <para>stroke number </para>
		///   <para />
		/// </param>
		/// <returns>one assigned to first symbol (no-stroke) Symbol Reference.</returns>
		public LsSymbolReference AppendSymbolForStroke (LsSymbolComponent symbol, double xOffset, double yOffset, double radians, int strokeNo)
		{
			// Checks for null before GetNativeR dereferences the argument.
			StatusHandler.VerifyNotNull (symbol, "symbol");
			// This point component is passed as the container, so the returned reference keeps
			// this component reachable.
			return WrapperHelper.ConvertLsSymbolReferenceToManaged (LsPointComponent_appendSymbolForStroke (m_peer, symbol.GetNativeR (), xOffset, yOffset, radians, strokeNo), this);
		}
	}
	public unsafe partial class LsInternalComponent : LsComponent
	{
		private Bentley.DgnPlatform.LsInternalComponent* m_peer;

		/// <summary>Gets the hardware style identifier.</summary>
		/// <remarks>
		/// <para>Returns LineCode of hardware pattern for internal line codes</para>
		///   <para>6 and 7. Returns 0 for all others.</para>
		/// </remarks>
		public uint HardwareStyle
		{
			get
			{
				return LsInternalComponent_getHardwareStyle (m_peer);
			}
		}

		/// <summary>True if underlying line style component is a hardware pattern.</summary>
		public bool IsHardwareStyle
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return LsInternalComponent_isHardwareStyle (m_peer);
			}
		}

		/// <summary>Gets the line code that this component represents.</summary>
		/// <returns>Returns the line code that this component represents.</returns>
		public uint LineCode
		{
			get
			{
				return LsInternalComponent_getLineCode (m_peer);
			}
		}
	}
	/// <summary>A container for a line style component.</summary>
	/// <remarks>A valid line style definition must contain an LS component.
	///  Frequently used operations are also found in <see cref="LineStyleElement" />.
	/// </remarks>
	public unsafe partial class LsDefinition
	{
		private Bentley.DgnPlatform.LsDefinition* m_native;
		private object m_container;

		public Bentley.DgnPlatform.LsDefinition* GetNativeP ()
		{
			return m_native;
		}

		internal LsDefinition (Bentley.DgnPlatform.LsDefinition* peer, object container)
		{
			m_native = peer;
			m_container = container;
		}

		/// <summary>Gets and sets units definition value in master units (not UORs).</summary>
		/// <remarks>Get- returns a value that has been converted into master units </remarks>
		public double UnitsDefinition
		{
			get
			{
				return LsDefinition_getUnitsDefinition (m_native);
			}

			set
			{
				LsDefinition_setUnitsDefinition (m_native, value);
			}
		}

		/// <summary>Gets and sets units type as a <see cref="Bentley.DgnPlatformNET.LsUnit" /> enumeation .</summary>
		public LsUnit UnitsType
		{
			get
			{
				// The cast is by numeric value between LsUnit and the native LsUnits, so the
				// members must stay numerically aligned.
				return (LsUnit) LsDefinition_getUnitsType (m_native);
			}

			set
			{
				// The cast is by numeric value between LsUnit and the native LsUnits, so the
				// members must stay numerically aligned.
				LsDefinition_setUnitsType (m_native, (Bentley.DgnPlatform.LsUnits) value);
			}
		}

		/// <summary>Gets definition's units UOR.</summary>
		/// <remarks>If true, definition units are specified in U.O.R.'s.</remarks>
		public bool IsUnitsUOR
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return LsDefinition_isUnitsUOR (m_native);
			}
		}

		/// <summary>Gets definition's units master dependent.</summary>
		/// <remarks>
		/// <para>If true, definition units are specified in units the</para>
		///   <para />
		///   <para>"Master Units".</para>
		/// </remarks>
		public bool IsUnitsMaster
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return LsDefinition_isUnitsMaster (m_native);
			}
		}

		/// <summary>Gets definition's units device dependent.</summary>
		/// <remarks>
		/// <para>If true, definition units are specified in units appropriate to</para>
		///   <para>the active design file.</para>
		/// </remarks>
		public bool IsUnitsDevice
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return LsDefinition_isUnitsDevice (m_native);
			}
		}

		/// <summary>Gets and sets whether a line style LsDefinition that is scale-based should map to units not effected by drawing scale.</summary>
		public bool IsPhysical
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return LsDefinition_isPhysical (m_native);
			}

			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				LsDefinition_setIsPhysical (m_native, value);
			}
		}

		/// <summary>Gets the LineStyle number.</summary>
		/// <remarks>
		/// <para>LineStyle number refers to linecode for an internal line style or</para>
		///   <para />
		///   <para>ElementId of a library based line style.</para>
		/// </remarks>
		public int StyleNumber
		{
			get
			{
				return LsDefinition_getStyleNumber (m_native);
			}
		}

		/// <summary>Gets and sets the snappable flag value.</summary>
		public bool IsSnappable
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return LsDefinition_isSnappable (m_native);
			}

			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				LsDefinition_setIsSnappable (m_native, value);
			}
		}

		/// <summary>Gets and sets the continuous flag value.</summary>
		public bool IsContinuous
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return LsDefinition_isContinuous (m_native);
			}

			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				LsDefinition_setIsContinuous (m_native, value);
			}
		}

		/// <summary>Gets value indicating if LineStyle types is represented by a ModelItemId.</summary>
		public bool IsElement
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return LsDefinition_isElement (m_native);
			}
		}

		/// <summary>Gets and sets whether the <see cref="LsLocationType.ExactScale" /> has been set.</summary>
		/// <remarks>
		/// <para>To turn on/off exact scale influences on LineStyle elements. When</para>
		///   <para>using a LineStyle that is built from a LocationType.Scale
		///   the SC may determine if the OVERVIEWSCALE has influence. This flag allows that
		///   information in the SC record to be overridden. In auto the SC information is used.
		///   However, when set(true) "drawingScale" is no longer used to scale LineStyle elements
		///   to display. For more details regarding LineStyle behaviors, see the "LineStyle" help
		///   topic.</para>
		/// </remarks>
		public bool IsSCScaleIndependent
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return LsDefinition_isSCScaleIndependent (m_native);
			}

			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				LsDefinition_setIsSCScaleIndependent (m_native, value);
			}
		}

		/// <summary>Identifies type of location information related to this linestyle definition.</summary>
		public LsLocationType LocationType
		{
			get
			{
				// The native value is cast to LsLocationType without a range check.
				return (LsLocationType) LsDefinition_getLocationType (m_native);
			}
		}

		/// <summary>Gets the line style component associated with this line style definition.</summary>
		public LsComponent GetComponent (Bentley.DgnPlatformNET.DgnModelRef modelRef)
		{
			// allowNull is true, so a null modelRef becomes a null native pointer.
			Bentley.DgnPlatform.DgnModelRef* modelRef_nat = Bentley.DgnPlatformNET.DgnModelRef.GetNativeDgnModelRefP (modelRef, true);
			// This definition is passed as the container, so the returned component keeps the
			// definition reachable.
			return WrapperHelper.ConvertLsComponentToManaged (LsDefinition_getComponent (m_native, modelRef_nat), this);
		}

		/// <summary>Sets a new line style component for an LsDefinition.</summary>
		/// <remarks>
		/// <para>LsDefinition clones the component you supply before storing it</para>
		///   <para />
		///   <para>internally.</para>
		/// </remarks>
		public void SetComponent (LsComponent component)
		{
			// Rejects null before GetNativeP is called on the component.
			StatusHandler.VerifyNotNull (component, "component");
			Bentley.DgnPlatform.LsComponent* component_nat = component.GetNativeP ();
			Bentley.DgnPlatform.LineStyleStatus ___lsStatus__ = LsDefinition_setComponent (m_native, component_nat);
			// Keeps component alive through the native call. The status is checked only after
			// that, so an error is reported once the native side has finished with the pointer.
			GC.KeepAlive (component);
			// A failing LineStyleStatus is turned into a managed error here instead of being
			// returned.
			StatusHandler.HandleStatus ((int)___lsStatus__);
		}
	}
	/// <summary>Indictates which properties of a stored view to ignore (NoProp).</summary>
	/// <remarks>
	/// <para>Each 'NonVal' property reserves a bit in the bit mask value. In many cases,</para>
	///   <para>the opposing bit will take priority when both are set. This is the case for all ...NonVal
	///   properties that do not alter the behavior of the active view.</para>
	/// </remarks>
	public unsafe partial class NamedViewPropMask : IDisposable
	{
		private Bentley.DgnPlatform.NamedViewPropMask* m_native;

		internal static Bentley.DgnPlatform.NamedViewPropMask* GetNativeNamedViewPropMaskP (NamedViewPropMask managed, [MarshalAs(UnmanagedType.U1)] bool allowNull)
		{
			// With allowNull false, a null managed object is dereferenced and throws
			// NullReferenceException. With allowNull true, null maps to a null native pointer.
			return (null == managed && allowNull) ? null : managed.m_native;
		}

		internal NamedViewPropMask (Bentley.DgnPlatform.NamedViewPropMask* peer)
		{
			m_native = peer;
		}

		#region Disposing

		/// <summary>Releases resources</summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		} // Dispose(bool)

		/// <summary>Releases resources</summary>
		public void Dispose()
		{
			Dispose (true);
			// Dispose(bool) does nothing in this class, so this call only suppresses finalization.
			GC.SuppressFinalize (this);
		} // Dispose()

		#endregion

		/// <summary>Set value of one or more bits in a property bit mask.</summary>
		public StatusInt SetBit (NamedViewProp bitToChange, [MarshalAs(UnmanagedType.U1)] bool value)
		{
			StatusInt ___retVal__;
			// Only the raw status is stored. Callers must check it, because nothing is thrown
			// here.
			___retVal__.m_status = NamedViewPropMask_SetBit (m_native, (Bentley.DgnPlatform.NamedViewProp) bitToChange, value);
			return ___retVal__;
		}

		/// <summary>Gets a bit value from a property bit mask.</summary>
		/// <returns>Returns the value of a given bit as a bool.</returns>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool GetBit (NamedViewProp bitToTest)
		{
			return NamedViewPropMask_GetBit (m_native, (Bentley.DgnPlatform.NamedViewProp) bitToTest);
		}

		/// <summary>True if property mask has any bits set.</summary>
		/// <returns>Returns true if any bit in an NamedViewPropMask object is set.</returns>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool AnyBitSet()
		{
			return NamedViewPropMask_AnyBitSet (m_native);
		}

		/// <summary>Copys another property mask's properties to this instance.</summary>
		public void From (NamedViewPropMask other)
		{
			// other must not be null, because its field is read directly and no null check is
			// made.
			NamedViewPropMask_From (m_native, other.m_native);
			// Keeps other alive until the native copy has finished.
			GC.KeepAlive (other);
		}

		/// <summary>Dumps the contents to stdout.</summary>
		public void Dump()
		{
			NamedViewPropMask_Dump (m_native);
		}
	}
	public unsafe partial class NamedViewDisplayableData
	{
		private Bentley.DgnPlatform.NamedViewDisplayableData* m_native;

		internal static Bentley.DgnPlatform.NamedViewDisplayableData* GetNativeNamedViewDisplayableDataP (NamedViewDisplayableData managed, [MarshalAs(UnmanagedType.U1)] bool allowNull)
		{
			// The same null rule as the other GetNative helpers: only allowNull lets a null
			// wrapper through as a null pointer.
			return (null == managed && allowNull) ? null : managed.m_native;
		}
		
		public Bentley.DgnPlatform.NamedViewDisplayableData* GetNativeP ()
		{
			return m_native;
		}

		internal NamedViewDisplayableData (Bentley.DgnPlatform.NamedViewDisplayableData* peer)
		{
			m_native = peer;
		}
	}
	public unsafe partial class NamedViewDisplayable
	{
		private Bentley.DgnPlatform.NamedViewDisplayable* m_native;
		
		public Bentley.DgnPlatform.NamedViewDisplayable* GetNativeP ()
		{
			return m_native;
		}

		internal NamedViewDisplayable (Bentley.DgnPlatform.NamedViewDisplayable* peer)
		{
			m_native = peer;
		}

		/// <summary>Creates a NamedViewDisplayable instance from the given XAttribute handler node ID.</summary>
		/// <remarks>
		/// <para>NamedViewDisplayable objects save all parameters required to</para>
		///   <para>recreate a camera view. This method creates the element data from a view
		///   specified element.</para>
		/// </remarks>
		public static NamedViewDisplayable CreateElement (out Bentley.DgnPlatformNET.Elements.Element displayElement, Bentley.DgnPlatformNET.Elements.Element namedViewElement, Bentley.DgnPlatformNET.DgnModel model)
		{
			displayElement = null;
			return null;
		}

		/// <summary>Tests the parameter for a NamedViewDisplayable.</summary>
		/// <permission cref="Bentley.DgnPlatformNET.NamedViewPermission.Select">Bentley.DgnPlatformNET.NamedViewPermission.Select</permission>
		/// <remarks>
		/// <para>Use this in element selection events only. Use of this from a</para>
		///   <para>select tool's .</para>
		/// </remarks>
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsNamedViewDisplayable (Bentley.DgnPlatformNET.Elements.Element namedViewElement)
		{
			return true;
		}
	}
	public unsafe partial class ViewGeomInfo
	{
		private Bentley.DgnPlatform.ViewGeomInfo* m_native;
		private object m_container;

		internal static Bentley.DgnPlatform.ViewGeomInfo* GetNativeViewGeomInfoP (ViewGeomInfo managed, [MarshalAs(UnmanagedType.U1)] bool allowNull)
		{
			// The same null rule as the other GetNative helpers: only allowNull lets a null
			// wrapper through as a null pointer.
			return (null == managed && allowNull) ? null : managed.m_native;
		}
		
		public Bentley.DgnPlatform.ViewGeomInfo* GetNativeP ()
		{
			return m_native;
		}

		public ViewGeomInfo (Bentley.DgnPlatform.ViewGeomInfo* peer, object container)
		{
			m_native = peer;
			m_container = container;
		}

		/// <summary>Sets association camera's focal length for perspective views.</summary>
		/// <remarks>
		/// <para>Returns false for parallel views and those focal lengths outside</para>
		///   <para>the valid range.</para>
		///   <para>You can change the focal length on an existing perspective view.</para>
		/// </remarks>
		/// <returns>Returns false if the <paramref name="focalLength" /> is &lt; 0.0181048 or is &gt;
		///  4.0 or the view is parallel or one of the regional frustum values are invalid.</returns>
		public ViewInfoStatus SetCameraFocalLength (double focalLength)
		{
			return (ViewInfoStatus) ViewGeomInfo_SetCameraFocalLength (m_native, focalLength);
		}

		/// <summary>Copys the specified <paramref name="sourceGeomInfo" /> to this.</summary>
		public void CopyVolume (ViewGeomInfo sourceGeomInfo)
		{
			// sourceGeomInfo must not be null, because its field is read directly.
			ViewGeomInfo_CopyVolume (m_native, sourceGeomInfo.m_native);
			// Keeps sourceGeomInfo alive until the native copy has finished.
			GC.KeepAlive (sourceGeomInfo);
		}

		/// <summary>Gets the spacing between Z layers used by AuxCoordinateSystems.</summary>
		/// <returns>Returns the spacing between Z layers of AuxCoordinateSystems.</returns>
		public double GetActiveZ() 
		{
			// Reads a double straight from the native struct at a fixed byte offset, with no
			// native call. The offset must stay in step with the native layout of ViewGeomInfo, or
			// this reads and writes the wrong field.
			return *(double*)((byte*) m_native + 136);
		}

		/// <summary>Sets the spacing between Z layers used by AuxCoordinateSystems.</summary>
		/// <param name="z">
		/// <para>value to assign to the z thickness</para>
		///   <para />
		/// </param>
		public void SetActiveZ(double z) 
		{
			*(double*)((byte*) m_native + 136) = z;
		}
	}
	public unsafe partial class ViewInfo : IDisposable
	{
		private Bentley.DgnPlatform.ViewInfo* m_native;
		private ReleaseMarshaller* m_marshaller;
		private object m_container;

		internal static Bentley.DgnPlatform.ViewInfo* GetNativeViewInfoP (ViewInfo managed, [MarshalAs(UnmanagedType.U1)] bool allowNull)
		{
			// The same null rule as the other GetNative helpers: only allowNull lets a null
			// wrapper through as a null pointer.
			return (null == managed && allowNull) ? null : managed.m_native;
		}

		public Bentley.DgnPlatform.ViewInfo* GetNativeP ()
		{
			return m_native;
		}

		#region Releasing native resources

		private void ReleaseNativePeer() 
		{
			// Copies the marshaller to a local so it is tested and used as one value. A null
			// marshaller means the peer is not released through it here.
			ReleaseMarshaller* marshaller = m_marshaller;
			if (null != marshaller)
				Bentley.Internal.DgnPlatformNET.MarshalerHelpers.ReleaseComOwnedUnmanagedObject (marshaller, (IRefCounted*) m_native);
		}

		/// <summary>Releases resources</summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// An explicit Dispose runs only the managed cleanup. Release of the native peer
			// happens on the finalizer path.
			if (disposing)
			{
				DisposeManaged();
			}
			else
			{
				// Reached only from the finalizer.
				ReleaseNativePeer();
			}
		} // Dispose(bool)

		/// <summary>Releases resources</summary>
		public void Dispose()
		{
			Dispose (true);
			// Suppresses the finalizer after an explicit Dispose, so the finalizer release path
			// does not also run.
			GC.SuppressFinalize (this);
		} // Dispose()

		/// <summary>
		/// The finalizer passes false, so only the native peer is released. Managed members may
		/// already have been finalized by then.
		/// </summary>
		~ViewInfo()
		{
			Dispose (false);
		}

		#endregion
		/// <summary>Gets the view number.</summary>
		/// <remarks>
		/// <para>Internal MicroStation view number corresponding to window /WindowID).</para>
		///   <para>Much of MicroStation is still written in terms of viewNumbers and
		///   targetViewNumbers. They can sometimes be useful for displaying using an existing piece
		///   of code. ViewControllers may still own their own window (in which case getViewNumber
		///   and the WindowID will have the same integer value). There are no methods to let
		///   ViewControllers take ownership of an existing view.  </para>
		/// </remarks>
		/// <returns>the view number. Returns 0 if no view number is defined (a loose target
		///  ViewController).</returns>
		public int ViewNumber
		{
			get
			{
				return ViewInfo_getViewNumber (m_native);
			}
		}

		/// <summary>Gets the Z value at the center of the view.</summary>
		/// <remarks>
		/// <para>If point was supplied to the pickWindow method of the view, that is the</para>
		///   <para>default center point. If not, the view center depth (the Z coordinate of the center
		///   of the view) is returned. DGN platform creates coordinates for points that generate
		///   the rectangles in which views are displayed. Coordinates have ranges and therefore are
		///   unequal to rectangle points. 
		///   
		/// </para>
		///   <para />
		///   <para>Use getViewGeomInfo to locate the Z layers</para>
		///   <para>AuxCoordinateSystems that are active in the view.</para>
		/// </remarks>
		/// <returns>the z value at the center of the view.</returns>
		public double ActiveZ
		{
			get
			{
				return ViewInfo_getActiveZ (m_native);
			}
		}

		/// <summary>Gets the root model ID of the targeted view.</summary>
		/// <remarks>A Microstation dgn may contain two or more models. Only one model is the "root"
		///  model for the view. The root model is specified by its ModelID and is typically the
		///  root model of the design file, but may also refer to a model in a referenced design
		///  file.</remarks>
		/// <returns>root model ID of the targeted view.</returns>
		public ModelId RootModelId
		{
			get
			{
				ModelId ___retVal__;
				// Wraps the raw native id in the managed ModelId struct.
				___retVal__.m_modelId = ViewInfo_getRootModelID (m_native);
				return ___retVal__;
			}
		}

		/// <summary>Views associated with dialog boxes (DgnTools viewports) are not named views.</summary>
		/// <returns>true if the view is fixed and unmodifiable, i.e., not associated with a dialog
		///  box.</returns>
		public bool IsNamed
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return ViewInfo_isNamed (m_native);
			}
		}

		/// <summary>Gets an aspect ratio of a rectangle that is skewed by the viewing process.</summary>
		/// <remarks>
		/// <para>Indicates the aspect ratio of the previous viewport before aspect</para>
		///   <para>ratio locking was invoked. This is not the viewPort aspectRatio.</para>
		/// </remarks>
		/// <returns>the aspect ratio of a rectangle that is skewed by the viewing
		///  process.</returns>
		public double AspectRatioSkew
		{
			get
			{
				return ViewInfo_getAspectRatioSkew (m_native);
			}
		}

		/// <summary>Ensures that at least the first 31 levels are displayed.</summary>
		public void EnsureLevelMaskCoverage ()
		{
			ViewInfo_ensureLevelMaskCoverage (m_native);
		}

		/// <summary>Gets the origin of the view.</summary>
		public Bentley.GeometryNET.DPoint3d GetOrigin ()
		{
			return WrapperHelper.ConvertDPoint3dToManaged (ViewInfo_getOrigin (m_native));
		}

		/// <summary>Gets the delta of the view.</summary>
		/// <returns>a DPoint3d.</returns>
		public Bentley.GeometryNET.DPoint3d GetDelta ()
		{
			return WrapperHelper.ConvertDPoint3dToManaged (ViewInfo_getDelta (m_native));
		}

		/// <summary>Copys the RotMatrix from the ViewInfo.</summary>
		/// <returns>RotMatrix. equal to the rotation matrix of the view.</returns>
		/// <seealso cref="RotMatrix" />
		public Bentley.GeometryNET.DMatrix3d GetRotation ()
		{
			return WrapperHelper.ConvertRotMatrixToManaged (ViewInfo_getRotation (m_native));
		}

		/// <summary>Gets the ViewInfo camera.</summary>
		/// <remarks>
		/// <para>Because a user should not be able to get a ViewInfo and then alter</para>
		///   <para>active ViewGeomInfo settings (such as focal length), this API should not place
		///   restrictions on how the ViewGeomInfo settings can be changed. The camera is held only
		///   as a copy to insure proper thread and re-entrant behavior during viewing.</para>
		/// </remarks>
		/// <returns>Always null.</returns>
		public ValueType GetCamera()
		{
			ViewInfo_getCamera (m_native);
			return null;
		}

		/// <summary>Gets ViewGeomInfo reflecting the current settings in the underlying ViewInfo.</summary>
		/// <remarks>Because a user should not be able to get a ViewInfo and then alter
		///  active ViewGeomInfo settings (such as focal length), this API should not place
		///  restrictions on how the ViewGeomInfo settings can be changed. The ViewGeomInfo is
		///  held only as a copy to insure proper thread and re-entrant behavior during
		///  viewing. </remarks>
		public ViewGeomInfo GetGeomInfo()
		{
			Bentley.DgnPlatform.ViewGeomInfo* viewGeomInfo_nat = ViewInfo_getViewGeomInfo (m_native);
			// Passes this ViewInfo as the container, so the returned ViewGeomInfo keeps it alive.
			// The geometry pointer belongs to this ViewInfo's native peer.
			return new ViewGeomInfo (viewGeomInfo_nat, this);
		}

		/// <summary>Gets the ViewFlags structure that contains the display flags for this view.</summary>
		/// <remarks>ViewFlags are used to control various rendering aspects of a view.
		/// <para>The ViewFlags class contains the display flags for a view. By setting the view
		///  flags of a view, you determine the kind of information that the view displays.</para>
		/// </remarks>
		public ViewFlags GetViewFlags()
		{
			return WrapperHelper.ConvertViewFlagsToManaged (ViewInfo_getViewFlags (m_native));
		}

		/// <summary>Gets view's root DgnModel.</summary>
		public Bentley.DgnPlatformNET.DgnModel GetRootModel([MarshalAs(UnmanagedType.U1)] bool createIfNecessary)
		{
			return WrapperHelper.ConvertDgnModelToManaged (ViewInfo_getRootModel (m_native, createIfNecessary));
		}

		/// <summary>Gets DgnFile owning ViewInfo's root model.</summary>
		/// <remarks>A view in MicroStation may display one or many DgnModels</remarks>
		public Bentley.DgnPlatformNET.DgnFile GetRootDgnFile()
		{
			return WrapperHelper.ConvertDgnFileToManaged (ViewInfo_getRootDgnFile (m_native));
		}

		/// <summary>Gets the root model ref of the targeted view.</summary>
		public Bentley.DgnPlatformNET.DgnModelRef GetTargetModelRef()
		{
			return WrapperHelper.ConvertDgnModelRefToManaged (ViewInfo_getTargetModelRef (m_native));
		}

		/// <summary>Sets and overwrites <paramref name="source" /> view geometry values to this view.</summary>
		/// <remarks>This allows the basic values in ViewInfo to be changed all at once conveniently.</remarks>
		public void SetGeomInfo (ViewGeomInfo source)
		{
			// allowNull is false, so a null source throws here, before any native call is made.
			Bentley.DgnPlatform.ViewGeomInfo* source_nat = ViewGeomInfo.GetNativeViewGeomInfoP (source, false);
			ViewInfo_setViewGeomInfo (m_native, source_nat);
			// Keeps source reachable until the native copy has finished. Without it the GC could
			// finalize the wrapper during the call.
			GC.KeepAlive (source);
		}

		/// <summary>Changes the aspect ratio of the displayed area without changing the view ratio or aspect ratio.</summary>
		/// <remarks>Useful when the physical window is resized. This method is not restricted with
		///  respect to aspect ratio lock.</remarks>
		/// <param name="newAspect">
		/// <para>the desired aspect ratio (required) </para>
		///   <para />
		/// </param>
		/// <param name="expandView">
		/// <para>If set to false, sets the active window area (but does not expand it to fill the
		///  resulting area)                    </para>
		///   <para />
		/// </param>
		public void AdjustAspectRatio (double newAspect, [MarshalAs(UnmanagedType.U1)] bool expandView)
		{
			ViewInfo_adjustAspectRatio (m_native, newAspect, expandView);
		}

		/// <summary>This method determines if a view should be treated as if the NPC Z coordinate is depth.</summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool TreatViewAs3D()
		{
			return ViewInfo_treatViewAs3D (m_native);
		}

		/// <summary>Gets the Auxiliary Coordinate System pointer for this view.</summary>
		public AuxiliaryCoordinateSystem GetAuxCoordinateSystem ()
		{
			return WrapperHelper.ConvertIAuxCoordSysToManaged (ViewInfo_getAuxCoordinateSystem (m_native), this);
		}

		///<summary>Sets an Auxiliary Coordinate System for a ViewInfo object.</summary>
		/// <remarks>
		/// <para>ViewInfo supports a single AuxiliaryCoordiateSystem per ViewInfo. As a result, you</para>
		///   <para />
		///   <para>should always test for and use the existing ACS if an AuxiliaryCoordinateSystem
		///   attribute can be created on top of an existing ACS, because this code clears the
		///   ACS.</para>
		/// </remarks>
		/// <permissions cref="Bentley.DgnPlatformNET.AuxCoordSysPermission.Set">Bentley.DgnPlatformNET.AuxCoordSysPermission.Set</permissions>
		///<seealso cref="ViewGeomInfo.GetActiveZ" />
		public void SetAuxCoordinateSystem (AuxiliaryCoordinateSystem acs)
		{
			// acs must not be null, because GetNativeP is called on it without a check.
			ViewInfo_setAuxCoordinateSystem (m_native, acs.GetNativeP ());
			// Keeps acs alive until the native call has finished.
			GC.KeepAlive (acs);
		}

		/// <summary>Initializes state of the ViewInfo according to ViewController based defaults.</summary>
		public void Initialize()
		{
			ViewInfo_initializeState (m_native);
		}

		/// <summary>Resets the ViewInfo to a test pattern of zeros and minimal controllers.</summary>
		public void Clear()
		{
			ViewInfo_clearViewInfo (m_native);
		}

		/// <summary>Transfers geometry, display and auxiliary aspects from another view.</summary>
		public void From (ViewInfo source, ViewInfo.LevelMaskCloneOption levelOptions, [MarshalAs(UnmanagedType.U1)] bool copyACS, [MarshalAs(UnmanagedType.U1)] bool copyClip)
		{
			// source must not be null. The option value is cast straight to the native enum, so
			// the numeric values of LevelMaskCloneOption must match the native LevelMaskCloneOpts.
			ViewInfo_copyView (m_native, source.m_native, (Bentley.DgnPlatform.ViewInfo.LevelMaskCloneOpts) levelOptions, copyACS, copyClip);
			// Keeps source alive until the native copy has finished.
			GC.KeepAlive (source);
		}

		/// <summary>Gets the display style of the view.</summary>
		public DisplayStyle GetDisplayStyle()
		{
			return WrapperHelper.ConvertDisplayStyleToManaged (ViewInfo_getDisplayStyle (m_native));
		}

	 	///<overloads>
			/// <summary>Sets the root model of a targeted view using a ModelID and DgnFile.</summary>
			/// <param name="rootModelID">
			/// <para>model to become the targeted root model </para>
			///   <para />
			/// </param>
			/// <param name="dgnFile">
			/// <para>DgnFile file containing model </para>
			///   <para />
			/// </param>
		///   <para /></overloads>
		public StatusInt SetRootModel (ModelId rootModelID, Bentley.DgnPlatformNET.DgnFile dgnFile)
		{
			StatusInt ___retVal__;
			int SetRootModelIdANDnativeDgnFile_res; // return status of native call
			// allowNull is true, so a null dgnFile is passed to the native call as a null pointer.
			Bentley.DgnPlatform.DgnFile* dgnFile_nat = Bentley.DgnPlatformNET.DgnFile.GetNativeDgnFileP (dgnFile, true);
			// Copies the model id into a local before its m_modelId field is read for the call.
			ModelId _rootModelID = rootModelID;
			SetRootModelIdANDnativeDgnFile_res = ViewInfo_setRootModelIDAndDgnFile (m_native, _rootModelID.m_modelId, dgnFile_nat);
			// Keeps dgnFile alive until the native call has returned.
			GC.KeepAlive (dgnFile);
			// The native int status is passed through unchanged inside StatusInt. No exception is
			// raised on failure.
			___retVal__.m_status = SetRootModelIdANDnativeDgnFile_res;
			return ___retVal__;
		}

	 	///<overloads>
			/// <summary>Sets the new view root to rootModel.</summary>
			/// <param name="rootModel">
			/// <para>desired root model for view </para>
			///   <para />
			/// </param>
		///   <para /></overloads>
		public StatusInt SetRootModel (Bentley.DgnPlatformNET.DgnModel rootModel)
		{
			StatusInt ___retVal__;
			int SetRootModelIdANDnativeDgnModel_res; // return status of native call
			// allowNull is true, so a null rootModel reaches the native call as a null pointer.
			Bentley.DgnPlatform.DgnModel* rootModel_nat = Bentley.DgnPlatformNET.DgnModel.GetNativeDgnModelP (rootModel, true);
			SetRootModelIdANDnativeDgnModel_res = ViewInfo_setRootModel (m_native, rootModel_nat);
			// Keeps rootModel alive until the native call has returned.
			GC.KeepAlive (rootModel);
			// The native int status is passed through unchanged inside StatusInt. No exception is
			// raised on failure.
			___retVal__.m_status = SetRootModelIdANDnativeDgnModel_res;
			return ___retVal__;
		}

		/// <summary>Sets the targeted view to a DgnModelRef.</summary>
		/// <permission cref="Bentley.DgnPlatformNET.NamedViewPermission.Modify">Bentley.DgnPlatformNET.NamedViewPermission.Modify</permission>
		/// <remarks>Use this method to target either a root model or a reference attachment
		///  of the root model.</remarks>
		public StatusInt SetTargetModelRef (Bentley.DgnPlatformNET.DgnModelRef target)
		{
			StatusInt ___retVal__;
			int SetTargetModelRef_res; // return status of native call
			// allowNull is true, so a null target reaches the native call as a null pointer.
			Bentley.DgnPlatform.DgnModelRef* target_nat = Bentley.DgnPlatformNET.DgnModelRef.GetNativeDgnModelRefP (target, true);
			SetTargetModelRef_res = ViewInfo_setTargetModelRef (m_native, target_nat);
			// Keeps target alive until the native call has returned.
			GC.KeepAlive (target);
			// The native int status is passed through unchanged inside StatusInt. No exception is
			// raised on failure.
			___retVal__.m_status = SetTargetModelRef_res;
			return ___retVal__;
		}
		/// <summary>Indicates a mechanism by which active ViewInfo structure is cloned.</summary>
		public enum LevelMaskCloneOption
		{
			/// <summary>Always transfers source.</summary>
			Transfer = 3,
			///<summary>Clone source if different.</summary>
			CopyIfDifferent = 2,
			///<summary>A clone is always made.</summary>
			Copy = 1,
			///<summary>Clone never occurs.</summary>
			Never = 0,
		}
	}
	public unsafe partial class ViewPortInfo : IDisposable
	{
		private Bentley.DgnPlatform.ViewPortInfo* m_native;
		private ReleaseMarshaller* m_marshaller;
		private object m_container;

		internal static Bentley.DgnPlatform.ViewPortInfo* GetNativeViewPortInfoP (ViewPortInfo managed, [MarshalAs(UnmanagedType.U1)] bool allowNull)
		{
			// The same null rule as the other GetNative helpers: only allowNull lets a null
			// wrapper through as a null pointer.
			return (null == managed && allowNull) ? null : managed.m_native;
		}

		#region Releasing native resources

		private void ReleaseNativePeer() 
		{
			// Copies the marshaller to a local so it is tested and used as one value. A null
			// marshaller means the peer is not released through it here.
			ReleaseMarshaller* marshaller = m_marshaller;
			if (null != marshaller)
				Bentley.Internal.DgnPlatformNET.MarshalerHelpers.ReleaseComOwnedUnmanagedObject (marshaller, (IRefCounted*) m_native);
		}

		/// <summary>Releases resources</summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// This follows the same split as ViewInfo. Managed cleanup runs on Dispose, and the
			// native release runs only when finalizing.
			if (disposing)
			{
				DisposeManaged();
			}
			else
			{
				ReleaseNativePeer();
			}
		} // Dispose(bool)

		/// <summary>Releases resources</summary>
		public void Dispose()
		{
			Dispose (true);
			// Suppresses the finalizer after an explicit Dispose, so the finalizer release path
			// does not also run.
			GC.SuppressFinalize (this);
		} // Dispose()

		/// <summary>
		/// The finalizer passes false, so only the native peer is released. Managed members may
		/// already have been finalized by then.
		/// </summary>
		~ViewPortInfo()
		{
			Dispose (false);
		}
		#endregion

		/// <summary>Gets the screen number.</summary>
		public uint ScreenNumber
		{
			get
			{
				return ViewPortInfo_getScreenNumber (m_native);
			}
		}

		/// <summary>Is this viewport defined?</summary>
		/// <remarks>A viewport is undefined if it has not been initialized by one of the
		///  <see cref="Bentley.DgnPlatformNET.ViewPortInfo" /> constructors or via the void
		///  "from" method.</remarks>
		/// <returns>true if this viewport is defined.</returns>
		public bool IsDefined
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return ViewPortInfo_isDefined (m_native);
			}
		}

		/// <summary>Gets the ViewPort aspect ratio.</summary>
		/// <remarks>Returned value is the ratio of the viewport's width to its height. In
		///  MicroStation, this value is always 1.0 for a "dialog viewport", and is the window
		///  aspect ratio for a "view port". Normally, the ViewPort width and height correspond to
		///  the width and height (in device units) of the window in which the view is
		///  displayed.</remarks>
		public double AspectRatio
		{
			get
			{
				return ViewPortInfo_getAspectRatio (m_native);
			}
		}

		/// <summary>Copys another view port into this one.</summary>
		public void From (ViewPortInfo source)
		{
			// source must not be null, because its field is read directly.
			ViewPortInfo_from (m_native, source.m_native);
			// Keeps source alive until the native copy has finished.
			GC.KeepAlive (source);
		}

		/// <summary>Resets the view port definition to undefined.</summary>
		/// <remarks>
		/// <para>Use this method, for example, when there is a change to the display</para>
		///   <para />
		///   <para>environment that would affect all of the views of a certain type.</para>
		///   <para>For example, if the window
		///  size of a viewport is changed, the ViewPortInfos of that viewport must be cleared to
		///  be properly updated. </para>
		/// </remarks>
		public void Clear()
		{
			ViewPortInfo_clear (m_native);
		}

		/// <summary>Tests the equality of two viewports.</summary>
		/// <remarks>The test is done in terms of the view transformations, not in the individual
		///  fields of the ViewPortInfo structure.</remarks>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool IsEqual(ViewPortInfo other)
		{
			Bentley.DgnPlatform.ViewPortInfo* other_nat;
			// A null other is passed to the native comparison as a null pointer instead of
			// throwing.
			if (null == other)
				other_nat = null;
			else
				other_nat = other.m_native;
			bool ___retVal__ = ViewPortInfo_isEqual (m_native, other_nat);
			// Keeps other alive until the native compare has returned.
			GC.KeepAlive (other);
			return ___retVal__;
		}
	}
}
