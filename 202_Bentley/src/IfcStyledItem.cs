/*
 * When constructed, registers itself with the model's swizzler as the style of its referenced
 * "Item".
 */
namespace Bentley
{
    public class IfcStyledItem : IfcInstance
    {
        public unsafe IfcStyledItem(Sdai_Id* pInstance, IfcModel model)
            : base(pInstance, model)
        {
            model.Swizzler.AddStyle(this.GetRefBN("Item"), this);
        }
    }
}
