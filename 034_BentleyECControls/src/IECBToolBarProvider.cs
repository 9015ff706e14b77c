/*
 * Adds an integer Priority to the abstract UI tool bar provider contract.
 */
namespace Bentley.EC.Controls {
    public interface IECBToolBarProvider : Bentley.EC.AbstractUI.IECToolBarProvider {
        int Priority { get; }
    }
}
