/*
 * Holds an optional int behind the WellaNor nullable interface. Value sets or reads it, HasValue
 * reports its presence, and Clear drops it. Reading while empty throws.
 */
namespace WellaNor
{
  [System.Runtime.InteropServices.ComVisible(false)]
  public class CINullableInt : INullableInt
  {
    // -------- Members ----------
    private System.Nullable<int> mValue;

    // -------- Constructor ----------
    public CINullableInt()
    {
      // Starts empty rather than at zero.
      mValue = default(System.Nullable<int>);
    }

    // -------- Constructor ----------
    public CINullableInt( System.Nullable<int> Value )
    {
      mValue = Value;
    }

    // -------- Methods ----------
    public int Value
    {
      get 
      {
        if (mValue.HasValue){ return mValue.Value; }
        else{ throw new System.Exception("Doesn't has value");}
      }
      // Zero is a real value, kept apart from the empty state.
      set { mValue = new System.Nullable<int>(value); }
    }

    // -------- Methods ----------
    public bool HasValue
    {
      get { return mValue.HasValue; }
    }

    // -------- Methods ----------
    public void Clear()
    {
      mValue = default(System.Nullable<int>);
    }
  }
}
