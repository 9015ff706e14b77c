/*
 * Pairs a name with a numeric value and its ExpType; ToString yields only the name.
 */
namespace Bentley.Structural.PropertyCatalog.Client
{
    public struct Symbol
    {
        public string m_name;
        public double m_value;
        public ExpType m_type;

        public override string ToString()
        {
            return m_name;
        }

    }
}
