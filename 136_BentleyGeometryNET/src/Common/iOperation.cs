/*
 * Describes a named operation over geometry members, which are read as a count and an enumeration.
 */
using System;
using System.Collections.Generic;


namespace  Bentley.GeometryNET.Common
    {
    public interface IOperation : IGeometry
        {
        String GetName (); 
        int GetMemberCount ();
        IEnumerable<IGeometry> Members ();
        }
    }
