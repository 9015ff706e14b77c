/*
 * Names the pivot operation choices: Disabled, then seven named modes from Sum to First.
 */
namespace Bentley.Transformation.Denormalization
        {
    public enum PivotOperation
        {
        Disabled,
        Sum,
        Count,
        Average,
        Min,
        Max,
        List,
        First
        }
    }
