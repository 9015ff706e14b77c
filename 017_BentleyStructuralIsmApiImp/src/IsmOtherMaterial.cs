/*
 * Registers the property metadata for a material of the OtherMaterial object type and exposes it
 * through the 3.0, 4.0 and 5.0 interfaces. The static constructor builds s_propertyHolderInfo once
 * and fills it with only the properties IsmMaterialImp registers. PropertyHolderInfo hands that
 * same shared holder back to the base class, and StandardsCheck adds no checks beyond the base
 * ones.
 */
using Bentley.ECObjects.Instance;
using Bentley.Geometry;



namespace Bentley.Structural.Ism.ApiImp
{
    [Bentley.Structural.Ism.Api.ClassIdAttribute((int)Bentley.Structural.Ism.Api_5_0.IsmObjectType.OtherMaterial, "IsmOtherMaterial", typeof(Bentley.Structural.Ism.Api_5_0.IIsmOtherMaterial))]
    public class IsmOtherMaterial : IsmMaterialImp, Bentley.Structural.Ism.Api_3_0.IIsmOtherMaterial, Bentley.Structural.Ism.Api_4_0.IIsmOtherMaterial, Bentley.Structural.Ism.Api_5_0.IIsmOtherMaterial
    {
        static IsmOtherMaterial()
        {
            s_propertyHolderInfo = new IsmPropertyHolderInfo(Api_5_0.IsmObjectType.OtherMaterial, "IsmOtherMaterial");
            InitializePropertyHolderInfo(s_propertyHolderInfo);
        }

        /// <summary>
        /// Has no body, but calling it still makes the runtime run the static constructor first,
        /// which forces the registration above to happen.
        /// </summary>
        public static void InitializeClass()
        { }

        #region PropertyHolder
        protected static IsmPropertyHolderInfo s_propertyHolderInfo;

        /// <summary>
        /// Adds nothing at this level and defers entirely to IsmMaterialImp.
        /// </summary>
        protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            IsmMaterialImp.InitializePropertyHolderInfo(info);
        }
        #endregion

        #region Constructors
        public IsmOtherMaterial(IECInstance ecInstance, IsmModel ismModel) : base(ecInstance, ismModel)
        { }
        #endregion



        #region IsmMaterialImp Abstract Implementations
        /// <summary>
        /// Get the property holder information for the type being implemented.
        /// </summary>
        /// <returns></returns>
        protected override IsmPropertyHolderInfo PropertyHolderInfo()
        {
            return s_propertyHolderInfo;
        }
        #endregion

        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
            base.StandardsCheck(checkResults);
        }
    }
}
