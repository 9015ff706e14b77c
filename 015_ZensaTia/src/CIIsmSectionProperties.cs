/*
 * Exposes a Bentley ISM API 5.0 section-properties object as this assembly's
 * IIsmSectionProperties, presenting each of fifty-two section values as a
 * WellaNor.INullableDouble. The constructor builds one adapter per value, passes each the same API
 * object, and stores them in private fields. Each property getter returns its stored adapter, so
 * repeated reads give back the same instance rather than a new one. The API object itself is
 * reached only through GetInterface and GetOriginalObject, which return the reference passed to
 * the constructor.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
  [ComVisible(false)]
  public class CIIsmSectionProperties: ITypeCast, IIsmSectionProperties
  {
    /// <summary>
    /// The API object given to the constructor. Every per-value adapter below was built from this
    /// same reference.
    /// </summary>
    private Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mIIsmSectionProperties;
    /// <summary>
    /// One field per exposed value, each holding an adapter of a class for that value alone. Only
    /// the constructor assigns these fields, which is why each getter returns a stable instance.
    /// </summary>
    private CIIsmSectionProperties_AngleXtoU mAngleXtoU;
    private CIIsmSectionProperties_Area mArea;
    private CIIsmSectionProperties_ShearArea_X mShearArea_X;
    private CIIsmSectionProperties_ShearArea_Y mShearArea_Y;
    private CIIsmSectionProperties_TanAngleXtoU mTanAngleXtoU;
    private CIIsmSectionProperties_MomentOfInertia_XX mMomentOfInertia_XX;
    private CIIsmSectionProperties_MomentOfInertia_YY mMomentOfInertia_YY;
    private CIIsmSectionProperties_ProductOfInertia_XY mProductOfInertia_XY;
    private CIIsmSectionProperties_WarpingConstant mWarpingConstant;
    private CIIsmSectionProperties_PolarMomentOfInertia mPolarMomentOfInertia;
    private CIIsmSectionProperties_PolarMomentOfInertia_ShearCenter mPolarMomentOfInertia_ShearCenter;
    private CIIsmSectionProperties_PolarRadiusOfGyration mPolarRadiusOfGyration;
    private CIIsmSectionProperties_StiffnessTorsionConstant mStiffnessTorsionConstant;
    private CIIsmSectionProperties_ShearCenter_X mShearCenter_X;
    private CIIsmSectionProperties_ShearCenter_Y mShearCenter_Y;
    private CIIsmSectionProperties_RadiusOfGyration_XX mRadiusOfGyration_XX;
    private CIIsmSectionProperties_RadiusOfGyration_YY mRadiusOfGyration_YY;
    /// <summary>
    /// The section modulus values come as eight X/Y fields here and a parallel set of eight U/V
    /// fields below. Each field pairs with exactly one constructor line and one getter.
    /// </summary>
    private CIIsmSectionProperties_SectionModulus_XX_MaxY mSectionModulus_XX_MaxY;
    private CIIsmSectionProperties_SectionModulus_XX_MinY mSectionModulus_XX_MinY;
    private CIIsmSectionProperties_SectionModulus_YY_MaxX mSectionModulus_YY_MaxX;
    private CIIsmSectionProperties_SectionModulus_YY_MinX mSectionModulus_YY_MinX;
    private CIIsmSectionProperties_SectionModulus_XX_Max mSectionModulus_XX_Max;
    private CIIsmSectionProperties_SectionModulus_XX_Min mSectionModulus_XX_Min;
    private CIIsmSectionProperties_SectionModulus_YY_Max mSectionModulus_YY_Max;
    private CIIsmSectionProperties_SectionModulus_YY_Min mSectionModulus_YY_Min;
    private CIIsmSectionProperties_MomentOfInertia_UU mMomentOfInertia_UU;
    private CIIsmSectionProperties_MomentOfInertia_VV mMomentOfInertia_VV;
    private CIIsmSectionProperties_RadiusOfGyration_UU mRadiusOfGyration_UU;
    private CIIsmSectionProperties_RadiusOfGyration_VV mRadiusOfGyration_VV;
    private CIIsmSectionProperties_SectionModulus_UU_MaxV mSectionModulus_UU_MaxV;
    private CIIsmSectionProperties_SectionModulus_UU_MinV mSectionModulus_UU_MinV;
    private CIIsmSectionProperties_SectionModulus_VV_MaxU mSectionModulus_VV_MaxU;
    private CIIsmSectionProperties_SectionModulus_VV_MinU mSectionModulus_VV_MinU;
    private CIIsmSectionProperties_SectionModulus_UU_Max mSectionModulus_UU_Max;
    private CIIsmSectionProperties_SectionModulus_UU_Min mSectionModulus_UU_Min;
    private CIIsmSectionProperties_SectionModulus_VV_Max mSectionModulus_VV_Max;
    private CIIsmSectionProperties_SectionModulus_VV_Min mSectionModulus_VV_Min;
    private CIIsmSectionProperties_PolarSectionModulus mPolarSectionModulus;
    private CIIsmSectionProperties_MaxU_FromCentroid mMaxU_FromCentroid;
    private CIIsmSectionProperties_MinU_FromCentroid mMinU_FromCentroid;
    private CIIsmSectionProperties_MaxV_FromCentroid mMaxV_FromCentroid;
    private CIIsmSectionProperties_MinV_FromCentroid mMinV_FromCentroid;
    /// <summary>
    /// The plastic centroid and plastic modulus values follow the same one-adapter-per-value
    /// pattern as the elastic ones. Nothing in this class derives one value from another.
    /// </summary>
    private CIIsmSectionProperties_PlasticCentroid_X mPlasticCentroid_X;
    private CIIsmSectionProperties_PlasticCentroid_Y mPlasticCentroid_Y;
    private CIIsmSectionProperties_PlasticSectionModulus_UU mPlasticSectionModulus_UU;
    private CIIsmSectionProperties_PlasticSectionModulus_VV mPlasticSectionModulus_VV;
    private CIIsmSectionProperties_PlasticSectionModulus_XX mPlasticSectionModulus_XX;
    private CIIsmSectionProperties_PlasticSectionModulus_YY mPlasticSectionModulus_YY;
    private CIIsmSectionProperties_ExternalPerimeter mExternalPerimeter;
    private CIIsmSectionProperties_InternalPerimeter mInternalPerimeter;
    private CIIsmSectionProperties_PolarRadiusOfGyration_ShearCenter mPolarRadiusOfGyration_ShearCenter;
    private CIIsmSectionProperties_StressTorsionConstant mStressTorsionConstant;
    /// <summary>
    /// Creates all fifty-two adapters up front, in field declaration order. Each is passed the
    /// constructor argument rather than the field, though both hold the same reference. A null
    /// argument is stored and forwarded to every adapter constructor unchecked, so whether it fails
    /// depends on those classes. Adding a value means a new field, a new line here and a new
    /// getter; without the line here, the getter would return null.
    /// </summary>
    public CIIsmSectionProperties(Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties IIsmSectionProperties)
    {
      mIIsmSectionProperties = IIsmSectionProperties;
      // No adapter receives another adapter, only the API object, so the order of these lines
      // carries no dependency.
      mAngleXtoU = new CIIsmSectionProperties_AngleXtoU(IIsmSectionProperties);
      mArea = new CIIsmSectionProperties_Area(IIsmSectionProperties);
      mShearArea_X = new CIIsmSectionProperties_ShearArea_X(IIsmSectionProperties);
      mShearArea_Y = new CIIsmSectionProperties_ShearArea_Y(IIsmSectionProperties);
      mTanAngleXtoU = new CIIsmSectionProperties_TanAngleXtoU(IIsmSectionProperties);
      mMomentOfInertia_XX = new CIIsmSectionProperties_MomentOfInertia_XX(IIsmSectionProperties);
      mMomentOfInertia_YY = new CIIsmSectionProperties_MomentOfInertia_YY(IIsmSectionProperties);
      mProductOfInertia_XY = new CIIsmSectionProperties_ProductOfInertia_XY(IIsmSectionProperties);
      mWarpingConstant = new CIIsmSectionProperties_WarpingConstant(IIsmSectionProperties);
      mPolarMomentOfInertia = new CIIsmSectionProperties_PolarMomentOfInertia(IIsmSectionProperties);
      mPolarMomentOfInertia_ShearCenter = new CIIsmSectionProperties_PolarMomentOfInertia_ShearCenter(IIsmSectionProperties);
      mPolarRadiusOfGyration = new CIIsmSectionProperties_PolarRadiusOfGyration(IIsmSectionProperties);
      mStiffnessTorsionConstant = new CIIsmSectionProperties_StiffnessTorsionConstant(IIsmSectionProperties);
      mShearCenter_X = new CIIsmSectionProperties_ShearCenter_X(IIsmSectionProperties);
      mShearCenter_Y = new CIIsmSectionProperties_ShearCenter_Y(IIsmSectionProperties);
      mRadiusOfGyration_XX = new CIIsmSectionProperties_RadiusOfGyration_XX(IIsmSectionProperties);
      mRadiusOfGyration_YY = new CIIsmSectionProperties_RadiusOfGyration_YY(IIsmSectionProperties);
      mSectionModulus_XX_MaxY = new CIIsmSectionProperties_SectionModulus_XX_MaxY(IIsmSectionProperties);
      mSectionModulus_XX_MinY = new CIIsmSectionProperties_SectionModulus_XX_MinY(IIsmSectionProperties);
      mSectionModulus_YY_MaxX = new CIIsmSectionProperties_SectionModulus_YY_MaxX(IIsmSectionProperties);
      mSectionModulus_YY_MinX = new CIIsmSectionProperties_SectionModulus_YY_MinX(IIsmSectionProperties);
      mSectionModulus_XX_Max = new CIIsmSectionProperties_SectionModulus_XX_Max(IIsmSectionProperties);
      mSectionModulus_XX_Min = new CIIsmSectionProperties_SectionModulus_XX_Min(IIsmSectionProperties);
      mSectionModulus_YY_Max = new CIIsmSectionProperties_SectionModulus_YY_Max(IIsmSectionProperties);
      mSectionModulus_YY_Min = new CIIsmSectionProperties_SectionModulus_YY_Min(IIsmSectionProperties);
      mMomentOfInertia_UU = new CIIsmSectionProperties_MomentOfInertia_UU(IIsmSectionProperties);
      mMomentOfInertia_VV = new CIIsmSectionProperties_MomentOfInertia_VV(IIsmSectionProperties);
      mRadiusOfGyration_UU = new CIIsmSectionProperties_RadiusOfGyration_UU(IIsmSectionProperties);
      mRadiusOfGyration_VV = new CIIsmSectionProperties_RadiusOfGyration_VV(IIsmSectionProperties);
      mSectionModulus_UU_MaxV = new CIIsmSectionProperties_SectionModulus_UU_MaxV(IIsmSectionProperties);
      mSectionModulus_UU_MinV = new CIIsmSectionProperties_SectionModulus_UU_MinV(IIsmSectionProperties);
      mSectionModulus_VV_MaxU = new CIIsmSectionProperties_SectionModulus_VV_MaxU(IIsmSectionProperties);
      mSectionModulus_VV_MinU = new CIIsmSectionProperties_SectionModulus_VV_MinU(IIsmSectionProperties);
      mSectionModulus_UU_Max = new CIIsmSectionProperties_SectionModulus_UU_Max(IIsmSectionProperties);
      mSectionModulus_UU_Min = new CIIsmSectionProperties_SectionModulus_UU_Min(IIsmSectionProperties);
      mSectionModulus_VV_Max = new CIIsmSectionProperties_SectionModulus_VV_Max(IIsmSectionProperties);
      mSectionModulus_VV_Min = new CIIsmSectionProperties_SectionModulus_VV_Min(IIsmSectionProperties);
      mPolarSectionModulus = new CIIsmSectionProperties_PolarSectionModulus(IIsmSectionProperties);
      mMaxU_FromCentroid = new CIIsmSectionProperties_MaxU_FromCentroid(IIsmSectionProperties);
      mMinU_FromCentroid = new CIIsmSectionProperties_MinU_FromCentroid(IIsmSectionProperties);
      mMaxV_FromCentroid = new CIIsmSectionProperties_MaxV_FromCentroid(IIsmSectionProperties);
      mMinV_FromCentroid = new CIIsmSectionProperties_MinV_FromCentroid(IIsmSectionProperties);
      mPlasticCentroid_X = new CIIsmSectionProperties_PlasticCentroid_X(IIsmSectionProperties);
      mPlasticCentroid_Y = new CIIsmSectionProperties_PlasticCentroid_Y(IIsmSectionProperties);
      mPlasticSectionModulus_UU = new CIIsmSectionProperties_PlasticSectionModulus_UU(IIsmSectionProperties);
      mPlasticSectionModulus_VV = new CIIsmSectionProperties_PlasticSectionModulus_VV(IIsmSectionProperties);
      mPlasticSectionModulus_XX = new CIIsmSectionProperties_PlasticSectionModulus_XX(IIsmSectionProperties);
      mPlasticSectionModulus_YY = new CIIsmSectionProperties_PlasticSectionModulus_YY(IIsmSectionProperties);
      mExternalPerimeter = new CIIsmSectionProperties_ExternalPerimeter(IIsmSectionProperties);
      mInternalPerimeter = new CIIsmSectionProperties_InternalPerimeter(IIsmSectionProperties);
      mPolarRadiusOfGyration_ShearCenter = new CIIsmSectionProperties_PolarRadiusOfGyration_ShearCenter(IIsmSectionProperties);
      // This is the last adapter created. Since new never yields null, every field is set once
      // this line completes.
      mStressTorsionConstant = new CIIsmSectionProperties_StressTorsionConstant(IIsmSectionProperties);
    }
    /// <summary>
    /// Each getter returns its cached adapter typed as WellaNor.INullableDouble, so callers see
    /// only that interface and reach the concrete class only by casting.
    /// </summary>
    public WellaNor.INullableDouble AngleXtoU
    {
      get
      {
        return mAngleXtoU;
      }
    }
    /// <summary>
    /// A caller may keep the returned reference, because a later read returns that same instance.
    /// Area is second in all three lists: fields, constructor lines and getters, which share one
    /// order throughout.
    /// </summary>
    public WellaNor.INullableDouble Area
    {
      get
      {
        return mArea;
      }
    }
    public WellaNor.INullableDouble ShearArea_X
    {
      get
      {
        return mShearArea_X;
      }
    }
    public WellaNor.INullableDouble ShearArea_Y
    {
      get
      {
        return mShearArea_Y;
      }
    }
    /// <summary>
    /// AngleXtoU and TanAngleXtoU are separate adapters. This class does not compute the tangent
    /// from the angle or the reverse.
    /// </summary>
    public WellaNor.INullableDouble TanAngleXtoU
    {
      get
      {
        return mTanAngleXtoU;
      }
    }
    public WellaNor.INullableDouble MomentOfInertia_XX
    {
      get
      {
        return mMomentOfInertia_XX;
      }
    }
    public WellaNor.INullableDouble MomentOfInertia_YY
    {
      get
      {
        return mMomentOfInertia_YY;
      }
    }
    public WellaNor.INullableDouble ProductOfInertia_XY
    {
      get
      {
        return mProductOfInertia_XY;
      }
    }
    public WellaNor.INullableDouble WarpingConstant
    {
      get
      {
        return mWarpingConstant;
      }
    }
    /// <summary>
    /// PolarMomentOfInertia and PolarMomentOfInertia_ShearCenter are distinct adapters returned
    /// independently. Neither is adjusted for the shear center coordinates exposed further down.
    /// </summary>
    public WellaNor.INullableDouble PolarMomentOfInertia
    {
      get
      {
        return mPolarMomentOfInertia;
      }
    }
    public WellaNor.INullableDouble PolarMomentOfInertia_ShearCenter
    {
      get
      {
        return mPolarMomentOfInertia_ShearCenter;
      }
    }
    public WellaNor.INullableDouble PolarRadiusOfGyration
    {
      get
      {
        return mPolarRadiusOfGyration;
      }
    }
    /// <summary>
    /// StiffnessTorsionConstant is a separate adapter from StressTorsionConstant at the end of the
    /// class. Reading one has no effect on the other here.
    /// </summary>
    public WellaNor.INullableDouble StiffnessTorsionConstant
    {
      get
      {
        return mStiffnessTorsionConstant;
      }
    }
    public WellaNor.INullableDouble ShearCenter_X
    {
      get
      {
        return mShearCenter_X;
      }
    }
    public WellaNor.INullableDouble ShearCenter_Y
    {
      get
      {
        return mShearCenter_Y;
      }
    }
    public WellaNor.INullableDouble RadiusOfGyration_XX
    {
      get
      {
        return mRadiusOfGyration_XX;
      }
    }
    public WellaNor.INullableDouble RadiusOfGyration_YY
    {
      get
      {
        return mRadiusOfGyration_YY;
      }
    }
    public WellaNor.INullableDouble SectionModulus_XX_MaxY
    {
      get
      {
        return mSectionModulus_XX_MaxY;
      }
    }
    public WellaNor.INullableDouble SectionModulus_XX_MinY
    {
      get
      {
        return mSectionModulus_XX_MinY;
      }
    }
    public WellaNor.INullableDouble SectionModulus_YY_MaxX
    {
      get
      {
        return mSectionModulus_YY_MaxX;
      }
    }
    public WellaNor.INullableDouble SectionModulus_YY_MinX
    {
      get
      {
        return mSectionModulus_YY_MinX;
      }
    }
    /// <summary>
    /// The plain Max and Min section moduli sit beside the MaxY, MinY, MaxX and MinX variants. This
    /// class neither picks the larger nor compares them, so any such rule is not applied here.
    /// </summary>
    public WellaNor.INullableDouble SectionModulus_XX_Max
    {
      get
      {
        return mSectionModulus_XX_Max;
      }
    }
    public WellaNor.INullableDouble SectionModulus_XX_Min
    {
      get
      {
        return mSectionModulus_XX_Min;
      }
    }
    public WellaNor.INullableDouble SectionModulus_YY_Max
    {
      get
      {
        return mSectionModulus_YY_Max;
      }
    }
    public WellaNor.INullableDouble SectionModulus_YY_Min
    {
      get
      {
        return mSectionModulus_YY_Min;
      }
    }
    /// <summary>
    /// The U/V group mirrors the X/Y group above field for field. No rotation by AngleXtoU is done
    /// in this class, and each U/V value comes only from its own adapter.
    /// </summary>
    public WellaNor.INullableDouble MomentOfInertia_UU
    {
      get
      {
        return mMomentOfInertia_UU;
      }
    }
    public WellaNor.INullableDouble MomentOfInertia_VV
    {
      get
      {
        return mMomentOfInertia_VV;
      }
    }
    public WellaNor.INullableDouble RadiusOfGyration_UU
    {
      get
      {
        return mRadiusOfGyration_UU;
      }
    }
    public WellaNor.INullableDouble RadiusOfGyration_VV
    {
      get
      {
        return mRadiusOfGyration_VV;
      }
    }
    public WellaNor.INullableDouble SectionModulus_UU_MaxV
    {
      get
      {
        return mSectionModulus_UU_MaxV;
      }
    }
    public WellaNor.INullableDouble SectionModulus_UU_MinV
    {
      get
      {
        return mSectionModulus_UU_MinV;
      }
    }
    public WellaNor.INullableDouble SectionModulus_VV_MaxU
    {
      get
      {
        return mSectionModulus_VV_MaxU;
      }
    }
    public WellaNor.INullableDouble SectionModulus_VV_MinU
    {
      get
      {
        return mSectionModulus_VV_MinU;
      }
    }
    public WellaNor.INullableDouble SectionModulus_UU_Max
    {
      get
      {
        return mSectionModulus_UU_Max;
      }
    }
    public WellaNor.INullableDouble SectionModulus_UU_Min
    {
      get
      {
        return mSectionModulus_UU_Min;
      }
    }
    public WellaNor.INullableDouble SectionModulus_VV_Max
    {
      get
      {
        return mSectionModulus_VV_Max;
      }
    }
    public WellaNor.INullableDouble SectionModulus_VV_Min
    {
      get
      {
        return mSectionModulus_VV_Min;
      }
    }
    /// <summary>
    /// PolarSectionModulus is a single adapter with no axis variants, unlike the section modulus
    /// getters before it.
    /// </summary>
    public WellaNor.INullableDouble PolarSectionModulus
    {
      get
      {
        return mPolarSectionModulus;
      }
    }
    /// <summary>
    /// The four centroid distance getters, Max and Min for U and for V, each return their own
    /// adapter. This class does not check that a Max is at least its Min.
    /// </summary>
    public WellaNor.INullableDouble MaxU_FromCentroid
    {
      get
      {
        return mMaxU_FromCentroid;
      }
    }
    public WellaNor.INullableDouble MinU_FromCentroid
    {
      get
      {
        return mMinU_FromCentroid;
      }
    }
    public WellaNor.INullableDouble MaxV_FromCentroid
    {
      get
      {
        return mMaxV_FromCentroid;
      }
    }
    public WellaNor.INullableDouble MinV_FromCentroid
    {
      get
      {
        return mMinV_FromCentroid;
      }
    }
    public WellaNor.INullableDouble PlasticCentroid_X
    {
      get
      {
        return mPlasticCentroid_X;
      }
    }
    public WellaNor.INullableDouble PlasticCentroid_Y
    {
      get
      {
        return mPlasticCentroid_Y;
      }
    }
    /// <summary>
    /// The plastic section moduli come in the order UU, VV, XX, YY. That differs from the elastic
    /// groups, where the X/Y values come before the U/V ones.
    /// </summary>
    public WellaNor.INullableDouble PlasticSectionModulus_UU
    {
      get
      {
        return mPlasticSectionModulus_UU;
      }
    }
    public WellaNor.INullableDouble PlasticSectionModulus_VV
    {
      get
      {
        return mPlasticSectionModulus_VV;
      }
    }
    public WellaNor.INullableDouble PlasticSectionModulus_XX
    {
      get
      {
        return mPlasticSectionModulus_XX;
      }
    }
    public WellaNor.INullableDouble PlasticSectionModulus_YY
    {
      get
      {
        return mPlasticSectionModulus_YY;
      }
    }
    /// <summary>
    /// ExternalPerimeter and InternalPerimeter are separate values, and no total perimeter is
    /// formed from them in this class.
    /// </summary>
    public WellaNor.INullableDouble ExternalPerimeter
    {
      get
      {
        return mExternalPerimeter;
      }
    }
    public WellaNor.INullableDouble InternalPerimeter
    {
      get
      {
        return mInternalPerimeter;
      }
    }
    /// <summary>
    /// PolarRadiusOfGyration_ShearCenter sits near the end, away from PolarRadiusOfGyration, but
    /// follows the same return-the-cached-adapter pattern.
    /// </summary>
    public WellaNor.INullableDouble PolarRadiusOfGyration_ShearCenter
    {
      get
      {
        return mPolarRadiusOfGyration_ShearCenter;
      }
    }
    /// <summary>
    /// This is the last of the fifty-two getters, matching the last field and the last constructor
    /// line.
    /// </summary>
    public WellaNor.INullableDouble StressTorsionConstant
    {
      get
      {
        return mStressTorsionConstant;
      }
    }
    /// <summary>
    /// Returns the stored API reference, not any adapter. Code that needs the native API uses this
    /// instead of the per-value adapters.
    /// </summary>
    [ComVisible(false)]
    public Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties GetInterface()
    {
      return mIIsmSectionProperties;
    }


    /// <summary>
    /// Returns the same reference as GetInterface, typed only as object and hidden from COM.
    /// </summary>
    [ComVisible(false)]
    public Object GetOriginalObject()
    {
      return mIIsmSectionProperties;
    }
  }
}
