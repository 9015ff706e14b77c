using System.Collections.Generic;

namespace Bentley
{
    public sealed partial class IfcSwizzler
    {
        /// <summary>
        /// For every instance of the class (or of a subclass) in the model, maps the step id of each instance its
        /// member refers to (one reference or a list) to that instance; a later referrer replaces an earlier one.
        /// </summary>
        unsafe Dictionary<int, IfcInstance> ComputeInverseIndex(string className, string memberName, IfcModel model)
        {
            Dictionary<int, IfcInstance> index = new Dictionary<int, IfcInstance>();
            string entityName = className.ToLowerInvariant();
            Sdai_Id_aggr* instances = Module1.sdaiGetModelInstances(model.GetSdaiModel());
            Sdai_ItrId* itr = Module1.sdaiCreateIterator(instances);
            Module1.sdaiBeginning(itr);
            while (Module1.sdaiNext(itr) != 0)
            {
                Sdai_Id* pInstance = null;
                Module1.sdaiGetAggrByIterator(itr, SdaiPrimitiveType.INSTANCE, &pInstance);
                IfcInstance referrer = model.GetInstanceUnRegistered(pInstance);
                if (null == referrer || !referrer.IsKindOfBN(entityName))
                    continue;
                List<IfcInstance> targets = referrer.GetRefsBNDesperately(memberName);
                if (null != targets)
                {
                    foreach (IfcInstance target in targets)
                        index[target.GetStepId()] = referrer;
                }
            }
            Module1.sdaiDeleteIterator(itr);
            return index;
        }
    }
}
