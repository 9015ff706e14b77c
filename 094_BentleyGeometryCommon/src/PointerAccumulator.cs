using System;
using System.Collections.Generic;
using Bentley.Collections;

namespace Bentley.Geometry.Common
{
    /// <summary>
    /// A PointerAccumulator computes stats on the reference structure in a geometry tree.
    /// </summary>
    public class PointerAccumulator : AbstractSerializer
        {
        /// <summary>
        /// Maps each distinct node to the number of times it was announced.
        /// </summary>
        Dictionary<IGeometry, int> mPointers;
        /// <summary>
        /// Holds the nodes on the current descent path; a repeat that is on the path is counted as
        /// a cycle.
        /// </summary>
        Stack<IGeometry> mStack;
        int mNumCycle;
        int mNumAnnouncedPointer;
        int mMaxOnStack;
        int mNumRoot;

        /// <summary>
        /// Default constructor
        /// </summary>
        public PointerAccumulator()
            {
            mPointers = new Dictionary<IGeometry,int> ();
            mStack = new Stack<IGeometry> ();
            Clear ();
            }

        /// <summary>
        /// Accumulate pointer statistics for the tree rooted at g.
        /// </summary>
        public
        void Search (IGeometry g)
            {
            // A null xparams and member name are passed for the root. Counts add to any earlier
            // Search unless Clear is called first.
            Handle (g, null, null);
            }

        protected
        override
        void SerializeMember (IGeometry g, IExtendedParameters xparams, string memberName)
            {
            Handle (g, xparams, memberName);
            }
            

        /// <summary>
        /// Return summary counts
        /// </summary>
        /// <param name="numPointer">Total number of pointers.</param>
        /// <param name="numRoot">Number of pointers reported when the stack was empty -- each indicates a different root.</param>
        /// <param name="numDistinctPointers">Number of unique pointer targets.</param>
        /// <param name="numCycle">Number of reports to an object which is on the stack.  If the tree has no cycles this will be zero.</param>
        /// <param name="numOnStack">Number of objects (hence pointers) left on the stack.</param>
        /// <param name="maxOnStack">Maximum size of stack during recursion.</param>
        public
        void GetCounts (out int numPointer, out int numRoot, out int numDistinctPointers, out int numCycle, out int numOnStack, out int maxOnStack)
            {
            numPointer = mNumAnnouncedPointer;
            numRoot = mNumRoot;
            numDistinctPointers = mPointers.Count;
            numCycle = mNumCycle;
            numOnStack = mStack.Count;
            maxOnStack = mMaxOnStack;
            }
        /// <summary>
        /// Clear all stats and state.
        /// </summary>
        public
        void Clear ()
            {
            mStack.Clear ();
            mPointers.Clear ();
            mNumCycle = 0;
            mNumAnnouncedPointer = 0;
            mMaxOnStack = 0;
            mNumRoot = 0;
            }

        protected
        override bool StartObject(IGeometry g, IExtendedParameters xparams, string name)
            {
            // The dictionary needs a non-null key, so a null geometry here throws.
            bool found = mPointers.ContainsKey (g);
            mNumAnnouncedPointer++;
            if (found)
                {
                mPointers[g] += 1;
                // The stack search is linear in the depth of the path.
                if (mStack.Contains (g))
                    mNumCycle++;
                }
            else
                {
                mPointers[g] = 1;
                mStack.Push (g);
                int numStack = mStack.Count;
                // A stack size of 1 means no ancestor is open, so this node starts a new root.
                if (numStack == 1)
                    mNumRoot++;
                if (numStack > mMaxOnStack)
                    mMaxOnStack = numStack;
                
                }
            // Returning false for a node already seen stops descent into it, so shared subtrees
            // are counted once and cycles terminate. This assumes the base type calls EndObject
            // only when StartObject returned true; otherwise the pops would no longer match the
            // pushes.
            return !found;
            }

        protected
        override void EndObject(IGeometry g, IExtendedParameters xparams, string name)
            {
            // The pop is assumed to match the push of the same g; it is not checked.
            mStack.Pop ();
            }

        protected
        override void SerializeMember(LoopType value, IExtendedParameters xparams, string memberName)
            {
            }

        protected
        override void SerializeMember(DPoint2d value, IExtendedParameters xparams, string memberName)
            {
            }

        protected
        override void SerializeMember(DVector2d value, IExtendedParameters xparams, string memberName)
            {
            }

        protected
        override void SerializeMember(DVector3d value, IExtendedParameters xparams, string memberName)
            {
            }

        protected
        override void SerializeMember(DTransform3d value, IExtendedParameters xparams, string memberName)
            {
            }

        protected
        override void SerializeMember(Angle value, IExtendedParameters xparams, string memberName)
            {
            }

        protected
        override void SerializeMember(string value, IExtendedParameters xparams, string memberName)
            {
            }

        protected
        override void SerializeMember(double value, IExtendedParameters xparams, string memberName)
            {
            }

        protected
        override void SerializeMember(int value, IExtendedParameters xparams, string memberName)
            {
            }

        protected
        override void SerializeMember(bool value, IExtendedParameters xparams, string memberName)
            {
            }

        protected
        override void SerializeMember(DPoint3d value, IExtendedParameters xparams, string memberName)
            {
            }

        protected
        override void SerializeMember(IPlacement value, IExtendedParameters xparams, string memberName)
            {
            }

        protected
        override void StartEnumeration(string memberName, IExtendedParameters xparams)
            {
            }

        protected
        override void EndEnumeration(string memberName, IExtendedParameters xparams)
            {
            }
        }
        

    }
