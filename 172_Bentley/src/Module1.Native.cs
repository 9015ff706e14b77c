using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using Bentley;
using Bentley.ECObjects.Instance;
using Bentley.Ustn;
using Element = Bentley.Internal.MicroStation.Elements.Element;

/// <summary>
/// The natives of this assembly's Module1: the IFC toolkit's SDAI calls come from its base class (stubs/Sdai), the CAD
/// host's calls go to the host stand-in (stubs/Bentley.Ustn). The conversion of IFC geometry (swept solids, faceted
/// shells, space boundaries, shared cells) into design-file elements is not rebuilt: those functions make no element,
/// so every read instance is carried by a hidden element.
/// </summary>
internal unsafe partial class Module1 : SdaiNativeModule
{
	/// <summary>
	/// Returns 0 when the instance has no underlying structure, so 0 means no step id.
	/// </summary>
	internal static unsafe int SdaiInstance_getStepId(Sdai_Id* instance)
	{
		RoseStructure* ptr = _sdaiGetRoseStructure(instance);
		int result;
		if (ptr != null)
		{
			result = *(int*)((nint)ptr + 24);
		}
		else
		{
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Returns null when no boundary is given or no descriptor can be built from it.
	/// </summary>
	internal static unsafe Bentley.Internal.MicroStation.Elements.Element CreateSpaceBoundaryElement(Bentley.IfcInstance pRelSpaceBoundary, Bentley.Ustn.DgnModelRef* pModelRef)
	{
		Bentley.Internal.MicroStation.Elements.Element result = null;
		if (pRelSpaceBoundary != null)
		{
			msElementDescr* ptr = CreateSpaceBoundaryDescr(pRelSpaceBoundary, pModelRef);
			if (ptr != null)
			{
				result = CreateElementFromDescr(pRelSpaceBoundary.GetSdaiInstance(), pModelRef, ptr);
			}
		}
		return result;
	}

	// ---- the CAD host
	internal static DgnCache* mdlModelRef_getCache(DgnModelRef* modelRef) { return UstnNativeModule.mdlModelRef_getCache(modelRef); }
	internal static double mdlModelRef_getUorPerMeter(DgnModelRef* modelRef) { return UstnNativeModule.mdlModelRef_getUorPerMeter(modelRef); }
	internal static void mdlDependency_setTrackingDisabled(int disabled) { UstnNativeModule.mdlDependency_setTrackingDisabled(disabled); }
	internal static int mdlSystem_isGraphicsInitialized() { return UstnNativeModule.mdlSystem_isGraphicsInitialized(); }
	internal static double osTime_getCurrentMillis() { return UstnNativeModule.osTime_getCurrentMillis(); }
	internal static void mdlOutput_printf(int priority, sbyte* message) { UstnNativeModule.mdlOutput_printf(priority, message); }
	internal static void mdlDialog_updateCompletionBar(guidialog* dialog, sbyte* message, int percent) { UstnNativeModule.mdlDialog_updateCompletionBar(dialog, message, percent); }
	internal static int mdlElmdscr_setMaterialId(msElementDescr** ppDescr, ulong materialId) { return UstnNativeModule.mdlElmdscr_setMaterialId(ppDescr, materialId); }
	internal static int mdlBuffer_typeDpoint2d(_dPoint2d** buffer, int* bufferSize, int* count, _dPoint2d* point) { return UstnNativeModule.mdlBuffer_typeDpoint2d(buffer, bufferSize, count, point); }

	[DllImport("libc", SetLastError = true)]
	static extern IntPtr mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);

	/// <summary>
	/// A zeroed native block whose address fits the 32-bit int this assembly's callers keep it in: mapped below
	/// 2 GB (MAP_32BIT) on a 64-bit process. The caller owns the block; it is never freed.
	/// </summary>
	internal static int AllocateNativeBlock(uint size)
	{
		if (IntPtr.Size == 4)
		{
			IntPtr block = Marshal.AllocHGlobal((int)Math.Max(size, 1u));
			for (uint i = 0; i < size; i++)
				((byte*)block)[i] = 0;
			return (int)block;
		}
		// PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS | MAP_32BIT: anonymous pages come zeroed.
		IntPtr low = mmap(IntPtr.Zero, (UIntPtr)Math.Max(size, 1u), 3, 0x02 | 0x20 | 0x40, -1, IntPtr.Zero);
		if ((long)low == -1)
			throw new OutOfMemoryException("No native block of " + size + " bytes below 2 GB.");
		return (int)(long)low;
	}

	// ---- reading instances and relationships
	/// <summary>
	/// Gives a read EC instance the identity of its IFC instance: its GlobalId, else its step id.
	/// </summary>
	internal static void InitializeECInstance(IECInstance ecInstance, IfcInstance ifcInstance)
	{
		if (null == ecInstance || null == ifcInstance)
			return;
		string globalId = ifcInstance.GetAttrBN("GlobalId");
		ecInstance.InstanceId = !string.IsNullOrEmpty(globalId) ? globalId : "#" + ifcInstance.GetStepId();
	}

	/// <summary>
	/// Records a relationship made while reading for the pass that stores relationships once every instance is on
	/// an element (ProcessBackwardTargets); a null relationship is a failure.
	/// </summary>
	internal static int WriteRelationship(IECRelationshipInstance rel, IfcSwizzler swizzler, DgnModelRef* pModelRef)
	{
		if (null == rel || null == swizzler)
			return 32768;//BSIERROR
		return swizzler.AddBackwardRelationship(rel);
	}

	/// <summary>
	/// Checks that both ends of each relationship of one class were put on elements; returns 32768 (logged) for
	/// the first relationship with an end on no element.
	/// </summary>
	internal static int SwizzleBackRelationships(List<IECRelationshipInstance> relationships, IfcSwizzler swizzler, DgnModelRef* pModelRef)
	{
		foreach (IECRelationshipInstance rel in relationships)
		{
			if (0 == swizzler.GetElementId(rel.Source) || 0 == swizzler.GetElementId(rel.Target))
			{
				IfcLogger.Warning("Relationship end on no element : ", rel.ClassDefinition.Name);
				return 32768;//BSIERROR
			}
		}
		return 0;
	}

	// ---- geometry (not rebuilt: see the class comment)
	internal static int ProcessSharedCell(msElementUnion* el, uint levelId, DgnModelRef* pModelRef) { return 0; }
	internal static msElementDescr* CreateSpaceBoundaryDescr(IfcInstance pRelSpaceBoundary, DgnModelRef* pModelRef) { return null; }

	/// <summary>
	/// Adds the element of a descriptor to the model, mapped to the IFC instance it was made from.
	/// </summary>
	internal static Element CreateElementFromDescr(Sdai_Id* pInstance, DgnModelRef* pModelRef, msElementDescr* pDescr)
	{
		IElementRef* elementRef = UstnNativeModule.AddElement(pModelRef, pDescr->el.ehdr.type, true);
		return null == elementRef ? null : new Element((IntPtr)elementRef, (IntPtr)pModelRef, UstnNativeModule.elementRef_getElemID(elementRef));
	}
}

/// <summary>
/// The adapter between IFC instances and design-file elements; its unit cache is shared by all models.
/// </summary>
internal unsafe class AdapterCLR : Module1
{
	internal static double CachedUorPerMeter;
	internal static DgnModelRef* CachedModelRef;

