/*
 * Collects standards-check failures for ISM objects and filters them against a skip list given at
 * construction. Each public Check method tests one condition and, when it fails, calls AddError.
 * Most checks record nothing when the value is null, so absence is tested only through
 * CheckNonNull or CheckNonEmpty. Every error goes through InternalAddError, which builds the
 * class-qualified name "Ism" + IsmType + "." + base name and drops the error if either skip
 * dictionary matches. Callers run their checks and then read Errors once to take the collected
 * list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Bentley.Structural.Ism.ApiImp
{
   public class IsmStandardsCheckResults
   {

      /// <summary>
      /// Hands the list over and sets the field to null, so a second read returns null. An
      /// unskipped error recorded after the read would call Add on null, so read this only after
      /// all checks are done.
      /// </summary>
      public List<IsmStandardsError> Errors
      {
         get
         {
            List<IsmStandardsError> temp;
            temp = m_errors;
            m_errors = null; //take responsiblity for the object that we are returning
            return temp;
         }
      }

      /// <summary>
      /// Full class-qualified names to skip, e.g. "IsmT.Closed"; only the keys are looked up, and
      /// the stored 1 is never read.
      /// </summary>
      private Dictionary<string, int> m_skipErrors;

      /// <summary>
      /// Base names taken from entries of the form "*.Name", stored without the "*." prefix and
      /// skipped for every class.
      /// </summary>
      private Dictionary<string, int> m_skipErrorsAllClasses;

      private List<IsmStandardsError> m_errors;


      #region Constructor

      public IsmStandardsCheckResults(IEnumerable<string> skipChecks)
      {
         m_errors = new List<IsmStandardsError>();

         m_skipErrors = new Dictionary<string, int>();

         m_skipErrorsAllClasses = new Dictionary<string, int>();


         // A null skipChecks skips nothing. For example, {"*.Depth", "IsmT.Width"} stores Depth in
         // the all-classes dictionary and IsmT.Width in the per-class one; a repeated entry just
         // overwrites the same key.
         if (skipChecks != null)
         {
            string trimmedString; 
            foreach (string skipItem in skipChecks)
            {
               if (skipItem.StartsWith("*."))
               {
                  trimmedString = skipItem.Substring(2);
                  m_skipErrorsAllClasses[trimmedString] = 1;
               }
               else
               {
                  m_skipErrors[skipItem] = 1;
               }
            }
         }
      }

      #endregion //Constructor

      #region Check Methods

      public void AddError(string baseErrorName, IsmObject instance, string detailedMessage)
      {
         InternalAddError(baseErrorName, instance, detailedMessage);
      }

      /// <summary>
      /// Passes when the count equals either length, so passing the same number twice demands one
      /// exact length. With lengths 2 and 4, a count of 3 records an error while 2 or 4 pass. A
      /// null list records nothing.
      /// </summary>
      public void CheckLength<T>(string baseErrorName, IsmObject instance, List<T> value, int length1, int length2, string detailedMessage)
      {
         if (value == null)
         {
            return;
         }

         int actualLength = value.Count;

         if (actualLength != length1 && actualLength != length2)
         {
            AddError(baseErrorName, instance, detailedMessage);
         }
      }

      /// <summary>
      /// Bounds are inclusive: with a range of 0 to 10, both 0 and 10 pass and 10.001 fails. A null
      /// value is not checked.
      /// </summary>
      public void CheckRange(string baseErrorName, IsmObject instance, double? value, double minValue, double maxValue, string detailedMessage)
      {
         if (value == null)
         {
            return;
         }

         double trimmedValue = (double)value;

         if (trimmedValue < minValue || trimmedValue > maxValue)
         {
            AddError(baseErrorName, instance, detailedMessage);
         }
      }

      /// <summary>
      /// Stops at the first out-of-range value, so a list records at most one error however many of
      /// its values fail.
      /// </summary>
      public void CheckRange(string baseErrorName, IsmObject instance, List<double> values, double minValue, double maxValue, string detailedMessage)
      {
         if (values == null)
         {
            return;
         }
         double trimmedValue;
         foreach (double value in values)
         {
            trimmedValue = (double)value;
            if (trimmedValue < minValue || trimmedValue > maxValue)
            {
               AddError(baseErrorName, instance, detailedMessage);
               break;
            }
         }
      }

      public void CheckNonNull(string baseErrorName, IsmObject instance, object value, string detailedMessage)
      {
         if (value == null)
         {
            AddError(baseErrorName, instance, detailedMessage);
         }
      }

      public void CheckNull(string baseErrorName, IsmObject instance, object value, string detailedMessage)
      {
         if (value != null)
         {
            AddError(baseErrorName, instance, detailedMessage);
         }
      }

      /// <summary>
      /// Unlike the other checks, a null value counts as a failure here. Otherwise only the first
      /// element is enumerated, which is enough to tell whether any element exists.
      /// </summary>
      public void CheckNonEmpty(string baseErrorName, IsmObject instance, IEnumerable value, string detailedMessage)
      {
         if (value == null)
         {
            AddError(baseErrorName, instance, detailedMessage);
            return;
         }
         bool valueExists = false;
         foreach (object item in value)
         {
            valueExists = true;
            break;
         }
         if (!valueExists)
         {
            AddError(baseErrorName, instance, detailedMessage);
         }
      }

      /// <summary>
      /// instance must not be null, since IsUsed is called on it directly.
      /// </summary>
      public void CheckUsed(string baseErrorName, IsmObject instance, string detailedMessage)
      {
         if (!instance.IsUsed())
         {
            AddError(baseErrorName, instance, detailedMessage);
         }
      }

      /// <summary>
      /// Closure is judged at the closed-curve tolerance, which is in API units.
      /// </summary>
      public void CheckBoundaryClosed(string baseErrorName, IsmObject instance, IsmCurve3D boundary, string detailedMessage)
      {
         if (boundary == null)
         {
            return;
         }

         double closedCurveTolerance = IsmTolerances.ClosedCurveToleranceInApiUnits; //API Units


         if (!boundary.IsClosed(0, closedCurveTolerance))
         {
            AddError(baseErrorName, instance, detailedMessage);
         }

      }

      public void CheckBoundaryPlanar(string baseErrorName, IsmObject instance, IsmCurve3D boundary, string detailedMessage)
      {
         if (boundary == null)
         {
            return;
         }
         double planarTolerance = IsmTolerances.PlanarToleranceInApiUnits;
         if (!boundary.IsPlanar(planarTolerance))
         {
            AddError(baseErrorName, instance, detailedMessage);
         }
      }


      public void CheckBoundaryStartPoint(string baseErrorName, IsmObject instance, IsmCurve3D boundary, string detailedMessage)
      {
         if (boundary == null)
         {
            return;
         }

         if (!boundary.HasStandardBoundaryStartPoint())
         {
            AddError(baseErrorName, instance, detailedMessage);
         }
      }

      public void CheckBoundaryDirection(string baseErrorName, IsmObject instance, IsmCurve3D boundary, string detailedMessage)
      {
         if (boundary == null)
         {
            return;
         }

         if (! boundary.HasStandardBoundaryDirection())
         {
            AddError(baseErrorName, instance, detailedMessage);
         }
      }

      /// <summary>
      /// Fits a plane to each boundary and fails only when the normals point more than 90 degrees
      /// apart, i.e. their dot product is negative; perpendicular normals, with a dot product of 0,
      /// pass. Both fits are attempted before the null test. A failed fit has already recorded its
      /// own error from GetPlane under the same base name, so up to two such errors can appear and
      /// no direction test runs.
      /// </summary>
      public void CheckBoundaryDirectionMatch(string baseErrorName, IsmObject instance, IsmCurve3D stdBoundary, IsmCurve3D boundary, string detailedMessage)
      {
         if (stdBoundary == null || boundary == null)
         {
            return;
         }

         IsmPlane3D stdPlane = GetPlane(baseErrorName, instance, stdBoundary, "Standard Boundary");

         IsmPlane3D cmpPlane = GetPlane(baseErrorName, instance, boundary, "Boundary to Compare");

         if (stdPlane == null || cmpPlane == null)
         {
            return;
         }

         IsmPoint3D planeVector = stdPlane.Normal;
         IsmPoint3D compVector = cmpPlane.Normal;

         //We allow almost perpendicular vectors here. We just don't want the vectors to point in opposite directions
         if (planeVector.DotProduct(compVector) < 0)
         {
            AddError(baseErrorName, instance, detailedMessage);
         }
      }

      /// <summary>
      /// Two conditions, either of which records one error. First, the normals must be parallel
      /// within the loose vector tolerance. Second, the boundary, taken as its default polyline,
      /// must lie within the loose planar tolerance of the standard plane. The first failure
      /// returns, so the distance is measured only for parallel planes.
      /// </summary>
      public void CheckBoundaryPlaneMatch(string baseErrorName, IsmObject instance, IsmCurve3D stdBoundary, IsmCurve3D boundary, string detailedMessage)
      {
         if (stdBoundary == null || boundary == null)
         {
            return;
         }

         IsmPlane3D stdPlane = GetPlane(baseErrorName, instance, stdBoundary, "Standard Boundary");

         IsmPlane3D cmpPlane = GetPlane(baseErrorName, instance, boundary, "Boundary to Compare");

         if (stdPlane == null || cmpPlane == null)
         {
            return;
         }

         IsmPoint3D planeVector = stdPlane.Normal;
         IsmPoint3D compVector = cmpPlane.Normal;

         //We allow almost anitparallel vectors. We just want one to follow the RHR around the other one
         if (!compVector.IsParallel(planeVector, IsmTolerances.LooseVectorTolerance))
         {
            AddError(baseErrorName, instance, detailedMessage);
            return;
         }

         double distanceFromPlane = stdPlane.ClosestDistance(boundary.ToDefaultPolyline());
         if (distanceFromPlane > IsmTolerances.LoosePlanarToleranceInApiUnits)
         {
            AddError(baseErrorName, instance, detailedMessage);
         }
      }

      /// <summary>
      /// Fails when the vector is not nearly parallel to the plane fitted to the boundary, within
      /// the loose vector tolerance.
      /// </summary>
      public void CheckVectorInBoundaryPlane(string baseErrorName, IsmObject instance, IsmPoint3D vector, IsmCurve3D boundary, string detailedMessage)
      {
         if (vector == null || boundary == null)
         {
            return;
         }

         IsmPlane3D ogPlane = GetPlane(baseErrorName, instance, boundary, "Boundary"); 

         if (ogPlane == null)
         {
            return;
         }

         if (!ogPlane.NearlyParallel(vector, IsmTolerances.LooseVectorTolerance))
         {
            AddError(baseErrorName, instance, detailedMessage);
         }
      }

      public void CheckLocationStartPoint(string baseErrorName, IsmObject instance, IsmCurve3D location, string detailedMessage)
      {
         if (location == null)
         {
            return;
         }

         if (! location.HasStandardLocationStartPoint())
         {
            AddError(baseErrorName, instance, detailedMessage);
         }
      }

      public void CheckUnitVector(string baseErrorName, IsmObject instance, IsmPoint3D vector, string detailedMessage)
      {
         if (vector == null)
         {
            return;
         }

         if (!vector.IsUnitVector(IsmTolerances.LooseUnitVectorTolerance))
         {
            AddError(baseErrorName, instance, detailedMessage);
         }
      }

      /// <summary>
      /// Tests only perpendicularity within VectorTolerance; unit length is tested separately by
      /// CheckUnitVector.
      /// </summary>
      public void CheckPerpendicularUnitVectors(string baseErrorName, IsmObject instance, IsmPoint3D vector1, IsmPoint3D vector2, string detailedMessage)
      {
         if (vector1 == null || vector2 == null)
         {
            return;
         }

         if (!vector1.IsPerpendicular(vector2, IsmTolerances.VectorTolerance))
         {
            AddError(baseErrorName, instance, detailedMessage);
         }
      }

      /// <summary>
      /// Only the curve's start direction is compared, so a curved location is judged by its
      /// direction at the start alone.
      /// </summary>
      public void CheckNotParallel(string baseErrorName, IsmObject instance, IsmCurve3D location, IsmPoint3D vector, string detailedMessage)
      {
         if (location == null || vector == null)
         {
            return;
         }

         IsmPoint3D startDirection = location.StartDirection;

         if (startDirection.IsParallel(vector, IsmTolerances.LooseVectorTolerance))
         {
            AddError(baseErrorName, instance, detailedMessage);
         }
      }

      public void CheckNotParallel(string baseErrorName, IsmObject instance, IsmPoint3D vector1, IsmPoint3D vector2, string detailedMessage)
      {
         if (vector1 == null || vector2 == null)
         {
            return;
         }

         if (vector1.IsParallel(vector2, IsmTolerances.LooseVectorTolerance))
         {
            AddError(baseErrorName, instance, detailedMessage);
         }
      }

      /// <summary>
      /// Uses the stricter VectorTolerance, while the parallel checks use LooseVectorTolerance.
      /// </summary>
      public void CheckPerpendicular(string baseErrorName, IsmObject instance, IsmCurve3D location, IsmPoint3D vector, string detailedMessage)
      {
         if (location == null || vector == null)
         {
            return;
         }

         IsmPoint3D startDirection = location.StartDirection;

         if (!startDirection.IsPerpendicular(vector, IsmTolerances.VectorTolerance))
         {
            AddError(baseErrorName, instance, detailedMessage);
         }
      }
      #endregion //Check Methods

      #region private helper methods

      /// <summary>
      /// instance must be non-null whenever an error is recorded, because its IsmType forms the
      /// name. For an IsmType printing as T and the base name Closed, this yields "IsmT.Closed".
      /// </summary>
      private string ClassErrorName(string baseErrorName, IsmObject instance)
      {
         return "Ism" + instance.IsmType.ToString() + "." + baseErrorName;
      }


      /// <summary>
      /// Tests the all-classes skip on the base name first, then the per-class skip on the
      /// qualified name; a match in either drops the error.
      /// </summary>
      private bool IncludeError(string classErrorName, string baseErrorName)
      {
         if(m_skipErrorsAllClasses.ContainsKey(baseErrorName))
         {
            return false;
         }
         return !m_skipErrors.ContainsKey(classErrorName);
      }


      /// <summary>
      /// The stored error carries the class-qualified name, the same form that per-class skip
      /// entries use.
      /// </summary>
      private void InternalAddError(string baseErrorName, IsmObject instance, string message)
      {
         string classErrorName = ClassErrorName(baseErrorName, instance);
         if (!IncludeError(classErrorName, baseErrorName))
         {
            return;
         }

         IsmStandardsError error = new IsmStandardsError(instance, classErrorName, message);
         m_errors.Add(error);
      }

      /// <summary>
      /// Returns null without an error for a null boundary. When FitToCurve returns null, it
      /// records an error naming boundaryIdentifier, so callers just stop on null without adding
      /// their own error.
      /// </summary>
      public IsmPlane3D GetPlane(string baseErrorName, IsmObject instance, IsmCurve3D boundary, string boundaryIdentifier)
      {
         if (boundary == null)
         {
            return null;
         }
         IsmPlane3D ogPlane = IsmPlane3D.FitToCurve(boundary);
         if (ogPlane != null)
         {
            return ogPlane;
         }

         AddError(baseErrorName, instance, "Plane cannot be calculated from boundary (" + boundaryIdentifier + ")");
         return null;
      }
      #endregion //private helper methods
   }
}
