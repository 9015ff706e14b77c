using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Collections;


namespace Bentley.GeometryNET.Common
{
    /// <summary>
    /// Serializer type that collects only object pointers, cycle, and depth information.
    /// </summary>
    public class PointerAccumulator : AbstractSerializer
        {
        /// <summary>
        /// Keys rely on IGeometry equality, normally reference identity, so shared instances are
        /// counted once per object.
        /// </summary>
        Dictionary<IGeometry, int> mPointers;           // Count of times each pointer was encountered.
        Stack<IGeometry> mStack;           // current ancestor path
        /// <summary>
        /// Counts revisits of an object that is still on the current ancestor path, that is, a
        /// cycle.
        /// </summary>
        int mNumCycle;                     // number of announced pointers that are on the current ancestor path.
        int mNumAnnouncedPointer;          // number of pointers received
        int mMaxOnStack;                   // max depth of ancestor list
        int mNumRoot;                      // number of root objects encountered.
        /// <summary>
        /// Constructor for empty accumulator structure
        /// </summary>
        public PointerAccumulator ()
            {
            mPointers = new Dictionary<IGeometry, int>();
            mStack = new Stack<IGeometry>();
            Clear ();
            }
        /// <summary>
        /// Clear all accumulated information
        /// </summary>
        public void Clear ()
          {
          mStack.Clear ();
          mPointers.Clear ();
          mNumCycle = 0;
          mNumAnnouncedPointer = 0;
          mMaxOnStack = 0;
          mNumRoot = 0;
          }

        /// <summary>
        /// Cause handlers to traverse the structure.
        /// </summary>
        /// <param name="g"></param>
        public void Search (IGeometry g)
            {
            // A root search has no parameters or member name, so both are passed as null.
            Handle (g, null as IExtendedParameters, null as string);
            }
        /// <summary>
        /// Handle entry of a child geometry as geometry contained within parent.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="xparams"></param>
        /// <param name="memberName"></param>
        protected override void SerializeMember (IGeometry g, IExtendedParameters xparams, string memberName)
            {
            Handle (g, xparams, memberName);
            }

        /// <summary>
        /// Get the accumulated counts for analysis.
        /// </summary>
        /// <param name="numPointer">(output) Number of pointers encountered during search.</param>
        /// <param name="numRoot">(output) Number of times the search hit an object while its ancestor stack was empty.</param>
        /// <param name="numDistinctPointers">(output) Number of objects encountered via pointers</param>
        /// <param name="numCycle">(output) Number of times a pointer was encountered while its object was one of its own ancestors.</param>
        /// <param name="numOnStack">(output) Size of end-search ancestor stack.</param>
        /// <param name="maxOnStack">(output) Max ancestor stack size encountered during search.</param>
        public void GetCounts (out int numPointer, out int numRoot, out int numDistinctPointers, out int numCycle, out int numOnStack, out int maxOnStack)
            {
            numPointer = mNumAnnouncedPointer;
            numRoot = mNumRoot;
            numDistinctPointers = mPointers.Count;
            numCycle = mNumCycle;
            numOnStack = mStack.Count;
            maxOnStack = mMaxOnStack;
            }


        /// <summary>
        /// Handle start of a geometry range.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="xparams"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        protected override bool StartObject (IGeometry g,
                                                 IExtendedParameters xparams,
                                                 string name)
            {
            
            bool foundP = mPointers.ContainsKey (g);
            mNumAnnouncedPointer++;
            // A revisited object is counted but not pushed, and StartObject returns false, so the
            // traversal presumably does not descend again; this keeps cycles from recursing
            // forever.
            if (foundP)
                {
                mPointers[g] = mPointers[g] + 1;
                if (mStack.Contains (g))
                    mNumCycle++;
                }
            else
                {
                mPointers[g] = 1;
                mStack.Push (g);
                int numOnStack = mStack.Count;
                // A depth of one means this object has no ancestor on the stack, so it counts as a
                // root.
                if (numOnStack == 1)
                    mNumRoot++;
                if (numOnStack > mMaxOnStack)
                    mMaxOnStack = numOnStack;
                }
            // EndObject pops unconditionally, so it must be called only for objects whose
            // StartObject returned true, or the stack gets out of step.
            return !foundP;
            }
        /// <summary>
        /// Handle end of a geometry range.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="xparams"></param>
        /// <param name="name"></param>
        protected  override void  EndObject (IGeometry g,
                               IExtendedParameters xparams,
                               string name)
            {
            mStack.Pop ();
            }

        // Intentional no-ops
        protected override void SerializeMember(LoopType value, IExtendedParameters xparams, string memberName)
            {
            }
        protected override void SerializeMember(DPoint2d value, IExtendedParameters xparams, string memberName)
            {
            }
        protected override void SerializeMember(DVector2d value, IExtendedParameters xparams, string memberName)
            {
            }
        protected override void SerializeMember(DVector3d value, IExtendedParameters xparams, string memberName)
            {
            }
        protected override void SerializeMember(DTransform3d value, IExtendedParameters xparams, string memberName)
            {
            }
        protected override void SerializeMember(Angle value, IExtendedParameters xparams, string memberName)
            {
            }
        protected override void SerializeMember(string value, IExtendedParameters xparams, string memberName)
            {
            }
        protected override void SerializeMember(double value, IExtendedParameters xparams, string memberName)
            {
            }
        protected override void SerializeMember(int value, IExtendedParameters xparams, string memberName)
            {
            }
        protected override void SerializeMember(bool value, IExtendedParameters xparams, string memberName)
            {
            }
        protected override void SerializeMember(DPoint3d value, IExtendedParameters xparams, string memberName)
            {
            }
        protected override void SerializeMember(IPlacement value, IExtendedParameters xparams, string memberName)
            {
            }
        protected override void StartEnumeration(string memberName, IExtendedParameters xparams)
            {
            }
        protected override void EndEnumeration(string memberName, IExtendedParameters xparams)
            {
            }
        }
}
