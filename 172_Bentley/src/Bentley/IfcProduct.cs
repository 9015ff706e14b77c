/*
 * Wraps an SDAI instance handle as an IFC product with nothing beyond IfcInstance.
 */
using Bentley.Exceptions;

namespace Bentley
{
    public class IfcProduct : IfcInstance
    {
        public unsafe IfcProduct(Sdai_Id* pInstance, IfcModel model)
            : base(pInstance, model)
        {

        }
    }//End IfcProduct Class
}
