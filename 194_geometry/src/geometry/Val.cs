/*
 * Defines a vertical profile alignment, fixed to the Profile field with no feature name.
 */
using Bentley.Geometry.Common;
using relation;

namespace geometry
{
    public class Val : BaseAlignment
    {
        private const string field = "Profile";

        public Val(string name, string short_name) 
            : base(field, name, short_name, null)
        {
        }
    }
}
