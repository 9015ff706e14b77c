namespace Bentley.UI.WpfComponents
{
    /// <summary>An item with a label.</summary>
    public interface ISupportsLabel
    {
        string Label { get; set; }
    }

    /// <summary>An item with access text (its key tip).</summary>
    public interface ISupportsAccessText
    {
        string AccessText { get; set; }
    }

    /// <summary>An item with a description.</summary>
    public interface ISupportsDescription
    {
        string Description { get; set; }
    }
}
