/*
 * Exposes two COM-callable casting helpers, Is and As, that work on objects implementing ITypeCast
 * by reaching the object each one holds through GetOriginalObject. Both turn the caller's GUID
 * into an interface name through ConvertGuidToWrapperNameInterface, which binary-searches the
 * sorted guids array and maps the position it finds to a name through a switch. Is looks that name
 * up among the interfaces of the held object's runtime type. As instead finds a ValleDor wrapper
 * class named after the interface and passes the held object to that class's single-argument
 * constructor. An unknown GUID makes either method throw, so callers must expect exceptions as
 * well as false or null.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;


namespace ValleDor
{
    /// <summary>
    /// The fixed Guid is the class's COM class identifier, and ProgId is the name COM clients can
    /// create it by, so changing either leaves clients that use the old values unable to find the
    /// class. AutoDual builds a class interface from the public members that is reachable both
    /// early-bound and through IDispatch. Its layout follows the public methods, so adding,
    /// removing or reordering public members changes that interface for compiled clients.
    /// ConvertGuidToWrapperNameInterface is public and is therefore exposed as well.
    /// </summary>
    [Guid("00E2632B-ABB2-4353-BBF3-0F29833FB205")]
    [ProgId("TypeCasting")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class TypeCasting 
    {
        //
        // Summary:
        //     Checks type equivalency between the original object and the type to cast to.
        //
        //
        // Parameters:
        //   TypeCast:
        //     Type to cast the original object to.
        //
        // Returns:
        //     true when the original object can be cast to the type.
        public bool Is([In, MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object Object, Guid TypeCast)
        {
            // The argument must implement ITypeCast. Otherwise the as-cast yields null and the
            // call throws NullReferenceException, which is not caught here and so reaches the COM
            // caller as a failed call rather than false. GetType gives the runtime type of the
            // held object, not the type of the wrapper the caller passed, so the test below is
            // about what the held object itself implements.
            Type InstanceIObject_Type = (Object as ITypeCast).GetOriginalObject().GetType();
            // An unknown GUID throws here from ConvertGuidToWrapperNameInterface, so the caller
            // never gets a plain false for it. A known GUID gives a simple interface name such as
            // "IIsmAluminum". The library object implements the interfaces of that simple name of
            // several API versions, so the 7.0 one is asked for by its full name, inherited ones
            // included.
            Type IInterface = InstanceIObject_Type.GetInterface("Bentley.Structural.Ism.Api_7_0." + ConvertGuidToWrapperNameInterface(TypeCast));
            // A GUID the switch knows, but whose interface the held object's type does not have
            // under that full name, gives false instead of an exception. One example is an object
            // that implements the interface only under another API version namespace.
            if (IInterface == null)
            {
                // This is how Is says no. It needs a GUID that resolves to a name and a held
                // object that lacks the matching interface.
                return false;
            }
            // GetInterface only returns interfaces that the type implements or inherits, so for an
            // interface found above this check holds. The answer therefore comes down to whether
            // that lookup found anything.
            return IInterface.IsAssignableFrom(InstanceIObject_Type);
        }

        //
        // Summary:
        //     Casts the original object to the target type.
        //
        //
        // Parameters:
        //   TypeCast:
        //     Type to cast the original object to.
        //
        // Returns:
        //     An object wrapper of the specified guid or null if the object could'nt be created.
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
        public object As([In, MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object Object, Guid TypeCast)
        {
            // The name is resolved before the try block below, so an unknown GUID makes As throw
            // from ConvertGuidToWrapperNameInterface instead of returning null. The same name
            // serves twice: as the suffix of the wrapper class name and as the simple name of the
            // parameter type the constructor must take.
            String name = ConvertGuidToWrapperNameInterface(TypeCast);
            // The wrapper class name is the interface name prefixed with "C". For example, the
            // GUID 56A10FCA-7D5D-487B-A9C7-0A29D1E39D25 resolves to "IIsmAluminum", so this looks
            // for "ValleDor.CIIsmAluminum". Type.GetType with a name that has no assembly
            // qualifier searches only the calling assembly and mscorlib. Wrapper classes must
            // therefore live in this assembly under this namespace.
            Type type = System.Type.GetType("ValleDor.C" + name);
            // A known GUID whose wrapper class is missing from this assembly also throws rather
            // than returning null, because this check sits outside the try block.
            if (null == type)
            {
                // The message carries the interface name, not the GUID. For example, it reads
                // "Interface IIsmAluminum not found." when ValleDor.CIIsmAluminum cannot be
                // loaded.
                throw new Exception(string.Format("Interface {0} not found.", name));
            }

            // Every failure inside this block ends in null. The cases are: no suitable
            // constructor, an argument that does not implement ITypeCast, a held object that does
            // not fit the constructor's parameter, or a wrapper constructor that throws. The empty
            // catch discards the exception, so the caller cannot tell these cases apart.
            try
            {
                // Only public instance constructors come back, so private or static constructors
                // on a wrapper are never used for casting. The order of the returned array is not
                // defined, so if several constructors pass the tests below, which one runs is not
                // fixed.
                ConstructorInfo[] constructorInfo = type.GetConstructors
                (BindingFlags.CreateInstance | BindingFlags.Instance | BindingFlags.Public);
                // Constructors with the wrong parameter count or type are skipped rather than
                // treated as errors. A wrapper may therefore keep other constructors, as long as
                // none of them is a single-argument one whose parameter type has the same simple
                // name.
                foreach (ConstructorInfo info in constructorInfo)
                {
                    ParameterInfo[] parameters = info.GetParameters();
                    // Only single-argument constructors qualify, because the one value passed in
                    // is the held object.
                    if (1 != parameters.Length)
                    {
                        continue;
                    }
                    // Type.Name carries no namespace, so the match is on the simple name alone.
                    // For the name IIsmAluminum, a constructor taking any type called IIsmAluminum
                    // is chosen, whichever API version namespace that type comes from. The first
                    // constructor that matches ends the search.
                    if (parameters[0].ParameterType.Name == name)
                    {
                        // The held object from GetOriginalObject is passed, not the ITypeCast
                        // wrapper the caller gave, so the new wrapper is built around the same
                        // underlying object. If that object cannot be converted to the parameter
                        // type, Invoke throws ArgumentException and the catch below turns it into
                        // null. The new instance goes back to COM as an IUnknown pointer.
                        return  (info.Invoke(new object[] { (Object as ITypeCast).GetOriginalObject() }));
                    }
                }
                // This is reached when no constructor passed both tests. The exception is thrown
                // inside the try and caught at once by the empty catch below, so its message never
                // reaches the caller, who sees null.
                throw new Exception(string.Format("Constructor on type '{0}' not found.", type.FullName));
            }
            catch (Exception)
            { }
            // This is only reached after an exception was swallowed above, and the COM caller then
            // receives a null interface pointer.
            return null;
        }


        // Summary:
        //     Converts a guid to the wrapper's name interface
        //
        //
        // Parameters:
        //   guid:
        //     Guid of the wrapper.
        //
        // Returns:
        //     Name of wrapper.
        public String ConvertGuidToWrapperNameInterface(Guid guid)
        {

            // Array.BinarySearch returns the GUID's position in guids when it is found and a
            // negative number otherwise, so every negative result falls to the default case. For
            // example, a GUID that sorts between the entries at positions 3 and 4 yields ~4, which
            // is -5, and ends in the exception. The search is only correct while the array stays
            // sorted; with an out-of-order entry, a GUID that is present can be missed.
            switch (Array.BinarySearch(guids, guid))
            {
                // Each case number is a position in the guids array. For example, the first entry,
                // 00e1cef9-3309-413b-8fef-e4eb13e4d51d, is found at 0 and gives IIsmSupportMember.
                case 0:
                    return "IIsmSupportMember";
                case 1:
                    return "IIsmPipingFlangeComponent";
                case 2:
                    return "IIsmBuiltUpSectionComponent";
                case 3:
                    return "IIsmParametricSection";
                case 4:
                    return "IIsmOpenUTieRebar";
                case 5:
                    return "IIsmRectangleTieRebar";
                case 6:
                    return "IIsmEllipticalArc2D";
                case 7:
                    return "IIsmAxesOrientation3D";
                case 8:
                    return "IIsmSpanningMember";
                case 9:
                    return "IIsmGeometryApi";
                case 10:
                    return "IIsmConstantSection";
                case 11:
                    return "IIsmPipingValveComponent";
                case 12:
                    return "IIsmCustomPerpendicularRebar";
                case 13:
                    return "IIsmRadialGrid";
                case 14:
                    return "IIsmVolume3D";
                case 15:
                    return "IIsmTableSection";
                case 16:
                    return "IIsmFeatureMaterial";
                case 17:
                    return "IIsmCustomGridLine";
                case 18:
                    return "IIsmRectangleParallelRebar";
                case 19:
                    return "IIsmForceMemberLoad";
                case 20:
                    return "IIsmLayerParallelRebar";
                case 21:
                    return "IIsmMember";
                case 22:
                    return "IIsmCircularGridLine";
                case 23:
                    return "IIsmRadialGridLine";
                case 24:
                    return "IIsmSpace3D";
                case 25:
                    return "IIsmPlane3D";
                case 26:
                    return "IIsmParallelChordSteelJoist";
                case 27:
                    return "IIsmAreaSurfaceRebar";
                case 28:
                    return "IIsmMemberLoad";
                case 29:
                    return "IIsmPipingMember";
                case 30:
                    return "IIsmSpaceDifference3D";
                case 31:
                    return "IIsmFixedParametricSection";
                case 32:
                    return "IIsmParametricSteelJoist";
                case 33:
                    return "IIsmPipingBendComponent";
                case 34:
                    return "IIsmRebarHookAxes";
                case 35:
                    return "IIsmSjiParallelChordJoistGirder";
                case 36:
                    return "IIsmSolidExtrusion3D";
                case 37:
                    return "IIsmCircleTieRebar";
                case 38:
                    return "IIsmSurfaceMember";
                case 39:
                    return "IIsmMasonry";
                case 40:
                    return "IIsmPointForceMemberLoad";
                case 41:
                    return "IIsmCircularArc3D";
                case 42:
                    return "IIsmTimber";
                case 43:
                    return "IIsmPipingNozzleComponent";
                case 44:
                    return "IIsmLoad";
                case 45:
                    return "IIsmSurfaceRebar";
                case 46:
                    return "IIsmPolyline3D";
                case 47:
                    return "IIsmSurfaceMemberRegion";
                case 48:
                    return "IIsmGeometric";
                case 49:
                    return "IIsmFeature";
                case 50:
                    return "IIsmCustomSteelDeck";
                case 51:
                    return "IIsmCompositeDeck";
                case 52:
                    return "IIsmParametricSteelDeck";
                case 53:
                    return "IIsmCurveMemberMaterial";
                case 54:
                    return "IIsmShape2D";
                case 55:
                    return "IIsmStandardsError";
                case 56:
                    return "IIsmSineWaveSteelDeck";
                case 57:
                    return "IIsmCurveForceMemberLoad";
                case 58:
                    return "IIsmPipingLineStopSupport";
                case 59:
                    return "IIsmCircularArc2D";
                case 60:
                    return "IIsmCurve2D";
                case 61:
                    return "IIsmLineSegment3D";
                case 62:
                    return "IIsmPipingRunComponent";
                case 63:
                    return "IIsmProjectWiseApi";
                case 64:
                    return "IIsmCylinder3D";
                case 65:
                    return "IIsmAluminum";
                case 66:
                    return "IIsmCustomGrid";
                case 67:
                    return "IIsmGridLine";
                case 68:
                    return "IIsmGridParallelRebar";
                case 69:
                    return "IIsmVolumeExtrusion3D";
                case 70:
                    return "IIsmSurface3D";
                case 71:
                    return "IIsmSurface2D";
                case 72:
                    return "IIsmPointSupport";
                case 73:
                    return "IIsmNode";
                case 74:
                    return "IIsmSteelDeck";
                case 75:
                    return "IIsmCartesianGridLine";
                case 76:
                    return "IIsmSpiralTieRebar";
                case 77:
                    return "IIsmBsplineCurve3D";
                case 78:
                    return "IIsmDesignHistoryRevision";
                case 79:
                    return "IIsmEllipticalCylinder3D";
                case 80:
                    return "IIsmPoint3D";
                case 81:
                    return "IIsmApi";
                case 82:
                    return "IIsmLineSegment2D";
                case 83:
                    return "IIsmPerimeterSurface2D";
                case 84:
                    return "IIsmStory";
                case 85:
                    return "IIsmSurfaceForceMemberLoad";
                case 86:
                    return "IIsmSurfaceMemberModifier";
                case 87:
                    return "IIsmCustomData";
                case 88:
                    return "IIsmOtherMaterial";
                case 89:
                    return "IIsmPipingGuideSupport";
                case 90:
                    return "IIsmSubStructure";
                case 91:
                    return "IIsmPipingInclineSupport";
                case 92:
                    return "IIsmHalfPlaneSpace3D";
                case 93:
                    return "IIsmPipingTieLinkSupport";
                case 94:
                    return "IIsmFeatureSubtraction";
                case 95:
                    return "IIsmRebarMaterial";
                case 96:
                    return "IIsmVolumeUnion3D";
                case 97:
                    return "IIsmGeometric3D";
                case 98:
                    return "IIsmStraightPerpendicularRebar";
                case 99:
                    return "IIsmPipingSpringSupport";
                case 100:
                    return "IIsmSteelJoist";
                case 101:
                    return "IIsmCustomSection";
                case 102:
                    return "IIsmTrimmedSurface3D";
                case 103:
                    return "IIsmCurveChain2D";
                case 104:
                    return "IIsmLoadCase";
                case 105:
                    return "IIsmParallelRebar";
                case 106:
                    return "IIsmCircleParallelRebar";
                case 107:
                    return "IIsmPipingSupport";
                case 108:
                    return "IIsmTestResult";
                case 109:
                    return "IIsmUpdateApplicationInfo";
                case 110:
                    return "IIsmTableSteelDeck";
                case 111:
                    return "IIsmPipingMemberMaterial";
                case 112:
                    return "IIsmPipingLine";
                case 113:
                    return "IIsmSolid3D";
                case 114:
                    return "IIsmCurveChain3D";
                case 115:
                    return "IIsmStandardSteelDeck";
                case 116:
                    return "IIsmEllipticalArc3D";
                case 117:
                    return "IIsmModel";
                case 118:
                    return "IIsmPipingAnchorSupport";
                case 119:
                    return "IIsmTableSteelJoist";
                case 120:
                    return "IIsmPropertyComparisonApi";
                case 121:
                    return "IIsmSection";
                case 122:
                    return "IIsmPipingConstantSupport";
                case 123:
                    return "IIsmPoint2D";
                case 124:
                    return "IIsmSubObject";
                case 125:
                    return "IIsmVaryingSectionSegment";
                case 126:
                    return "IIsmGrid";
                case 127:
                    return "IIsmMultiSurface2D";
                case 128:
                    return "IIsmPropertyHolder";
                case 129:
                    return "IIsmBuiltUpSection";
                case 130:
                    return "IIsmPipingReducerComponent";
                case 131:
                    return "IIsmCoordinateSystem3D";
                case 132:
                    return "IIsmFeatureAddition";
                case 133:
                    return "IIsmCurve3D";
                case 134:
                    return "IIsmSurfaceMemberMaterial";
                case 135:
                    return "IIsmPipingComponent";
                case 136:
                    return "IIsmSteel";
                case 137:
                    return "IIsmMaterial";
                case 138:
                    return "IIsmDiamondTieRebar";
                case 139:
                    return "IIsmVolumeIntersection3D";
                case 140:
                    return "IIsmSpaceIntersection3D";
                case 141:
                    return "IIsmPipingVStopSupport";
                case 142:
                    return "IIsmVolumeDifference3D";
                case 143:
                    return "IIsmGeometric2D";
                case 144:
                    return "IIsmSpaceUnion3D";
                case 145:
                    return "IIsmVaryingSection";
                case 146:
                    return "IIsmSectionProperties";
                case 147:
                    return "IIsmSingleRebar";
                case 148:
                    return "IIsmPerpendicularRebar";
                case 149:
                    return "IIsmRebarCage";
                case 150:
                    return "IIsmPipingRotationSupport";
                case 151:
                    return "IIsmPolyline2D";
                case 152:
                    return "IIsmConcentratedSurfaceRebar";
                case 153:
                    return "IIsmRebar";
                case 154:
                    return "IIsmCurveMember";
                case 155:
                    return "IIsmCustomParallelRebar";
                case 156:
                    return "IIsmSurfaceMemberOpening";
                case 157:
                    return "IIsmConcrete";
                case 158:
                    return "IIsmProxy";
                case 159:
                    return "IIsmLappedTopRectangleTieRebar";
                case 160:
                    return "IIsmCartesianGrid";
                case 161:
                    return "IIsmPipingNode";
                case 162:
                    return "IIsmPipingFlexibleJointComponent";
                case 163:
                    return "IIsmCurveSupport";
                case 164:
                    return "IIsmPropertyInfo";
                case 165:
                    return "IIsmShearStudZone";
                case 166:
                    return "IIsmModelFilter";
                case 167:
                    return "IIsmObject";
                // Case 168 belongs to the last of the 169 entries,
                // fd981cf7-31eb-4d99-baff-72dbb84875f0. The labels therefore run 0 through 168
                // without gaps and match the array one to one.
                case 168:
                    return "IIsmPipingDamperSupport";
                // Any GUID not in the array lands here, including one that sorts before the first
                // entry (BinarySearch then returns -1) or after the last one. The exception is the
                // plain Exception type, so callers can tell this miss from other failures only by
                // its message.
                default:
                    throw new Exception("Guid doesn't exist");
            }
        }

        /// <summary>
        /// Holds the 169 known GUIDs in ascending order as Guid.CompareTo defines it, which
        /// Array.BinarySearch relies on. Each entry's position is its case label in the switch
        /// above. Inserting a GUID anywhere but the end shifts every later position by one, so
        /// every later label has to move with it. A GUID that sorts after the last entry takes case
        /// 169. This is an instance field, so each TypeCasting object builds its own copy of the
        /// array.
        /// </summary>
        private Guid[] guids =
            {
            new Guid("00e1cef9-3309-413b-8fef-e4eb13e4d51d"),
            new Guid("010f6f90-2271-4210-947e-142cf9d471ec"),
            new Guid("029bc130-15c8-4fbc-b5f8-282e22764753"),
            new Guid("05081926-a9f2-48be-bbaf-90c5ed47d310"),
            new Guid("064e5fa7-7b9d-4649-951d-3d2492300841"),
            new Guid("0768162f-63e6-4b60-a7bd-95fe5e6d20e5"),
            new Guid("083088d2-9cf3-4675-ac18-ebd2434027eb"),
            new Guid("09c2af5f-8985-45a2-9f69-2cb5c8d9ac61"),
            new Guid("0bee4a79-6f9b-44da-9d32-dd9d97d87991"),
            new Guid("0d497a17-1208-4877-a7b6-437f3672c613"),
            new Guid("0f6a394c-ed99-4563-94d9-f25c1c7ab739"),
            new Guid("138f8a6d-34ec-41f6-82c9-53af5a175fd8"),
            new Guid("148ec294-9fe2-4386-a655-970601d0ca5f"),
            new Guid("14afbc14-8f51-4a5c-83dc-24801aa19cfc"),
            new Guid("14bdcb3c-b402-4844-984c-c06a360491fa"),
            new Guid("14ec04e7-af2d-4c62-813f-50561bed4273"),
            new Guid("1601f936-0cf1-402d-a5ea-8d3181946d05"),
            new Guid("1b9b186c-d6c0-4f2a-8b68-fb0a21ac8aa8"),
            new Guid("1c5ffad0-67ff-4a4c-b4e1-9f6ddfcd9fe0"),
            new Guid("1c73a0d5-9a1c-4f83-8f55-8348975a94be"),
            new Guid("1d2082a0-b2cb-44bd-ae4c-bddf56fc57ad"),
            new Guid("1e5b28e9-b1b4-4080-8210-53e77684a52a"),
            new Guid("20ea8b31-1ea9-4158-8fa9-d528b89e00bd"),
            new Guid("21b9eb24-46b4-4d66-983c-bf8d763ca10c"),
            new Guid("228c200f-75fb-46aa-9eae-a778ec2530a4"),
            new Guid("240cc1b9-ca4d-4fb6-8eed-8a9d9c126357"),
            new Guid("26551109-9c0d-47f0-a228-80fd55f61c99"),
            new Guid("265bda22-09b8-4bee-9d78-5cc166a288f7"),
            new Guid("27251d1b-ad32-4df8-a6cc-a38a4135c201"),
            new Guid("2744e5fb-1428-483c-bbec-e6f421245a5c"),
            new Guid("27d8bb25-8e23-4aeb-ad0a-e8f5e2da65e5"),
            new Guid("28238c29-eae1-4f7f-9124-13a471e35f91"),
            new Guid("2b436687-79b6-4135-a6f4-9f6fdaf9cd9f"),
            new Guid("2b5745be-beee-4655-8e14-a29d266fd553"),
            new Guid("2c2c0c9c-d33e-48dd-a74a-6d9f61dc3651"),
            new Guid("2cbdddd6-b678-463c-b9ea-5ff762d3b21e"),
            new Guid("2ccf535c-26be-4b6f-ac7c-f7be724dbdde"),
            new Guid("2e5c245d-51d4-47cc-878a-024063dba060"),
            new Guid("2e8a265c-6560-4c9d-945c-96ed6bb3d410"),
            new Guid("2e976ec9-4bd0-4850-bbbf-0394d8386ff9"),
            new Guid("2ec91a03-2d72-45ea-b07d-21d393949ee4"),
            new Guid("31ea4ff8-8a42-4b86-9734-c38d1ff7c3b7"),
            new Guid("331463c9-c6c8-4764-bbcd-eb275b7a0919"),
            new Guid("34224ac0-e4f5-4eb5-8d3b-033801f5405f"),
            new Guid("3501a219-902c-42f7-b7ef-e6ee45749d62"),
            new Guid("35354b7a-180c-41df-964f-8e73605c7760"),
            new Guid("366522df-f2d2-42af-8327-2b012acc0b88"),
            new Guid("37cc93d6-8d0e-47f0-b2f6-41df908d57f9"),
            new Guid("38350dd1-1683-4164-97f2-14ca03246a18"),
            new Guid("3b0cd143-1577-4a00-99dd-312106dca3ce"),
            new Guid("3ba68a53-7f54-4cb5-95ef-6a8101519e8a"),
            new Guid("40dfe69d-1365-45f8-a74f-023fd784a9a8"),
            new Guid("4399b449-d012-43eb-8d72-61aea23bc5fc"),
            new Guid("43ade6b0-125b-4652-8986-5a989a6308a8"),
            new Guid("443023d5-56c7-438a-888e-58e75768e928"),
            new Guid("47ebde94-85b8-4b21-9206-338ed89baa6c"),
            new Guid("4b0f2d0b-764b-4b31-b50d-6c9ca3e238f0"),
            new Guid("4b28e597-0fc8-4ed8-a90f-9dcf28e9e3c7"),
            new Guid("4cf70926-eaec-4856-ba01-bd12c6949f70"),
            new Guid("4e863cf7-08db-4f75-adfe-359bac3d9aaf"),
            new Guid("4f173244-0dc6-481a-a545-0a1737fb2a3b"),
            new Guid("5095c957-ddc2-491f-9311-7c04a2f03d97"),
            new Guid("51e83d40-5eb3-4693-8c32-37ae97db2caa"),
            new Guid("532328cb-6492-4f7b-a022-d06834a67e58"),
            new Guid("53458c66-10f6-4c34-8809-bc330b45b799"),
            new Guid("56a10fca-7d5d-487b-a9c7-0a29d1e39d25"),
            new Guid("583b86a4-7985-49b3-b7d6-53c831b341e1"),
            new Guid("58b87f1b-d8d5-48c0-9470-0e838b94710a"),
            new Guid("5bd2cee3-7595-4de4-b64c-d9977ef92e59"),
            new Guid("5db67c5b-66f0-4455-8534-e92ad1c66397"),
            new Guid("5e1b6091-2a4c-44d5-a2d9-b2a2f3092c1b"),
            new Guid("5e3677e2-419a-4b6e-9f8c-aeb621464f9c"),
            new Guid("5ed2d428-0efc-43af-a25f-407fa1330568"),
            new Guid("63857d3c-0663-4663-b9e6-9095deccb047"),
            new Guid("664dc43e-85fc-48ed-a522-649a6917b723"),
            new Guid("6829e3e7-f598-46c4-a961-d495814341a5"),
            new Guid("6891534f-3591-48ac-a1b3-ebc199d7fbdd"),
            new Guid("6b02c7f6-4d7f-47e1-bf47-4c13e69da271"),
            new Guid("6b1e154c-7468-4399-b56d-c0bc42a3fd59"),
            new Guid("6ce46d42-8386-4eec-ab98-eb1988dd45bf"),
            new Guid("6d665d23-8bc4-4fa0-9355-4230ed62c896"),
            new Guid("6e4d47ce-2316-4d04-8457-6c6e3eb19bae"),
            new Guid("6e9a897b-cfb1-4fee-b0e1-2759c440571f"),
            new Guid("70871927-dcb4-4308-9282-2b63e66cdffb"),
            new Guid("71c4d213-1f66-476f-a450-d293fe6d5ebd"),
            new Guid("722e9074-4524-4023-a63d-f58eaf69c525"),
            new Guid("73a16322-fdb9-4b99-af14-9563bd77c2a3"),
            new Guid("7a357806-eeaf-43e5-9ee9-21b042ea8148"),
            new Guid("7b7e2c23-5308-487d-bd5b-7a422459668f"),
            new Guid("7cbcfa29-27b4-446a-aafb-cfeca609e744"),
            new Guid("7ef59acd-64d2-4bbd-b773-7a360162b0c6"),
            new Guid("7fbd62a6-41b4-44f1-b7e6-3f5534c643c9"),
            new Guid("813e6d74-ff0f-4741-a282-a8cc79c3c6a0"),
            new Guid("8194c7e0-82bb-4e48-93af-72fc69d906a4"),
            new Guid("81ed75d3-265e-42b9-a202-dc46a4329fd7"),
            new Guid("821a8343-81f8-42a5-948d-5ffc10f35349"),
            new Guid("832ec05e-35d1-40f3-8931-0e17c8cfa858"),
            new Guid("833b95ff-65ad-46ea-9669-e2f8f075c916"),
            new Guid("8590a612-4884-431a-b1c1-00da76e62770"),
            new Guid("866bca14-a95a-44c7-928c-781aeaee9c58"),
            new Guid("8679e1d4-d92c-41b9-95b2-e9fc72540603"),
            new Guid("87a1041e-a517-4506-a561-afa070348974"),
            new Guid("888bbb4e-a6e3-4d71-b688-390ccb8f5c8e"),
            new Guid("88d0ebf3-90b1-40be-8477-9e7d26dd6b53"),
            new Guid("88dd5d7f-6c82-4952-b43e-d6b5dfd44c6b"),
            new Guid("8b9446fb-c8f7-4458-b245-12d61ca812ef"),
            new Guid("8cff9b65-4022-47e2-ba3e-70a764aa4d5c"),
            new Guid("8f738de6-07d5-47dd-b213-5500694a33d3"),
            new Guid("94ad2fbd-9413-4caa-997d-e59797dee88e"),
            new Guid("94d1d82d-a358-4495-a6bd-90f0efb94451"),
            new Guid("9513e3f5-b7f0-4e1c-9a04-3cf2a219c0d6"),
            new Guid("95b4b99c-14ef-4235-b7b2-3ec84c05c324"),
            new Guid("96749526-145a-4226-85b5-5fd509d8362f"),
            new Guid("96809707-ec0e-471b-acb5-1d33d7c3c8be"),
            new Guid("96a526e5-6220-4a2b-950b-a5b4dfc6b543"),
            new Guid("97b02bed-07a7-4739-9a79-6ee4b3f8d850"),
            new Guid("9898e8de-9551-4f70-b455-d65b520c680b"),
            new Guid("98c3ea0f-9c6e-44f0-be6f-a9a31f12eaff"),
            new Guid("990f81dd-a50f-4d71-b349-3fa9cd3f9515"),
            new Guid("9aa43927-e6f1-4325-bca6-047827e255b0"),
            new Guid("9b39e62f-080b-4c45-8a38-36963c6659f8"),
            new Guid("9b41c04d-7e5a-4cd8-b849-ee7d5fb4413e"),
            new Guid("9bd81103-0d8e-4990-86a4-d4954f32cee4"),
            new Guid("9f404468-1b47-43b9-b8fe-e136d2191b3a"),
            new Guid("a03498c2-6e9f-4d1a-b1ad-5bf8398da334"),
            new Guid("a2768077-c7e6-4d2d-a4a8-c204a6b76fc0"),
            new Guid("a5b82895-ed79-4498-b1c1-6e79953f3877"),
            new Guid("a7175a44-1b70-4b58-9496-b17b882bde07"),
            new Guid("aa52846b-e33c-49f5-b080-6f974994290e"),
            new Guid("aacaf597-7972-42e5-8f83-672e6f55c668"),
            new Guid("ac14da53-7e33-4c43-bf55-6fa47da403ab"),
            new Guid("ac1c62e6-0365-463d-a804-b926c235ac8f"),
            new Guid("b0c78a4b-1a4b-42ba-95a6-43799928a090"),
            new Guid("b2484b20-390a-48e7-a5b8-b1414b08abd4"),
            new Guid("b2f9727f-6753-41cf-80c9-86e112ab7d4b"),
            new Guid("b3500f75-644d-4f0a-832a-26d0b495cbc1"),
            new Guid("b56e1eee-0578-4b5f-98d1-4265a8489a8c"),
            new Guid("b5e778a2-ce3e-4e7e-8e6f-1df2ef595a02"),
            new Guid("b616039f-3a68-4e04-8b79-ebca0cd461fb"),
            new Guid("bb24f666-651d-4e02-abde-f59f20ab280a"),
            new Guid("bb991958-2e55-4343-ae46-1f62078a9332"),
            new Guid("c05fb53b-5c1a-4268-b9d2-54784e9906e5"),
            new Guid("c2066ea9-6e3a-40fb-8735-9932b872ff53"),
            new Guid("c2d4f92d-ce3b-489e-9699-a259836e4a0f"),
            new Guid("c40e1b79-55c4-48a4-93c4-99bf34b05036"),
            new Guid("c8e69183-f5a9-4386-81b3-09018c214cc3"),
            new Guid("cb6b34a5-1935-4597-bab7-4ea038c1069b"),
            new Guid("cdeb47e5-5411-4e9f-b0d6-5ba0bb95efa0"),
            new Guid("ce8b285c-51ec-4755-b858-3c99e3dbb08c"),
            new Guid("cf4ceb53-fb7d-40cb-8414-16104162bdae"),
            new Guid("d130aebb-78c8-44f9-b7a3-2924ec6fee9e"),
            new Guid("d55b9330-f2ad-46d2-9e58-42e23e384089"),
            new Guid("d9139b13-5825-49f4-a3e5-919617d4869f"),
            new Guid("da5539f8-6d4c-4c7a-9110-fc91720fe1b7"),
            new Guid("dff0a8ab-74a7-4054-a7a8-e461af9a0523"),
            new Guid("e4478fd2-0526-4cd9-b2bb-bf7eb89baa52"),
            new Guid("e489ae64-0c1f-476e-b813-7f2d30023e94"),
            new Guid("e6c41c59-a85f-4bca-831f-11797d1350f5"),
            new Guid("ebb93552-4f4a-477d-8976-2ddb49db0917"),
            new Guid("ebded96b-9a99-48f4-92bd-582a039c3a5a"),
            new Guid("edb3b8ba-be56-4e36-a899-671d9e92f9ba"),
            new Guid("f0d92641-c31b-4577-b9fd-fbb826a817b7"),
            new Guid("f26dd9d9-bbd8-426e-b717-5d7b770be080"),
            new Guid("f3acc75d-4604-4dc6-8817-f43ee4204494"),
            new Guid("f5a9acdd-fa1c-4847-8707-150714c3de58"),
            new Guid("f9a4c2bc-a53f-45e0-ac38-e78884ffa31c"),
            new Guid("f9b1d102-b84c-487f-89e8-f7cb05525de5"),
            new Guid("fae7d020-8217-4b59-8979-33e2683e4a60"),
            new Guid("fd981cf7-31eb-4d99-baff-72dbb84875f0"),
            };

    }
}
