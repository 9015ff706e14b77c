/*
 * Exposes a concentrated surface rebar to COM clients by wrapping the managed interface and
 * returning a nullable-value adapter per property. The two values prefixed Auto are read-only
 * through their adapters, which throw on set and Clear. Bar count, length, spacing and the custom
 * end hook values can be read, written and cleared. Bar count and length are read directly,
 * spacing through IIsmSurfaceRebar and the end hook values through IIsmRebar. Each adapter reads
 * the wrapped object on every call and throws when Value is read with nothing stored.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.Structural.Ism.Api_5_0_Proxy;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
	/// <summary>
	/// Represents the IIsmConcentratedSurfaceRebarProxy COM type.
	///
	/// <para>This class wraps the original .NET interface and the original wrapped
	/// COM interface such that this COM object may be passed to unmanaged code
	/// in or out process. Callwithout marshaling.</para>
	/// </summary>
	[ComVisible(true)]
	[Guid("1505979B-212C-11d6-8BA8-00C04FAAD19B")]
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("IsmCOMWrapper.IsmConcentratedSurfaceRebar")]
	public class CIIsmConcentratedSurfaceRebar : CIIsmSurfaceRebar, IIsmConcentratedSurfaceRebarProxy
	{
		#region Fields
		/// <summary>
		/// The COM interface IIsmConcentratedSurfaceRebar, wrapped by this instance.
		/// </summary>
        private IIsmConcentratedSurfaceRebar Proxy_IIsmConcentratedSurfaceRebar;
		#endregion
		#region Constructors
		/// <summary>
		/// Creates a new ZensaTia.CIIsmConcentratedSurfaceRebar instance which wraps the passed interface.
		/// </summary>
		/// <param name="Original">IIsmConcentratedSurfaceRebar</param>
		public CIIsmConcentratedSurfaceRebar(IIsmConcentratedSurfaceRebar Original)
			: base(Original)
		{
			// Kept typed as the concentrated interface for the adapters below; the base surface
			// rebar wrapper received the same object through base(Original).
			Proxy_IIsmConcentratedSurfaceRebar = Original;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Yields a read-only adapter; any attempt to write or clear AutoDetailedLength through it
		/// throws.
		/// </summary>
		public INullableDouble AutoDetailedLength
		{
		    get 
		    { 
				// Each read builds a new adapter, and that adapter reads the wrapped property on
				// every call, so one held and used later still sees the current value.
				return new CIIsmConcentratedSurfaceRebar_AutoDetailedLength(Proxy_IIsmConcentratedSurfaceRebar);
			}
		}
		public INullableDouble AutoGroupBarWeight
		{
		    get 
		    { 
				return new CIIsmConcentratedSurfaceRebar_AutoGroupBarWeight(Proxy_IIsmConcentratedSurfaceRebar);
			}
		}
		/// <summary>
		/// BarCount comes back as INullableInt, the only integer-valued property in this class.
		/// </summary>
		public INullableInt BarCount
		{
		    get 
		    { 
				return new CIIsmConcentratedSurfaceRebar_BarCount(Proxy_IIsmConcentratedSurfaceRebar);
			}
		}
		public INullableDouble BarLength
		{
		    get 
		    { 
				return new CIIsmConcentratedSurfaceRebar_BarLength(Proxy_IIsmConcentratedSurfaceRebar);
			}
		}
		public INullableDouble BarSpacing
		{
		    get 
		    { 
				return new CIIsmConcentratedSurfaceRebar_BarSpacing(Proxy_IIsmConcentratedSurfaceRebar);
			}
		}
		public INullableDouble CustomEndHookExtension
		{
		    get 
		    { 
				return new CIIsmConcentratedSurfaceRebar_CustomEndHookExtension(Proxy_IIsmConcentratedSurfaceRebar);
			}
		}
		public INullableDouble CustomEndHookRadius
		{
		    get 
		    { 
				return new CIIsmConcentratedSurfaceRebar_CustomEndHookRadius(Proxy_IIsmConcentratedSurfaceRebar);
			}
		}
		#endregion

	}

	/// <summary>
	/// Read-only adapter: Value and HasValue pass through, while the setter and Clear throw.
	/// </summary>
	internal class CIIsmConcentratedSurfaceRebar_AutoDetailedLength : INullableDouble
	{
		private Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar mOriginal;

		public CIIsmConcentratedSurfaceRebar_AutoDetailedLength(Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar Original)
		{
			mOriginal = Original;
		}

		public double Value
		{
			get
			{
				if (mOriginal.AutoDetailedLength.HasValue)
				{
					return mOriginal.AutoDetailedLength.Value;
				}
				// Thrown while AutoDetailedLength is null, so a client gets an exception, not 0.0,
				// until the wrapped object holds a length.
				throw new Exception("Doesn't have value");
			}
			set
			{
				// Every assignment is rejected, whatever the value.
				throw new Exception("It's readonly");
			}
		}

		public bool HasValue
		{
			get
			{
				return mOriginal.AutoDetailedLength.HasValue;
			}
		}

		public void Clear()
		{
			throw new Exception("It's readonly");
		}
	}

	/// <summary>
	/// Read-only adapter over AutoGroupBarWeight, built the same way as the detailed length one.
	/// </summary>
	internal class CIIsmConcentratedSurfaceRebar_AutoGroupBarWeight : INullableDouble
	{
		private Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar mOriginal;

		public CIIsmConcentratedSurfaceRebar_AutoGroupBarWeight(Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar Original)
		{
			mOriginal = Original;
		}

		public double Value
		{
			get
			{
				if (mOriginal.AutoGroupBarWeight.HasValue)
				{
					return mOriginal.AutoGroupBarWeight.Value;
				}
				throw new Exception("Doesn't have value");
			}
			set
			{
				throw new Exception("It's readonly");
			}
		}

		public bool HasValue
		{
			get
			{
				return mOriginal.AutoGroupBarWeight.HasValue;
			}
		}

		/// <summary>
		/// Clearing the weight throws as well, matching the setter.
		/// </summary>
		public void Clear()
		{
			throw new Exception("It's readonly");
		}
	}

	internal class CIIsmConcentratedSurfaceRebar_BarCount : INullableInt
	{
		private Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar mOriginal;

		public CIIsmConcentratedSurfaceRebar_BarCount(Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar Original)
		{
			mOriginal = Original;
		}

		public int Value
		{
			get
			{
				// For a stored count of 4 this returns 4; a count of 0 is still a value, so
				// HasValue is true and no exception is thrown.
				if (mOriginal.BarCount.HasValue)
				{
					return mOriginal.BarCount.Value;
				}
				throw new Exception("Doesn't have value");
			}
			set
			{
				// An int converts to a nullable int holding that number, so the count is passed on
				// as given with no range check in the adapter.
				mOriginal.BarCount = value;
			}
		}

		public bool HasValue
		{
			get
			{
				return mOriginal.BarCount.HasValue;
			}
		}

		public void Clear()
		{
			// Assigning null removes the count, after which Value throws until a new count is set.
			mOriginal.BarCount = null;
		}
	}

	internal class CIIsmConcentratedSurfaceRebar_BarLength : INullableDouble
	{
		private Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar mOriginal;

		public CIIsmConcentratedSurfaceRebar_BarLength(Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar Original)
		{
			mOriginal = Original;
		}

		public double Value
		{
			get
			{
				// A stored length such as 3.2 is returned as 3.2; null falls through to the throw.
				if (mOriginal.BarLength.HasValue)
				{
					return mOriginal.BarLength.Value;
				}
				throw new Exception("Doesn't have value");
			}
			set
			{
				mOriginal.BarLength = value;
			}
		}

		public bool HasValue
		{
			get
			{
				return mOriginal.BarLength.HasValue;
			}
		}

		public void Clear()
		{
			mOriginal.BarLength = null;
		}
	}

	internal class CIIsmConcentratedSurfaceRebar_BarSpacing : INullableDouble
	{
		private Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar mOriginal;

		public CIIsmConcentratedSurfaceRebar_BarSpacing(Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar Original)
		{
			mOriginal = Original;
		}

		public double Value
		{
			get
			{
				// BarSpacing is reached through a cast to the IIsmSurfaceRebar base interface.
				if (((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar)mOriginal).BarSpacing.HasValue)
				{
					return ((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar)mOriginal).BarSpacing.Value;
				}
				throw new Exception("Doesn't have value");
			}
			set
			{
				((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar)mOriginal).BarSpacing = value;
			}
		}

		public bool HasValue
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar)mOriginal).BarSpacing.HasValue;
			}
		}

		/// <summary>
		/// Clearing assigns null through the same base interface cast.
		/// </summary>
		public void Clear()
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar)mOriginal).BarSpacing = null;
		}
	}

	internal class CIIsmConcentratedSurfaceRebar_CustomEndHookExtension : INullableDouble
	{
		private Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar mOriginal;

		public CIIsmConcentratedSurfaceRebar_CustomEndHookExtension(Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar Original)
		{
			mOriginal = Original;
		}

		public double Value
		{
			get
			{
				// Both custom end hook adapters cast to IIsmRebar, the interface these members are
				// read from.
				if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomEndHookExtension.HasValue)
				{
					return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomEndHookExtension.Value;
				}
				throw new Exception("Doesn't have value");
			}
			set
			{
				((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomEndHookExtension = value;
			}
		}

		public bool HasValue
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomEndHookExtension.HasValue;
			}
		}

		/// <summary>
		/// Sets the extension to null; CustomEndHookRadius is a separate property and keeps its
		/// value.
		/// </summary>
		public void Clear()
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomEndHookExtension = null;
		}
	}

	internal class CIIsmConcentratedSurfaceRebar_CustomEndHookRadius : INullableDouble
	{
		private Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar mOriginal;

		public CIIsmConcentratedSurfaceRebar_CustomEndHookRadius(Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar Original)
		{
			mOriginal = Original;
		}

		public double Value
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomEndHookRadius.HasValue)
				{
					return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomEndHookRadius.Value;
				}
				// Same throw as the other adapters when the radius is null.
				throw new Exception("Doesn't have value");
			}
			set
			{
				((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomEndHookRadius = value;
			}
		}

		public bool HasValue
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomEndHookRadius.HasValue;
			}
		}

		public void Clear()
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mOriginal).CustomEndHookRadius = null;
		}
	}
}
