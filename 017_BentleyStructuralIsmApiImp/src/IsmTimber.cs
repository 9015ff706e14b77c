/*
 * Models a timber material over an EC instance; it reuses the base material's property setup and
 * standards checks and adds only its own shared property holder info.
 */
namespace Bentley.Structural.Ism.ApiImp
{
    using Bentley.ECObjects.Instance;
    using Bentley.ECObjects.Schema;
    using Bentley.Structural.Ism.Api_5_0;

    public class IsmTimber : IsmMaterialImp, Api_3_0.IIsmTimber, Api_4_0.IIsmTimber, Api_5_0.IIsmTimber
    {
        protected static IsmPropertyHolderInfo s_propertyHolderInfo;

        static IsmTimber()
        {
            // The shared info is built once for the type, and the base material properties are
            // then registered into it.
            s_propertyHolderInfo = new IsmPropertyHolderInfo(IsmObjectType.Timber, "IsmTimber");
            InitializePropertyHolderInfo(s_propertyHolderInfo);
        }

        /// <summary>
        /// Although empty, calling this runs the static constructor first, since C# runs it before
        /// any static member access.
        /// </summary>
        public static new void InitializeClass()
        {
        }

        protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            IsmMaterialImp.InitializePropertyHolderInfo(info);
        }

        #region Public methods

        public IsmTimber(IECInstance ecInstance, IsmModel ismModel)
            : base(ecInstance, ismModel)
        {
            // none
        }

        #endregion

        #region Protected overrides

        /// <summary>
        /// Every instance returns the one shared static info object.
        /// </summary>
        protected override IsmPropertyHolderInfo PropertyHolderInfo()
        {
            return s_propertyHolderInfo;
        }

        #endregion

        #region Standards checking

        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
            // Only the base material checks run; no timber-specific checks are added.
            base.StandardsCheck(checkResults);
        }

        #endregion
    }
}
