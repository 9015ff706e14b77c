/*
 * Fills two native Boolean operands from a geometry that is an operation with exactly two members.
 * Each member is dispatched by its geometry type to a builder for half-plane space, solid
 * difference, extrusion, intersection or union, and that builder writes into the matching operand.
 * The first member goes to operand1 and the second to operand2. The same toWorld transform is
 * passed by reference to every builder, so a change one builder makes is seen by the next. A
 * failing or unhandled member makes the result false, but the loop still visits the other member.
 */
using System;
using System.Linq;
using Bentley.Geometry;
using Bentley.Geometry.Common;
using Bentley.GeometryNET;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.DgnPlatformNET.FileIO;
using System.Runtime.InteropServices;
using Bentley.Structural.Ism.GeometryUtils;
using DTransform3d = Bentley.GeometryNET.DTransform3d;
using DgnModel = Bentley.DgnPlatformNET.DgnModel;

namespace Bentley.Structural.Ism.DgnRepository.Support
  {
  partial class BooleanHelper
    {
    /// <summary>
    /// Returns true only when the geometry is an IOperation with two members and every member is a
    /// handled type whose builder succeeds. The bool is marshalled as a one-byte value.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    private static unsafe bool GetOperation (BooleanOperand* operand1, BooleanOperand* operand2, DgnModel dgnModel, IGeometry geometry, ref DTransform3d toWorld)
      {
      IOperation operation = geometry as IOperation;
      if (null == operation)
        return false;

      // Don't try to make a Boolean op from more than two solids.
      if (2 != operation.GetMemberCount ())
        return false;

      bool retVal = true;
      int  index = 0;

      foreach (IGeometry member in operation.Members())
        {
        switch (GeometryPropertyHelper.GetGeometryType (member))
          {
          case GeometryPropertyHelper.GeometryType.HalfPlaneSpace:
            {
            // With the member count checked to be two, index 0 maps to operand1 and index 1 to
            // operand2.
            BooleanOperand* operand = (0 == index) ? operand1 : operand2;
            if (!GetHalfPlaneSpace (operand, dgnModel, member, ref toWorld))
              retVal = false;
            break;
            }
          case GeometryPropertyHelper.GeometryType.SolidDifference:
            {
            BooleanOperand* operand = (0 == index) ? operand1 : operand2;
            if (!GetDifference (operand, dgnModel, member, ref toWorld))
              retVal = false;
            break;
            }
          case GeometryPropertyHelper.GeometryType.SolidExtrusion:
            {
            BooleanOperand* operand = (0 == index) ? operand1 : operand2;
            if (!GetExtrusion (operand, dgnModel, member, ref toWorld))
              retVal = false;
            break;
            }
          case GeometryPropertyHelper.GeometryType.SolidIntersection:
            {
            BooleanOperand* operand = (0 == index) ? operand1 : operand2;
            if (!GetIntersection (operand, dgnModel, member, ref toWorld))
              retVal = false;
            break;
            }
          case GeometryPropertyHelper.GeometryType.SolidUnion:
            {
            BooleanOperand* operand = (0 == index) ? operand1 : operand2;
            if (!GetUnion (operand, dgnModel, member, ref toWorld))
              retVal = false;
            break;
            }
          default:
            {
            // Any other member type marks failure and leaves its operand unfilled.
            retVal = false;
            break;
            }
          }

        // The index advances after every member, failed or unhandled ones included, so the second
        // member always targets operand2.
        index++;
        }

      return retVal;
      }
    }
  }
