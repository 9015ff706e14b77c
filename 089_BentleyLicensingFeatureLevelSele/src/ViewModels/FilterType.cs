/*
 * Lists three filter choices: all, perpetual or subscription.
 */
namespace Bentley.Licensing.FeatureLevelSelector.ViewModels
{
    public enum FilterType
    {
        All, Perpetual, Subscription
    }
}
