/*
 * Lets a COM client test or change the ISM 5.0 interface view of an object, with the interface
 * chosen by a GUID. Is and As both first pass the incoming object through
 * ITypeCast.GetOriginalObject. Both then turn the GUID into a simple interface name through
 * ConvertGuidToWrapperNameInterface, which binary-searches the guids array and maps the position
 * it finds to a name with a switch. Is looks that name up as a 5.0 interface on the object's
 * runtime type. As prefixes the name with "ZensaTia.C" to pick a wrapper class in this assembly
 * and constructs it around the object. The guids array and the switch must stay aligned position
 * by position, and the array must stay sorted.
 */
using Bentley.Structural.Ism.Api_5_0;

namespace ZensaTia
{
    /// <summary>
    /// The fixed CLSID and ProgId let COM clients create this class under the name TypeCasting.
    /// AutoDual makes COM generate a dual class interface from the public members, so Is, As and
    /// ConvertGuidToWrapperNameInterface can all be called from COM. Adding, removing or reordering
    /// public members changes the layout of that generated interface.
    /// </summary>
    [System.Runtime.InteropServices.Guid("BE324073-59FE-41D2-AFE5-47A35CDA4FF4")]
    [System.Runtime.InteropServices.ProgId("TypeCasting")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public class TypeCasting
    {
        /// <summary>
        /// Returns true only when the runtime type of the object behind Object implements the 5.0
        /// interface named for TypeCast. Nothing here catches exceptions, so an unknown GUID throws
        /// from ConvertGuidToWrapperNameInterface straight to the caller. As differs: it turns
        /// every failure into null.
        /// </summary>
        public bool Is([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object Object, System.Guid TypeCast)
        {
            // If Object does not implement ITypeCast, the as cast gives null and this call throws
            // NullReferenceException. A null result from GetOriginalObject throws the same way at
            // GetType.
            System.Type type = (Object as ITypeCast).GetOriginalObject().GetType();
// The library object implements the 3.0, 4.0 and 5.0 interfaces of the same simple name, so the
// 5.0 one is asked for by its full name.
System.Type iface = type.GetInterface("Bentley.Structural.Ism.Api_5_0." + ConvertGuidToWrapperNameInterface(TypeCast));
// GetInterface returns null when the type implements no interface with exactly that full name, so
// this is the normal negative answer and not an error path.
if (iface == null)
{
    return false;
}
// GetInterface only returns interfaces the type itself implements, so this check is true whenever
// iface was found.
return iface.IsAssignableFrom(type);
        }

        /// <summary>
        /// The result is marshalled as a bare IUnknown, so the COM caller gets a plain interface
        /// pointer, or a null pointer when the cast fails.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
        public object As([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object Object, System.Guid TypeCast)
        {
            // Every failure in this call becomes null. That covers an unknown GUID and an Object
            // without ITypeCast. It also covers a missing class named ZensaTia.C plus the
            // interface name: Type.GetType then gives null and CreateInstance throws
            // ArgumentNullException. A class with no matching constructor (MissingMethodException)
            // and an exception thrown by the constructor itself also end up as null.
            try
{
    // The wrapper class name is "ZensaTia.C" plus the interface name, for example a GUID mapping
    // to "IIsmNode" builds ZensaTia.CIIsmNode. Type.GetType with a namespace-qualified name and no
    // assembly searches only the calling assembly and mscorlib, so the wrapper class must live in
    // this assembly. Its constructor must take the unwrapped object as its single argument.
    return System.Activator.CreateInstance(System.Type.GetType("ZensaTia.C" + ConvertGuidToWrapperNameInterface(TypeCast)), (Object as ITypeCast).GetOriginalObject());
}
catch (System.Exception)
{
    // The caller must test for null, because the cause of the failure is discarded here.
    return null;
}
        }

        /// <summary>
        /// Maps a GUID to the simple interface name that Is and As share; each caller adds its own
        /// namespace or wrapper prefix. Example: Guid("9e67764f-d004-4a9a-a9f4-05db3b4028af") is at
        /// position 100 of guids, so BinarySearch returns 100 and case 100 returns "IIsmNode".
        /// </summary>
        public string ConvertGuidToWrapperNameInterface(System.Guid guid)
        {
            // BinarySearch compares entries with Guid.CompareTo and returns the position of the
            // match, or a negative number when the GUID is absent; a negative number falls through
            // to default. The result is only reliable while guids stays in ascending order. One
            // entry out of place can make a GUID that is present be reported as missing.
            switch (System.Array.BinarySearch(guids, guid))
{
    // Case numbers are positions in guids and not codes tied to a GUID. Inserting a GUID into the
    // sorted array shifts every later position by one, so every case after the insertion point
    // must be renumbered with it.
    case 0:
        return "IIsmGeometric3D";
    case 1:
        return "IIsmProxy";
    case 2:
        return "IIsmCustomParallelRebar";
    case 3:
        return "IIsmSurfaceForceMemberLoad";
    case 4:
        return "IIsmLineSegment2D";
    case 5:
        return "IIsmRebarCage";
    case 6:
        return "IIsmCurveMemberMaterial";
    case 7:
        return "IIsmForceMemberLoad";
    case 8:
        return "IIsmCompositeDeck";
    case 9:
        return "IIsmAluminum";
    case 10:
        return "IIsmConnection";
    case 11:
        return "IIsmVolumeDifference3D";
    case 12:
        return "IIsmSurface3D";
    case 13:
        return "IIsmOpenUTieRebar";
    case 14:
        return "IIsmSjiParallelChordJoistGirder";
    case 15:
        return "IIsmGeometric2D";
    case 16:
        return "IIsmLayerParallelRebar";
    case 17:
        return "IIsmRebarHookAxes";
    case 18:
        return "IIsmRebar";
    case 19:
        return "IIsmConcentratedSurfaceRebar";
    case 20:
        return "IIsmBsplineCurve3D";
    case 21:
        return "IIsmPropertyInfo";
    case 22:
        return "IIsmPoint3D";
    case 23:
        return "IIsmPointReaction";
    case 24:
        return "IIsmPlane3D";
    case 25:
        return "IIsmConcrete";
    case 26:
        return "IIsmConstantSection";
    case 27:
        return "IIsmSpaceDifference3D";
    case 28:
        return "IIsmRadialGrid";
    case 29:
        return "IIsmSolid3D";
    case 30:
        return "IIsmGrid";
    case 31:
        return "IIsmFeatureMaterial";
    case 32:
        return "IIsmTrimmedSurface3D";
    case 33:
        return "IIsmGeometric";
    case 34:
        return "IIsmApi";
    case 35:
        return "IIsmSpace3D";
    case 36:
        return "IIsmSupportMember";
    case 37:
        return "IIsmCylinder3D";
    case 38:
        return "IIsmBuiltUpSection";
    case 39:
        return "IIsmModelFilter";
    case 40:
        return "IIsmVaryingSection";
    case 41:
        return "IIsmTableSection";
    case 42:
        return "IIsmEllipticalArc2D";
    case 43:
        return "IIsmCurve2D";
    case 44:
        return "IIsmRectangleParallelRebar";
    case 45:
        return "IIsmUpdateApplicationInfo";
    case 46:
        return "IIsmModel";
    case 47:
        return "IIsmStraightPerpendicularRebar";
    case 48:
        return "IIsmSurfaceMemberMaterial";
    case 49:
        return "IIsmHalfPlaneSpace3D";
    case 50:
        return "IIsmStory";
    case 51:
        return "IIsmParametricSteelJoist";
    case 52:
        return "IIsmCustomGridLine";
    case 53:
        return "IIsmReaction";
    case 54:
        return "IIsmMemberLoad";
    case 55:
        return "IIsmParametricSection";
    case 56:
        return "IIsmVolumeIntersection3D";
    case 57:
        return "IIsmPolyline2D";
    case 58:
        return "IIsmCurve3D";
    case 59:
        return "IIsmShearStudZone";
    case 60:
        return "IIsmMaterial";
    case 61:
        return "IIsmCircularArc3D";
    case 62:
        return "IIsmCurveChain2D";
    case 63:
        return "IIsmCustomGrid";
    case 64:
        return "IIsmSurfaceMember";
    case 65:
        return "IIsmPoint2D";
    case 66:
        return "IIsmParametricSteelDeck";
    case 67:
        return "IIsmCircularArc2D";
    case 68:
        return "IIsmSingleRebar";
    case 69:
        return "IIsmMember";
    case 70:
        return "IIsmMasonry";
    case 71:
        return "IIsmLoadCase";
    case 72:
        return "IIsmRebarMaterial";
    case 73:
        return "IIsmLoad";
    case 74:
        return "IIsmEllipticalCylinder3D";
    case 75:
        return "IIsmCustomSection";
    case 76:
        return "IIsmCircleParallelRebar";
    case 77:
        return "IIsmCurveChain3D";
    case 78:
        return "IIsmProjectWiseApi";
    case 79:
        return "IIsmSteelDeck";
    case 80:
        return "IIsmSurface2D";
    case 81:
        return "IIsmDiamondTieRebar";
    case 82:
        return "IIsmCartesianGrid";
    case 83:
        return "IIsmStandardsError";
    case 84:
        return "IIsmPerimeterSurface2D";
    case 85:
        return "IIsmCustomSteelDeck";
    case 86:
        return "IIsmVaryingSectionSegment";
    case 87:
        return "IIsmAxesOrientation3D";
    case 88:
        return "IIsmCurveForceMemberLoad";
    case 89:
        return "IIsmRectangleTieRebar";
    case 90:
        return "IIsmTimber";
    case 91:
        return "IIsmCircleTieRebar";
    case 92:
        return "IIsmCurveSupport";
    case 93:
        return "IIsmFeatureAddition";
    case 94:
        return "IIsmBuiltUpSectionComponent";
    case 95:
        return "IIsmCustomPerpendicularRebar";
    case 96:
        return "IIsmCoordinateSystem3D";
    case 97:
        return "IIsmGridParallelRebar";
    case 98:
        return "IIsmPointSupport";
    case 99:
        return "IIsmFixedParametricSection";
    // Through As this name selects the wrapper class ZensaTia.CIIsmNode. Through Is it selects the
    // interface Bentley.Structural.Ism.Api_5_0.IIsmNode.
    case 100:
        return "IIsmNode";
    case 101:
        return "IIsmSineWaveSteelDeck";
    case 102:
        return "IIsmFeatureSubtraction";
    case 103:
        return "IIsmCircularGridLine";
    case 104:
        return "IIsmAreaSurfaceRebar";
    case 105:
        return "IIsmLappedTopRectangleTieRebar";
    case 106:
        return "IIsmSteelJoist";
    case 107:
        return "IIsmCurveMember";
    case 108:
        return "IIsmSolidExtrusion3D";
    case 109:
        return "IIsmSpaceUnion3D";
    case 110:
        return "IIsmPolyline3D";
    case 111:
        return "IIsmPropertyHolder";
    case 112:
        return "IIsmCartesianGridLine";
    case 113:
        return "IIsmDesignHistoryRevision";
    case 114:
        return "IIsmTestResult";
    case 115:
        return "IIsmTableSteelDeck";
    case 116:
        return "IIsmGridLine";
    case 117:
        return "IIsmOtherMaterial";
    case 118:
        return "IIsmSpaceIntersection3D";
    case 119:
        return "IIsmVolumeExtrusion3D";
    case 120:
        return "IIsmFeature";
    case 121:
        return "IIsmParallelRebar";
    case 122:
        return "IIsmPerpendicularRebar";
    case 123:
        return "IIsmStandardSteelDeck";
    case 124:
        return "IIsmSurfaceMemberOpening";
    case 125:
        return "IIsmSpiralTieRebar";
    case 126:
        return "IIsmVolume3D";
    case 127:
        return "IIsmSpanningMember";
    case 128:
        return "IIsmSectionProperties";
    case 129:
        return "IIsmTableSteelJoist";
    case 130:
        return "IIsmMultiSurface2D";
    case 131:
        return "IIsmLineSegment3D";
    case 132:
        return "IIsmSurfaceMemberRegion";
    case 133:
        return "IIsmSurfaceMemberModifier";
    case 134:
        return "IIsmCustomData";
    case 135:
        return "IIsmSubObject";
    case 136:
        return "IIsmObject";
    case 137:
        return "IIsmShape2D";
    case 138:
        return "IIsmSurfaceRebar";
    case 139:
        return "IIsmEllipticalArc3D";
    case 140:
        return "IIsmRadialGridLine";
    case 141:
        return "IIsmGeometryApi";
    case 142:
        return "IIsmVolumeUnion3D";
    case 143:
        return "IIsmSteel";
    case 144:
        return "IIsmPointForceMemberLoad";
    case 145:
        return "IIsmParallelChordSteelJoist";
    case 146:
        return "IIsmSection";
    case 147:
        return "IIsmSubStructure";
    // Cases 0 to 147 cover all 148 entries of guids, so only a GUID that is not in the array
    // reaches this point. As catches the plain Exception thrown here, but Is lets it escape.
    default:
        throw new System.Exception("Guid doesn't exist");
}
        }

        /// <summary>
        /// This is an instance field, so each TypeCasting builds its own copy of these GUIDs when
        /// it is constructed. The entries must stay in ascending Guid.CompareTo order for the
        /// binary search. Each position must match the switch case with the same number: the first
        /// entry maps to "IIsmGeometric3D" and the last to "IIsmSubStructure".
        /// </summary>
        System.Guid[] guids =
{
    new System.Guid("069821b8-0f2c-405b-ae80-f3513ef6f89e"),
    new System.Guid("0abfa9e2-ed7b-4043-b82c-8ae714758c81"),
    new System.Guid("0c0c1ad7-b4e8-4e05-bc5d-574086129b57"),
    new System.Guid("0c2593d2-2a9e-4fdd-8bc8-8b5fed132007"),
    new System.Guid("10bda48a-8af1-4f70-a016-5bd544841c25"),
    new System.Guid("13794b55-c141-47c5-9cab-5f7991942cca"),
    new System.Guid("13be29d9-2375-4af3-a1aa-b8983b86fbaa"),
    new System.Guid("1617c8fd-89ca-4a16-b9cb-795f5411e1ba"),
    new System.Guid("1913a74d-b2c0-43f8-9224-097d7245ad20"),
    new System.Guid("19910275-4dc5-4c17-a215-c5304a47b577"),
    new System.Guid("1badf8bd-b17f-4bfd-a921-fa78b33b2097"),
    new System.Guid("1ceaed02-ae42-4c93-921c-cccde9e82649"),
    new System.Guid("1ef0ec95-7c83-4056-90b0-c4f5f2c1591f"),
    new System.Guid("1fac6a2d-97ef-4bac-b3da-2a24ac5be354"),
    new System.Guid("20430b0b-f52f-4edd-9c23-6df56270c3f7"),
    new System.Guid("206d38ed-bcbd-4565-85aa-a1c71d493fe2"),
    new System.Guid("21251c1d-4f12-483e-b6ca-e5783042417b"),
    new System.Guid("235a6a8b-7849-49f3-9d1b-cace5d08320f"),
    new System.Guid("2429b781-5ff4-4459-b832-7c40a7267f0a"),
    new System.Guid("24ea8bb1-6274-4002-ac40-b043b4b7c985"),
    new System.Guid("265ff170-11d3-40d2-b647-cb1c38e662f2"),
    new System.Guid("26685a83-4b1b-4c2a-83cc-e4a56d0a29f2"),
    new System.Guid("27235cd8-1b7b-474c-a71d-d687b2cd219d"),
    new System.Guid("2812ac55-b4b0-489e-b7a7-4b2b6cc16100"),
    new System.Guid("2a10f9ce-d59b-4372-803f-bdf316d2e2fb"),
    new System.Guid("2ade23da-06b7-4c48-97f6-617e582281e3"),
    new System.Guid("2bb78ea3-f48b-4f48-b201-6d50e8d3e4f2"),
    new System.Guid("2c61af4a-94d5-4fd7-a6ae-919ef63df703"),
    new System.Guid("2d10acd2-1b07-4c13-9643-bedcca22adc4"),
    new System.Guid("30d8dd79-b5b8-45d9-849b-f79519ba68c2"),
    new System.Guid("330646f4-6497-4ff2-9a7b-963a45a5469a"),
    new System.Guid("3313728c-981a-4764-a5aa-d82fbb1edf87"),
    new System.Guid("331ac4b8-5282-4ef6-9631-031e9d56e687"),
    new System.Guid("37a2ed66-31b4-4e7d-9226-0b6dc0a1f913"),
    new System.Guid("38e7a367-6b53-4d5d-8e19-92c179682eee"),
    new System.Guid("39d45e3b-c26c-4d37-b453-94adc36b1960"),
    new System.Guid("39d926c2-20c2-4ef2-934c-2cf3d9ecc042"),
    new System.Guid("39fca798-e807-4938-bbc5-1c8798541084"),
    new System.Guid("3c0b3c88-4dc7-4292-a1fb-c3f48917589e"),
    new System.Guid("3d6fac3c-fc4f-4bcd-b766-05ecfab7f312"),
    new System.Guid("41761942-4394-4ce5-954c-b6d52a7cd09d"),
    new System.Guid("43c5e957-71ec-485d-8411-6010228c1c03"),
    new System.Guid("487ceb68-0d69-4299-829a-a7143e5507b4"),
    new System.Guid("48999d20-528c-4ce4-a178-f2c5fde18bf0"),
    new System.Guid("4ad84436-347b-4047-ae3a-ad230d4aaf1b"),
    new System.Guid("4c9e6af0-f0d1-4fd8-b9b3-d2ec56a30a8c"),
    new System.Guid("4e21dc0a-4a94-4c5b-bd24-0f70eb82df3a"),
    new System.Guid("510940c4-d51c-43c2-934e-a60a6db5e184"),
    new System.Guid("51f2023c-b0a6-45e2-8d50-2f998b3832ba"),
    new System.Guid("557fd1d3-9706-4ea1-ab9b-8c0895df375c"),
    new System.Guid("5774a676-3832-4f22-8a0a-ac29521dbd96"),
    new System.Guid("580f3c9b-a42a-4766-874d-259f51d29219"),
    new System.Guid("5a6f3bdc-5497-4559-8a98-0bb97423b9c6"),
    new System.Guid("5b339286-3e2c-4f77-a972-7b85f083bd03"),
    new System.Guid("5b3bca38-1250-48bb-a14d-e440233a8fd3"),
    new System.Guid("5d02be2b-2e66-4481-8b13-4bcd1e3e1f90"),
    new System.Guid("5e34f519-8e0c-46b2-a1c4-013708d39571"),
    new System.Guid("5e4b1ace-8d45-4685-bc19-871884bf559c"),
    new System.Guid("5e8b956f-4984-4baa-bbfb-157f5dd09f15"),
    new System.Guid("60301612-fdbd-466e-b00a-079f0c02d357"),
    new System.Guid("60749dca-ee00-4841-a54d-2937964c70bc"),
    new System.Guid("6074a73d-0b5f-4320-b097-5ec143456bd4"),
    new System.Guid("616839dd-cd2a-4c53-906e-aad73d2919dd"),
    new System.Guid("61c3f13c-3abb-4b5f-a411-8631f7d25736"),
    new System.Guid("63c9f1c6-789b-4d45-80a5-c2213120c34b"),
    new System.Guid("6564bb2f-d29f-4f10-8e66-75d4e4037c0f"),
    new System.Guid("6b1c124b-86dd-4c96-8064-5fc13294a951"),
    new System.Guid("6c699aaf-9666-4f94-8a78-32e1cd1a160e"),
    new System.Guid("6c6a3806-8ef4-40ce-8acd-5574ad535e47"),
    new System.Guid("6d6b48fb-572c-41ce-ab9f-daf72f9a1d45"),
    new System.Guid("6edad1b6-76bf-4db9-b6a6-2794fcaebc58"),
    new System.Guid("6ffabfd1-eba3-4cd5-9fff-1f030673e81f"),
    new System.Guid("705dfa4f-57b4-472c-be51-125481d72ad5"),
    new System.Guid("74212393-735a-4764-af50-c37672f1d0a2"),
    new System.Guid("75181a30-ec55-490f-90c0-6bd317f18ccb"),
    new System.Guid("756e1352-1f23-4e5d-a87e-6627682afcd3"),
    new System.Guid("76818759-0c51-4bfc-a579-df2cc4f69b1c"),
    new System.Guid("7690fd61-8cdf-44e7-bd20-6e57ea16cfab"),
    new System.Guid("77b774f2-59bf-401d-ac9a-1be706eb9064"),
    new System.Guid("78a211c4-0d58-4731-a786-9078eeb944c7"),
    new System.Guid("78e691f3-b363-4d9e-b119-c8c0aa6a9f48"),
    new System.Guid("808ef813-f706-40c4-8281-731d0810db8d"),
    new System.Guid("856fad6d-891e-4546-9fa1-3bfe25050b47"),
    new System.Guid("8783acfb-f6a2-4951-9c28-dbd0a98e5b8a"),
    new System.Guid("885ac6a7-534d-4c7e-8301-b4a0f6fe49ac"),
    new System.Guid("8943b3ed-ed22-4322-a095-5414a1cc348c"),
    new System.Guid("8a0a673a-1830-4dd5-a706-b7f7d5c000b6"),
    new System.Guid("8a5e7d1c-6aee-4edb-906e-6c10c022b501"),
    new System.Guid("8bb522bf-e059-4a29-a9e3-b63f0688d503"),
    new System.Guid("8d741f7a-ab5f-4803-a0a6-08c74e5caf11"),
    new System.Guid("8f940b9f-c359-4d3f-84d7-00ff89c4d8d8"),
    new System.Guid("909cf608-bac3-41b9-9ccb-2ca595fdb126"),
    new System.Guid("953f07e4-afe0-4a3f-89be-f99c63899c98"),
    new System.Guid("95ed4472-2f0f-49da-9ff2-ef70f8c0615f"),
    new System.Guid("95f75ebb-3bd3-464e-8682-f36dbb269e61"),
    new System.Guid("98418797-b192-4f28-b37f-b2bcdc70b229"),
    new System.Guid("987038cd-9437-40bc-ae7a-47c868c43ba6"),
    new System.Guid("9882d0eb-623c-4268-ba96-88378eeb100b"),
    new System.Guid("9c5d3212-94f6-4241-9fd2-467fcd9a1cae"),
    new System.Guid("9ddb30c6-016b-4a20-80c0-d40e3b965c9f"),
    new System.Guid("9e67764f-d004-4a9a-a9f4-05db3b4028af"),
    new System.Guid("9f8e497c-0e19-45c4-8794-9091d42b323c"),
    new System.Guid("9fb94a5a-e317-4a6d-8f69-d5cdbbec55da"),
    new System.Guid("a32fff67-25c1-4790-914a-7c61d63ded17"),
    new System.Guid("a75989d4-2306-460a-878d-b63af9c67dc2"),
    new System.Guid("a837ebb6-6e91-493c-a091-a48ee3f28063"),
    new System.Guid("aa3b41ab-6f3d-4586-9589-822f3fc58c08"),
    new System.Guid("ac5544c9-b4d4-476c-bc10-283cb76471ee"),
    new System.Guid("ae3de95d-abc2-43d6-ae58-04068660c3b7"),
    new System.Guid("b341dab7-d66b-407c-b4c6-3d0ec1de5e2e"),
    new System.Guid("b57312c1-b5b4-45e8-85be-f50a7f98c5d5"),
    new System.Guid("b799142d-9209-4997-b48a-c538ad0facd5"),
    new System.Guid("b8702c8c-6108-4114-bdfe-bac38465c38d"),
    new System.Guid("b9a5a439-8067-4360-96af-bb2532837ee1"),
    new System.Guid("bb4cd3e6-c38d-4648-b089-dd38c1a5854d"),
    new System.Guid("c72663b6-c991-494e-ac07-7dd7d42e34af"),
    new System.Guid("caa4ecdc-7757-43e7-87a4-9f48e9bf7ae8"),
    new System.Guid("ccdea1fe-f1a0-43a7-994d-d2ca5e494349"),
    new System.Guid("cd62c6db-4bdb-42bf-ad2f-f1be436c4f0b"),
    new System.Guid("d0aa8df1-a63a-4516-9cd6-cb4508bcf2ac"),
    new System.Guid("d1575d4e-3d2a-4ee4-8802-15c8145a88e0"),
    new System.Guid("d2d48e75-2e98-4703-a5ca-6d9ebec2be59"),
    new System.Guid("d440c05d-3a43-498b-ab5b-b5415e0b8b90"),
    new System.Guid("d4f30bc9-924d-4b2f-873a-fd4f5e78e817"),
    new System.Guid("d6bd5b2c-4d3b-474c-858e-567d9a46ec99"),
    new System.Guid("d7f4cfe0-05ea-4e0a-9848-f656c3324c17"),
    new System.Guid("dabd91df-633b-4f78-b4a3-0536231ae4bf"),
    new System.Guid("dbfa6f18-52eb-4ec8-b91e-2f7312894af3"),
    new System.Guid("e0afbd68-fc4a-4db4-921c-84aa07c511c0"),
    new System.Guid("e1bc5fee-d4e5-4fac-ace3-452df197e6aa"),
    new System.Guid("e2f00b29-4f1b-426d-ad95-18088652a717"),
    new System.Guid("e652f8d6-7906-4260-8dac-938144e8eaca"),
    new System.Guid("ec6aa8fe-3d64-4941-bfb6-c261570cb144"),
    new System.Guid("ee86162f-492f-48e2-913c-7ee086f20aa1"),
    new System.Guid("f185cdba-5d38-4e64-903a-034309163ab0"),
    new System.Guid("f18f3ea1-7498-4e05-a0c1-332d59760dd9"),
    new System.Guid("f2586584-212f-4566-9ebf-4dd038da65fd"),
    new System.Guid("f8b2e21a-bf0b-4df9-8c5b-e7e85c0b0d30"),
    new System.Guid("f8ed9fdc-50c8-4f62-b5b3-2fa1e7490f17"),
    new System.Guid("fb2b10e2-5af5-4ad5-9bdc-6dbc5a8d7268"),
    new System.Guid("fbdfc865-c845-47cf-8127-e83757f76359"),
    new System.Guid("fbfff565-5e72-4799-9f73-4ec97cb39856"),
    new System.Guid("fc0ef159-3833-498d-aa71-57fdc279567d"),
    new System.Guid("fca14d06-10db-44e1-85b6-40c587fb3e72"),
    new System.Guid("fddef188-bec6-419e-8405-0f23b49527aa"),
    new System.Guid("fef6c207-65f4-4fae-b906-4d8e417249d9"),
    new System.Guid("ff9a7508-d0c6-42a9-9587-d426e3364b69"),
    new System.Guid("ffa0cf9e-1bc6-455b-96d7-0c6155011e82"),
};
    }
}
