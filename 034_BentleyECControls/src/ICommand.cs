/*
 * A labeled command that runs either with no argument or with one object.
 */
namespace Bentley.EC.Controls {
    public interface ICommand : IEditLabeled, ILabeled {
        #region Methods

        void Execute();
        void Execute(object aobject);
        #endregion
    }
}
