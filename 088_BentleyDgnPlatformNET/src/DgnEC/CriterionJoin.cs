/*
 * Joins criteria with And as 0 and Or as 1; these are the only two joins.
 */
namespace Bentley.DgnPlatformNET.DgnEC
{
    public enum CriterionJoin
    {
        And = 0,
        Or = 1 
    }
}
