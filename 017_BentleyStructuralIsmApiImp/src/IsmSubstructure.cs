/*
 * Keeps a named group of model objects, possibly including other sub-structures, and exposes it
 * through two API interface versions. Membership is stored in the "Objects" reference-list
 * property and mirrored in a cache keyed by object Id. Reads rebuild the cache from the property
 * when it is null; writes change the cache, then push it back to the property while change
 * handling is switched off. Each time a sub-structure is added, its ancestors and descendants are
 * gathered by a recursive walk to reject self-assignment, cycles and trees deeper than the fixed
 * limit. Coordinate transforms walk all nested members and transform each non-sub-structure object
 * once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp {
    public class IsmSubStructure: IsmObject, Api_4_0.IIsmSubStructure, Api_5_0.IIsmSubStructure {
        /// <summary>
        /// Upper bound on sub-structure nesting; the recursive walk throws past it, and
        /// ValidateObject rejects assignments whose combined depth would exceed it.
        /// </summary>
        private static readonly int MAX_SUBSTRUCTURE_DEPTH = 20;

        /// <summary>
        /// Cache of directly assigned objects keyed by Id; null means stale, and
        /// EnsureCachesUpdated rebuilds it from the "Objects" property. When two objects share an
        /// Id the later one wins.
        /// </summary>
        private Dictionary<string, IsmObject> m_idObjectDictionary;
        /// <summary>
        /// False only while StoreObjectCache writes the property itself, so the change callbacks do
        /// not discard and rebuild the cache that was just written.
        /// </summary>
        private bool m_handlePropertyChange;

        #region Info

        /// <summary>
        /// Initializes the static IsmObject-derived type.
        /// </summary>
        /// <remarks>
        /// This method does not do anything but it's existence causes the class constructor to run.
        /// Do not place code elsewhere here.
        /// </remarks>
        public static void InitializeClass() {}

        /// <summary>
        /// Shared metadata for every instance, filled once by the static constructor below.
        /// </summary>
        private static IsmPropertyHolderInfo s_propertyHolderInfo =
            new IsmPropertyHolderInfo((IsmObjectType)IsmObjectType.SubStructure, "IsmSubStructure");

        static IsmSubStructure() {
            InitializePropertyHolderInfo(s_propertyHolderInfo);
        }

        protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info) {
            IsmObject.InitializePropertyHolderInfo(info);

            // Registers "Objects" as an editable, optional list of forward references to
            // IsmObject, present in both the V4 and V5 APIs.
            info.AddForwardReferenceListPropertyWithEcClass("Objects", Api.V4, Api.V5, "IsmSubStructure_Objects",
                                                            PropertyEditability.Editable, ReferenceRequirement.Optional,
                                                            typeof(IsmObject));
        }

        #endregion

        public IsmSubStructure(Bentley.ECObjects.Instance.IECInstance ecInstance, IsmModel ismModel): base(ecInstance, ismModel) {
            // Starts with change handling on, so edits to "Objects" made outside this class
            // invalidate the cache.
            m_handlePropertyChange = true;
        }

        protected override IsmPropertyHolderInfo PropertyHolderInfo() {
            return s_propertyHolderInfo;
        }

        /// <summary>
        /// Called when value of IsmPropertyInfo-referenced property changes
        /// </summary>
        /// <param name="info">IsmPropertyInfo that references the property</param>
        /// <param name="oldValue">Old property value</param>
        /// <param name="newValue">New property value</param>
        /// <param name="changeIndex">
        /// If active, equals to the index of the change being made to IsmPropertyHolder.
        /// Otherwise, equals to -1.
        /// </param>
        public override void PropertyChanged(IsmPropertyInfo info, object oldValue, object newValue, int changeIndex) {
            base.PropertyChanged(info, oldValue, newValue, changeIndex);
            // A change to "Objects" made from outside drops the cache and rebuilds it at once from
            // the new property value.
            if (m_handlePropertyChange && info.Name == "Objects") {
                m_idObjectDictionary = null;
                EnsureCachesUpdated();
            }
        }

        protected override void ReferencePropertyChanged(IsmPropertyInfo info, object oldValue, object newValue) {
            base.ReferencePropertyChanged(info, oldValue, newValue);
            // Same invalidation for reference-level changes to "Objects".
            if (m_handlePropertyChange && info.Name == "Objects") {
                m_idObjectDictionary = null;
                EnsureCachesUpdated();
            }
        }

        public override bool IsUsed() {
            // Counts as used when at least one object is assigned; a single MoveNext avoids
            // enumerating the whole set.
            return Objects.GetEnumerator().MoveNext();
        }

        public override void StandardsCheck(IsmStandardsCheckResults checkResults) {
            base.StandardsCheck(checkResults);
            checkResults.CheckNonNull("Name.Required", this, Name, "Name must be set.");
        }

        public override void EnsureCachesUpdated() {
            // Rebuilds only when invalidated; the base caches are refreshed either way.
            if(m_idObjectDictionary == null) {
                List<IsmObject> ismObjects = GetNeverNullListProperty<IsmObject>("Objects");
                FillObjectCache(ismObjects);
            }
            base.EnsureCachesUpdated();
        }

        public override void ToCoordinateSystem(IsmCoordinateSystem3D localCoordinateSystem) {
            // The full map holds each nested object once by Id, so an object present in several
            // nested sub-structures is transformed a single time; sub-structures themselves are
            // skipped and only their member objects are transformed.
            var fullObjectMap = GetFullObjectMap();

            foreach(IsmObject ismObject in fullObjectMap.Values) {
                if(ismObject is IsmSubStructure) {
                    continue;
                }

                ismObject.ToCoordinateSystem(localCoordinateSystem);
            }
        }

        private void FillObjectCache(IEnumerable<IsmObject> ismObjects) {
            // Replaces the whole cache; a null sequence is rejected before the old cache is
            // discarded.
            IsmExceptionHelper.CheckForNullArgument(ismObjects, "ismObjects");

            m_idObjectDictionary = new Dictionary<string, IsmObject>();

            foreach(IsmObject ismObject in ismObjects) {
                m_idObjectDictionary[ismObject.Id] = ismObject;
            }
        }

        private void StoreObjectCache() {
            // Callers must fill or load the cache before storing it.
            if(m_idObjectDictionary == null) {
                IsmExceptionHelper.ThrowInternalError("m_idObjectDictionary cache is uninitialized");
            }
            try {
                // Change handling is off for the duration of SetProperty so the callbacks do not
                // invalidate this cache; the finally block restores it even when SetProperty
                // throws.
                m_handlePropertyChange = false;
                // A new list is built so the property gets its own copy of the members rather than
                // the dictionary's value view.
                SetProperty("Objects", new List<IsmObject>(m_idObjectDictionary.Values));
            } finally {
                m_handlePropertyChange = true;
            }
        }

        /// <summary>
        /// Walks sub-structures from subStructure, upward through AssignedToSubStructures when goUp
        /// is set or downward through member sub-structures otherwise, adding each visited one,
        /// including the start, to dictionary by Id. It returns the deepest level reached: starting
        /// at level 0 with child A whose own child is B, the call on B returns 2, so the result is
        /// 2. A maxLevelAllowed of -1 means no limit.
        /// </summary>
        private static int RecursivelyCollectSubStructures(int level, int maxLevelAllowed, bool goUp, IsmSubStructure subStructure, Dictionary<string, IsmSubStructure> dictionary) {
            IsmExceptionHelper.CheckForNullArgument(subStructure, "subStructure");
            IsmExceptionHelper.CheckForNullArgument(dictionary, "dictionary");

            // Past the caller's limit the walk stops and reports the previous level as the deepest
            // reached.
            if(maxLevelAllowed != -1 && level > maxLevelAllowed) {
                return level - 1;
            }
            // Fixed guard on top of the caller's limit; it also ends the recursion with an
            // exception if the tree contains a cycle.
            if(level > MAX_SUBSTRUCTURE_DEPTH) {
                string message = string.Format("Maximum allowed depth of sub-structure tree ({0}) is reached", MAX_SUBSTRUCTURE_DEPTH);
                IsmExceptionHelper.Throw(message);
            }

            dictionary[subStructure.Id] = subStructure;

            List<IsmSubStructure> subsubStructures;
            if(goUp) {
                subsubStructures = subStructure.AssignedToSubStructures;
            } else {
                subsubStructures = subStructure.GetObjects<IsmSubStructure>(IsmObjectType.SubStructure);
            }

            int maxLevel = level;
            foreach(IsmSubStructure ssubSubStructure in subsubStructures) {
                // Added here as well as at the start of the recursive call, so a child beyond
                // maxLevelAllowed still lands in the dictionary though its own children are not
                // visited.
                dictionary[ssubSubStructure.Id] = ssubSubStructure;
                int newLevel = RecursivelyCollectSubStructures(level + 1, maxLevelAllowed, goUp, ssubSubStructure, dictionary);
                maxLevel = Math.Max(newLevel, maxLevel);
            }

            return maxLevel;
        }

        private void ValidateObject(IsmObject ismObject) {
            IsmExceptionHelper.CheckForNullArgument(ismObject, "ismObject");

            // Objects that are not sub-structures pass without further checks.
            IsmSubStructure ismSubStructure = ismObject as IsmSubStructure;
            if(ismSubStructure==null) {
                return;
            }

            if(ismSubStructure == this) {
                IsmExceptionHelper.Throw("Cannot assign sub-structure to itself.");
            }

            // Ancestors of this sub-structure (including itself) and descendants of the candidate
            // (including itself) are gathered to test depth and cycles.
            var assignmentParentsDictionary = new Dictionary<string, IsmSubStructure>();
            var assignmentChildrenDictionary = new Dictionary<string, IsmSubStructure>();

            var level1 = RecursivelyCollectSubStructures(0, -1, true, this, assignmentParentsDictionary);
            var level2 = RecursivelyCollectSubStructures(0, -1, false, ismSubStructure, assignmentChildrenDictionary);

            // Assigning adds one edge joining the chain above this with the tree below the
            // candidate: with two levels of ancestors above this (level1 = 2) and three levels
            // below the candidate (level2 = 3), the joined tree is 2 + 3 + 1 = 6 levels deep.
            var finalMaxLevel = level1 + level2 + 1;
            if(finalMaxLevel > MAX_SUBSTRUCTURE_DEPTH) {
                string message = string.Format("Cannot assign sub-structure - sub-structure tree would exceed maximum allowed depth - {0}.", MAX_SUBSTRUCTURE_DEPTH);
                IsmExceptionHelper.Throw(message);
            }

            // Any sub-structure that is both an ancestor of this and a descendant of the candidate
            // would close a loop once the candidate is placed under this, so the assignment is
            // rejected.
            foreach(IsmSubStructure sub1 in assignmentParentsDictionary.Values) {
                if(assignmentChildrenDictionary.ContainsKey(sub1.Id)) {
                    IsmExceptionHelper.Throw("Cannot assign sub-structure - it forms circular reference of sub-structures.");
                }
            }

            foreach(IsmSubStructure sub1 in assignmentChildrenDictionary.Values) {
                if(assignmentParentsDictionary.ContainsKey(sub1.Id)) {
                    IsmExceptionHelper.Throw("Cannot assign sub-structure - it forms circular reference of sub-structures.");
                }
            }
        }

        private Dictionary<string, IsmObject> GetFullObjectMap() {
            // Starts from the direct members, then adds every nested sub-structure and its direct
            // members; keys are Ids, so repeats collapse.
            var result = Objects.ToDictionary(o => o.Id, o => o);

            Dictionary<string, IsmSubStructure> dictionary = new Dictionary<string, IsmSubStructure>();
            // The walk starts at this sub-structure, so its own entry is in the map too.
            RecursivelyCollectSubStructures(0, -1, false, this, dictionary);
            foreach(IsmSubStructure subStructure in dictionary.Values) {
                result[subStructure.Id] = subStructure;
                foreach(IsmObject ismObject in subStructure.Objects) {
                    result[ismObject.Id] = ismObject;
                }
            }

            return result;
        }

        #region IIsmSubStructure
        public IEnumerable<IsmObject> Objects {
            get {
                // Rebuilds the cache if stale, then returns the dictionary's value collection,
                // which is a live view rather than a copy.
                EnsureCachesUpdated();
                return m_idObjectDictionary.Values;
            }
            set {
                // Every item is validated before anything changes, so one rejected item leaves the
                // previous membership intact.
                foreach(IsmObject ismObject in value) {
                    ValidateObject(ismObject);
                }

                // The new set replaces the old one entirely and is written back to the property
                // with change handling off.
                FillObjectCache(value);
                StoreObjectCache();
            }
        }

        /// <summary>
        /// Filters the direct members by type: a null ismType keeps all types, and objects whose
        /// runtime class is not T are skipped even when their IsmType matches.
        /// </summary>
        public List<T> GetObjects<T>(IsmObjectType? ismType) where T : IsmObject {
            List<T> result = new List<T>();

            foreach(IsmObject ismObject in Objects) {
                if(ismType==null || ismType == ismObject.IsmType) {
                    T converted = ismObject as T;
                    if(converted!=null) {
                        result.Add(converted);
                    }
                }

            }

            return result;
        }

        public bool IsObjectAssigned(IsmObject ismObject, bool includeChildren) {
            IsmExceptionHelper.CheckForNullArgument(ismObject, "ismObject");
            EnsureCachesUpdated();

            // Direct membership is a cheap Id lookup; the full nested map is built only when that
            // fails and includeChildren is set.
            if(m_idObjectDictionary.ContainsKey(ismObject.Id)) {
                return true;
            }
            if(includeChildren) {
                var fullObjectMap = GetFullObjectMap();
                return fullObjectMap.ContainsKey(ismObject.Id);
            } else {
                return false;
            }
        }

        public void RegisterObject(IsmObject ismObject) {
            IsmExceptionHelper.CheckForNullArgument(ismObject, "ismObject");

            // Objects that are already direct members are left as they are, so registering twice
            // is a no-op.
            if(IsObjectAssigned(ismObject, false)) {
                return;
            }
            
            ValidateObject(ismObject);

            // The cache is updated first and then written out, because StoreObjectCache copies the
            // whole cache into the property.
            m_idObjectDictionary[ismObject.Id] = ismObject;
            StoreObjectCache();
        }

        public void AssignObject(IsmObject ismObject) {
            IsmExceptionHelper.CheckForNullArgument(ismObject, "ismObject");
            // Goes through the object's AssignToSubStructure rather than registering it here
            // directly.
            ismObject.AssignToSubStructure(this);
        }

        public void RemoveObject(IsmObject ismObject) {
            IsmExceptionHelper.CheckForNullArgument(ismObject, "ismObject");

            // Only direct members can be removed; an object held only by a nested sub-structure is
            // left alone.
            if(!IsObjectAssigned(ismObject, false)) {
                return;
            }

            m_idObjectDictionary.Remove(ismObject.Id);
            StoreObjectCache();
        }

        public bool CopyShadowIdByName() {
            return InternalCopyShadowIdByName();
        }

        public void ToGlobalCoordinates(IsmCoordinateSystem3D localCoordinateSystem) {
            // Global conversion reuses the local one with the inverted system.
            ToLocalCoordinates(localCoordinateSystem.Inverted());
        }

        public void ToLocalCoordinates(IsmCoordinateSystem3D localCoordinateSystem) {
            ToCoordinateSystem(localCoordinateSystem);
        }
        #endregion

        #region Visible Api implementations for USM backwards compatibility
        #region IVis40.IsmSubStructure
        /// <summary>
        /// Each Api_4_0 member passes its arguments and results through SC and calls the public
        /// member of the same name, so the validation and caching rules apply unchanged.
        /// </summary>
        void Api_4_0.IIsmSubStructure.AssignObject(Api_4_0.IIsmObject ismObject) {
            AssignObject(SC.Cast(ismObject));
        }

        bool Api_4_0.IIsmSubStructure.IsObjectAssigned(Api_4_0.IIsmObject ismObject, bool includeChildren) {
            return IsObjectAssigned(SC.Cast(ismObject), includeChildren);
        }

        void Api_4_0.IIsmSubStructure.RemoveObject(Api_4_0.IIsmObject ismObject) {
            RemoveObject(SC.Cast(ismObject));
        }

        IList<Api_4_0.IIsmObject> Api_4_0.IIsmSubStructure.Objects {
            get {
                return SC.Cast4(GetObjects<IsmObject>(null));
            }
            set {
                // Goes through the public setter, so every item is validated first.
                Objects = SC.Cast(value);
            }
        }

        IList<Api_4_0.IIsmObject> Api_4_0.IIsmSubStructure.GetObjects(Api_4_0.IsmObjectType? ismType) {
            return SC.Cast4(GetObjects<IsmObject>(SC.Cast(ismType)));
        }

        bool Api_4_0.IIsmSubStructure.CopyShadowIdByName() {
            return CopyShadowIdByName();
        }

        void Api_4_0.IIsmSubStructure.ToGlobalCoordinates(Api_4_0.IIsmCoordinateSystem3D localCoordinateSystem) {
            ToGlobalCoordinates(SC.Cast(localCoordinateSystem));
        }

        void Api_4_0.IIsmSubStructure.ToLocalCoordinates(Api_4_0.IIsmCoordinateSystem3D localCoordinateSystem) {
            ToLocalCoordinates(SC.Cast(localCoordinateSystem));
        }

        #endregion

        #region IVis50.IsmSubStructure

        /// <summary>
        /// The Api_5_0 members forward the same way, through SC, to the public members.
        /// </summary>
        void Api_5_0.IIsmSubStructure.AssignObject(Api_5_0.IIsmObject ismObject) {
            AssignObject(SC.Cast(ismObject));
        }

        bool Api_5_0.IIsmSubStructure.IsObjectAssigned(Api_5_0.IIsmObject ismObject, bool includeChildren) {
            return IsObjectAssigned(SC.Cast(ismObject), includeChildren);
        }

        void Api_5_0.IIsmSubStructure.RemoveObject(Api_5_0.IIsmObject ismObject) {
            RemoveObject(SC.Cast(ismObject));
        }

        IList<Api_5_0.IIsmObject> Api_5_0.IIsmSubStructure.Objects {
            get {
                return SC.Cast5(GetObjects<IsmObject>(null));
            }
            set {
                Objects = SC.Cast(value);
            }
        }

        IList<Api_5_0.IIsmObject> Api_5_0.IIsmSubStructure.GetObjects(Api_5_0.IsmObjectType? ismType) {
            return SC.Cast5(GetObjects<IsmObject>(SC.Cast(ismType)));
        }

        bool Api_5_0.IIsmSubStructure.CopyShadowIdByName() {
            return CopyShadowIdByName();
        }

        void Api_5_0.IIsmSubStructure.ToGlobalCoordinates(Api_5_0.IIsmCoordinateSystem3D localCoordinateSystem) {
            ToGlobalCoordinates(SC.Cast(localCoordinateSystem));
        }

        void Api_5_0.IIsmSubStructure.ToLocalCoordinates(Api_5_0.IIsmCoordinateSystem3D localCoordinateSystem) {
            ToLocalCoordinates(SC.Cast(localCoordinateSystem));
        }
        #endregion
        #endregion
    }
}
