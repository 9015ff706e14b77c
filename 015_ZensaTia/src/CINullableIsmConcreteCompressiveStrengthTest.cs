/*
 * Holds an optional IsmConcreteCompressiveStrengthTest in a Nullable field behind the ZensaTia
 * nullable interface. The state is either empty or holding one value: setting Value fills it,
 * Clear empties it, and HasValue reports which. Reading Value while empty throws System.Exception
 * rather than giving back the type's default.
 */
namespace ZensaTia
{
  [System.Runtime.InteropServices.ComVisible(false)]
  public class CINullableIsmConcreteCompressiveStrengthTest : INullableIsmConcreteCompressiveStrengthTest
  {
    // -------- Members ----------
    private System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmConcreteCompressiveStrengthTest> mValue;

    // -------- Constructor ----------
    public CINullableIsmConcreteCompressiveStrengthTest()
    {
      // Begins empty; HasValue is false.
      mValue = default(System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmConcreteCompressiveStrengthTest>);
    }

    // -------- Constructor ----------
    public CINullableIsmConcreteCompressiveStrengthTest( System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmConcreteCompressiveStrengthTest> Value )
    {
      // Passing null is the same as using the parameterless constructor.
      mValue = Value;
    }

    // -------- Methods ----------
    public Bentley.Structural.Ism.Api_5_0.IsmConcreteCompressiveStrengthTest Value
    {
      get 
      {
        if (mValue.HasValue){ return mValue.Value; }
        else{ throw new System.Exception("Don't has value");}
      }
      // There is no way to empty the holder through this setter; use Clear.
      set { mValue = new System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmConcreteCompressiveStrengthTest>(value); }
    }

    // -------- Methods ----------
    public bool HasValue
    {
      get { return mValue.HasValue; }
    }

    // -------- Methods ----------
    public void Clear()
    {
      mValue = default(System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmConcreteCompressiveStrengthTest>);
    }
  }
}
