/*
 * Pairs a name with one geometry, read back through two getters.
 */
using System;


namespace Bentley.GeometryNET.Common
    {
    public interface ISharedGroupDef : IAggregate, IGeometry
        {
        String GetName (); 
        IGeometry GetGeometry (); 
        }
    }
