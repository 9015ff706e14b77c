/*
 * Adapts objects from the Bentley ISM 5.0 API to this namespace's same-named interfaces. Each
 * adapter class wraps one library object and forwards its members to it. Arguments go inward by
 * calling GetInterface() on each passed adapter to recover the library object. Library results
 * come outward wrapped in a new adapter, and for most object-typed results a null result stays
 * null. Inherited members are reached by casting the stored field to the library base interface
 * with as; because the explicit GetInterface members return the field without a cast, those
 * conversions are implicit and the cast yields the same reference. Nothing is cached, so two reads
 * of one property give two distinct wrappers over the same library object.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Bentley.Structural.Ism.Api_5_0;

namespace ZensaTia
{
	using WellaNor;

	/// <summary>
	/// Adapter around a library model filter; ComVisible(false) keeps the adapter type itself
	/// hidden from COM clients.
	/// </summary>
	[ComVisible(false)]
	public class CIIsmModelFilter : ITypeCast, IIsmModelFilter
	{
		/// <summary>
		/// The wrapped library object. It is set once in the constructor and not reassigned here,
		/// and it is the single target of all forwarding and what GetInterface and
		/// GetOriginalObject hand back.
		/// </summary>
		private Bentley.Structural.Ism.Api_5_0.IIsmModelFilter mIIsmModelFilter;

		/// <summary>
		/// Stores the reference without a null check. A null argument is accepted, but every later
		/// forwarded call then throws NullReferenceException, which is why the callers shown here
		/// test library results for null before constructing an adapter.
		/// </summary>
		public CIIsmModelFilter(Bentley.Structural.Ism.Api_5_0.IIsmModelFilter IIsmModelFilter)
		{
			mIIsmModelFilter = IIsmModelFilter;
		}


		/// <summary>
		/// Typed accessor used when this filter is passed back into the library; it returns the
		/// stored reference itself.
		/// </summary>
		[ComVisible(false)]
		public Bentley.Structural.Ism.Api_5_0.IIsmModelFilter GetInterface()
		{
			return mIIsmModelFilter;
		}


		/// <summary>
		/// The initializer string is passed through unchanged, and interpreting it is left entirely
		/// to the wrapped filter.
		/// </summary>
		void IIsmModelFilter.Initialize(String initializer)
		{
			mIIsmModelFilter.Initialize(initializer);
		}


		/// <summary>
		/// Both arguments are unwrapped with GetInterface before the call, so both must be non-null
		/// adapters; a null ismApi or ismModel throws NullReferenceException here, before the
		/// library is reached.
		/// </summary>
		void IIsmModelFilter.FilterModel(IIsmApi ismApi, IIsmModel ismModel)
		{
			mIIsmModelFilter.FilterModel(ismApi.GetInterface(), ismModel.GetInterface());
		}


		/// <summary>
		/// Unlike most object results in this file, the list is wrapped without a null test, so a
		/// new wrapper is returned whatever the library gives back.
		/// </summary>
		IList_IsmObjectType_ IIsmModelFilter.GetPreFilterTypeList()
		{
			return new CIList_IsmObjectType_(mIIsmModelFilter.GetPreFilterTypeList());
		}


		/// <summary>
		/// Untyped counterpart of GetInterface, returning the same stored reference as object.
		/// </summary>
		[ComVisible(false)]
		public object GetOriginalObject()
		{
			return mIIsmModelFilter;
		}
	}


	/// <summary>
	/// Adapter for a library multi-surface shape, exposed under the shape, 2D geometric and
	/// geometric interfaces; shape members reach the library through an IIsmShape2D view of the
	/// field.
	/// </summary>
	[ComVisible(false)]
	public class CIIsmMultiSurface2D : ITypeCast, IIsmMultiSurface2D, IIsmShape2D, IIsmGeometric2D, IIsmGeometric
	{
		/// <summary>
		/// The library shape converts implicitly to IIsmShape2D, IIsmGeometric2D and IIsmGeometric,
		/// as the explicit GetInterface members show, so each as cast below gives back this same
		/// reference.
		/// </summary>
		private Bentley.Structural.Ism.Api_5_0.IIsmMultiSurface2D mIIsmMultiSurface2D;

		public CIIsmMultiSurface2D(Bentley.Structural.Ism.Api_5_0.IIsmMultiSurface2D IIsmMultiSurface2D)
		{
			mIIsmMultiSurface2D = IIsmMultiSurface2D;
		}

		/// <summary>
		/// Read-only pass-through of the library shape type; this adapter offers no setter.
		/// </summary>
		IsmShape2DType IIsmShape2D.ShapeType
		{
			get
			{
				return (mIIsmMultiSurface2D as Bentley.Structural.Ism.Api_5_0.IIsmShape2D).ShapeType;
			}
		}


		/// <summary>
		/// Public so it can be read on the class as well as through an interface; the value comes
		/// unchanged from the IIsmShape2D view.
		/// </summary>
		public int SurfaceCount
		{
			get
			{
				return (mIIsmMultiSurface2D as Bentley.Structural.Ism.Api_5_0.IIsmShape2D).SurfaceCount;
			}
		}


		/// <summary>
		/// Read from the library on each access; the adapter caches nothing.
		/// </summary>
		public double Area
		{
			get
			{
				return (mIIsmMultiSurface2D as Bentley.Structural.Ism.Api_5_0.IIsmShape2D).Area;
			}
		}


		/// <summary>
		/// Public accessor returning the most specific library type; the explicit GetInterface
		/// variants below return the same reference typed as each base.
		/// </summary>
		[ComVisible(false)]
		public Bentley.Structural.Ism.Api_5_0.IIsmMultiSurface2D GetInterface()
		{
			return mIIsmMultiSurface2D;
		}


		/// <summary>
		/// The other shape is unwrapped through its IIsmShape2D.GetInterface, so any adapter
		/// implementing IIsmShape2D can be the operand. The result is wrapped as a general
		/// CIIsmShape2D, not as CIIsmMultiSurface2D, because the library returns it typed only as
		/// IIsmShape2D.
		/// </summary>
		IIsmShape2D IIsmShape2D.Union(IIsmShape2D otherShape)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmShape2D resultIIsmShape2D = (mIIsmMultiSurface2D as Bentley.Structural.Ism.Api_5_0.IIsmShape2D).Union(otherShape.GetInterface());

			// A null library result is passed on as null rather than wrapped.
			return (resultIIsmShape2D == null) ? null : new CIIsmShape2D(resultIIsmShape2D);
		}


		/// <summary>
		/// Same unwrapping and wrapping as Union; a null otherShape throws NullReferenceException
		/// at its GetInterface call.
		/// </summary>
		IIsmShape2D IIsmShape2D.Intersection(IIsmShape2D otherShape)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmShape2D resultIIsmShape2D = (mIIsmMultiSurface2D as Bentley.Structural.Ism.Api_5_0.IIsmShape2D).Intersection(otherShape.GetInterface());

			return (resultIIsmShape2D == null) ? null : new CIIsmShape2D(resultIIsmShape2D);
		}


		/// <summary>
		/// Receiver and operand keep their order when forwarded, so the wrapped shape is also the
		/// receiver of the library Subtract.
		/// </summary>
		IIsmShape2D IIsmShape2D.Subtract(IIsmShape2D otherShape)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmShape2D resultIIsmShape2D = (mIIsmMultiSurface2D as Bentley.Structural.Ism.Api_5_0.IIsmShape2D).Subtract(otherShape.GetInterface());

			return (resultIIsmShape2D == null) ? null : new CIIsmShape2D(resultIIsmShape2D);
		}


		/// <summary>
		/// The index is forwarded unchecked, so range handling is left to the library; a non-null
		/// result is wrapped as CIIsmSurface2D.
		/// </summary>
		IIsmSurface2D IIsmShape2D.Surface(int index)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmSurface2D resultIIsmSurface2D = (mIIsmMultiSurface2D as Bentley.Structural.Ism.Api_5_0.IIsmShape2D).Surface(index);

			return (resultIIsmSurface2D == null) ? null : new CIIsmSurface2D(resultIIsmSurface2D);
		}


		/// <summary>
		/// The distance point is unwrapped with its own GetInterface, so it must be a non-null
		/// point adapter; the shape that comes back is held by a new wrapper.
		/// </summary>
		IIsmShape2D IIsmShape2D.Offset(IIsmPoint2D distance)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmShape2D resultIIsmShape2D = (mIIsmMultiSurface2D as Bentley.Structural.Ism.Api_5_0.IIsmShape2D).Offset(distance.GetInterface());

			return (resultIIsmShape2D == null) ? null : new CIIsmShape2D(resultIIsmShape2D);
		}


		/// <summary>
		/// The angle is passed through unconverted, so it is in whatever unit the library uses; the
		/// center is unwrapped like the other point arguments.
		/// </summary>
		IIsmShape2D IIsmShape2D.RotatedAbout(IIsmPoint2D center, double angle)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmShape2D resultIIsmShape2D = (mIIsmMultiSurface2D as Bentley.Structural.Ism.Api_5_0.IIsmShape2D).RotatedAbout(center.GetInterface(), angle);

			return (resultIIsmShape2D == null) ? null : new CIIsmShape2D(resultIIsmShape2D);
		}


		/// <summary>
		/// Same as RotatedAbout, but no center is passed.
		/// </summary>
		IIsmShape2D IIsmShape2D.Rotated(double angle)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmShape2D resultIIsmShape2D = (mIIsmMultiSurface2D as Bentley.Structural.Ism.Api_5_0.IIsmShape2D).Rotated(angle);

			return (resultIIsmShape2D == null) ? null : new CIIsmShape2D(resultIIsmShape2D);
		}


		IIsmShape2D IIsmShape2D.MirroredAboutYAxis()
		{
			Bentley.Structural.Ism.Api_5_0.IIsmShape2D resultIIsmShape2D = (mIIsmMultiSurface2D as Bentley.Structural.Ism.Api_5_0.IIsmShape2D).MirroredAboutYAxis();

			return (resultIIsmShape2D == null) ? null : new CIIsmShape2D(resultIIsmShape2D);
		}


		/// <summary>
		/// There are two Equals members because IIsmShape2D and IIsmGeometric each declare one.
		/// This one forwards through the shape view and unwraps other as a shape, passing both
		/// tolerances unchanged.
		/// </summary>
		bool IIsmShape2D.Equals(IIsmShape2D other, double proportionalTolerance, double absoluteTolerance)
		{
			return (mIIsmMultiSurface2D as Bentley.Structural.Ism.Api_5_0.IIsmShape2D).Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
		}


		/// <summary>
		/// This overload unwraps other through IIsmGeometric.GetInterface, so it accepts any
		/// geometric adapter, not only shapes.
		/// </summary>
		bool IIsmGeometric.Equals(IIsmGeometric other, double proportionalTolerance, double absoluteTolerance)
		{
			return (mIIsmMultiSurface2D as Bentley.Structural.Ism.Api_5_0.IIsmGeometric).Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
		}


		/// <summary>
		/// The explicit GetInterface variants let code holding this adapter as IIsmShape2D,
		/// IIsmGeometric2D or IIsmGeometric recover the library object typed for that interface;
		/// all three return the same reference.
		/// </summary>
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmShape2D IIsmShape2D.GetInterface()
		{
			return mIIsmMultiSurface2D;
		}


		[ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmGeometric2D IIsmGeometric2D.GetInterface()
		{
			return mIIsmMultiSurface2D;
		}


		[ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmGeometric IIsmGeometric.GetInterface()
		{
			return mIIsmMultiSurface2D;
		}


		/// <summary>
		/// Untyped access to the same library shape, for code that does not know its interface.
		/// </summary>
		[ComVisible(false)]
		public object GetOriginalObject()
		{
			return mIIsmMultiSurface2D;
		}
	}


	/// <summary>
	/// Adapter for a library node. Node members go straight to the field, while the inherited
	/// object and property-holder members are forwarded through as casts to the library IIsmObject
	/// and IIsmPropertyHolder views.
	/// </summary>
	[ComVisible(false)]
	public class CIIsmNode : ITypeCast, IIsmNode, IIsmObject, IIsmPropertyHolder
	{
		private Bentley.Structural.Ism.Api_5_0.IIsmNode mIIsmNode;

		public CIIsmNode(Bentley.Structural.Ism.Api_5_0.IIsmNode IIsmNode)
		{
			mIIsmNode = IIsmNode;
		}

		/// <summary>
		/// The getter reads the library Location twice, once for the null test and once to wrap it,
		/// and returns a new CIIsmPoint3D each time. The setter unwraps value without a null test,
		/// so assigning null throws NullReferenceException.
		/// </summary>
		IIsmPoint3D IIsmNode.Location
		{
			get
			{
				return (mIIsmNode.Location == null) ? null : new CIIsmPoint3D(mIIsmNode.Location);
			}
			set
			{
				mIIsmNode.Location = value.GetInterface();
			}
		}


		/// <summary>
		/// Same pattern as Location: the getter returns null or a new CIList_IIsmMember_ over the
		/// library list, and the setter needs a non-null list adapter to unwrap.
		/// </summary>
		IList_IIsmMember_ IIsmNode.Members
		{
			get
			{
				return (mIIsmNode.Members == null) ? null : new CIList_IIsmMember_(mIIsmNode.Members);
			}
			set
			{
				mIIsmNode.Members = value.GetInterface();
			}
		}


		/// <summary>
		/// Id, ShortId, IsValid, Name and IsSubObject are public so they can be used on the class
		/// directly; each goes through the IIsmObject view on every access.
		/// </summary>
		public String Id
		{
			get
			{
				return (mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmObject).Id;
			}
		}


		public String ShortId
		{
			get
			{
				return (mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmObject).ShortId;
			}
		}


		public bool IsValid
		{
			get
			{
				return (mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmObject).IsValid;
			}
		}

		/// <summary>
		/// Reads the library Model twice and wraps it in a new CIIsmModel; null maps to null.
		/// </summary>
		IIsmModel IIsmObject.Model
		{
			get
			{
				return ((mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmObject).Model == null) ? null : new CIIsmModel((mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmObject).Model);
			}
		}


		IsmObjectType IIsmObject.IsmType
		{
			get
			{
				return (mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmObject).IsmType;
			}
		}


		public String Name
		{
			get
			{
				return (mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmObject).Name;
			}
			set
			{
				(mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmObject).Name = value;
			}
		}


		public bool IsSubObject
		{
			get
			{
				return (mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmObject).IsSubObject;
			}
		}


		/// <summary>
		/// The shadow object is wrapped as the general CIIsmObject whatever its library type, so
		/// only IIsmObject and IIsmPropertyHolder members are available on the result.
		/// </summary>
		IIsmObject IIsmObject.ShadowObject
		{
			get
			{
				return ((mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmObject).ShadowObject == null) ? null : new CIIsmObject((mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmObject).ShadowObject);
			}
		}


		IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
		{
			get
			{
				return ((mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmObject).AssignedToSubStructures == null) ? null : new CIList_IIsmSubStructure_((mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmObject).AssignedToSubStructures);
			}
		}


		[ComVisible(false)]
		public Bentley.Structural.Ism.Api_5_0.IIsmNode GetInterface()
		{
			return mIIsmNode;
		}


		/// <summary>
		/// The tolerance is passed through unchanged, and the library's boolean result is returned
		/// as is.
		/// </summary>
		bool IIsmNode.CopyShadowId(double tolerance)
		{
			return mIIsmNode.CopyShadowId(tolerance);
		}


		/// <summary>
		/// member is unwrapped with GetInterface, so it must be non-null; the library's boolean is
		/// returned unchanged.
		/// </summary>
		bool IIsmNode.AddMember(IIsmMember member)
		{
			return mIIsmNode.AddMember(member.GetInterface());
		}


		/// <summary>
		/// Passes the library list held by the adapter; the void signature reports no per-member
		/// outcome.
		/// </summary>
		void IIsmNode.AddMembers(IList_IIsmMember_ members)
		{
			mIIsmNode.AddMembers(members.GetInterface());
		}


		bool IIsmNode.RemoveMember(IIsmMember member)
		{
			return mIIsmNode.RemoveMember(member.GetInterface());
		}


		bool IIsmNode.TouchesStory(IIsmStory story)
		{
			return mIIsmNode.TouchesStory(story.GetInterface());
		}


		/// <summary>
		/// Wrapped without a null test, so a new list wrapper is returned whatever the library
		/// gives back.
		/// </summary>
		IList_IIsmStory_ IIsmNode.StoriesTouched()
		{
			return new CIList_IIsmStory_(mIIsmNode.StoriesTouched());
		}


		void IIsmObject.RemoveFromModel()
		{
			(mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmObject).RemoveFromModel();
		}


		String IIsmObject.ErrorReportingTag(bool longTag)
		{
			return (mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmObject).ErrorReportingTag(longTag);
		}


		bool IIsmObject.CopyShadowProperty(String propertyName)
		{
			return (mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmObject).CopyShadowProperty(propertyName);
		}


		bool IIsmObject.CopyAllShadowProperties()
		{
			return (mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmObject).CopyAllShadowProperties();
		}


		bool IIsmObject.SupportsCommand(String command)
		{
			return (mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmObject).SupportsCommand(command);
		}


		/// <summary>
		/// parameters is unwrapped to the library array. The command result is returned as a plain
		/// Object without wrapping, so any library object inside it reaches the caller unadapted.
		/// </summary>
		Object IIsmObject.Command(String command, Object_Array parameters)
		{
			return (mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmObject).Command(command, parameters.GetInterface());
		}


		/// <summary>
		/// otherObject is unwrapped through IIsmObject.GetInterface, so any object adapter, this
		/// node type included, can be compared.
		/// </summary>
		bool IIsmObject.EquivalentTo(IIsmObject otherObject)
		{
			return (mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmObject).EquivalentTo(otherObject.GetInterface());
		}


		String IIsmObject.DifferencesFrom(IIsmObject otherObject)
		{
			return (mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmObject).DifferencesFrom(otherObject.GetInterface());
		}


		/// <summary>
		/// The explicit cast turns the unwrapped value into the IEnumerable&lt;string&gt; the
		/// library method takes; a value of another type throws InvalidCastException. The error
		/// list is wrapped without a null test.
		/// </summary>
		IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks)
		{
			return new CIList_IIsmStandardsError_((mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmObject).StandardsCheck((IEnumerable<string>)skipChecks.GetInterface()));
		}


		void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
		{
			(mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmObject).AssignToSubStructure(subStructure.GetInterface());
		}


		void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
		{
			(mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmObject).RemoveFromSubStructure(subStructure.GetInterface());
		}


		/// <summary>
		/// Property values travel as plain Object in both directions and are neither wrapped nor
		/// unwrapped, unlike the interface-typed arguments elsewhere.
		/// </summary>
		Object IIsmPropertyHolder.GetProperty(String propertyName)
		{
			return (mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).GetProperty(propertyName);
		}


		Object IIsmPropertyHolder.GetPropertyOrDefault(String propertyName, Object defaultValue)
		{
			return (mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).GetPropertyOrDefault(propertyName, defaultValue);
		}


		void IIsmPropertyHolder.SetProperty(String propertyName, Object value)
		{
			(mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).SetProperty(propertyName, value);
		}


		bool IIsmPropertyHolder.IsPropertySupported(String propertyName)
		{
			return (mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).IsPropertySupported(propertyName);
		}


		bool IIsmPropertyHolder.IsPropertyDefined(String propertyName)
		{
			return (mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).IsPropertyDefined(propertyName);
		}


		void IIsmPropertyHolder.ClearProperty(String propertyName)
		{
			(mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).ClearProperty(propertyName);
		}


		/// <summary>
		/// Property info is the one property-holder result wrapped with a null test; a null info
		/// comes back as null.
		/// </summary>
		IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(String propertyName)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo resultIIsmPropertyInfo = (mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).GetPropertyInfo(propertyName);

			return (resultIIsmPropertyInfo == null) ? null : new CIIsmPropertyInfo(resultIIsmPropertyInfo);
		}


		/// <summary>
		/// Like DefinedProperties and DefinedCustomProperties, the name list is wrapped without a
		/// null test.
		/// </summary>
		IList_string_ IIsmPropertyHolder.SupportedProperties()
		{
			return new CIList_string_((mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).SupportedProperties());
		}


		IList_string_ IIsmPropertyHolder.DefinedProperties()
		{
			return new CIList_string_((mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).DefinedProperties());
		}


		String IIsmPropertyHolder.GetUserValueString(String propertyName)
		{
			return (mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).GetUserValueString(propertyName);
		}


		void IIsmPropertyHolder.SetUserValueString(String propertyName, String userValue)
		{
			(mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).SetUserValueString(propertyName, userValue);
		}


		String IIsmPropertyHolder.GetCustomProperty(String propertyName)
		{
			return (mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).GetCustomProperty(propertyName);
		}


		void IIsmPropertyHolder.SetCustomProperty(String propertyName, String value)
		{
			(mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).SetCustomProperty(propertyName, value);
		}


		void IIsmPropertyHolder.ClearCustomProperty(String propertyName)
		{
			(mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).ClearCustomProperty(propertyName);
		}


		void IIsmPropertyHolder.ClearAllCustomProperties()
		{
			(mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).ClearAllCustomProperties();
		}


		IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
		{
			return new CIList_string_((mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).DefinedCustomProperties());
		}


		/// <summary>
		/// The keep-list adapter is unwrapped, so it must be non-null even when nothing is to be
		/// kept.
		/// </summary>
		void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep)
		{
			(mIIsmNode as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
		}


		/// <summary>
		/// Explicit GetInterface variants for the object and property-holder views; both return the
		/// stored node, which converts implicitly to those library types.
		/// </summary>
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
		{
			return mIIsmNode;
		}


		[ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
		{
			return mIIsmNode;
		}


		/// <summary>
		/// Untyped access to the same stored node.
		/// </summary>
		[ComVisible(false)]
		public object GetOriginalObject()
		{
			return mIIsmNode;
		}
	}


	/// <summary>
	/// Adapter for any library object; the ShadowObject getters here use it to wrap their results.
	/// Object members call the field directly because it is already typed IIsmObject, while
	/// property-holder members cast it to the library IIsmPropertyHolder.
	/// </summary>
	[ComVisible(false)]
	public class CIIsmObject : ITypeCast, IIsmObject, IIsmPropertyHolder
	{
		private Bentley.Structural.Ism.Api_5_0.IIsmObject mIIsmObject;

		public CIIsmObject(Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject)
		{
			mIIsmObject = IIsmObject;
		}


		public String Id
		{
			get
			{
				return mIIsmObject.Id;
			}
		}


		public String ShortId
		{
			get
			{
				return mIIsmObject.ShortId;
			}
		}


		public bool IsValid
		{
			get
			{
				return mIIsmObject.IsValid;
			}
		}


		/// <summary>
		/// A new CIIsmModel is built on each read; null maps to null.
		/// </summary>
		IIsmModel IIsmObject.Model
		{
			get
			{
				return (mIIsmObject.Model == null) ? null : new CIIsmModel(mIIsmObject.Model);
			}
		}


		IsmObjectType IIsmObject.IsmType
		{
			get
			{
				return mIIsmObject.IsmType;
			}
		}


		public String Name
		{
			get
			{
				return mIIsmObject.Name;
			}
			set
			{
				mIIsmObject.Name = value;
			}
		}


		public bool IsSubObject
		{
			get
			{
				return mIIsmObject.IsSubObject;
			}
		}


		/// <summary>
		/// Wraps recursively as another CIIsmObject, so walking a chain of shadow objects creates a
		/// new adapter at each step.
		/// </summary>
		IIsmObject IIsmObject.ShadowObject
		{
			get
			{
				return (mIIsmObject.ShadowObject == null) ? null : new CIIsmObject(mIIsmObject.ShadowObject);
			}
		}


		IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
		{
			get
			{
				return (mIIsmObject.AssignedToSubStructures == null) ? null : new CIList_IIsmSubStructure_(mIIsmObject.AssignedToSubStructures);
			}
		}


		/// <summary>
		/// Being public and typed IIsmObject, this also satisfies IIsmObject.GetInterface, so only
		/// the property-holder view needs an explicit variant below.
		/// </summary>
		[ComVisible(false)]
		public Bentley.Structural.Ism.Api_5_0.IIsmObject GetInterface()
		{
			return mIIsmObject;
		}


		/// <summary>
		/// The adapter still holds the same reference after this call; it has no state of its own
		/// to reset.
		/// </summary>
		void IIsmObject.RemoveFromModel()
		{
			mIIsmObject.RemoveFromModel();
		}


		String IIsmObject.ErrorReportingTag(bool longTag)
		{
			return mIIsmObject.ErrorReportingTag(longTag);
		}


		bool IIsmObject.CopyShadowProperty(String propertyName)
		{
			return mIIsmObject.CopyShadowProperty(propertyName);
		}


		bool IIsmObject.CopyAllShadowProperties()
		{
			return mIIsmObject.CopyAllShadowProperties();
		}


		bool IIsmObject.SupportsCommand(String command)
		{
			return mIIsmObject.SupportsCommand(command);
		}


		/// <summary>
		/// As in the node adapter, parameters must be a non-null array adapter, and the Object
		/// result is returned unwrapped.
		/// </summary>
		Object IIsmObject.Command(String command, Object_Array parameters)
		{
			return mIIsmObject.Command(command, parameters.GetInterface());
		}


		bool IIsmObject.EquivalentTo(IIsmObject otherObject)
		{
			return mIIsmObject.EquivalentTo(otherObject.GetInterface());
		}


		String IIsmObject.DifferencesFrom(IIsmObject otherObject)
		{
			return mIIsmObject.DifferencesFrom(otherObject.GetInterface());
		}


		/// <summary>
		/// Same explicit cast as the node adapter; a value that is not IEnumerable&lt;string&gt;
		/// throws InvalidCastException.
		/// </summary>
		IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks)
		{
			return new CIList_IIsmStandardsError_(mIIsmObject.StandardsCheck((IEnumerable<string>)skipChecks.GetInterface()));
		}


		void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
		{
			mIIsmObject.AssignToSubStructure(subStructure.GetInterface());
		}


		void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
		{
			mIIsmObject.RemoveFromSubStructure(subStructure.GetInterface());
		}


		/// <summary>
		/// The as cast yields the field itself, since IIsmPropertyHolder.GetInterface below returns
		/// it without conversion.
		/// </summary>
		Object IIsmPropertyHolder.GetProperty(String propertyName)
		{
			return (mIIsmObject as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).GetProperty(propertyName);
		}


		Object IIsmPropertyHolder.GetPropertyOrDefault(String propertyName, Object defaultValue)
		{
			return (mIIsmObject as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).GetPropertyOrDefault(propertyName, defaultValue);
		}


		void IIsmPropertyHolder.SetProperty(String propertyName, Object value)
		{
			(mIIsmObject as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).SetProperty(propertyName, value);
		}


		bool IIsmPropertyHolder.IsPropertySupported(String propertyName)
		{
			return (mIIsmObject as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).IsPropertySupported(propertyName);
		}


		bool IIsmPropertyHolder.IsPropertyDefined(String propertyName)
		{
			return (mIIsmObject as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).IsPropertyDefined(propertyName);
		}


		void IIsmPropertyHolder.ClearProperty(String propertyName)
		{
			(mIIsmObject as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).ClearProperty(propertyName);
		}


		IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(String propertyName)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo resultIIsmPropertyInfo = (mIIsmObject as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).GetPropertyInfo(propertyName);

			return (resultIIsmPropertyInfo == null) ? null : new CIIsmPropertyInfo(resultIIsmPropertyInfo);
		}


		IList_string_ IIsmPropertyHolder.SupportedProperties()
		{
			return new CIList_string_((mIIsmObject as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).SupportedProperties());
		}


		IList_string_ IIsmPropertyHolder.DefinedProperties()
		{
			return new CIList_string_((mIIsmObject as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).DefinedProperties());
		}


		String IIsmPropertyHolder.GetUserValueString(String propertyName)
		{
			return (mIIsmObject as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).GetUserValueString(propertyName);
		}


		void IIsmPropertyHolder.SetUserValueString(String propertyName, String userValue)
		{
			(mIIsmObject as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).SetUserValueString(propertyName, userValue);
		}


		String IIsmPropertyHolder.GetCustomProperty(String propertyName)
		{
			return (mIIsmObject as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).GetCustomProperty(propertyName);
		}


		void IIsmPropertyHolder.SetCustomProperty(String propertyName, String value)
		{
			(mIIsmObject as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).SetCustomProperty(propertyName, value);
		}


		void IIsmPropertyHolder.ClearCustomProperty(String propertyName)
		{
			(mIIsmObject as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).ClearCustomProperty(propertyName);
		}


		void IIsmPropertyHolder.ClearAllCustomProperties()
		{
			(mIIsmObject as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).ClearAllCustomProperties();
		}


		IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
		{
			return new CIList_string_((mIIsmObject as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).DefinedCustomProperties());
		}


		void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep)
		{
			(mIIsmObject as Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder).ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
		}


		/// <summary>
		/// Returns the stored object typed as the library property holder, for code that holds this
		/// adapter as IIsmPropertyHolder.
		/// </summary>
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
		{
			return mIIsmObject;
		}


		/// <summary>
		/// Untyped access to the same stored library object.
		/// </summary>
		[ComVisible(false)]
		public object GetOriginalObject()
		{
			return mIIsmObject;
		}
	}
}
