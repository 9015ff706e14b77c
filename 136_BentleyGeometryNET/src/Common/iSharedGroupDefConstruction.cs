/*
 * Sets a shared group definition's name and geometry, then validates; each member returns a bool.
 */
using System;


namespace Bentley.GeometryNET.Common
    {
    public interface ISharedGroupDefConstruction : ISharedGroupDef, IAggregate, IGeometry
        {
        bool SetName (String name); 
        bool SetGeometry (IGeometry geometry); 
        bool ValidateConstruction (); 
        }
    }
