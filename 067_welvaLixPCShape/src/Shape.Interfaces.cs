/*
 * Declares two contracts for shape objects. _Shape covers shape properties, loading by key, leg
 * and shape validation, component drawing and erasing, point ordering, bend deduction and copying.
 * IShapeCreateModify adds keys, saving, deleting and hit tests that check whether a point lies on
 * a line, arc or bar form. Only signatures are given here, so results, shared state and any needed
 * call order come from the implementing classes.
 */
using System;
using System.Runtime.InteropServices;
using welvaLix.PC.Shape.Graphics;
using welvaLix.PC.Shape.Collections;
using welvaLix.PC.Shape.Consolidation;

namespace welvaLix.PC.Shape
{
	/// <summary>
	/// The fixed Guid gives this interface the same COM identity across builds, and COM clients
	/// bind to it. Changing the value breaks clients that were built against the old one.
	/// </summary>
	[Guid("8105464A-0922-41fd-B2C8-2E4AFB6C7832")]
	public interface _Shape
	{
		string ShpNameID
		{
			get;
			set;
		}

		string CompanyID
		{
			get;
			set;
		}

		string FieldMsg
		{
			get;
			set;
		}

		string ShopMsg
		{
			get;
			set;
		}

		string ShpDesc
		{
			get;
			set;
		}

		short Generic
		{
			get;
			set;
		}

		short Vary
		{
			get;
			set;
		}

		bool IsVariable
		{
			get;
			set;
		}

		string HvyOrLgt
		{
			get;
			set;
		}

		int GridScale
		{
			get;
			set;
		}

		System.DateTime Created
		{
			get;
			set;
		}

		string CreatedBy
		{
			get;
			set;
		}

		System.DateTime Modified
		{
			get;
			set;
		}

		string ModifiedBy
		{
			get;
			set;
		}

		short PrintAdditionalTags
		{
			get;
			set;
		}

		/// <summary>
		/// ShpException and ModuleName have only getters, so callers can read them through this
		/// interface but cannot assign them.
		/// </summary>
		ShapeException ShpException
		{
			get;
		}

		string ConnectionString
		{
			get;
			set;
		}

		int LanguageID
		{
			get;
			set;
		}

		string ModuleName
		{
			get;
		}

		welvaLix.PC.Shape.Graphics.Point Camera
		{
			get;
			set;
		}

		welvaLix.PC.Shape.Graphics.Point LastPoint
		{
			get;
			set;
		}

		string UML
		{
			get;
			set;
		}

		bool IsOnTheFly
		{
			get;
			set;
		}

		bool FailedValidation
		{
			get;
			set;
		}

		int OvrdOutputResolution
		{
			get;
			set;
		}

		int RightEndPrepKey
		{
			get;
			set;
		}

		int LeftEndPrepKey
		{
			get;
			set;
		}

		welvaLix.PC.Shape.Graphics.Point HomePoint
		{
			get;
			set;
		}

		int PinSz
		{
			get;
			set;
		}

		double BarDiam
		{
			get;
			set;
		}

		string FontName
		{
			get;
			set;
		}

		int FontSize
		{
			get;
			set;
		}

		ComponentCollection Components
		{
			get;
			set;
		}

		RuleCollection Rules
		{
			get;
			set;
		}

		welvaLix.PC.Common.BendClass.DAL.BendClassDS LocBC
		{
			get;
			set;
		}

		/// <summary>
		/// This is a method rather than a property because it takes a locID argument, and C#
		/// properties other than indexers cannot take parameters. SpecialName marks the get_ name
		/// as special for tools that honor that flag.
		/// </summary>
		[System.Runtime.CompilerServices.SpecialName()]
		string[] get_LocBCListForCOM(string locID);

		/// <summary>
		/// Declaring ToString here makes it a member of the interface itself, so callers that hold
		/// only the interface, COM clients among them, can call it.
		/// </summary>
		string ToString();

