/*
 * Section identifiers for parameter CSV data, numbered 0 to 7 with no gaps, so any value above 7
 * names no section.
 */
using System.ComponentModel.DataAnnotations;
using Bentley.Exceptions;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET
{
    public enum ParameterCsvSection : int
    {
        ItemType = 0,
        LocalVariables = 1,
        Expressions = 2,
        ActiveValues = 3,
        Variations = 4,
        WorkingUnits = 5,
        Visibility = 6,
        Scope = 7
    }
}
