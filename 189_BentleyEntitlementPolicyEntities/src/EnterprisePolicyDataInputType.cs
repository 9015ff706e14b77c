/*
 * Three input kinds with explicit values spaced by ten, so reordering the members does not change
 * their numbers.
 */
using System.ComponentModel.DataAnnotations;

namespace Bentley.Entitlement.PolicyEntities
{
    public enum EnterprisePolicyDataInputType
    {
        FirstTime = 0,
        Manual = 10,
        Automatic = 20
    }
}