		/// <summary>
		/// The three validators share most of their parameters and return an int. ValidateShape
		/// drops LapTblKey, iTotalLength and iPinSize, and bFinalValidation is false whenever a
		/// caller leaves it out.
		/// </summary>
		int ValidateDOSLegs(string sMatTypeID, int iSzKey, int iGrdKey, int iCtgKey, string sUMS, string sUML, string sTCP, int iSmHook, int iBldgCodeKey, int LapTblKey, int iTotalLength, int iPinSize, bool bFinalValidation = false);

		int ValidateLegs(string sMatTypeID, int iSzKey, int iGrdKey, int iCtgKey, string sUMS, string sUML, string sTCP, int iSmHook, int iBldgCodeKey, int LapTblKey, int iTotalLength, int iPinSize, bool bFinalValidation = false);

		int ValidateShape(string sMatTypeID, int iSzKey, int iGrdKey, int iCtgKey, string sUMS, string sUML, string sTCP, int iSmHook, int iBldgCodeKey, bool bFinalValidation = false);

		/// <summary>
		/// Besides the returned string, the three highlight flags come back through ref. C#
		/// requires the caller to assign them before the call.
		/// </summary>
		string HighLightLeg(int intContext, string sPlane, Point pt, int intHeight, int intWidth, int dwgScale, ref bool bHighLightLeg, ref bool bHighLightWitness, ref bool bHighLightText);

		/// <summary>
		/// radCenters is passed by ref, so an implementation may fill it or swap in a different
		/// collection instance.
		/// </summary>
		PointCollection GetOrderedPointList(ref IntegerCollection radCenters, bool doScale);

		PointCollection GetExactOrderedPointList(ref IntegerCollection radCenters, bool doScale);

		RuleCollection GetLegRules(string LegName);

		/// <summary>
		/// The draw and erase methods take intContext by ref, so the caller's context value can
		/// change during the call.
		/// </summary>
		void EraseComponent(ShapeComponent oComp, ref int intContext, int intWidth, int intHeight, int DwgScale, string sPlane);

		void EraseTmpComponent(ref int intContext, int intWidth, int intHeight, int DwgScale, string sPlane);

		void DrawComponent(ShapeComponent oComp, ref int intContext, int intWidth, int intHeight, int DwgScale, string sPlane);

		void DrawTmpComponent(ref int intContext, int intWidth, int intHeight, int DwgScale, string sPlane);

		void SwapStartAndEndForFirstComponent();

		void AssignBaseLegs(ref ComponentCollection oComps);

		void ParseComponentsToLegsAndWitnesses(ref ComponentCollection legs, ref ComponentCollection wits);

		int GetBendAngle(ShapeComponent Comp1, ShapeComponent Comp2);

        /// <summary>
        /// This method has no return value; it reports hook counts and the bend deduction only
        /// through the three ref parameters. Leg names and lengths are passed as single strings.
        /// </summary>
        void EvaluateGetBendDeduction(int lPinSz, double dBarDiam, string sLegNames, string sLegLgths,
                                        ref int iHookCnt135, ref int iHookCnt180, ref double dBendDed);
		void ScaleShape();

		/// <summary>
		/// C# compiles optional defaults into each call site. A call that passes only the required
		/// arguments gets no highlighted legs, GridType.None, origin 0,0, PadDistance -1, PenWidth
		/// 3 and QtrsAsFractions false. Changing a default here has no effect on callers until they
		/// are recompiled.
		/// </summary>
		void Draw(ref int intContext, int intWidth, int intHeight,
                  int DwgScale, string sPlane, DrawModeTypes DrawMode,
                  string sHighLightLegNames = "", GridType iDrawGridType = GridType.None,
                  int TopLeftX = 0, int TopLeftY = 0, int PadDistance = -1, int PenWidth = 3,
                  bool QtrsAsFractions = false);

		void GetLineWeightInfo(string LocID, OutputType OutputType);

		/// <summary>
		/// GetShapeInfo2 and SetupStraightBar2 match their base versions but take an extra LocID
		/// and OutputType.
		/// </summary>
		int GetShapeInfo2(int ShpNameKey, string LocID, OutputType OutputType);

