/*
 * Refers to a shared group by name and carries a DTransform3d.
 */
using System;


namespace Bentley.GeometryNET.Common
    {
    public interface ISharedGroupInstance : ISinglePoint, IPoint, IGeometry
        {
        String GetSharedGroupName (); 
        DTransform3d GetTransform ();
        }
    }
