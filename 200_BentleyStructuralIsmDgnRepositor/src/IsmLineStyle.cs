namespace Bentley.Structural.Ism.DgnRepository.Support
{
    /// <summary>
    /// The line-style codes the ISM presentations use (the design file's standard line codes).
    /// </summary>
    internal static class IsmLineStyle
    {
        public const int Standard = 0;
        public const int Dashed = 2;
        public const int LongDash = 3;
    }

    /// <summary>
    /// The material kinds MaterialHelper maps material instances to; the first six follow the order of the ISM
    /// structural material types.
    /// </summary>
    internal enum IsmMaterialType
    {
        Unspecified = -1,
        Concrete = 0,
        Steel,
        Aluminum,
        Masonry,
        Timber,
        OtherMaterial,
        CompositeDeck,
        CustomSteelDeck,
        SineWaveSteelDeck,
        StandardSteelDeck,
        TableSteelDeck,
    }

    /// <summary>
    /// Grid line information shared by the grid line graphics.
    /// </summary>
    internal static class IsmGridLineInformation
    {
        /// <summary>The direction of a cartesian grid line (its GridLineKind property).</summary>
        public enum IsmGridLineKind
        {
            X = 0,
            Y = 1,
        }
    }
}
