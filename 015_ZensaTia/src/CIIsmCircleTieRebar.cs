/*
 * Exposes a circle tie rebar to COM clients by wrapping the managed interface and handing out one
 * small adapter per nullable property. Each property getter builds a new adapter around the same
 * wrapped object. The adapters hold no copy of the data, so every HasValue, Value, set or Clear
 * call goes straight to the wrapped property. Reading Value while the property is null throws, so
 * callers test HasValue first. Inherited members are served by the base wrapper set up in the
 * constructor. SpaceCount is exposed for reading only: its setter and Clear throw.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.Structural.Ism.Api_5_0_Proxy;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
	/// <summary>
	/// Represents the IIsmCircleTieRebarProxy COM type.
	///
	/// <para>This class wraps the original .NET interface and the original wrapped
	/// COM interface such that this COM object may be passed to unmanaged code
	/// in or out process. Callwithout marshaling.</para>
	/// </summary>
	[ComVisible(true)]
	[Guid("9F821E44-947D-4C0A-8AB4-40C38FF886D0")]
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("Ism50.IsmCircleTieRebar")]
	public class CIIsmCircleTieRebar : CIIsmPerpendicularRebar, IIsmCircleTieRebarProxy
	{
		#region Fields
		/// <summary>
		/// The COM interface IIsmCircleTieRebar, wrapped by this instance.
		/// </summary>
        private IIsmCircleTieRebar Proxy_IIsmCircleTieRebar;
		#endregion
		#region Constructors
		/// <summary>
		/// Creates a new ZensaTia.CIIsmCircleTieRebar instance which wraps the passed interface.
		/// </summary>
		/// <param name="Original">IIsmCircleTieRebar</param>
		public CIIsmCircleTieRebar(IIsmCircleTieRebar Original)
			: base(Original)
		{
			// Keeps the wrapped object typed as the circle tie interface so the getters below can
			// hand it to their adapters; base(Original) has already given the same object to the
			// base wrapper, which serves the inherited members.
			Proxy_IIsmCircleTieRebar = Original;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Every getter in this region allocates a fresh adapter on each read, so two reads give
		/// two distinct objects over the same wrapped rebar; comparing them by reference fails, but
		/// both report the same current value.
		/// </summary>
		public INullableDouble CustomStartHookRadius
		{
		    get 
		    { 
				return new CIIsmCircleTieRebar_CustomStartHookRadius(Proxy_IIsmCircleTieRebar);
			}
		}
		public INullableDouble Diameter
		{
		    get 
		    { 
				// Diameter is read from the circle tie interface itself with no cast, unlike the
				// other members here, which each adapter reaches through a base interface.
				return new CIIsmCircleTieRebar_Diameter(Proxy_IIsmCircleTieRebar);
			}
		}
		public INullableIsmRebarHook EndHook
		{
		    get 
		    { 
				return new CIIsmCircleTieRebar_EndHook(Proxy_IIsmCircleTieRebar);
			}
		}
		public INullableDouble EndHookDirection
		{
		    get 
		    { 
				return new CIIsmCircleTieRebar_EndHookDirection(Proxy_IIsmCircleTieRebar);
			}
		}
		public INullableInt SpaceCount
		{
		    get 
		    { 
				// The returned adapter only reports SpaceCount; writing or clearing through it
				// throws.
				return new CIIsmCircleTieRebar_SpaceCount(Proxy_IIsmCircleTieRebar);
			}
		}
		public INullableDouble Spacing
		{
		    get 
		    { 
				return new CIIsmCircleTieRebar_Spacing(Proxy_IIsmCircleTieRebar);
			}
		}
		public INullableIsmRebarHook StartHook
		{
		    get 
		    { 
				return new CIIsmCircleTieRebar_StartHook(Proxy_IIsmCircleTieRebar);
			}
		}
		public INullableDouble StartHookDirection
		{
		    get 
		    { 
				return new CIIsmCircleTieRebar_StartHookDirection(Proxy_IIsmCircleTieRebar);
			}
		}
		public INullableIsmRebarUse Use
		{
		    get 
		    { 
				return new CIIsmCircleTieRebar_Use(Proxy_IIsmCircleTieRebar);
			}
		}
		#endregion

	}

	/// <summary>
	/// Adapts the nullable CustomStartHookRadius to INullableDouble. The other adapters share this
	/// shape: HasValue mirrors the wrapped nullable, Value returns it or throws, the setter writes
	/// through and Clear stores null, except that SpaceCount's setter and Clear throw.
	/// </summary>
	internal class CIIsmCircleTieRebar_CustomStartHookRadius : INullableDouble
	{
		/// <summary>
		/// The only state the adapter holds; nothing is cached, so each call reads the wrapped
		/// property afresh.
		/// </summary>
		private Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar mOriginal;

		public CIIsmCircleTieRebar_CustomStartHookRadius(Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar Original)
		{
			mOriginal = Original;
		}

		public double Value
		{
			get
			{
				// The cast to IIsmRebar selects the member as declared on that base interface; the
				// value is read once to test it and again to return it, so these are two separate
				// property reads on the wrapped object.
				if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomStartHookRadius.HasValue)
				{
					return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomStartHookRadius.Value;
				}
				// A missing value raises a plain System.Exception rather than returning a default;
				// for example, after Clear, HasValue is false and reading Value lands here.
				throw new Exception("Doesn't have value");
			}
			// A double converts to a nullable double holding that number, so setting 0.5 passes
			// 0.5 on; null cannot be stored through Value, which is what Clear is for.
			set
			{
				((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomStartHookRadius = value;
			}
		}

		public bool HasValue
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomStartHookRadius.HasValue;
			}
		}

		/// <summary>
		/// Assigns null on the wrapped property, after which HasValue reports false.
		/// </summary>
		public void Clear()
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomStartHookRadius = null;
		}
	}

	internal class CIIsmCircleTieRebar_Diameter : INullableDouble
	{
		private Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar mOriginal;

		public CIIsmCircleTieRebar_Diameter(Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar Original)
		{
			mOriginal = Original;
		}

		public double Value
		{
			get
			{
				if (mOriginal.Diameter.HasValue)
				{
					return mOriginal.Diameter.Value;
				}
				throw new Exception("Doesn't have value");
			}
			set
			{
				mOriginal.Diameter = value;
			}
		}

		public bool HasValue
		{
			get
			{
				return mOriginal.Diameter.HasValue;
			}
		}

		public void Clear()
		{
			mOriginal.Diameter = null;
		}
	}

	/// <summary>
	/// Same pattern for the EndHook enum value; the hook value is passed through unchanged in both
	/// directions.
	/// </summary>
	internal class CIIsmCircleTieRebar_EndHook : INullableIsmRebarHook
	{
		private Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar mOriginal;

		public CIIsmCircleTieRebar_EndHook(Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar Original)
		{
			mOriginal = Original;
		}

		public IsmRebarHook Value
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).EndHook.HasValue)
				{
					return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).EndHook.Value;
				}
				throw new Exception("Doesn't have value");
			}
			set
			{
				((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).EndHook = value;
			}
		}

		public bool HasValue
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).EndHook.HasValue;
			}
		}

		public void Clear()
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).EndHook = null;
		}
	}

	internal class CIIsmCircleTieRebar_EndHookDirection : INullableDouble
	{
		private Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar mOriginal;

		public CIIsmCircleTieRebar_EndHookDirection(Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar Original)
		{
			mOriginal = Original;
		}

		public double Value
		{
			get
			{
				// The cast goes to IIsmPerpendicularRebar, the base interface this member is read
				// from.
				if (((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).EndHookDirection.HasValue)
				{
					return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).EndHookDirection.Value;
				}
				throw new Exception("Doesn't have value");
			}
			set
			{
				((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).EndHookDirection = value;
			}
		}

		public bool HasValue
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).EndHookDirection.HasValue;
			}
		}

		public void Clear()
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).EndHookDirection = null;
		}
	}

	/// <summary>
	/// Read-only adapter: HasValue and the Value getter work, while the setter and Clear throw, so
	/// a COM client can inspect SpaceCount but cannot change it through this wrapper.
	/// </summary>
	internal class CIIsmCircleTieRebar_SpaceCount : INullableInt
	{
		private Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar mOriginal;

		public CIIsmCircleTieRebar_SpaceCount(Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar Original)
		{
			mOriginal = Original;
		}

		public int Value
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).SpaceCount.HasValue)
				{
					return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).SpaceCount.Value;
				}
				throw new Exception("Doesn't have value");
			}
			set
			{
				// Throws for every assignment, whatever the value.
				throw new Exception("It's readonly");
			}
		}

		public bool HasValue
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).SpaceCount.HasValue;
			}
		}

		public void Clear()
		{
			// Clear throws too, so the count cannot be reset to null from here.
			throw new Exception("It's readonly");
		}
	}

	internal class CIIsmCircleTieRebar_Spacing : INullableDouble
	{
		private Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar mOriginal;

		public CIIsmCircleTieRebar_Spacing(Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar Original)
		{
			mOriginal = Original;
		}

		public double Value
		{
			get
			{
				// Spacing also comes from IIsmPerpendicularRebar but, unlike SpaceCount, can be
				// written and cleared.
				if (((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).Spacing.HasValue)
				{
					return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).Spacing.Value;
				}
				throw new Exception("Doesn't have value");
			}
			set
			{
				((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).Spacing = value;
			}
		}

		public bool HasValue
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).Spacing.HasValue;
			}
		}

		public void Clear()
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).Spacing = null;
		}
	}

	internal class CIIsmCircleTieRebar_StartHook : INullableIsmRebarHook
	{
		private Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar mOriginal;

		public CIIsmCircleTieRebar_StartHook(Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar Original)
		{
			mOriginal = Original;
		}

		public IsmRebarHook Value
		{
			get
			{
				// StartHook mirrors EndHook above, reading the start-side member through
				// IIsmRebar.
				if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).StartHook.HasValue)
				{
					return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).StartHook.Value;
				}
				throw new Exception("Doesn't have value");
			}
			set
			{
				((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).StartHook = value;
			}
		}

		public bool HasValue
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).StartHook.HasValue;
			}
		}

		public void Clear()
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).StartHook = null;
		}
	}

	internal class CIIsmCircleTieRebar_StartHookDirection : INullableDouble
	{
		private Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar mOriginal;

		public CIIsmCircleTieRebar_StartHookDirection(Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar Original)
		{
			mOriginal = Original;
		}

		public double Value
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).StartHookDirection.HasValue)
				{
					return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).StartHookDirection.Value;
				}
				throw new Exception("Doesn't have value");
			}
			set
			{
				((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).StartHookDirection = value;
			}
		}

		public bool HasValue
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).StartHookDirection.HasValue;
			}
		}

		public void Clear()
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mOriginal).StartHookDirection = null;
		}
	}

	internal class CIIsmCircleTieRebar_Use : INullableIsmRebarUse
	{
		private Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar mOriginal;

		public CIIsmCircleTieRebar_Use(Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar Original)
		{
			mOriginal = Original;
		}

		public IsmRebarUse Value
		{
			get
			{
				// Use is an IsmRebarUse value read through IIsmRebar; a null Use throws here like
				// every other missing value.
				if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).Use.HasValue)
				{
					return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).Use.Value;
				}
				throw new Exception("Doesn't have value");
			}
			set
			{
				((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).Use = value;
			}
		}

		public bool HasValue
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).Use.HasValue;
			}
		}

		/// <summary>
		/// Stores null so Use reports no value afterwards.
		/// </summary>
		public void Clear()
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).Use = null;
		}
	}
}
