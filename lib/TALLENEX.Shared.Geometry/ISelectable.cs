namespace TALLENEX.Shared.Geometry
{
    /// <summary>
    /// A drawn feature that can be picked, selected and, when movable, moved to a new position.
    /// </summary>
    public interface ISelectable
    {
        bool IsMovable { get; }

        bool Selected { get; set; }

        Vector2 Position { get; set; }
    }
}