		int GetShapeInfo(int ShpNameKey);

		void ShapeGC();

		void RestoreOriginalCoordinates();

		void GetBendDimensions(int RelKey, int DefLibraryKey, int VaryKey, int VaryItemNo, string BarMark);

		void SetCamera(string loc);

		void MoveCamera(string dir);

		void SetHomePoint();

		bool RefineCoordinates(ShapeGraphics oShpGraphics, string plane);

		/// <summary>
		/// objShapeGraphics is passed by ref. Dimensions are included by default, and the ISO cube
		/// is excluded unless requested.
		/// </summary>
		bool FindBoundingRectangle(ref ShapeGraphics objShapeGraphics, string sPlane, DrawModeTypes DrawMode, int PadDistance, bool IncludeDims = true, bool IncludeISOCube = false);

		void SetupStraightBar(int StraightBarLength, string StraightBarLengthDsp);

		void SetupStraightBar2(int StraightBarLength, string StraightBarLengthDsp, string LocID,
							   OutputType OutputType);

		/// <summary>
		/// Copy takes the concrete Shape class rather than _Shape, which ties every implementer to
		/// that class.
		/// </summary>
		void Copy(Shape ShapeName);
	}

	/// <summary>
	/// This is a separate contract from _Shape, so a type can implement creation, saving and hit
	/// testing on their own. ShpTypeID is read-only, and Save limits nothing unless bLimitSave is
	/// passed as true.
	/// </summary>
	public interface IShapeCreateModify
	{
		int ShpNameKey { get; set; }
		int JobKey { get; set; }
		int BldgCodeKey { get; set; }
		ShapeComponent TmpComp { get; set; }
		bool IsGeneric { get; set; }
		bool PreventOnTheFlyLegs { get; set; }
		string ShpTypeID { get; }
		bool Save(bool bLimitSave = false);
		bool Delete();
		/// <summary>
		/// Every PointIsOn method starts with the same context, plane, size and scale parameters
		/// and returns whether pt hits the given figure.
		/// </summary>
		bool PointIsOnLine(int intContext, string sPlane, int intHeight, int intWidth, int dwgScale, Point stPt, Point endPt, Point pt);
		bool PointIsOnHook135Or180(int intContext, string sPlane, int intHeight, int intWidth, int dwgScale, Point CenterPt, Point StartPt, Point EndPt, Point StartPt2, Point EndPt2, double DwgArcRadius, Graphics.DirectionConstants Direction, Point pt, string WitnessPlane);
		bool PointIsOnRadius(int intContext, string sPlane, int intHeight, int intWidth, int dwgScale, Point CenterPt, Point StartPt, Point EndPt, double DwgArcRadius, Graphics.DirectionConstants Direction, Point pt, string WitnessPlane);
		bool PointIsOnT3(int intContext, string sPlane, int intHeight, int intWidth, int dwgScale, Point CenterPt, Point StartPt, Point EndPt, Point CenterPt2, Point StartPt2, Point EndPt2, double DwgArcRadius, Graphics.DirectionConstants Direction, Point pt, string WitnessPlane);
		bool PointIsOnUBar(int intContext, string sPlane, int intHeight, int intWidth, int dwgScale, Point CenterPt, Point StartPt, Point EndPt, Point StartPt2, Point EndPt2, double DwgArcRadius, Graphics.DirectionConstants Direction, Point pt, string WitnessPlane);
		bool PointIsOnFFIOBar(int intContext, string sPlane, int intHeight, int intWidth, int dwgScale, Point StartPt, Point pt);
		/// <summary>
		/// These two methods are converse directions of one transform. Each rewrites iX and iY in
		/// place through ref, and also takes intContext by ref.
		/// </summary>
		void Convert4thQuadPtToCenterOriginPt(ref int intContext, int intWidth, int intHeight, int DwgScale, string sPlane, ref int iX, ref int iY);
		void ConvertCenterOriginPtTo4thQuadPt(ref int intContext, int intWidth, int intHeight, int DwgScale, string sPlane, ref int iX, ref int iY);
	}
}
