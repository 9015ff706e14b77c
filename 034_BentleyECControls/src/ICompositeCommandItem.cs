/*
 * A command item that also holds child command items in a CommandItemCollection.
 */
namespace Bentley.EC.Controls {
    public interface ICompositeCommandItem : ICommandItem, ICommand, IEditLabeled, ILabeled {
        #region Properties

        CommandItemCollection CommandItems { get; }
        #endregion
    }
}
