/*
 * Converts ISM 4 instances to ISM 5 with two CopyProperty handlers. One derives SyncId from the
 * copied Id and the new class name; the other drops UnitMass and UnitMassForLoads from IsmSteel.
 * Everything else falls through to the base default copy.
 */
using Bentley.ECObjects.Instance;

namespace Bentley.Structural.Ism.ApiImp
{
    internal class IsmSchemaConverter_4_to_5 : IsmSchemaConverterBase
    {
        protected override void Setup(Bentley.ECObjects.Schema.IECSchema fromSchema, Bentley.ECObjects.Schema.IECSchema toSchema)
        {
            this.CopyProperty += new CopyPropertyHandler(this.UpdateSyncIds);
            this.CopyProperty += new CopyPropertyHandler(this.UpdateSteelUnitMass);
        }

        /// <summary>
        /// Copies Id through the default step first, so SyncId is generated only when that copy
        /// succeeded, and from the new instance's Id.
        /// </summary>
        private void UpdateSyncIds(CopyPropertyArgs args)
        {
            if (args.Processed)
                return;

            if (args.PropertyAccessString != "Id") return;

            this.DefaultCopyProperty(args);
            if (args.Processed)
            {
                string id = args.NewInstance.GetAsString("Id");
                args.NewInstance["SyncId"].StringValue = IsmObject.GenerateSyncId(args.NewInstance.ClassDefinition.Name, id);
            }
        }

        /// <summary>
        /// Marks the two mass properties processed without writing them, so IsmSteel instances lose
        /// them while their other properties copy normally.
        /// </summary>
        private void UpdateSteelUnitMass(CopyPropertyArgs args)
        {
            if (args.Processed)
                return;

            string classname = args.OriginalInstance.ClassDefinition.Name;
            switch (classname)
            {
                case "IsmSteel":
                    break;
                default:
                    return;
            }

            if (args.PropertyAccessString == "UnitMass"
                || args.PropertyAccessString == "UnitMassForLoads")
            {
                // no longer used, so do not copy term
                args.Processed = true;
            }


        }

    }
}
