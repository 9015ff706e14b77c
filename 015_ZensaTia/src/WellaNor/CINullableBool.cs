/*
 * Holds an optional bool behind the WellaNor nullable interface. Value sets or reads it, HasValue
 * tells whether one is present, and Clear empties it again. Reading Value while empty throws.
 */
namespace WellaNor
{
  [System.Runtime.InteropServices.ComVisible(false)]
  public class CINullableBool : INullableBool
  {
    // -------- Members ----------
    private System.Nullable<bool> mValue;

    // -------- Constructor ----------
    public CINullableBool()
    {
      // Starts empty, which is not the same as false.
      mValue = default(System.Nullable<bool>);
    }

    // -------- Constructor ----------
    public CINullableBool( System.Nullable<bool> Value )
    {
      mValue = Value;
    }

    // -------- Methods ----------
    public bool Value
    {
      get 
      {
        // False is a real value here, distinct from the empty state.
        if (mValue.HasValue){ return mValue.Value; }
        else{ throw new System.Exception("Doesn't has value");}
      }
      set { mValue = new System.Nullable<bool>(value); }
    }

    // -------- Methods ----------
    public bool HasValue
    {
      get { return mValue.HasValue; }
    }

    // -------- Methods ----------
    public void Clear()
    {
      mValue = default(System.Nullable<bool>);
    }
  }
}
