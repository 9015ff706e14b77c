/*
 * Specializes IfcInstance for products, overriding only PostImport so it reports 0 instead of the
 * base 32768.
 */
using System;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley
{
    public class IfcProduct : IfcInstance
    {
        public unsafe IfcProduct(Sdai_Id* pInstance, IfcModel model) : base(pInstance, model) {}
        public override Int32 PostImport(IfcTransform transform)
        {
            return 0;
        }
    }
}
