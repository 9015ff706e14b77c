/*
 * Declares a string-valued NamedValueAccessor type whose private constructor blocks creating
 * instances from outside.
 */
namespace Bentley.EC.Controls
{
    using Bentley.Collections;
    using Telerik.Windows.Controls;

    public class ECBTreeIdAccessor : NamedValueAccessor<ECBTreeIdAccessor, string>
    {
        private ECBTreeIdAccessor()
        {
        }
    }
}
