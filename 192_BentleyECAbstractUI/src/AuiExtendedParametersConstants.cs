using Bentley.Collections;

namespace Bentley.EC.AbstractUI
{
    /// <summary>
    /// Constants for use as keys for IExtendedParameters collection entries.
    /// </summary>
    /// <see cref="IExtendedParameters"/>
    /// <seealso cref="ExtendedParametersList"/>
    public static class AuiExtendedParametersConstants
    {
        /// <summary>
        /// Key for an extendedParameter entry holding an AUISelectionControl.
        /// </summary>
        /// <see cref="ExtendedParametersList"/>.
        /// <see cref="IAUIColumnCommandManagerExtension"/>.
        /// <see cref="IAUIMultiItemCommandManagerExtension"/>.
        /// <see cref="IAUISelectionControl"/>.
        /// <see cref="AUISelectionControl"/>.
        /// <see cref="IExtendedParameters"/>
        public const string SelectionControlKey = "SelectionControlKey";

        /// <summary>
        /// Key for an extendedParameter entry holding a custom tooltip for a DataItemDisplay.
        /// </summary>
        /// <see cref="ExtendedParametersList"/>.
        /// <see cref="DataItemDisplay"/>.
        /// <see cref="IExtendedParameters"/>
        public const string CustomToolTipKey = "CustomToolTipKey";

        /// <summary>
        /// Key for an extendedParameter entry holding a tooltip footer string.
        /// </summary>
        /// <see cref="ExtendedParametersList"/>.
        /// <see cref="IExtendedParameters"/>
        public const string ToolTipFooterKey = "ToolTipFooterKey";

        /// <summary>
        /// Key for an extendedParameter entry holding a tooltip override string.
        /// </summary>
        /// <see cref="ExtendedParametersList"/>.
        /// <see cref="IExtendedParameters"/>
        public const string ToolTipOverrideKey = "ToolTipOverrideKey";

        /// <summary>
        /// Key for an extendedParameter entry holding a tooltip footer image.
        /// </summary>
        /// <see cref="ExtendedParametersList"/>.
        /// <see cref="IExtendedParameters"/>
        public const string ToolTipFooterImageKey = "ToolTipFooterImageKey";
    }
}
