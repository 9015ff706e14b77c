/*
 * Declares a callback signature that takes an IModelElement and a BusinessData Dynamics component
 * and returns nothing.
 */
namespace Bentley.IModel.Core
{
    using Bentley.Building.Normalization;
    using Bentley.DgnPlatformNET;
    using Bentley.GeometryNET;
    using Bentley.IModel.Core;
    using Bentley.IModel.Core.Denormalization;

    public delegate void ElementModifiedHandler(IModelElement element, Bentley.IModel.Core.BusinessData.Dynamics component);
}
