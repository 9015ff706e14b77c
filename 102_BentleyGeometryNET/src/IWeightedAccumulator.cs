/*
 * Callback contract for multi-step numerical integration with weighted samples. Per its
 * descriptions, a driver starts a global sum over an interval. For each subinterval it starts an
 * interval sum, feeds weighted function samples through EvaluateAndAccumulate, then accepts that
 * interval. The global sum is accepted last.
 */
using System.ComponentModel;

namespace Bentley.GeometryNET
{
    public interface IWeightedAccumulator
    {
        [Description ("Initialize for integration in multiple steps over a global interval.")]
        void InitGlobalSum (double x0, double x1);

        [Description("Initialize for subsequent accumulation")]
        void InitIntervalSum (double x0, double x1);

        [Description("Evaluate the function.")]
        void EvaluateAndAccumulate
                    (
                    [Description("Ordinate for function evaluation")]double x,
                    [Description("Weight for accumulation")] double w
                    );
        [Description ("Announce (accept) the end of a summation step in specified interval.")]
        void AcceptIntervalSum (double x0, double x1);

        [Description ("Announce (accept) the end of  multiple summation steps.")]
        void AcceptGlobalSum (double x0, double x1);
    }
}
