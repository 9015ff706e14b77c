/*
 * Names the tabs of a color picker, each tied to a localized label.
 */
namespace Bentley.RibbonView.ViewModels
{
    using Bentley.UI.Converters;
    using Bentley.RibbonView.Properties;

    public enum ColorTabEnum
    {
        /// <summary>
        /// Each member carries a resource key and the Resources type that supply its label text;
        /// explicit numbers keep the values fixed from 0 to 4.
        /// </summary>
        [EnumBinding("ColorPicker_LabelAll", typeof(Resources))]
        All = 0,

        [EnumBinding("ColorPicker_LabelColorIndex", typeof(Resources))]
        ColorIndex = 1,

        [EnumBinding("ColorPicker_LabelColorBook", typeof(Resources))]
        ColorBook = 2,

        [EnumBinding("ColorPicker_LabelTrueColor", typeof(Resources))]
        TrueColor = 3,

        [EnumBinding("ColorPicker_LabelGradient", typeof(Resources))]
        Gradient = 4,
    }
}
