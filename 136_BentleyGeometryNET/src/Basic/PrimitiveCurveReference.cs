using System;
using Bentley.GeometryNET.Common;

namespace Bentley.GeometryNET.Basic
{
	/// <summary>
	/// A reference to a primitive curve parent, represented as a boolean flag.
	/// </summary>
	/// <remarks>
	/// Construct this with <see cref="PrimitiveCurveReferenceBuilder"/>.
	/// <para> Dispatch the <see cref="PrimitiveCurveReference"/> to the correct callback in a <see cref="AbstractDDHandler"/> by calling <see cref="DispatchToDDHandler"/>.
	/// The default <see cref="IDDHandler.DDHandle(IPrimitiveCurveReference)"/> implementation in <see cref="AbstractDDHandler"/> forwards to ancestor classes. Therefore derived handlers only
	/// need to override (override and not hide) the ancestor class callbacks that they want to handle differently.</para> 
	/// <para> The <see cref="PrimitiveCurveReference"/> is a C# implementation of <see cref="IPrimitiveCurveReference"/>.</para>
	/// </remarks>
	/// <see cref="PrimitiveCurveReferenceBuilder"/>
	[Serializable]
	public class PrimitiveCurveReference : IPrimitiveCurveReferenceConstruction
	{

		/// <summary>
		/// Until SetReversed is called this holds false, since the constructor leaves every field
		/// at its default.
		/// </summary>
		private bool mReversed;
		/// <summary>
		/// Stored as passed, with no null check; GetParentCurve returns exactly this reference, so
		/// callers share the same curve object.
		/// </summary>
		private IPrimitiveCurve mParentCurve;

		/// <summary>
		/// Passe a <see cref="PrimitiveCurveReference"/>.
		/// </summary>
		public PrimitiveCurveReference()
		{
			//nothing to init
		}

		/// <summary>
		/// IPrimitiveCurveReference Get: GetReversed.
		/// </summary>
		/// <returns></returns>
		public bool GetReversed()
		{
			return mReversed;
		}

		/// <summary>
		/// IPrimitiveCurveReference Set: SetReversed.
		/// </summary>
		/// <param name="reversed"></param>
		/// <returns></returns>
		public bool SetReversed(bool reversed)
		{
			mReversed = reversed;
			// Always true; the return value reports no check, so callers cannot use it to detect a
			// bad parent.
			return true;
		}

		/// <summary>
		/// IPrimitiveCurveReference Get: GetParentCurve.
		/// </summary>
		/// <returns></returns>
		public IPrimitiveCurve GetParentCurve()
		{
			return mParentCurve;
		}

		/// <summary>
		/// IPrimitiveCurveReference Set: SetParentCurve.
		/// </summary>
		/// <param name="parentCurve"></param>
		/// <returns></returns>
		public bool SetParentCurve(IPrimitiveCurve parentCurve)
		{
			mParentCurve = parentCurve;
			return true;
		}

		/// <summary>
		/// It validates the construction of the class <see cref="PrimitiveCurveReference"/>.
		/// </summary>
		/// <returns> True if the class <see cref="PrimitiveCurveReference"/> is validated.</returns>
		public bool ValidateConstruction()
		{
			// Always true, even when no parent curve has been set, so a reference with a null
			// parent passes validation.
			return true;
		}

		/// <summary>
		/// Calling this function will cause the object to traverse to the correct <see cref="DDHandle"/> in a tree like fashion.
		/// </summary>
		/// <param name="handler"></param>
		public virtual void DispatchToDDHandler(AbstractDDHandler handler)
		{
			// Overload resolution picks the DDHandle taking this class's type at compile time; a
			// subclass must override this method to reach a more specific callback.
			handler.DDHandle(this);
		}

	}
}
