/*
 * Sets the shared group name and transform of an instance, then validates; each member returns a
 * bool.
 */
using System;

namespace Bentley.GeometryNET.Common
    {
    public interface ISharedGroupInstanceConstruction : ISharedGroupInstance, ISinglePoint, IPoint, IGeometry
        {
        bool SetSharedGroupName (String sharedGroupName); 
        bool SetTransform (DTransform3d transform);
        bool ValidateConstruction (); 
        }
    }
