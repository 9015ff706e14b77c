using Bentley.ECObjects.Schema;
namespace Bentley.ECObjects.Instance
{
	internal partial class ECDCalculatedPoint3dValue : ECDDPoint3dValue
	{
		/// <summary>
		/// Calculates on demand. m_calculating stops re-entry, because the evaluator reads this
		/// value back and the getters call EnsureCalculated again.
		/// </summary>
		protected void EnsureCalculated ()
		{
			if (m_calculating == false && CalculatedPropertyState.Calculated != State)
				{
				var evaluator = CalculatedECPropertyEvaluator.GetFromProperty (Property);
				// A default-value-only specification is evaluated only while the state is
				// UnCalculated; once the state is KeepState, the stored value stays.
				if (CalculatedPropertyState.UnCalculated == State || evaluator.Specification.IsDefaultValueOnly == false)
					{
					m_calculating = true;
					try { Calculate (evaluator); }
					finally { m_calculating = false; }
					}
				}
		}
/// <summary>
/// Gets/Sets the state of whether or not this property has been calculated or not.
/// </summary>
		public virtual CalculatedPropertyState State
			{
			get
				{
				// A default-value-only property that already holds a non-null value moves to
				// KeepState on first read, so its default is never evaluated over the stored
				// value.
				if (CalculatedPropertyState.UnCalculated == m_state &&
					CalculatedECPropertyEvaluator.GetFromProperty (Property).Specification.IsDefaultValueOnly &&
					ECDValueContainer.IsNullProperty (this) == false)
					m_state = CalculatedPropertyState.KeepState;
				return m_state;
				}
			set { m_state = value; }
			}
/// <summary>
/// This property is only read only if its a readonly property or it resides in a readonly instance.
/// </summary>
		public override bool IsReadOnly
			{
			get
				{
				if (!base.IsReadOnly && !CalculatedECPropertyEvaluator.GetFromProperty (Property).Specification.IsReadOnly)
					return false;

				return true;
				}
			}
		public override bool IsNull
			{
			get
				{
				//	must ensure that we are calculated before we return whether we are null.
				EnsureCalculated ();
				return base.IsNull;
				}
			}
		public override GeometryNET.DPoint3d DPoint3dValue
			{
			get
				{
				EnsureCalculated ();
				return InternalValue;
				}
			set
				{
				// Assigning the same non-null value returns early, so it skips the read-only
				// check, validation and the change notice.
				if (ECDValueContainer.IsNullProperty (this) == false && value == InternalValue)
					return;
				CheckReadOnly ();
				Validate (value);
				SetCalculatedValue (value, true);
				}
			}
		public virtual bool Calculate (CalculatedECPropertyEvaluator evaluator)
			{
			GeometryNET.DPoint3d? result = null;
			var success = evaluator.TryCalculateExpressionValue (this, ref result);

			// On failure with UseLastValidValueOnFailure set, the stored value is kept unless it
			// is still null; otherwise the result, or null, replaces it.
			if (success || evaluator.Specification.UseLastValidValueOnFailure == false || ECDValueContainer.IsNullProperty (this))
				{
				if (result != null)
					SetCalculatedValue (result.Value, success);
				else
					SetToNull ();
				}
			return success;
			}
		}
}
