/*
 * Holds a family and part name read-only; the constructor takes family first, then part.
 */
namespace Bentley.OpenPlant.Modeler.Api
{
    public class PartChangeEventArgs
    {
        private string _part;
        private string _family;

        public PartChangeEventArgs(string family, string part)
        {
            _family = family;
            _part = part;
        }

        public string Part { get { return _part; } }
        public string Family { get { return _family; } }

    }
}
