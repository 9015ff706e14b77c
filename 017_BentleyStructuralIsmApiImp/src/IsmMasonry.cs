/*
 * Defines a masonry material type that adds no properties or checks of its own. It reuses the base
 * material registrations under its own Masonry object type, and its standards check runs only the
 * base material checks.
 */
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.Structural.Ism.ApiImp
{
    public class IsmMasonry : IsmMaterialImp, Api_3_0.IIsmMasonry, Api_4_0.IIsmMasonry, Api_5_0.IIsmMasonry
    {
        #region Fields & constructors
        /// <summary>
        /// Shared by all instances and keyed to the Masonry object type, so it reports a distinct
        /// type while listing the same properties as the base material.
        /// </summary>
        protected static IsmPropertyHolderInfo s_propertyHolderInfo = new IsmPropertyHolderInfo(Api_5_0.IsmObjectType.Masonry, "IsmMasonry");

        static IsmMasonry()
        {
            InitializePropertyHolderInfo(s_propertyHolderInfo);
        }

        /// <summary>
        /// The empty body only serves to force the static constructor to run.
        /// </summary>
        public static void InitializeClass()
        {
            // no-op
        }
        #endregion

        #region Methods
        /// <summary>
        /// No extra properties are registered, so the list holds exactly the base material
        /// properties.
        /// </summary>
        protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            IsmMaterialImp.InitializePropertyHolderInfo(info);
        }

        public IsmMasonry(IECInstance ecInstance, IsmModel ismModel)
            : base(ecInstance, ismModel)
        {
        }

        protected override IsmPropertyHolderInfo PropertyHolderInfo()
        {
            return s_propertyHolderInfo;
        }
        #endregion

        #region StandardsCheck
        /// <summary>
        /// Forwards to the base checks and adds none.
        /// </summary>
        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
            base.StandardsCheck(checkResults);
        }
        #endregion
    }
}
