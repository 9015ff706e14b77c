namespace Bentley.ModelingFramework.MicrostationTools
{
    /// <summary>
    /// The kind of sprite a manipulator shows: the base manipulator's standard sprite, the value
    /// editors' text sprite and the 3D drag manipulator's sprite.
    /// </summary>
    public enum ManipulatorKind
    {
        STANDARD_SPRITE,
        TEXT_SPRITE,
        THREED_SPRITE
    }
}
