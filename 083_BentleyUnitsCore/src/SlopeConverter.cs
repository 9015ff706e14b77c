/*
 * Converts between units by taking the reciprocal both ways, so either method undoes the other;
 * for example 4 becomes 0.25.
 */
namespace Bentley.Units.Core
{
    public class SlopeConverter : IUnitConverter
    {
        public double FromBaseUnit(double adouble)
        {
            // Zero returns zero instead of infinity.
            if (adouble == 0.0)
            {
                return 0.0;
            }

            return 1 / adouble;
        }

        public double ToBaseUnit(double adouble)
        {
            if (adouble == 0.0)
            {
                return 0.0;
            }

            return 1 / adouble;
        }

        public string ECExpressionString
        {
            get { return "::0"; }
        }
    }
}
