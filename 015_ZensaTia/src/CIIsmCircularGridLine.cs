/*
 * Exposes a circular grid line to COM clients, wrapping the managed interface and returning a
 * nullable-value adapter for each property. Angles and radius are read directly on the circular
 * grid line interface. The bubble flags, bubble offsets and major flag are reached by casting to
 * IIsmGridLine. The two effective angle adapters are read-only: they report HasValue and Value but
 * throw on set and Clear, whereas MaximumAngle and MinimumAngle can be written and cleared. Every
 * adapter reads the wrapped object on each call and throws when Value is read with no value
 * present.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.Structural.Ism.Api_5_0_Proxy;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
	/// <summary>
	/// Represents the IIsmCircularGridLineProxy COM type.
	///
	/// <para>This class wraps the original .NET interface and the original wrapped
	/// COM interface such that this COM object may be passed to unmanaged code
	/// in or out process. Callwithout marshaling.</para>
	/// </summary>
	[ComVisible(true)]
	[Guid("1B9B0D90-212C-11d6-8BA8-00C04FAAD19B")]
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("IsmCOMWrapper.IsmCircularGridLine")]
	public class CIIsmCircularGridLine : CIIsmGridLine, IIsmCircularGridLineProxy
	{
		#region Fields
		/// <summary>
		/// The COM interface IIsmCircularGridLine, wrapped by this instance.
		/// </summary>
        private IIsmCircularGridLine Proxy_IIsmCircularGridLine;
		#endregion
		#region Constructors
		/// <summary>
		/// Creates a new ZensaTia.CIIsmCircularGridLine instance which wraps the passed interface.
		/// </summary>
		/// <param name="Original">IIsmCircularGridLine</param>
		public CIIsmCircularGridLine(IIsmCircularGridLine Original)
			: base(Original)
		{
			// Stored typed as the circular interface for the adapters; base(Original) has already
			// handed the same object to the grid line wrapper for the inherited members.
			Proxy_IIsmCircularGridLine = Original;
		}
		#endregion

		#region Properties
		/// <summary>
		/// EffectiveMaximumAngle is exposed for reading only; the adapter returned here rejects
		/// writes at run time by throwing, not at compile time.
		/// </summary>
		public INullableDouble EffectiveMaximumAngle
		{
		    get 
		    { 
				return new CIIsmCircularGridLine_EffectiveMaximumAngle(Proxy_IIsmCircularGridLine);
			}
		}
		public INullableDouble EffectiveMinimumAngle
		{
		    get 
		    { 
				return new CIIsmCircularGridLine_EffectiveMinimumAngle(Proxy_IIsmCircularGridLine);
			}
		}
		/// <summary>
		/// Returns an INullableBool adapter, so a COM client sees a three-state flag: true, false,
		/// or no value.
		/// </summary>
		public INullableBool EndBubble
		{
		    get 
		    { 
				return new CIIsmCircularGridLine_EndBubble(Proxy_IIsmCircularGridLine);
			}
		}
		public INullableDouble EndBubbleOffset
		{
		    get 
		    { 
				return new CIIsmCircularGridLine_EndBubbleOffset(Proxy_IIsmCircularGridLine);
			}
		}
		public INullableBool IsMajor
		{
		    get 
		    { 
				return new CIIsmCircularGridLine_IsMajor(Proxy_IIsmCircularGridLine);
			}
		}
		/// <summary>
		/// MaximumAngle, unlike EffectiveMaximumAngle above, is writable and clearable through its
		/// adapter.
		/// </summary>
		public INullableDouble MaximumAngle
		{
		    get 
		    { 
				return new CIIsmCircularGridLine_MaximumAngle(Proxy_IIsmCircularGridLine);
			}
		}
		public INullableDouble MinimumAngle
		{
		    get 
		    { 
				return new CIIsmCircularGridLine_MinimumAngle(Proxy_IIsmCircularGridLine);
			}
		}
		public INullableDouble Radius
		{
		    get 
		    { 
				return new CIIsmCircularGridLine_Radius(Proxy_IIsmCircularGridLine);
			}
		}
		public INullableBool StartBubble
		{
		    get 
		    { 
				return new CIIsmCircularGridLine_StartBubble(Proxy_IIsmCircularGridLine);
			}
		}
		public INullableDouble StartBubbleOffset
		{
		    get 
		    { 
				return new CIIsmCircularGridLine_StartBubbleOffset(Proxy_IIsmCircularGridLine);
			}
		}
		#endregion

	}

	/// <summary>
	/// Read-only adapter over EffectiveMaximumAngle: the getter and HasValue pass through, while
	/// the setter and Clear always throw.
	/// </summary>
	internal class CIIsmCircularGridLine_EffectiveMaximumAngle : INullableDouble
	{
		private Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine mOriginal;

		public CIIsmCircularGridLine_EffectiveMaximumAngle(Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine Original)
		{
			mOriginal = Original;
		}

		public double Value
		{
			get
			{
				if (mOriginal.EffectiveMaximumAngle.HasValue)
				{
					return mOriginal.EffectiveMaximumAngle.Value;
				}
				// A client reading Value while the effective angle is null gets this exception,
				// not 0.0.
				throw new Exception("Doesn't have value");
			}
			set
			{
				// Every assignment throws, whatever value is passed.
				throw new Exception("It's readonly");
			}
		}

		public bool HasValue
		{
			get
			{
				// HasValue stays usable on the read-only adapters, so a client should test it
				// before reading Value.
				return mOriginal.EffectiveMaximumAngle.HasValue;
			}
		}

		public void Clear()
		{
			throw new Exception("It's readonly");
		}
	}

	internal class CIIsmCircularGridLine_EffectiveMinimumAngle : INullableDouble
	{
		private Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine mOriginal;

		public CIIsmCircularGridLine_EffectiveMinimumAngle(Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine Original)
		{
			mOriginal = Original;
		}

		public double Value
		{
			get
			{
				if (mOriginal.EffectiveMinimumAngle.HasValue)
				{
					return mOriginal.EffectiveMinimumAngle.Value;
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
				return mOriginal.EffectiveMinimumAngle.HasValue;
			}
		}

		public void Clear()
		{
			// Throws like the setter, so the effective minimum cannot be reset through this
			// adapter.
			throw new Exception("It's readonly");
		}
	}

	internal class CIIsmCircularGridLine_EndBubble : INullableBool
	{
		private Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine mOriginal;

		public CIIsmCircularGridLine_EndBubble(Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine Original)
		{
			mOriginal = Original;
		}

		public bool Value
		{
			get
			{
				// EndBubble is read through IIsmGridLine; a stored false still counts as a value,
				// so HasValue is true and Value returns false.
				if (((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)mOriginal).EndBubble.HasValue)
				{
					return ((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)mOriginal).EndBubble.Value;
				}
				throw new Exception("Doesn't have value");
			}
			set
			{
				((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)mOriginal).EndBubble = value;
			}
		}

		public bool HasValue
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)mOriginal).EndBubble.HasValue;
			}
		}

		/// <summary>
		/// Assigning null returns the flag to the no-value state, which is different from setting
		/// it to false.
		/// </summary>
		public void Clear()
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)mOriginal).EndBubble = null;
		}
	}

	internal class CIIsmCircularGridLine_EndBubbleOffset : INullableDouble
	{
		private Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine mOriginal;

		public CIIsmCircularGridLine_EndBubbleOffset(Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine Original)
		{
			mOriginal = Original;
		}

		public double Value
		{
			get
			{
				// The offset is a nullable double read through IIsmGridLine; a stored 0.0 is a
				// present value, distinct from null.
				if (((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)mOriginal).EndBubbleOffset.HasValue)
				{
					return ((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)mOriginal).EndBubbleOffset.Value;
				}
				throw new Exception("Doesn't have value");
			}
			set
			{
				((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)mOriginal).EndBubbleOffset = value;
			}
		}

		public bool HasValue
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)mOriginal).EndBubbleOffset.HasValue;
			}
		}

		public void Clear()
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)mOriginal).EndBubbleOffset = null;
		}
	}

	/// <summary>
	/// Adapts IsMajor to INullableBool with full read, write and clear.
	/// </summary>
	internal class CIIsmCircularGridLine_IsMajor : INullableBool
	{
		private Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine mOriginal;

		public CIIsmCircularGridLine_IsMajor(Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine Original)
		{
			mOriginal = Original;
		}

		public bool Value
		{
			get
			{
				// IsMajor follows the same three-state rule as the bubble flags.
				if (((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)mOriginal).IsMajor.HasValue)
				{
					return ((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)mOriginal).IsMajor.Value;
				}
				throw new Exception("Doesn't have value");
			}
			set
			{
				((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)mOriginal).IsMajor = value;
			}
		}

		public bool HasValue
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)mOriginal).IsMajor.HasValue;
			}
		}

		public void Clear()
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)mOriginal).IsMajor = null;
		}
	}

	internal class CIIsmCircularGridLine_MaximumAngle : INullableDouble
	{
		private Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine mOriginal;

		public CIIsmCircularGridLine_MaximumAngle(Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine Original)
		{
			mOriginal = Original;
		}

		public double Value
		{
			get
			{
				// Read directly on the circular interface, with no cast.
				if (mOriginal.MaximumAngle.HasValue)
				{
					return mOriginal.MaximumAngle.Value;
				}
				throw new Exception("Doesn't have value");
			}
			set
			{
				// Writes the angle through as a nullable double; the adapter applies no range
				// check, so any double, including a negative value or NaN, is handed on unchanged.
				mOriginal.MaximumAngle = value;
			}
		}

		public bool HasValue
		{
			get
			{
				return mOriginal.MaximumAngle.HasValue;
			}
		}

		public void Clear()
		{
			mOriginal.MaximumAngle = null;
		}
	}

	internal class CIIsmCircularGridLine_MinimumAngle : INullableDouble
	{
		private Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine mOriginal;

		public CIIsmCircularGridLine_MinimumAngle(Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine Original)
		{
			mOriginal = Original;
		}

		public double Value
		{
			get
			{
				if (mOriginal.MinimumAngle.HasValue)
				{
					return mOriginal.MinimumAngle.Value;
				}
				throw new Exception("Doesn't have value");
			}
			set
			{
				// Each angle is written independently of the other through its own adapter.
				mOriginal.MinimumAngle = value;
			}
		}

		public bool HasValue
		{
			get
			{
				return mOriginal.MinimumAngle.HasValue;
			}
		}

		public void Clear()
		{
			mOriginal.MinimumAngle = null;
		}
	}

	internal class CIIsmCircularGridLine_Radius : INullableDouble
	{
		private Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine mOriginal;

		public CIIsmCircularGridLine_Radius(Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine Original)
		{
			mOriginal = Original;
		}

		public double Value
		{
			get
			{
				// For a radius of 5.0 this returns 5.0; for null it falls through to the throw
				// below.
				if (mOriginal.Radius.HasValue)
				{
					return mOriginal.Radius.Value;
				}
				throw new Exception("Doesn't have value");
			}
			set
			{
				// Radius is passed through as given; Clear below sets it to null.
				mOriginal.Radius = value;
			}
		}

		public bool HasValue
		{
			get
			{
				return mOriginal.Radius.HasValue;
			}
		}

		public void Clear()
		{
			mOriginal.Radius = null;
		}
	}

	internal class CIIsmCircularGridLine_StartBubble : INullableBool
	{
		private Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine mOriginal;

		public CIIsmCircularGridLine_StartBubble(Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine Original)
		{
			mOriginal = Original;
		}

		public bool Value
		{
			get
			{
				// StartBubble is the start-side counterpart of EndBubble, read through
				// IIsmGridLine.
				if (((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)mOriginal).StartBubble.HasValue)
				{
					return ((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)mOriginal).StartBubble.Value;
				}
				throw new Exception("Doesn't have value");
			}
			set
			{
				((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)mOriginal).StartBubble = value;
			}
		}

		public bool HasValue
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)mOriginal).StartBubble.HasValue;
			}
		}

		public void Clear()
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)mOriginal).StartBubble = null;
		}
	}

	internal class CIIsmCircularGridLine_StartBubbleOffset : INullableDouble
	{
		private Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine mOriginal;

		public CIIsmCircularGridLine_StartBubbleOffset(Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine Original)
		{
			mOriginal = Original;
		}

		public double Value
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)mOriginal).StartBubbleOffset.HasValue)
				{
					return ((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)mOriginal).StartBubbleOffset.Value;
				}
				throw new Exception("Doesn't have value");
			}
			set
			{
				((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)mOriginal).StartBubbleOffset = value;
			}
		}

		public bool HasValue
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)mOriginal).StartBubbleOffset.HasValue;
			}
		}

		/// <summary>
		/// Clearing the start offset sets only it to null; EndBubbleOffset is untouched.
		/// </summary>
		public void Clear()
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)mOriginal).StartBubbleOffset = null;
		}
	}
}
