/*
 * Declares string constants whose values match their own names, so code can use these keys through
 * one shared definition instead of repeating string literals.
 */
namespace Bentley.EC.AbstractUI
    {
    public static class AuiExtendedParametersConstants
        {
        public const string SelectionControlKey = "SelectionControlKey";
        public const string DisplayItemClickedKey = "DisplayItemClickedKey";
        public const string CustomToolTipKey = "CustomToolTipKey";
        public const string ToolTipFooterKey = "ToolTipFooterKey";
        public const string ToolTipOverrideKey = "ToolTipOverrideKey";
        public const string ToolTipFooterImageKey = "ToolTipFooterImageKey";
        }
    }
