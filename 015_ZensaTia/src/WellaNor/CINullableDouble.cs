/*
 * Holds an optional double behind the WellaNor nullable interface. Value sets or reads it,
 * HasValue says whether one is held, and Clear empties it. Reading while empty throws.
 */
namespace WellaNor
{
  [System.Runtime.InteropServices.ComVisible(false)]
  public class CINullableDouble : INullableDouble
  {
    // -------- Members ----------
    private System.Nullable<double> mValue;

    // -------- Constructor ----------
    public CINullableDouble()
    {
      // Starts empty, which differs from holding 0.0.
      mValue = default(System.Nullable<double>);
    }

    // -------- Constructor ----------
    public CINullableDouble( System.Nullable<double> Value )
    {
      mValue = Value;
    }

    // -------- Methods ----------
    public double Value
    {
      get 
      {
        if (mValue.HasValue){ return mValue.Value; }
        else{ throw new System.Exception("Doesn't has value");}
      }
      // NaN or infinity still counts as a value, so HasValue becomes true.
      set { mValue = new System.Nullable<double>(value); }
    }

    // -------- Methods ----------
    public bool HasValue
    {
      get { return mValue.HasValue; }
    }

    // -------- Methods ----------
    public void Clear()
    {
      mValue = default(System.Nullable<double>);
    }
  }
}
