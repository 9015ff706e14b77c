/*
 * Exposes the IECProperty associated with the implementing object.
 */
namespace Bentley.EC.Controls {
    using Bentley.ECObjects.Schema;

    public interface IECPropertyPropertyDescriptor {
        #region Properties

        IECProperty ECProperty { get; }
        #endregion
    }
}
