/*
 * Contract for a plain scalar function of one double, returning a double.
 */
using System.ComponentModel;

namespace Bentley.GeometryNET
{
    public interface IScalarFunction
    {
        [Description ("Evaluate the function.")]
        double Eval ([Description("Ordinate for function evaluation")]double x);
    }
}
