/*
 * When constructed, registers its related building element and opening element as a pair with the
 * model's swizzler.
 */
namespace Bentley
{
    public class IfcRelVoidsElement : IfcInstance
    {
        public unsafe IfcRelVoidsElement(Sdai_Id* pInstance, IfcModel model)
            : base(pInstance, model)
        {
            model.Swizzler.AddOpening(this.GetRefBN("RelatingBuildingElement"), this.GetRefBN("RelatedOpeningElement"));
        }
    }
}
