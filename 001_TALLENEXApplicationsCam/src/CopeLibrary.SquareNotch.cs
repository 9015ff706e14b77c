/*
 * Builds square corner notch cope patterns, whose edge runs straight, through an arc and straight
 * again, with width, height and radius variables kept in step with named edge components.
 * BuildNotchSquareCornerComponents fills the shared edge patterns, expression sets and profile
 * patterns. BuildNotchSquareCornerLibrary then builds the library patterns: each Build_ method
 * assigns a fresh mBuildCopePattern, adds profiles and components, and calls AddSquareNotch to map
 * variables, attach delegates and register it with AddPattern, so the components must be built
 * first. At edit time the set delegate stores each span value minus its radius into the edge
 * components, the get delegate adds the radius back, and the bounds delegate clamps the variable
 * being edited.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using StruCad = TALLENEX.Shared.StruCad;
using Geometry = TALLENEX.Shared.Geometry;

namespace TALLENEX.Applications.Cam
{	public partial class CopeLibrary
	{
		/// <summary>
		/// Pattern identifiers returned as fixed strings, so each read yields the same key.
		/// </summary>
		public static string IDNotchSquareTopFlangeTop_Partial_M { get { return "NotchSquareTopFlangeTop_Partial_M"; } }
		public static string IDNotchSquareTopFlangeBot_Partial_M { get { return "NotchSquareTopFlangeBot_Partial_M"; } }
		
		/// <summary>
		/// Keys of the coping-axis edge components; the set and get delegates use them to index
		/// var.EdgeComponents, and AddSquareNotch passes them to MapVariable.
		/// </summary>
		public static string NotchComponentWidth { get { return "notchWidth"; } }
		public static string NotchComponentHeight { get { return "notchHeight"; } }
		public static string NotchComponentRadius { get { return "notchRadius"; } }

		/// <summary>
		/// Keys of the depth-axis edge components; DelegateSet_SquareDepthNotch and
		/// DelegateGet_SquareDepthNotch check for each key before writing or reading radius, so a
		/// pattern without them is left alone.
		/// </summary>
		public static string NotchComponentDepthWidth { get { return "depthNotchWidth"; } }
		public static string NotchComponentDepthHeight { get { return "depthNotchHeight"; } }
		public static string NotchComponentDepthRadius { get { return "depthNotchRadius"; } }

		/// <summary>
		/// Base names for diagram expressions; AddSquareNotch appends "0" and "1", giving two names
		/// per span such as "notchWidthDiagram0" and "notchWidthDiagram1".
		/// </summary>
		public static string NotchComponent_DiagramWidthExpression { get { return "notchWidthDiagram"; } }
		public static string NotchComponent_DiagramHeightExpression { get { return "notchHeightDiagram"; } }

		public static string NotchComponentDepth_DiagramWidthExpression { get { return "depthNotchWidthDiagram"; } }
		public static string NotchComponentDepth_DiagramHeightExpression { get { return "depthNotchHeightDiagram"; } }

		private void BuildNotchSquareCornerComponents()
		{
            // Default span is 0.2 and the default radius is a quarter of it, 0.05; AddSquareNotch
            // uses these as the initial variable values, so this method must run before the
            // library is built.
            mDefaultNotchSize = 0.2;

            mDefaultNotchRadius = (mDefaultNotchSize * 0.25);

            mNotchSquareTopEdgePattern = new List<EdgePattern>();

			// The top edge runs down, turns through the bottom-right arc and runs left; the bottom
			// edge below mirrors this through the top-right arc.
			mNotchSquareTopEdgePattern.Add(mEdgeLineVerticalDown);
			mNotchSquareTopEdgePattern.Add(mArcEdgeBRQuadrantCW);
			mNotchSquareTopEdgePattern.Add(mEdgeLineHorizLeft);

            mNotchSquareBotEdgePattern = new List<EdgePattern>();

			mNotchSquareBotEdgePattern.Add(mEdgeLineHorizRight);
			mNotchSquareBotEdgePattern.Add(mArcEdgeTRQuadrantCW);
			mNotchSquareBotEdgePattern.Add(mEdgeLineVerticalDown);

			// Index 1 is the arc in both lists; replacing it with the value returned by
			// CloneAndSetOptional changes only these list entries, not the mArcEdge fields that
			// other patterns may use.
			mNotchSquareTopEdgePattern[1] = mNotchSquareTopEdgePattern[1].CloneAndSetOptional();
			mNotchSquareBotEdgePattern[1] = mNotchSquareBotEdgePattern[1].CloneAndSetOptional();

            // Top sets negate the x of point 2 and take the y of point 0; bottom sets take the x
            // of point 0 and the y of point 2; every set takes its radius from point 1. The
            // trailing false marks coping-axis sets.
            mNotchSquareBFTopComponents = new NotchSquareComponents(
				"-bf2.x",
				"bf0.y",
				"bf1.radius"
				, false);

            mNotchSquareBFBotComponents = new NotchSquareComponents(
				"bf0.x",
				"bf2.y",
				"bf1.radius"
				, false);

            mNotchSquareTFTopComponents = new NotchSquareComponents(
				"-tf2.x",
				"tf0.y",
				"tf1.radius"
				, false);

            mNotchSquareTFBotComponents = new NotchSquareComponents(
				"tf0.x",
				"tf2.y",
				"tf1.radius"
				, false);

			mNotchSquareWFTopComponents = new NotchSquareComponents(
				"-wf2.x",
				"wf0.y",
				"wf1.radius"
				, false);
			
			mNotchSquareWFBotComponents = new NotchSquareComponents(
				"wf0.x",
				"wf2.y",
				"wf1.radius"
				, false);
			
			mNotchSquareWRTopComponents = new NotchSquareComponents(
				"-wr2.x",
				"wr0.y",
				"wr1.radius"
				, false);
			
			mNotchSquareWRBotComponents = new NotchSquareComponents(
				"wr0.x",
				"wr2.y",
				"wr1.radius"
				, false);

			// Depth-axis sets repeat the coping-axis expressions for the same faces, differing
			// only by the true flag.
			mDepthAxisNotchSquareBFTopComponents= new NotchSquareComponents(
				"-bf2.x",
				"bf0.y",
				"bf1.radius"
				, true);
			
			mDepthAxisNotchSquareBFBotComponents = new NotchSquareComponents(
				"bf0.x",
				"bf2.y",
				"bf1.radius"
				, true);

            mDepthAxisNotchSquareTFTopComponents = new NotchSquareComponents(
				"-tf2.x",
				"tf0.y",
				"tf1.radius"
				, true);

            mDepthAxisNotchSquareTFBotComponents = new NotchSquareComponents(
				"tf0.x",
				"tf2.y",
				"tf1.radius"
				, true);

			mDepthAxisNotchSquareWFTopComponents = new NotchSquareComponents(
				"-wf2.x",
				"wf0.y",
				"wf1.radius"
				, true);
			
			mDepthAxisNotchSquareWFBotComponents = new NotchSquareComponents(
				"wf0.x",
				"wf2.y",
				"wf1.radius"
				, true);
			
			mDepthAxisNotchSquareWRTopComponents = new NotchSquareComponents(
				"-wr2.x",
				"wr0.y",
				"wr1.radius"
				, true);
			
			mDepthAxisNotchSquareWRBotComponents = new NotchSquareComponents(
				"wr0.x",
				"wr2.y",
				"wr1.radius"
				, true);
			
			// Profiles for each face (bottom flange, top flange, web front, web rear), span (Top,
			// Bot) and cut-through flag, sixteen in all; Top spans use the top edge pattern and
			// Bot spans the bottom one.
			mNotchSquareBFTopProfile = 
				new ProfilePattern(FaceType.BotFlange, CopeSpan.Top, false, mNotchSquareTopEdgePattern);

			mNotchSquareBFBotProfile = 
				new ProfilePattern(FaceType.BotFlange, CopeSpan.Bot, false, mNotchSquareBotEdgePattern);

			mNotchSquareTFTopProfile = 
				new ProfilePattern(FaceType.TopFlange, CopeSpan.Top, false, mNotchSquareTopEdgePattern);
            
			mNotchSquareTFBotProfile = 
				new ProfilePattern(FaceType.TopFlange, CopeSpan.Bot, false, mNotchSquareBotEdgePattern);
            
			mNotchSquareBFTopProfileCutThrough = 
				new ProfilePattern(FaceType.BotFlange, CopeSpan.Top, true, mNotchSquareTopEdgePattern);
            
			mNotchSquareBFBotProfileCutThrough = 
				new ProfilePattern(FaceType.BotFlange, CopeSpan.Bot, true, mNotchSquareBotEdgePattern);

			mNotchSquareTFTopProfileCutThrough = 
				new ProfilePattern(FaceType.TopFlange, CopeSpan.Top, true, mNotchSquareTopEdgePattern);
            
			mNotchSquareTFBotProfileCutThrough = 
				new ProfilePattern(FaceType.TopFlange, CopeSpan.Bot, true, mNotchSquareBotEdgePattern);
            
			mNotchSquareWFTopProfile =
				new ProfilePattern(FaceType.WebFront, CopeSpan.Top, false, mNotchSquareTopEdgePattern);

			mNotchSquareWFBotProfile =
				new ProfilePattern(FaceType.WebFront, CopeSpan.Bot, false, mNotchSquareBotEdgePattern);

			mNotchSquareWRTopProfile =
				new ProfilePattern(FaceType.WebRear, CopeSpan.Top, false, mNotchSquareTopEdgePattern);

			mNotchSquareWRBotProfile =
				new ProfilePattern(FaceType.WebRear, CopeSpan.Bot, false, mNotchSquareBotEdgePattern);

            mNotchSquareWFTopProfileCutThrough = 
				new ProfilePattern(FaceType.WebFront, CopeSpan.Top, true, mNotchSquareTopEdgePattern);

			mNotchSquareWFBotProfileCutThrough = 
			    new ProfilePattern(FaceType.WebFront, CopeSpan.Bot, true, mNotchSquareBotEdgePattern);
			
			mNotchSquareWRTopProfileCutThrough = 
				new ProfilePattern(FaceType.WebRear, CopeSpan.Top, true, mNotchSquareTopEdgePattern);

			mNotchSquareWRBotProfileCutThrough = 
				new ProfilePattern(FaceType.WebRear, CopeSpan.Bot, true, mNotchSquareBotEdgePattern);            
		}

		private void BuildNotchSquareCornerLibrary()
		{
			// Each Build_ call replaces mBuildCopePattern before AddSquareNotch uses it, so the
			// calls may run in any order among themselves, but all need the fields set by
			// BuildNotchSquareCornerComponents.
			Build_SquareNotch_Shared();
			
			Build_SquareNotch_B();
			
			Build_SquareNotch_I();
            
			Build_SquareNotch_U();
            
			Build_SquareNotch_L();

			Build_SquareNotch_T();

			Build_SquareNotch_M();
		}

		/// <summary>
		/// Clamps the depth radius or depth height variable of a partial-depth notch; any other
		/// variable leaves min and max untouched and returns false, so the caller keeps its own
		/// bounds.
		/// </summary>
		public bool DelegateBounds_SquareDepthNotch(
			CopeVariable var, 
			string widthVarName, 
			string heightVarName, 
			string radiusVarName,
			ref double min,
			ref double max)
		{
			bool handled = false;

			CopeVariable varWidth, varHeight, varRadius;

			// The names passed in pick the span and radius co-variables;
			// DelegateBounds_SquareNotch passes the shared width with the depth height and depth
			// radius.
			var.GetCoVariable(widthVarName, out varWidth);
            var.GetCoVariable(heightVarName, out varHeight);
            var.GetCoVariable(radiusVarName, out varRadius);
			// Factor is 1.0, so the values below are used unscaled.
			double simulationUnitFactor = 1.0;
 
			double widthMax = varWidth.Value *simulationUnitFactor;
			// A missing height co-variable gives a height of 0, which makes the radius maximum
			// negative when webWidth is positive.
			double heightMax = varHeight == null ?  0.0: varHeight.Value * simulationUnitFactor;
			
			// we can modify other cope sides when we modify one, so we need to
			// clamp within (internal) limits set by other cope sides.
			TALLENEX.Shared.Geometry.Vector2 copeSideBounds = GetLimitsDefinedByOtherCopeSidesForVariableBounds(var);
			
			// same for the webThk
			double webWidth, webHeight;
			GetInternalPlateLimitsForVariableBounds(var, out webWidth, out webHeight);
			
			// width/height phase is dependent on the radius component
			if(var.NameIs(radiusVarName))
			{
				min = 0.0;
				// The radius may not exceed the width or the height less the web width; with width
				// 0.2, height 0.2 and webWidth 0.01 the range is 0 to 0.19.
				max = Math.Min(widthMax, heightMax - webWidth);
                
				handled = true;
			}
			else
			if (var.NameIs(heightVarName))
			{
				// width/height phase lines are dependent on the radius
				min = webWidth + varRadius.Value;
				// The height must leave room for the web plus the radius arc and may not pass the
				// plate or the neighbouring cope side; with webWidth 0.01 and radius 0.05 the
				// minimum is 0.06.
				max = Math.Min(webHeight, copeSideBounds.Y);
                
				handled = true;
			}
			
			return handled;
		}
		
		/// <summary>
		/// Writes only the depth components present on the variable: width and height are stored
		/// less the depth radius so the straight runs end where the arc starts, e.g. width 0.2 and
		/// depth radius 0.05 store 0.15.
		/// </summary>
		public void DelegateSet_SquareDepthNotch(CopeVariable var, string widthVarName, string heightVarName, string radiusVarName)
		{
            CopeVariable varWidth, varHeight, varRadius;

            var.GetCoVariable(widthVarName, out varWidth);
            var.GetCoVariable(heightVarName, out varHeight);
            var.GetCoVariable(radiusVarName, out varRadius);

			if(var.EdgeComponents.ContainsKey(NotchComponentDepthWidth))
				var.EdgeComponents[NotchComponentDepthWidth].SetComponentValue(varWidth.Value - varRadius.Value);
			if(var.EdgeComponents.ContainsKey(NotchComponentDepthHeight))
				var.EdgeComponents[NotchComponentDepthHeight].SetComponentValue(varHeight.Value - varRadius.Value);
			if(var.EdgeComponents.ContainsKey(NotchComponentDepthRadius))
				var.EdgeComponents[NotchComponentDepthRadius].SetComponentValue(varRadius.Value);
		}
		
		/// <summary>
		/// Inverse of DelegateSet_SquareDepthNotch: rebuilds a variable value from the stored
		/// components by adding the depth radius back.
		/// </summary>
		public void DelegateGet_SquareDepthNotch(
			CopeVariable var, 
			string widthVarName, 
			string heightVarName, 
			string radiusVarName)
		{
			bool onRadiusVariable = var.NameIs(radiusVarName);
			bool onHeightVariable = var.NameIs(heightVarName);
			bool onWidthVariable = var.NameIs(widthVarName);
			
			// Width is handled by DelegateGet_SquareNotch, so this method acts only when the
			// variable is the depth radius or depth height.
			if(onRadiusVariable || onHeightVariable)
			{
				double radiusValue = 0.0;
				
				// Without a depth radius component the radius stays 0 and the height is returned
				// unshifted.
				if(var.EdgeComponents.ContainsKey(NotchComponentDepthRadius))
					var.EdgeComponents[NotchComponentDepthRadius].GetComponentValue(out radiusValue);
				
				if(onRadiusVariable)
				{
					var.SetValue(radiusValue);
				}
				else
					if (onWidthVariable)
				{
					double widthValue;

					var.EdgeComponents[NotchComponentDepthWidth].GetComponentValue(out widthValue);
					var.SetValue(widthValue + radiusValue);
				}
				else
					if (onHeightVariable)
				{
					double heightValue;

					var.EdgeComponents[NotchComponentDepthHeight].GetComponentValue(out heightValue);
					// A stored depth height of 0.15 with depth radius 0.05 gives back 0.2,
					// matching what the set delegate received.
					var.SetValue(heightValue + radiusValue);
				}
			}
		}
		
		/// <summary>
		/// Bounds delegate registered on every square notch pattern; it handles width, radius and
		/// height here, then chains to DelegateBounds_SquareDepthNotch for the depth variables.
		/// </summary>
		private bool DelegateBounds_SquareNotch(CopeVariable var, ref double min, ref double max)
		{
			bool handled = false;

			CopeVariable varWidth, varHeight, varDepthHeight, varRadius, varDepthRadius;

			// The piece length caps the width below.
			PieceView pieceView = var.Cope.PieceView;

			var.GetCoVariable(SpanVariableNames[0], out varWidth);
			var.GetCoVariable(SpanVariableNames[1], out varHeight);
			var.GetCoVariable(SpanVariableNames[2], out varDepthHeight);
			var.GetCoVariable(RadiusVariableNames[0], out varRadius);
			var.GetCoVariable(RadiusVariableNames[1], out varDepthRadius);

			double simulationUnitFactor = 1.0;
			
			double widthMax = varWidth.Value * simulationUnitFactor;
			double heightMax = varHeight.Value * simulationUnitFactor;
			
			// we can modify other cope sides when we modify one, so we need to
			// clamp within (internal) limits set by other cope sides.
			TALLENEX.Shared.Geometry.Vector2 copeSideBounds = GetLimitsDefinedByOtherCopeSidesForVariableBounds(var);
			
			// Starting from 0,0 means a variable matched by no branch reports a zero range unless
			// the depth delegate sets one.
			min = max = 0.0;

			if(var.NameIs(SpanVariableNames[0]))
			{
				// The width must hold the larger arc; with radius 0.05 and depth radius 0.08 the
				// minimum is 0.08. Patterns without a depth radius co-variable use the radius
				// alone.
				min = varDepthRadius == null ? varRadius.Value : Math.Max(varRadius.Value, varDepthRadius.Value);

				// The width may not pass the piece end or the limit set by the other cope sides.
				max = Math.Min(pieceView.PieceLength, copeSideBounds.X);
				handled = true;
			}
			else
			{
				// same for the webThk
				double webWidth, webHeight;
				GetInternalPlateLimitsForVariableBounds(var, out webWidth, out webHeight);

				// width/height phase is dependent on the radius component
				if(var.NameIs(RadiusVariableNames[0]))
				{
					// Same rule as the depth radius: no larger than the width or the height less
					// the web width; min stays 0 from the reset above.
					max = Math.Min(widthMax, heightMax - webWidth);
					handled = true;
				}
				else if(var.NameIs(SpanVariableNames[1]))
				{
					// width/height phase lines are dependent on the radius
					min = webWidth + varRadius.Value;
					max = Math.Min(webHeight, copeSideBounds.Y);
					handled = true;
				}
			}
			
			// The depth delegate sees the shared width name but has no width branch, so it changes
			// min and max only for the depth height and depth radius, whose branches above matched
			// nothing.
			handled |= DelegateBounds_SquareDepthNotch(
				var, 
				SpanVariableNames[0], //"width"
				SpanVariableNames[2], // "depthHeight"
				RadiusVariableNames[1]  // "depthRadius"
				, ref min,
				ref max);

			return handled;
		}

        /// <summary>
        /// Set delegate registered on every square notch pattern; all three coping-axis components
        /// must be present, as no key is checked before indexing.
        /// </summary>
        public void DelegateSet_SquareNotch(CopeVariable var)
        {
            CopeVariable varWidth, varHeight, varRadius;

			var.GetCoVariable(SpanVariableNames[0], out varWidth);
			var.GetCoVariable(SpanVariableNames[1], out varHeight);
			var.GetCoVariable(RadiusVariableNames[0], out varRadius);

            // Radius is stored as is; width and height are stored less the radius, e.g. the
            // defaults 0.2 and 0.05 store 0.15.
            var.EdgeComponents[NotchComponentRadius].SetComponentValue(varRadius.Value);
            var.EdgeComponents[NotchComponentWidth].SetComponentValue(varWidth.Value - varRadius.Value);
            var.EdgeComponents[NotchComponentHeight].SetComponentValue(varHeight.Value - varRadius.Value);

			// Depth components are then written from the same width and the depth height and depth
			// radius.
			DelegateSet_SquareDepthNotch(
				var, 
				SpanVariableNames[0], //"width" 
				SpanVariableNames[2], //"depthHeight"
				RadiusVariableNames[1]); // "depthRadius"
        }

        /// <summary>
        /// Get delegate registered on every square notch pattern; the radius component is read
        /// first because width and height are rebuilt by adding it to their stored value.
        /// </summary>
        public void DelegateGet_SquareNotch(CopeVariable var)
        {
            double radius;
			
			var.EdgeComponents[NotchComponentRadius].GetComponentValue(out radius);
			
			if(var.NameIs(RadiusVariableNames[0])) // "radius"
            {
                var.SetValue(radius);
            }
            else if(var.NameIs(SpanVariableNames[0])) //"width"
            {
                double width;

                var.EdgeComponents[NotchComponentWidth].GetComponentValue(out width);
                // A stored width of 0.15 with radius 0.05 gives back 0.2.
                var.SetValue(width + radius);
            }
            else if(var.NameIs(SpanVariableNames[1])) // "height"
            {
                double height;

                var.EdgeComponents[NotchComponentHeight].GetComponentValue(out height);
                var.SetValue(height + radius);
            }

			// Runs for every variable; the depth helper acts only on the depth radius and depth
			// height names and leaves others unchanged.
			DelegateGet_SquareDepthNotch(
				var, 
				SpanVariableNames[0], // "width"
				SpanVariableNames[2], // "depthHeight"
				RadiusVariableNames[1]); //"depthRadius"
        }

		/// <summary>
		/// Finishes a full-depth square notch on whatever mBuildCopePattern holds, so the caller
		/// must assign and populate it first; the pattern is then passed to AddPattern.
		/// </summary>
		private void AddSquareNotch(double defaultSideOffsetY, NotchSquareComponents copingAxisComponents)
		{
			string[] edgeRadiusComponent = {NotchComponentRadius};
			string[] edgeWidthComponent = {NotchComponentWidth};
			string[] edgeHeightComponent = {NotchComponentHeight};
			
			string[] diagramWidthExpressions = {NotchComponent_DiagramWidthExpression + "0", NotchComponent_DiagramWidthExpression + "1"};
			string[] diagramHeightExpressions = {NotchComponent_DiagramHeightExpression + "0", NotchComponent_DiagramHeightExpression + "1"};
 
			// The coping-axis diagram expressions are added as edge components.
			mBuildCopePattern.AddEdgeComponents(copingAxisComponents.diagramWidthExpressions);
			mBuildCopePattern.AddEdgeComponents(copingAxisComponents.diagramHeightExpressions);

            mBuildCopePattern.MapVariable(SpanVariableNames[0], 
                                          mDefaultNotchSize,   
                                          edgeWidthComponent,
                                          diagramWidthExpressions);
            // The height default is the notch size plus defaultSideOffsetY; every call shown
            // passes 0.0, giving 0.2.
            mBuildCopePattern.MapVariable(SpanVariableNames[1], 
                                          mDefaultNotchSize + defaultSideOffsetY,   
                                          edgeHeightComponent,
                                          diagramHeightExpressions);
            mBuildCopePattern.MapVariable(RadiusVariableNames[0], 
                                          mDefaultNotchRadius,
                                          edgeRadiusComponent);

			// Bounds and get/set delegates are attached before AddPattern.
			mBuildCopePattern.AddDelegateVariableBounds(DelegateBounds_SquareNotch);

			mBuildCopePattern.AddDelegateGetAndSet(DelegateGet_SquareNotch, DelegateSet_SquareNotch);

			AddPattern(mBuildCopePattern);
		}
		
		/// <summary>
		/// Like AddSquareNotch but also maps the depth height and depth radius and adds the
		/// depth-axis height diagram expressions.
		/// </summary>
		private void AddSquareNotchPartialDepth(double defaultSideOffsetY, NotchSquareComponents copingAxisComponents, NotchSquareComponents depthAxisComponents)
		{
			string[] edgeRadiusComponent = {NotchComponentRadius};
			string[] edgeDepthRadiusComponent = {NotchComponentDepthRadius};
			string[] edgeWidthComponent = {NotchComponentWidth};
			string[] edgeHeightComponent = {NotchComponentHeight};
			// The depth height variable drives both the depth height and the depth radius
			// components.
			string[] edgeDepthLeanComponent = {NotchComponentDepthHeight, NotchComponentDepthRadius};
			
			string[] diagramWidthExpressions = {NotchComponent_DiagramWidthExpression + "0", NotchComponent_DiagramWidthExpression + "1"};
			string[] diagramHeightExpressions = {NotchComponent_DiagramHeightExpression + "0", NotchComponent_DiagramHeightExpression + "1"};
			string[] diagramDepthLeanExpressions = {NotchComponentDepth_DiagramHeightExpression + "0", NotchComponentDepth_DiagramHeightExpression + "1"};

			mBuildCopePattern.AddEdgeComponents(copingAxisComponents.diagramWidthExpressions);
			mBuildCopePattern.AddEdgeComponents(copingAxisComponents.diagramHeightExpressions);
			mBuildCopePattern.AddEdgeComponents(depthAxisComponents.diagramHeightExpressions);

            mBuildCopePattern.MapVariable(SpanVariableNames[0],  
                                          mDefaultNotchSize,   
                                          edgeWidthComponent,
                                          diagramWidthExpressions);
            mBuildCopePattern.MapVariable(SpanVariableNames[1],  
                                          mDefaultNotchSize + defaultSideOffsetY,   
                                          edgeHeightComponent,
                                          diagramHeightExpressions);
            // Depth height starts at the notch size, 0.2, and depth radius at 0.05.
            mBuildCopePattern.MapVariable(SpanVariableNames[2],  
                                          mDefaultNotchSize, 
                                          edgeDepthLeanComponent,
                                          diagramDepthLeanExpressions);
            mBuildCopePattern.MapVariable(RadiusVariableNames[0], 
                                          mDefaultNotchRadius,
                                          edgeRadiusComponent);
            mBuildCopePattern.MapVariable(RadiusVariableNames[1], 
                                          mDefaultNotchRadius,
                                          edgeDepthRadiusComponent);

			mBuildCopePattern.AddDelegateVariableBounds(DelegateBounds_SquareNotch);
			
			mBuildCopePattern.AddDelegateGetAndSet(DelegateGet_SquareNotch, DelegateSet_SquareNotch);
			
			AddPattern(mBuildCopePattern);
		}
		
		/// <summary>
		/// Full-depth notch on the flange coping axis: the top-flange bottom and bottom-flange top
		/// profiles cut through, and both web faces get a full-span vertical line.
		/// </summary>
		private void Build_SquareNotch_Shared()
		{
			mBuildCopePattern = new CopePattern(
				IDNotchSquareBotFlangeTop_Full_UL, 
				CutTypeFlags.CornerNotchSquareFullDepth, 
				mProfilesUL, 
				mSidesLeftRight, 
				mCopingAxisFlanges,
				CopePattern.Flags.None);

			mBuildCopePattern.AddProfilePattern(mNotchSquareTFBotProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mNotchSquareBFTopProfileCutThrough);

			mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mEdgeLineVerticalDown));
			mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mEdgeLineVerticalDown));

			// Point expressions "tf0.x", "tf2.y" and "tf1.radius" become edge components before
			// AddSquareNotch maps the variables.
			mBuildCopePattern.AddEdgeComponents(new string[] {

				mNotchSquareTFBotComponents.Width,
				mNotchSquareTFBotComponents.Height,
				mNotchSquareTFBotComponents.Radius });

			AddSquareNotch(0.0, mNotchSquareTFBotComponents);
		}

		/// <summary>
		/// Two web-axis notches: the web-front top notch pairs with a web-rear bottom profile, and
		/// the web-front bottom notch with a web-rear top profile, all cut through.
		/// </summary>
		private void Build_SquareNotch_B()
		{
			// B only, web flange contained
			mBuildCopePattern = new CopePattern(
				IDNotchSquareWebFrontTop_B, 
				CutTypeFlags.CornerNotchSquare,
				mProfilesB, 
				mSidesLeftRight, 
				mCopingAxisWeb,
				CopePattern.Flags.None);

			mBuildCopePattern.AddProfilePattern(mNotchSquareWFTopProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mNotchSquareWRBotProfileCutThrough);

			mBuildCopePattern.AddEdgeComponents(new string[] {

				mNotchSquareWFTopComponents.Width,
				mNotchSquareWFTopComponents.Height,
				mNotchSquareWFTopComponents.Radius });

			AddSquareNotch(0.0, mNotchSquareWFTopComponents);

			// B only, web flange contained
			mBuildCopePattern = new CopePattern(
				IDNotchSquareWebFrontBot_B, 
				CutTypeFlags.CornerNotchSquare,
				mProfilesB, 
				mSidesLeftRight, 
				mCopingAxisWeb,
				CopePattern.Flags.None);

			mBuildCopePattern.AddProfilePattern(mNotchSquareWFBotProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mNotchSquareWRTopProfileCutThrough);

			mBuildCopePattern.AddEdgeComponents(new string[] {

				mNotchSquareWFBotComponents.Width,
				mNotchSquareWFBotComponents.Height,
				mNotchSquareWFBotComponents.Radius });

			// Uses the web-front bottom expressions: "wf0.x", "wf2.y" and "wf1.radius".
			AddSquareNotch(0.0, mNotchSquareWFBotComponents);
		}
	}
}
