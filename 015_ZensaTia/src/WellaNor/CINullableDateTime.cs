/*
 * Holds an optional DateTime behind the WellaNor nullable interface. Value sets or reads it,
 * HasValue reports its presence, and Clear removes it. Reading while empty throws rather than
 * returning DateTime's default.
 */
namespace WellaNor
{
  [System.Runtime.InteropServices.ComVisible(false)]
  public class CINullableDateTime : INullableDateTime
  {
    // -------- Members ----------
    private System.Nullable<System.DateTime> mValue;

    // -------- Constructor ----------
    public CINullableDateTime()
    {
      // Starts with no value.
      mValue = default(System.Nullable<System.DateTime>);
    }

    // -------- Constructor ----------
    public CINullableDateTime( System.Nullable<System.DateTime> Value )
    {
      mValue = Value;
    }

    // -------- Methods ----------
    public System.DateTime Value
    {
      get 
      {
        if (mValue.HasValue){ return mValue.Value; }
        else{ throw new System.Exception("Doesn't has value");}
      }
      // The value is stored as given, including its Kind; nothing converts it.
      set { mValue = new System.Nullable<System.DateTime>(value); }
    }

    // -------- Methods ----------
    public bool HasValue
    {
      get { return mValue.HasValue; }
    }

    // -------- Methods ----------
    public void Clear()
    {
      mValue = default(System.Nullable<System.DateTime>);
    }
  }
}
