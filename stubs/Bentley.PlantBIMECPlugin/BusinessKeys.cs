// Stands in for the plant host's model-hub EC plug-in (Bentley.PlantBIMECPlugin): the business key (tag) of a
// component, reserved on the model hub. This stand-in reaches no hub: a class has a business key when it has a NAME
// property; reserving and releasing a tag only flag the instance (an IS_RESERVED property where it has one), and no
// next tag is handed out (NO_TAGCHAIN).
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.PlantBIMECPlugin
{
    public enum BusinessKeyStatus { SUCCESS, NO_TAGCHAIN, ERROR_NO_BUSINESS_KEY }

    public static partial class BusinessKeyUtility
    {
        const string KeyProperty = "NAME", ReservedProperty = "IS_RESERVED";

        public static bool HasBusinessKey(IECInstance instance) { return null != instance && null != instance.ClassDefinition[KeyProperty]; }

        public static IECProperty GetNumberingProperty(IECInstance instance) { return HasBusinessKey(instance) ? instance.ClassDefinition[KeyProperty] : null; }

        public static IList<IECProperty> GetConstituentProperties(IECInstance instance)
        {
            List<IECProperty> list = new List<IECProperty>();
            if (HasBusinessKey(instance))
                list.Add(instance.ClassDefinition[KeyProperty]);
            return list;
        }

        public static string GetValue(IECInstance instance) { return HasBusinessKey(instance) ? instance[KeyProperty].StringValue : null; }

        public static bool IsReserved(IECInstance instance)
        {
            IECPropertyValue v = null == instance ? null : instance.FindPropertyValue(ReservedProperty, false, false, false);
            return null != v && !v.IsNull && true.Equals(v.NativeValue);
        }

        public static void SetIsReserved(IECInstance instance, bool isReserved)
        {
            IECPropertyValue v = null == instance ? null : instance.FindPropertyValue(ReservedProperty, false, false, false);
            if (null != v)
                v.NativeValue = isReserved;
        }

        public static BusinessKeyStatus Release(IECInstance instance)
        {
            if (!HasBusinessKey(instance))
                return BusinessKeyStatus.ERROR_NO_BUSINESS_KEY;
            SetIsReserved(instance, false);
            return BusinessKeyStatus.SUCCESS;
        }
    }

    public static partial class BIMAdapter
    {
        public static BusinessKeyStatus ReserveTag(IECInstance instance, string tag)
        {
            if (!BusinessKeyUtility.HasBusinessKey(instance))
                return BusinessKeyStatus.ERROR_NO_BUSINESS_KEY;
            BusinessKeyUtility.SetIsReserved(instance, true);
            return BusinessKeyStatus.SUCCESS;
        }

        public static BusinessKeyStatus ReleaseTag(IECInstance instance, string tag, bool setReservedProperty)
        {
            if (setReservedProperty)
                BusinessKeyUtility.SetIsReserved(instance, false);
            return BusinessKeyUtility.HasBusinessKey(instance) ? BusinessKeyStatus.SUCCESS : BusinessKeyStatus.ERROR_NO_BUSINESS_KEY;
        }

        public static BusinessKeyStatus GetNextTag(IECInstance instance)
        {
            return BusinessKeyUtility.HasBusinessKey(instance) ? BusinessKeyStatus.NO_TAGCHAIN : BusinessKeyStatus.ERROR_NO_BUSINESS_KEY;
        }
    }
}
