/*
 * Defines two families of cope patterns, a bevelled double chamfer and a square centre notch, plus
 * the ID strings the patterns register under. Each Build_ method puts a new CopePattern in the
 * shared field mBuildCopePattern, adds its profiles and edge-component expressions, then calls an
 * Add helper. That helper maps user variables to components, attaches the bounds, get and set
 * delegates, and registers the pattern with AddPattern. Because every helper works on
 * mBuildCopePattern, each call must follow the setup of its own pattern. At run time the delegates
 * convert between the user variables and the geometric edge components.
 */
using System;
using System.Collections.Generic;

using TALLENEX.Shared.Geometry;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// CopeLibrary class.
    /// </summary>
    public partial class CopeLibrary
    {
		#region Bevelled Double Chamfer

		/// <summary>
		/// Finishes the pattern that Build_BevelledDoubleChamfer_I leaves in mBuildCopePattern, so
		/// it must run after that setup and not on its own.
		/// </summary>
		private void AddBevelledDoubleChamfer()
		{
			// Each user span variable drives exactly one component name, so these single-element
			// arrays tie each variable to one component.
			string[] notchTopWidthName = new string[] { BullNoseComponentTopWidth };
			string[] notchTopHeightName = new string[] { BullNoseComponentTopHeight };
			string[] notchBotWidthName = new string[] { BullNoseComponentBotWidth };
			string[] notchBotHeightName = new string[] { BullNoseComponentBotHeight };

			// All four spans start at the same library default notch size.
			double defaultNotchTopWidth = mDefaultNotchSize;
			double defaultNotchTopHeight = mDefaultNotchSize;
			double defaultNotchBotWidth = mDefaultNotchSize;
			double defaultNotchBotHeight = mDefaultNotchSize;

			// SpanVariableNames[0] to [3] are top width, top height, bottom width and bottom
			// height, in that order. The bullnose delegates below rely on this index order.
			mBuildCopePattern.MapVariable(SpanVariableNames[0], defaultNotchTopWidth, notchTopWidthName);
			mBuildCopePattern.MapVariable(SpanVariableNames[1], defaultNotchTopHeight, notchTopHeightName);
			mBuildCopePattern.MapVariable(SpanVariableNames[2], defaultNotchBotWidth, notchBotWidthName);
			mBuildCopePattern.MapVariable(SpanVariableNames[3], defaultNotchBotHeight, notchBotHeightName);
		
			// The bounds delegate limits the variables, and the get and set pair moves values
			// between the variables and the edge components.
			mBuildCopePattern.AddDelegateVariableBounds(DelegateBounds_BullNose);
			mBuildCopePattern.AddDelegateGetAndSet(DelegateGet_BullNose, DelegateSet_BullNose);
			
			// Every bevel starts at 45 degrees and a depth of 0.3. The three bevel component sets
			// added next sit on the bottom flange at indices 0, 1 and 2.
			double bevelledAngle = 45.0;
			double bevelDepth = 0.3;
			

			//Add Bevel Components
			AddBevelEdgeComponents(mBuildCopePattern, FaceType.BotFlange, 0, 0);//bevel0
			AddBevelEdgeComponents(mBuildCopePattern, FaceType.BotFlange, 0, 1);//bevel1
			AddBevelEdgeComponents(mBuildCopePattern, FaceType.BotFlange, 0, 2);//bevel2

			//Map Bevel Variables
			string[] bevelAngle = new string[] { "bevel00AngleA", "bevel01AngleA", "bevel02AngleA" };
			// One angle variable drives all three bevel angles, and one depth variable,
			// SpanVariableNames[4], drives all three depths, so the bevels can't be set apart
			// through these variables.
			string[] bevelDepthName = new string[] { "bevel00DepthA", "bevel01DepthA", "bevel02DepthA" };

			mBuildCopePattern.MapVariable(AngleVariableNames[0], bevelledAngle, bevelAngle);
			mBuildCopePattern.MapVariable(SpanVariableNames[4], bevelDepth, bevelDepthName);


			// Registers the finished pattern. After this call mBuildCopePattern can be replaced by
			// the next build.
			AddPattern(mBuildCopePattern);
		}
		
		/// <summary>
		/// Builds the I-profile bevelled double chamfer, cut through web front, web rear and both
		/// flanges. It then defines the named components the delegates read and write.
		/// </summary>
		private void Build_BevelledDoubleChamfer_I()
		{
			// Replaces whatever pattern was last being built; the profiles and components added
			// below all go onto this new instance.
			mBuildCopePattern = new CopePattern(
				IDBevelledDoubleChamferBotFlangeTop_Full_I,
				CutTypeFlags.DoubleChamferWithBevel,
				mProfilesI, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);

			//Profile
			mBuildCopePattern.AddProfilePattern(mBevelledDoubleChamferInternalPlateWFProfileCutThrough);//WF
			mBuildCopePattern.AddProfilePattern(mBevelledDoubleChamferInternalPlateWRProfileCutThrough);//WR
			mBuildCopePattern.AddProfilePattern(mBevelledDoubleChamferBFProfileCutThrough);//BF
			mBuildCopePattern.AddProfilePattern(mBevelledDoubleChamferTFProfileCutThrough);//TF

			//Add Variables
			mBuildCopePattern.AddEdgeComponents(BullNoseComponentTopWidth + "=-bf0.x");

			// Each entry binds a component name to an expression on a profile edge property. The
			// top width above reads bf0.x negated, and the inner-plate top width later reads wf0.x
			// negated in the same way. Heights come from the y of edges 0, 1 and 2.
			mBuildCopePattern.AddEdgeComponents(BullNoseComponentTopHeight + "=bf0.y");

			mBuildCopePattern.AddEdgeComponents(BullNoseComponentMidHeight + "=bf1.y");

			mBuildCopePattern.AddEdgeComponents(BullNoseComponentBotWidth + "=bf2.x");

			mBuildCopePattern.AddEdgeComponents(BullNoseComponentBotHeight + "=bf2.y");

			// The bevel angle and depth components point at the A-side bevel properties of flange
			// edges 0, 1 and 2.
			mBuildCopePattern.AddEdgeComponents(BullNoseComponentBevelAngle1 + "=bf0.bevelAngleA");
			mBuildCopePattern.AddEdgeComponents(BullNoseComponentBevelAngle2 + "=bf1.bevelAngleA");
			mBuildCopePattern.AddEdgeComponents(BullNoseComponentBevelAngle3 + "=bf2.bevelAngleA");

			mBuildCopePattern.AddEdgeComponents(BullNoseComponentBevelDepth1 + "=bf0.bevelDepthA");
			mBuildCopePattern.AddEdgeComponents(BullNoseComponentBevelDepth2 + "=bf1.bevelDepthA");
			mBuildCopePattern.AddEdgeComponents(BullNoseComponentBevelDepth3 + "=bf2.bevelDepthA");

			// The inner-plate components mirror the flange ones on the web-front profile.
			// DelegateSet_BullNose passes them to DelegateSet_Bevel.
			mBuildCopePattern.AddEdgeComponents(BullNoseComponentInnerPlateTopWidth + "=-wf0.x");

			mBuildCopePattern.AddEdgeComponents(BullNoseComponentInnerPlateTopHeight + "=wf0.y");

			mBuildCopePattern.AddEdgeComponents(BullNoseComponentInnerPlateMidHeight + "=wf1.y");

			mBuildCopePattern.AddEdgeComponents(BullNoseComponentInnerPlateBotWidth + "=wf2.x");

			mBuildCopePattern.AddEdgeComponents(BullNoseComponentInnerPlateBotHeight + "=wf2.y");

			// Variable mapping and delegates are added last, once every component name they refer
			// to exists on the pattern.
			AddBevelledDoubleChamfer();
		}
		
		/// <summary>
		/// Returns true when it sets a bound for one of the four span variables; min is left as
		/// passed in for them. Any other variable goes to the shared bevel bounds helper.
		/// </summary>
		private bool DelegateBounds_BullNose(CopeVariable var, ref double min, ref double max)
		{
			bool set = false;

			PieceView pieceView = var.Cope.PieceView;

			CopeVariable midHeightVar;
			// Despite the local name, SpanVariableNames[1] is the top height as mapped in
			// AddBevelledDoubleChamfer. The two heights each cap the other.
			var.GetCoVariable(SpanVariableNames[1], out midHeightVar);

			CopeVariable botHeightVar;
			var.GetCoVariable(SpanVariableNames[3], out botHeightVar);

			FaceType copingFace = var.GetCopingFace();

			double webHeight = pieceView.GetProfileView(copingFace).ProfileSize.Y;

			// other.X is a limit from the other cope sides of the piece. It caps both widths along
			// with the piece length.
			Vector2 other = GetLimitsDefinedByOtherCopeSidesForVariableBounds(var, false);

			// Top and bottom widths share one rule: max = min(piece length, other.X). With a 2000
			// piece and other.X of 1500, max is 1500.
			if (var.NameIs(SpanVariableNames[0]) || var.NameIs(SpanVariableNames[2]))
			{
				set = true;

				max = Math.Min(pieceView.PieceLength, other.X);
			}
			else if (var.NameIs(SpanVariableNames[1]))
			{
				set = true;

				// Top height may not exceed web height minus the current bottom height, so top
				// plus bottom never passes the web. With a web of 300 and a bottom of 80, max is
				// 220.
				max = webHeight - botHeightVar.Value;
			}
			else if (var.NameIs(SpanVariableNames[3]))
			{
				set = true;

				max = webHeight - midHeightVar.Value;
			}
			else
			{
				// Bevel angle and depth bounds come from the shared helper. The two null arguments
				// leave out whatever optional inputs it takes.
				Delegate_BevelVariableBounds(var, ref min, ref max, AngleVariableNames[0], SpanVariableNames[4], null, null);
			}

			return set;
		}

		/// <summary>
		/// Writes the four span values straight into their components, then derives the middle
		/// height. The bevel and inner-plate components are left to DelegateSet_Bevel.
		/// </summary>
		public void DelegateSet_BullNose(CopeVariable var)
		{
			CopeVariable topWVar;
			var.GetCoVariable(SpanVariableNames[0], out topWVar);

			CopeVariable topHVar;
			var.GetCoVariable(SpanVariableNames[1], out topHVar);

			CopeVariable botWVar;
			var.GetCoVariable(SpanVariableNames[2], out botWVar);

			CopeVariable botHVar;
			var.GetCoVariable(SpanVariableNames[3], out botHVar);

			// Each width and height component takes its variable's value unchanged.
			// DelegateGet_BullNose reads them back the same way.
			var.EdgeComponents[BullNoseComponentTopWidth].SetComponentValue(topWVar.Value);

			var.EdgeComponents[BullNoseComponentTopHeight].SetComponentValue(topHVar.Value);

			var.EdgeComponents[BullNoseComponentBotWidth].SetComponentValue(botWVar.Value);

			var.EdgeComponents[BullNoseComponentBotHeight].SetComponentValue(botHVar.Value);

			FaceType copingFace = var.GetCopingFace();

			double webHeight = var.Cope.PieceView.GetProfileView(copingFace).ProfileSize.Y;

			// The middle height is whatever the web has left: with a web of 300, a top of 100 and
			// a bottom of 80, it is 120. The bounds delegate keeps this from going negative.
			var.EdgeComponents[BullNoseComponentMidHeight].SetComponentValue(webHeight - (topHVar.Value + botHVar.Value));

			// Passes the inner-plate component names so the bevel helper can set the web-side
			// geometry from the same variables.
			DelegateSet_Bevel(var, 0, AngleVariableNames[0], SpanVariableNames[4], BullNoseComponentInnerPlateTopHeight, BullNoseComponentInnerPlateMidHeight,
				BullNoseComponentInnerPlateBotHeight, BullNoseComponentInnerPlateTopWidth, BullNoseComponentInnerPlateBotWidth);
		}
		
		/// <summary>
		/// Reads the component matching this variable's name back into it. Every variable then goes
		/// through DelegateGet_Bevel, which handles the bevel angle and depth.
		/// </summary>
		public void DelegateGet_BullNose(CopeVariable var)
		{
			if (var.NameIs(SpanVariableNames[0]))//TopWidthName
			{
				double value;
				var.EdgeComponents[BullNoseComponentTopWidth].GetComponentValue(out value);
				var.SetValue(value);
			}
			else if (var.NameIs(SpanVariableNames[1]))//TopHeightName
			{
				double value;
				var.EdgeComponents[BullNoseComponentTopHeight].GetComponentValue(out value);
				var.SetValue(value);
			}
			else if (var.NameIs(SpanVariableNames[2]))//BotWidthName
			{
				double value;
				var.EdgeComponents[BullNoseComponentBotWidth].GetComponentValue(out value);
				var.SetValue(value);
			}
			else if (var.NameIs(SpanVariableNames[3]))//BotHeightName
			{
				double value;
				var.EdgeComponents[BullNoseComponentBotHeight].GetComponentValue(out value);
				var.SetValue(value);
			}

			// Runs for every variable, not only bevel ones, so the bevel helper must ignore names
			// it does not handle.
			DelegateGet_Bevel(var, 0, 0, AngleVariableNames[0], SpanVariableNames[4]);
		}
		#endregion //Bevelled Double Chamfer
		#region NotchSquareCentre
		
		
		/// <summary>
		/// Registered IDs for square centre notches: bottom flange, top flange and web front, full
		/// or partial depth, with _I or _M profile suffixes.
		/// </summary>
		public static string IDNotchCentre_BF_Full_I { get { return "NotchSquareCentreBotFlange_Full_I"; } }

		public static string IDNotchCentre_WF_Full_I { get { return "NotchSquareCentreWebFront_Full_I"; } }

		public static string IDNotchCentre_BF_Full_M { get { return "NotchSquareCentreBotFlange_Full_M"; } }

		public static string IDNotchCentre_WF_Full_M { get { return "NotchSquareCentreWebFront_Full_M"; } }

		public static string IDNotchCentre_BF_Partial_I { get { return "NotchSquareCentreBotFlange_Partial_I"; } }

		public static string IDNotchCentre_TF_Partial_I { get { return "NotchSquareCentreTopFlange_Partial_I"; } }

		/// <summary>
		/// Component names written by DelegateSet_CentreNotch_IM and read by
		/// DelegateGet_CentreNotch. The two widths always get the same value, and so do the two
		/// radii.
		/// </summary>
		public static string CentreNotchComponentWidth0 { get { return "notchWidth0"; } }

		public static string CentreNotchComponentWidth1 { get { return "notchWidth1"; } }

		public static string CentreNotchComponentHeight0 { get { return "notchHeight0"; } }

		public static string CentreNotchComponentHeight1 { get { return "notchHeight1"; } }

		public static string CentreNotchComponentHeight2 { get { return "notchHeight2"; } }

		public static string CentreNotchComponentRadius0 { get { return "notchRadius0"; } }

		public static string CentreNotchComponentRadius1 { get { return "notchRadius1"; } }
		
		/// <summary>
		/// Fills the per-face component sets and the shared centre notch edge pattern.
		/// Build_SquareCentreNotch uses these fields, so this must run first.
		/// </summary>
		private void BuildNotchSquareCentreComponents()
		{
			// Each face gets the same seven expressions with its own prefix. The second width
			// reads edge 5's x negated, and the radii come from edges 2 and 4.
			mNotchSquareCentreBFComponents = new NotchSquareCentreComponents(
				"bf1.x", "-bf5.x", "bf3.y", "bf0.y", "bf6.y", "bf2.radius", "bf4.radius");

			mNotchSquareCentreTFComponents = new NotchSquareCentreComponents(
				"tf1.x", "-tf5.x", "tf3.y", "tf0.y", "tf6.y", "tf2.radius", "tf4.radius");

			mNotchSquareCentreWFComponents = new NotchSquareCentreComponents(
				"wf1.x", "-wf5.x", "wf3.y", "wf0.y", "wf6.y", "wf2.radius", "wf4.radius");

			mNotchSquareCentreWRComponents = new NotchSquareCentreComponents(
				"wr1.x", "-wr5.x", "wr3.y", "wr0.y", "wr6.y", "wr2.radius", "wr4.radius");

			// Centre Notch (Square)
			mNotchSquareCentrePattern = new List<EdgePattern>() {
				mEdgeLineVerticalDown,
				mEdgeLineHorizRight,
				mArcEdgeTRQuadrantCW,
				mEdgeLineVerticalDown,
				mArcEdgeBRQuadrantCW,
				mEdgeLineHorizLeft,
				mEdgeLineVerticalDown
			};

			// make corners optional
			mNotchSquareCentrePattern[2] = mNotchSquareCentrePattern[2].CloneAndSetOptional();
			// Edges 2 and 4 are the quarter-circle corners. Setting them optional lets the pattern
			// match a notch with or without corner arcs. The returned copies replace the list
			// entries.
			mNotchSquareCentrePattern[4] = mNotchSquareCentrePattern[4].CloneAndSetOptional();

			mNotchSquareCentreBFProfile = new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, false, mNotchSquareCentrePattern);
			mNotchSquareCentreTFProfile = new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, false, mNotchSquareCentrePattern);

			// The same edge list is used for each face twice: once with the boolean flag false,
			// once true for the CutThrough variants.
			mNotchSquareCentreBFProfileCutThrough = new ProfilePattern(FaceType.BotFlange, CopeSpan.Full, true, mNotchSquareCentrePattern);
			mNotchSquareCentreTFProfileCutThrough = new ProfilePattern(FaceType.TopFlange, CopeSpan.Full, true, mNotchSquareCentrePattern);

			mNotchSquareCentreWFProfile = new ProfilePattern(FaceType.WebFront, CopeSpan.Full, false, mNotchSquareCentrePattern);
			mNotchSquareCentreWRProfile = new ProfilePattern(FaceType.WebRear, CopeSpan.Full, false, mNotchSquareCentrePattern);

			mNotchSquareCentreWFProfileCutThrough = new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mNotchSquareCentrePattern);
			mNotchSquareCentreWRProfileCutThrough = new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mNotchSquareCentrePattern);
		}
		
		/// <summary>
		/// The only entry point for the square centre notch library.
		/// </summary>
		private void BuildNotchSquareCentreLibrary()
		{
			Build_SquareCentreNotch();
		}
		
		#region NotchSquareCentre_Build
		/// <summary>
		/// Registers six patterns in order, each by replacing mBuildCopePattern, adding profiles,
		/// then calling AddCentreNotch or AddPatrialDepthCentreNotch. A profile added after that
		/// call would land on the next pattern.
		/// </summary>
		private void Build_SquareCentreNotch()
		{
			//full depth on BF
			mBuildCopePattern = new CopePattern(IDNotchCentre_BF_Full_I,
				CutTypeFlags.CentreNotchSquareFullDepth,
				mProfilesI, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);

			// profiles
			mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebFront, CopeSpan.Full, true, mEdgeLineVerticalDown));
			// Only the I-profile full-depth flange notch also needs straight vertical cut-through
			// lines on web front and rear; the M version below adds no web profiles.
			mBuildCopePattern.AddProfilePattern(new ProfilePattern(FaceType.WebRear, CopeSpan.Full, true, mEdgeLineVerticalDown));
			mBuildCopePattern.AddProfilePattern(mNotchSquareCentreTFProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mNotchSquareCentreBFProfileCutThrough);

			AddCentreNotch(mNotchSquareCentreBFComponents);

			//partial depth on BF
			mBuildCopePattern = new CopePattern(IDNotchCentre_BF_Partial_I,
				CutTypeFlags.CentreNotchSquarePartialDepth,
				mProfilesI, mSidesLeftRight, FaceType.BotFlange, CopePattern.Flags.None);

			// profiles
			mBuildCopePattern.AddProfilePattern(mNotchSquareCentreBFProfile);
			// The partial-depth patterns take a single face as coping axis instead of an axis set.
			// They pair the flange notch with the square-notch web profiles for the depth cut.
			mBuildCopePattern.AddProfilePattern(mNotchSquareWFBotProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mNotchSquareWRTopProfileCutThrough);

			// The depth-axis components add the third span and second radius variables handled by
			// the square depth-notch delegates.
			AddPatrialDepthCentreNotch(mNotchSquareCentreBFComponents, mDepthAxisNotchSquareWFBotComponents);

			//partial depth on TF
			mBuildCopePattern = new CopePattern(IDNotchCentre_TF_Partial_I,
				CutTypeFlags.CentreNotchSquarePartialDepth,
				mProfilesI, mSidesLeftRight, FaceType.TopFlange, CopePattern.Flags.None);

			// profiles
			mBuildCopePattern.AddProfilePattern(mNotchSquareCentreTFProfile);
			mBuildCopePattern.AddProfilePattern(mNotchSquareWFTopProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mNotchSquareWRBotProfileCutThrough);

			AddPatrialDepthCentreNotch(mNotchSquareCentreTFComponents, mDepthAxisNotchSquareWFTopComponents);

			//full depth on WF
			mBuildCopePattern = new CopePattern(IDNotchCentre_WF_Full_I,
				CutTypeFlags.CentreNotchSquareFullDepth,
				mProfilesI, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);

			// profiles
			mBuildCopePattern.AddProfilePattern(mNotchSquareCentreWFProfileCutThrough);
			// The web-front full-depth notch cuts both web faces, with web front components
			// driving the geometry.
			mBuildCopePattern.AddProfilePattern(mNotchSquareCentreWRProfileCutThrough);

			AddCentreNotch(mNotchSquareCentreWFComponents);

			//full depth on BF
			mBuildCopePattern = new CopePattern(IDNotchCentre_BF_Full_M,
				CutTypeFlags.CentreNotchSquareFullDepth,
				mProfilesM, mSidesLeftRight, mCopingAxisFlanges, CopePattern.Flags.None);

			// profiles
			mBuildCopePattern.AddProfilePattern(mNotchSquareCentreTFProfileCutThrough);
			// The M-profile flange notch uses only the two flange profiles.
			mBuildCopePattern.AddProfilePattern(mNotchSquareCentreBFProfileCutThrough);

			AddCentreNotch(mNotchSquareCentreBFComponents);

			//full depth on WF
			mBuildCopePattern = new CopePattern(IDNotchCentre_WF_Full_M,
				CutTypeFlags.CentreNotchSquareFullDepth,
				mProfilesM, mSidesLeftRight, mCopingAxisWeb, CopePattern.Flags.None);

			// profiles
			mBuildCopePattern.AddProfilePattern(mNotchSquareCentreWFProfileCutThrough);
			mBuildCopePattern.AddProfilePattern(mNotchSquareCentreWRProfileCutThrough);

			AddCentreNotch(mNotchSquareCentreWFComponents);
		}
		
		/// <summary>
		/// Maps width, height and radius onto the current pattern and registers it. The width
		/// variable sets both width components and the radius sets both corner radii, which keeps
		/// the notch symmetric.
		/// </summary>
		private void AddCentreNotch(NotchSquareCentreComponents copingAxisComponents)
		{
			// The diagram expression names get suffixes 0 to 2, matching the three entries added
			// from the component set.
			string[] radius0Name = new string[] { CentreNotchComponentRadius0, CentreNotchComponentRadius1 };
			string[] width0Name = new string[] { CentreNotchComponentWidth0, CentreNotchComponentWidth1 };
			string[] height0Name = new string[] { CentreNotchComponentHeight0 };

			string[] diagramWidthExpressions = new string[] { NotchComponent_DiagramWidthExpression + "0", 
				NotchComponent_DiagramWidthExpression + "1", NotchComponent_DiagramWidthExpression + "2" };
			
			string[] diagramHeightExpressions = new string[] { NotchComponent_DiagramHeightExpression + "0",
				NotchComponent_DiagramHeightExpression + "1", NotchComponent_DiagramHeightExpression + "2" };
			
			// Components must be on the pattern before MapVariable refers to them by name.
			mBuildCopePattern.AddEdgeComponents(copingAxisComponents.Width);
			mBuildCopePattern.AddEdgeComponents(copingAxisComponents.Height);
			mBuildCopePattern.AddEdgeComponents(copingAxisComponents.Radius);

			mBuildCopePattern.AddEdgeComponents(copingAxisComponents.diagramWidthExpressions);
			mBuildCopePattern.AddEdgeComponents(copingAxisComponents.diagramHeightExpressions);

			// Width and height also drive the diagram expressions. Radius has none.
			mBuildCopePattern.MapVariable(SpanVariableNames[0], mDefaultNotchSize, width0Name, diagramWidthExpressions);
			mBuildCopePattern.MapVariable(SpanVariableNames[1], mDefaultNotchSize, height0Name, diagramHeightExpressions);
			mBuildCopePattern.MapVariable(RadiusVariableNames[0], mDefaultNotchRadius, radius0Name);

			// Matching requires Y-axis symmetry, consistent with the set delegate writing equal
			// values to both sides.
			mBuildCopePattern.AddDelegateMatch(DelegateMatch_MustBeSymetricalInYaxis, null);
			mBuildCopePattern.AddDelegateGetAndSet(DelegateGet_CentreNotch, DelegateSet_CentreNotch_IM);
			mBuildCopePattern.AddDelegateVariableBounds(DelegateBounds_CentreNotch);

			// Registers the pattern held in mBuildCopePattern at the time of the call.
			AddPattern(mBuildCopePattern);
		}
		
		/// <summary>
		/// Like AddCentreNotch but also maps a depth span, SpanVariableNames[2], and a depth
		/// radius, RadiusVariableNames[1], onto the depth-axis components.
		/// </summary>
		private void AddPatrialDepthCentreNotch(NotchSquareCentreComponents copingAxisComponents,
			NotchSquareComponents depthAxisComponents)
		{
			string[] radius0Name = new string[] { CentreNotchComponentRadius0, CentreNotchComponentRadius1 };
			// The depth radius name also appears in height1Name, so both the depth span and the
			// second radius variable map to that component.
			string[] radius1Name = new string[] { NotchComponentDepthRadius };

			string[] width0Name = new string[] { CentreNotchComponentWidth0, CentreNotchComponentWidth1 };
			string[] height0Name = new string[] { CentreNotchComponentHeight0 };
			// The depth span drives the depth height and the depth radius component, with two
			// diagram depth expressions suffixed 0 and 1.
			string[] height1Name = new string[] { NotchComponentDepthHeight, NotchComponentDepthRadius };

			string[] diagramWidthExpressions = new string[] { NotchComponent_DiagramWidthExpression + "0", NotchComponent_DiagramWidthExpression + "1", NotchComponent_DiagramWidthExpression + "2" };
			string[] diagramHeightExpressions = new string[] { NotchComponent_DiagramHeightExpression + "0", NotchComponent_DiagramHeightExpression + "1", NotchComponent_DiagramHeightExpression + "2" };
			string[] diagramDepthExpressions = new string[] { NotchComponentDepth_DiagramHeightExpression + "0", NotchComponentDepth_DiagramHeightExpression + "1" };

			mBuildCopePattern.AddEdgeComponents(copingAxisComponents.Width);
			mBuildCopePattern.AddEdgeComponents(copingAxisComponents.Height);
			mBuildCopePattern.AddEdgeComponents(copingAxisComponents.Radius);
			mBuildCopePattern.AddEdgeComponents(copingAxisComponents.diagramWidthExpressions);
			mBuildCopePattern.AddEdgeComponents(copingAxisComponents.diagramHeightExpressions);

			mBuildCopePattern.AddEdgeComponents(depthAxisComponents.Height);
			mBuildCopePattern.AddEdgeComponents(depthAxisComponents.Width);
			mBuildCopePattern.AddEdgeComponents(depthAxisComponents.Radius);
			mBuildCopePattern.AddEdgeComponents(depthAxisComponents.diagramHeightExpressions);
			mBuildCopePattern.AddEdgeComponents(depthAxisComponents.diagramWidthExpressions);

			mBuildCopePattern.MapVariable(SpanVariableNames[0], mDefaultNotchSize, width0Name, diagramWidthExpressions);
			mBuildCopePattern.MapVariable(SpanVariableNames[1], mDefaultNotchSize, height0Name, diagramHeightExpressions);
			// Mapping order here fixes which co-variables exist. Full-depth patterns from
			// AddCentreNotch map no SpanVariableNames[2] and no RadiusVariableNames[1].
			mBuildCopePattern.MapVariable(SpanVariableNames[2], mDefaultNotchSize, height1Name, diagramDepthExpressions);
			mBuildCopePattern.MapVariable(RadiusVariableNames[0], mDefaultNotchRadius, radius0Name);
			mBuildCopePattern.MapVariable(RadiusVariableNames[1], mDefaultNotchRadius, radius1Name);

			mBuildCopePattern.AddDelegateMatch(DelegateMatch_MustBeSymetricalInYaxis, null);
			mBuildCopePattern.AddDelegateGetAndSet(DelegateGet_CentreNotch, DelegateSet_CentreNotch_IM);
			mBuildCopePattern.AddDelegateVariableBounds(DelegateBounds_CentreNotch);

			AddPattern(mBuildCopePattern);
		}
		
		/// <summary>
		/// Sets min and max by variable name, then ORs in the square depth-notch bounds. This lets
		/// one delegate serve both full and partial patterns.
		/// </summary>
		public bool DelegateBounds_CentreNotch(CopeVariable var,
			ref double min, ref double max)
		{
			bool set = false;

			PieceView pieceView = var.Cope.PieceView;

			CopeVariable widthVar;
			var.GetCoVariable(SpanVariableNames[0], out widthVar);

			CopeVariable heightVar;
			var.GetCoVariable(SpanVariableNames[1], out heightVar);

			CopeVariable web0HeightVar;
			var.GetCoVariable(SpanVariableNames[2], out web0HeightVar);

			CopeVariable radius0Var;
			var.GetCoVariable(RadiusVariableNames[0], out radius0Var);

			CopeVariable radius1Var;
			var.GetCoVariable(RadiusVariableNames[1], out radius1Var);

			Vector2 other = GetLimitsDefinedByOtherCopeSidesForVariableBounds(var, false);

			if (var.NameIs(SpanVariableNames[0]))//WidthName
			{
				// The width may not be smaller than the largest corner radius. A null second
				// radius is treated as absent, as in full-depth patterns. Radii 8 and 12 give min
				// 12.
				min = (radius1Var == null) ? radius0Var.Value : Math.Max((double)radius0Var.Value, (double)radius1Var.Value);

				// The width cap is the piece length or the other sides' limit, whichever is
				// smaller.
				max = Math.Min(pieceView.PieceLength, other.X);

				set = true;
			}
			else if (var.NameIs(SpanVariableNames[1]))//HeightName
			{
				// Uses the first coping axis of the pattern to pick the profile whose height
				// bounds the notch.
				FaceType copingFace = var.Pattern.CopePattern.CopingAxes[0];

				ProfileView profileView = pieceView.GetProfileView(copingFace);

				// Height bounds are set only when the profile has internal plates; otherwise set
				// stays false for the height.
				if (profileView != null && profileView.NumInternalPlates > 0)
				{
					double webHeight = profileView.ProfileSize.Y;

					double plateThickness = profileView.GetInternalPlateThickness();

					if (profileView.InternalPlateIsInCentreOfProfile())
					{
						// A centred plate must fit inside the notch with room for both corners.
						// With a thickness of 10 and a radius of 5, min is 20.
						min = plateThickness + ((double)radius0Var.Value * 2.0);
	
						max = Math.Min(webHeight, other.X);

						set = true;
					}
					else
					{
						// With an off-centre plate the notch needs only room for two corners but
						// must clear two plate thicknesses. A web of 300 and a thickness of 10 cap
						// it at 280 or other.X.
						min = (double)radius0Var.Value * 2.0;

						max = Math.Min(webHeight - (plateThickness * 2.0), other.X);

						set = true;
					}
				}
			}
			else if (var.NameIs(RadiusVariableNames[0]))
			{
				// The radius is capped by the width and by half the height so both corners fit. A
				// width of 40 and a height of 30 give max 15.
				max = Math.Min((double)widthVar.Value, (double)heightVar.Value * 0.5);

				set = true;
			}

			// Runs for every variable so the depth-related names get their bounds too.
			set |= DelegateBounds_SquareDepthNotch(var, SpanVariableNames[0], SpanVariableNames[2], RadiusVariableNames[1],
				ref min, ref max);

			return set;
		}

		/// <summary>
		/// Turns the user width, height and radius into edge lengths that exclude the corner arcs,
		/// then fills the gaps above and below the notch. The depth part is done by the square
		/// depth-notch helper.
		/// </summary>
		public void DelegateSet_CentreNotch_IM(CopeVariable var)
		{
			#region CentreNotch

			CopeVariable widthVar;
			var.GetCoVariable(SpanVariableNames[0], out widthVar);

			CopeVariable heightVar;
			var.GetCoVariable(SpanVariableNames[1], out heightVar);

			CopeVariable radiusVar0;
			var.GetCoVariable(RadiusVariableNames[0], out radiusVar0);

			PieceView pieceView = var.Cope.PieceView;

			FaceType copingFace = var.Pattern.CopePattern.CopingAxes[0];

			double webHeight = pieceView.GetProfileView(copingFace).ProfileSize.Y;

			// The straight width runs to the start of the arc. With a width of 100 and a radius of
			// 10, both width components are 90.
			var.EdgeComponents[CentreNotchComponentWidth0].SetComponentValue(widthVar.Value - radiusVar0.Value);
			var.EdgeComponents[CentreNotchComponentWidth1].SetComponentValue(widthVar.Value - radiusVar0.Value);

			// The straight vertical edge loses a radius at each corner. A height of 60 and a
			// radius of 10 give 40.
			var.EdgeComponents[CentreNotchComponentHeight0].SetComponentValue(heightVar.Value - radiusVar0.Value * 2.0);

			// The notch sits centred in the web, leaving equal gaps. A web of 200 and a height of
			// 60 give 70 above and 70 below.
			double heightDiff = (webHeight - heightVar.Value) * 0.5;
			var.EdgeComponents[CentreNotchComponentHeight1].SetComponentValue(heightDiff);
			var.EdgeComponents[CentreNotchComponentHeight2].SetComponentValue(heightDiff);

			// Both corners get the same radius, which the Y-axis symmetry match also requires.
			var.EdgeComponents[CentreNotchComponentRadius0].SetComponentValue(radiusVar0.Value);
			var.EdgeComponents[CentreNotchComponentRadius1].SetComponentValue(radiusVar0.Value);
			#endregion //CentreNotch

			// Uses the width, the depth span and the second radius. In full-depth patterns the
			// last two are not mapped.
			DelegateSet_SquareDepthNotch(var, SpanVariableNames[0], SpanVariableNames[2], RadiusVariableNames[1]);
		}
		
		/// <summary>
		/// Reverses DelegateSet_CentreNotch_IM: it reads radius0 first because width and height are
		/// rebuilt from their straight parts plus the radius.
		/// </summary>
		public void DelegateGet_CentreNotch(CopeVariable var)
		{
			double value;

			// The radius is read for every variable, since width and height need it. Only the
			// radius variable takes it directly.
			var.EdgeComponents[CentreNotchComponentRadius0].GetComponentValue(out value);

			if (var.NameIs(RadiusVariableNames[0]))
			{
				var.SetValue(value);
			}

			if (var.NameIs(SpanVariableNames[0]))//WidthName
			{
				double value1;
				var.EdgeComponents[CentreNotchComponentWidth0].GetComponentValue(out value1);
				// Width equals the straight part plus one radius: 90 + 10 gives back 100.
				var.SetValue(value1 + value);
			}
			else if (var.NameIs(SpanVariableNames[1]))//HeightName
			{
				double value1;
				var.EdgeComponents[CentreNotchComponentHeight0].GetComponentValue(out value1);
				// Height equals the straight part plus two radii: 40 + 2 × 10 gives back 60.
				var.SetValue(value1 + value * 2.0);
			}
			else if (var.NameIs(RadiusVariableNames[0]))
			{
				double value1;
				var.EdgeComponents[CentreNotchComponentRadius0].GetComponentValue(out value1);
				var.SetValue(value1);
			}
	
			// Runs for every variable so the depth variables are read from their own components.
			DelegateGet_SquareDepthNotch(var, SpanVariableNames[0], SpanVariableNames[2], RadiusVariableNames[1]);
		}
		#endregion
		#endregion //NotchSquareCentre
		
		#region Notches Chamfered

		/// <summary>
		/// Registered IDs for chamfered notches. Each getter returns its own name without the ID
		/// prefix, covering faces, top or bottom ends, full, partial or only variants, and profile
		/// suffixes.
		/// </summary>
		public static string IDNotchChamferedWebFrontTop_B { get { return "NotchChamferedWebFrontTop_B"; } }

		public static string IDNotchChamferedWebFrontBot_B { get { return "NotchChamferedWebFrontBot_B"; } }

		public static string IDNotchChamferedWebFrontTop_I { get { return "NotchChamferedWebFrontTop_I"; } }

		public static string IDNotchChamferedWebFrontBot_I { get { return "NotchChamferedWebFrontBot_I"; } }

		public static string IDNotchChamferedBotFlangeTop_Full_I { get { return "NotchChamferedBotFlangeTop_Full_I"; } }

		public static string IDNotchChamferedBotFlangeBot_Full_I { get { return "NotchChamferedBotFlangeBot_Full_I"; } }

		public static string IDNotchChamferedBotFlangeTop_Partial_I { get { return "NotchChamferedBotFlangeTop_Partial_I"; } }

		public static string IDNotchChamferedBotFlangeBot_Partial_I { get { return "NotchChamferedBotFlangeBot_Partial_I"; } }

		public static string IDNotchChamferedTopFlangeTop_Partial_I { get { return "NotchChamferedTopFlangeTop_Partial_I"; } }

		public static string IDNotchChamferedTopFlangeBot_Partial_I { get { return "NotchChamferedTopFlangeBot_Partial_I"; } }
		
		public static string IDNotchChamferedBotFlangeOnlyTop_I { get { return "NotchChamferedBotFlangeOnlyTop_I"; } }

		public static string IDNotchChamferedBotFlangeOnlyBot_I { get { return "NotchChamferedBotFlangeOnlyBot_I"; } }
		
		public static string IDNotchChamferedTopFlangeOnlyTop_I { get { return "NotchChamferedTopFlangeOnlyTop_I"; } }

		public static string IDNotchChamferedTopFlangeOnlyBot_I { get { return "NotchChamferedTopFlangeOnlyBot_I"; } }


		public static string IDNotchChamferedWebFrontTop_U { get { return "NotchChamferedWebFrontTop_U"; } }

		public static string IDNotchChamferedWebFrontBot_U { get { return "NotchChamferedWebFrontBot_U"; } }


		public static string IDNotchChamferedBotFlangeOnlyBot_U { get { return "NotchChamferedBotFlangeOnlyBot_U"; } }
		

		public static string IDNotchChamferedTopFlangeOnlyTop_U { get { return "NotchChamferedTopFlangeOnlyTop_U"; } }


		public static string IDNotchChamferedBotFlangeTop_Partial_U { get { return "NotchChamferedBotFlangeTop_Partial_U"; } }

		public static string IDNotchChamferedTopFlangeBot_Partial_U { get { return "NotchChamferedTopFlangeBot_Partial_U"; } }


		public static string IDNotchChamferedWebFrontBot_L { get { return "NotchChamferedWebFrontBot_L"; } }

		public static string IDNotchChamferedWebFrontOnlyTop_L { get { return "NotchChamferedWebFrontOnlyTop_L"; } }


		public static string IDNotchChamferedTopFlangeOnlyTop_L { get { return "NotchChamferedTopFlangeOnlyTop_L"; } }

		public static string IDNotchChamferedBotFlangeTop_Full_UL { get { return "NotchChamferedBotFlangeTop_Full_UL"; } }



		public static string IDNotchChamferedWebFrontTop_T { get { return "NotchChamferedWebFrontTop_T"; } }

		public static string IDNotchChamferedWebFrontBot_T { get { return "NotchChamferedWebFrontBot_T"; } }

		public static string IDNotchChamferedBotFlangeTop_Full_T { get { return "NotchChamferedBotFlangeTop_Full_T"; } }

		public static string IDNotchChamferedBotFlangeBot_Full_T { get { return "NotchChamferedBotFlangeBot_Full_T"; } }

		public static string IDNotchChamferedBotFlangeTop_Partial_T { get { return "NotchChamferedBotFlangeTop_Partial_T"; } }

		public static string IDNotchChamferedBotFlangeBot_Partial_T { get { return "NotchChamferedBotFlangeBot_Partial_T"; } }

		public static string IDNotchChamferedBotFlangeOnlyTop_T { get { return "NotchChamferedBotFlangeOnlyTop_T"; } }

		public static string IDNotchChamferedBotFlangeOnlyBot_T { get { return "NotchChamferedBotFlangeOnlyBot_T"; } }


		public static string IDNotchChamferedBotFlangeTop_Full_M { get { return "NotchChamferedBotFlangeTop_Full_M"; } }

		public static string IDNotchChamferedBotFlangeBot_Full_M { get { return "NotchChamferedBotFlangeBot_Full_M"; } }

		public static string IDNotchChamferedWebFrontTop_Full_M { get { return "NotchChamferedWebFrontTop_Full_M"; } }

		public static string IDNotchChamferedWebFrontBot_Full_M { get { return "NotchChamferedWebFrontBot_Full_M"; } }

		public static string IDNotchChamferedBotFlangeTop_Partial_M { get { return "NotchChamferedBotFlangeTop_Partial_M"; } }

		public static string IDNotchChamferedBotFlangeBot_Partial_M { get { return "NotchChamferedBotFlangeBot_Partial_M"; } }

		public static string IDNotchChamferedTopFlangeTop_Partial_M { get { return "NotchChamferedTopFlangeTop_Partial_M"; } }

		public static string IDNotchChamferedTopFlangeBot_Partial_M { get { return "NotchChamferedTopFlangeBot_Partial_M"; } }
		#endregion //Notches Chamfered
    }
}
