namespace Bentley.EC.Controls {
    /// <summary>
    /// A combo box-editable property that is defined by a set of discrete choices that 
    /// cannot be added to when the user interacts with the UI.
    /// </summary>
    public interface IChoiceFieldDefinition : IFieldDefinition, ILabeled, INamable {
        /// <summary>
        /// Choices come from a fixed list. When PickOnly is true, the user cannot type a value
        /// outside that list.
        /// </summary>
        string ChoiceDisplayMember { get; }
        System.Collections.IList Choices { get; }
        string ChoiceValueMember { get; }
        /// <summary>
        /// Lets each row position have its own list of choices.
        /// </summary>
        System.Collections.IList GetChoicesAt(int aiPosition);
        bool PickOnly { get; }
    }
}