	/// <summary>
	/// Win32's conversion of a zero-terminated (srcLength -1) UTF-16 string, here to UTF-8 whatever the code page:
	/// with no output buffer it returns the size needed, terminator included.
	/// </summary>
	internal static int WideCharToMultiByte(uint codePage, uint flags, char* source, int sourceLength, sbyte* target, int targetSize, int defaultChar, int usedDefaultChar)
	{
		string text = -1 == sourceLength ? new string(source) : new string(source, 0, sourceLength);
		byte[] bytes = Encoding.UTF8.GetBytes(text + (-1 == sourceLength ? "\0" : ""));
		if (null == target || 0 == targetSize)
			return bytes.Length;
		int n = Math.Min(bytes.Length, targetSize);
		Marshal.Copy(bytes, 0, (IntPtr)target, n);
		return n;
	}

	internal static Element IfcSpace_getElement2x(Sdai_Id* pInstance, IfcModel model, DgnModelRef* pModelRef) { return null; }
	internal static Element IfcBeam_getElement2x(Sdai_Id* pInstance, IfcModel model, DgnModelRef* pModelRef) { return null; }
	internal static Element IfcWallStandardCase_getElement2x(Sdai_Id* pInstance, IfcModel model, DgnModelRef* pModelRef) { return null; }
	internal static Element IfcWall_getElement2x(Sdai_Id* pInstance, IfcModel model, DgnModelRef* pModelRef) { return null; }
	internal static Element IfcSite_getElement2x(Sdai_Id* pInstance, IfcModel model, DgnModelRef* pModelRef) { return null; }
	internal static Element IfcProduct_getElement2x(Sdai_Id* pInstance, IfcModel model, DgnModelRef* pModelRef) { return null; }
	internal static Element IfcAnnotation_getElement(Sdai_Id* pInstance, IfcModel model, DgnModelRef* pModelRef) { return null; }
	internal static Element IfcGrid_getElement(Sdai_Id* pInstance, IfcModel model, DgnModelRef* pModelRef) { return null; }
	internal static Element IfcGridAxis_getElement(Sdai_Id* pInstance, IfcModel model, DgnModelRef* pModelRef) { return null; }

	/// <summary>
	/// A new hidden (non-graphic) element of the model to carry the EC instance of an IFC instance that has no
	/// visible element; null when there is no model.
	/// </summary>
	internal static Element IfcProduct_getInvisibleElement2x(IfcInstance ifcInstance, DgnModelRef* pModelRef)
	{
		// Type 66 is the host's non-graphic application element.
		IElementRef* elementRef = UstnNativeModule.AddElement(pModelRef, 66, false);
		return null == elementRef ? null : new Element((IntPtr)elementRef, (IntPtr)pModelRef, UstnNativeModule.elementRef_getElemID(elementRef));
	}

	/// <summary>
	/// The rendering material of that name; the stand-in design file holds none, so 0.
	/// </summary>
	internal static ulong GetRenderMaterialId(IfcModel model, string styleName) { return 0; }
	internal static ulong GetStyleRenderMaterialId(IfcInstance style, string styleName) { return 0; }
}
