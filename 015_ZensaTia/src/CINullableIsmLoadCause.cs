/*
 * Holds an optional IsmLoadCause in a Nullable field for the ZensaTia nullable interface. Value
 * sets or reads the held value, HasValue says whether one is present, and Clear drops it. Reading
 * Value while empty throws rather than handing back a default.
 */
namespace ZensaTia
{
  [System.Runtime.InteropServices.ComVisible(false)]
  public class CINullableIsmLoadCause : INullableIsmLoadCause
  {
    // -------- Members ----------
    private System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmLoadCause> mValue;

    // -------- Constructor ----------
    public CINullableIsmLoadCause()
    {
      // Begins empty.
      mValue = default(System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmLoadCause>);
    }

    // -------- Constructor ----------
    public CINullableIsmLoadCause( System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmLoadCause> Value )
    {
      // Null gives an empty holder.
      mValue = Value;
    }

    // -------- Methods ----------
    public Bentley.Structural.Ism.Api_5_0.IsmLoadCause Value
    {
      get 
      {
        if (mValue.HasValue){ return mValue.Value; }
        else{ throw new System.Exception("Don't has value");}
      }
      // Afterwards HasValue is true until Clear runs.
      set { mValue = new System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmLoadCause>(value); }
    }

    // -------- Methods ----------
    public bool HasValue
    {
      get { return mValue.HasValue; }
    }

    // -------- Methods ----------
    public void Clear()
    {
      mValue = default(System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmLoadCause>);
    }
  }
}
