/*
 * Builds an operation by setting its name and adding geometry members, then validating.
 */
using System;


namespace Bentley.GeometryNET.Common
    {
    public interface IOperationConstruction : IOperation, IGeometry
        {
        bool SetName (String name); 
        bool AddMember (IGeometry member); 
        bool ValidateConstruction (); 
        }
    }
