/*
 * Records one local edit to a model object as an immutable value: an object added or removed, or a
 * property given a new value. Instances come only from the static factory methods, which fill the
 * private fields once, and nothing changes them afterward. A reference value is stored as its
 * object's ID and a reference list as a list of IDs, so AddedIds and RemovedIds can compare the
 * previous and new lists as strings. The caller passes in the change index. NextChangeIndex
 * supplies a process-wide increasing counter that callers can use to produce it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Api = Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
    #region Class IsmModelChange

    public class IsmModelChange
    {
        /// <summary>
        /// Unset is only the field default; every factory method replaces it with one of the other
        /// five kinds.
        /// </summary>
        public enum ChangeKind
        {
            Unset,
            ObjectRemoved,
            ObjectAdded,
            PropertyChanged,
            ReferencePropertyChanged,
            ReferenceListPropertyChanged
        }

        #region Fields

        /// <summary>
        /// Shared by every instance and every model in the process rather than kept per model; only
        /// NextChangeIndex advances it.
        /// </summary>
        private static int s_currentChangeIndex = 0;

        private ChangeKind m_changeKind = ChangeKind.Unset;
        /// <summary>
        /// Stays -1 until a factory method assigns the caller's index.
        /// </summary>
        private int m_changeIndex = -1;
        private string m_objectId = null;
        /// <summary>
        /// Set only for ReferenceListPropertyChanged and left null for the other kinds.
        /// </summary>
        private Type m_valueListItemType;
        /// <summary>
        /// Zero until a factory method copies the object's IsmType.
        /// </summary>
        private Api_5_0.IsmObjectType m_objectType = 0;

        /// <summary>
        /// Holds the raw old value for PropertyChanged, an object ID string for
        /// ReferencePropertyChanged, and a List&lt;string&gt; of IDs or null for
        /// ReferenceListPropertyChanged. It stays null for added and removed objects, and
        /// m_newValue follows the same pattern.
        /// </summary>
        private object m_previousValue = null;
        private object m_newValue = null;
        private string m_propertyName = null;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Increments before returning, so the first call returns 1 and each later call returns one
        /// more. Reading the property is itself a state change, so reading it only to look at the
        /// value uses up an index.
        /// </summary>
        public static int NextChangeIndex
        {
            get
            {
                s_currentChangeIndex++;
                return s_currentChangeIndex;
            }
        }

        /// <summary>
        /// A description of what kind of lcoal change this is, a property change, an object was added/removed to/from the model and so on
        /// </summary>
        public ChangeKind Kind { get { return m_changeKind; } }

        /// <summary>
        /// The Id of the model object that this is a change for
        /// </summary>
        public string ObjectId { get { return m_objectId; } }

        public Api_5_0.IsmObjectType ObjectType { get { return m_objectType; } }

        /// <summary>
        /// The item type of the changed reference list, as passed to
        /// NewChangedReferenceListProperty; null for every other kind.
        /// </summary>
        public Type ValueListItemType
        {
            get { return m_valueListItemType; }
        }

        /// <summary>
        /// Meant for ReferenceListPropertyChanged records. Both values are cast to
        /// IList&lt;string&gt;, so a PropertyChanged record whose values are not string lists
        /// throws InvalidCastException here. For example, previous [a, b] and new [b, c] give [c].
        /// </summary>
        public IList<string> AddedIds
        {
            get
            {
                IList<string> newList = (IList<string>) NewValue;
                IList<string> oldList = (IList<string>) PreviousValue;
                if (newList == null)
                {
                    return new List<string>(); // if no new list then nothing was added
                }
                else if (oldList == null)
                {
                    // if no old list, everythign in the new was added
                    return newList; // everything in the new list was added.
                }
                else
                {
                    // make a list of the items in the new list that are not in the old list.
                    List<string> addedIds = new List<string>();

                    foreach (string id in newList)
                    {
                        // Contains is a linear search inside the loop, so the cost grows with the
                        // product of both list lengths. An ID that appears twice in the new list
                        // and is absent from the old list is added twice.
                        if (!oldList.Contains(id))
                        {
                            addedIds.Add(id);
                        }
                    }

                    return addedIds;
                }

            }
        }

        /// <summary>
        /// Mirrors AddedIds with the roles swapped: previous [a, b] and new [b, c] give [a]. A null
        /// previous list gives an empty list, and a null new list gives the whole previous list,
        /// again uncopied.
        /// </summary>
        public IList<string> RemovedIds
        {
            get
            {
                IList<string> newList = (IList<string>) NewValue;
                IList<string> oldList = (IList<string>) PreviousValue;

                if (oldList == null)
                {
                    return new List<string>(); // if no old list then nothing was removed
                }
                else if (newList == null)
                {
                    // if no new list, everythign in the old was deleted
                    return oldList; // everything in the old list was removed.
                }
                else
                {
                    // make a list of the items in the old list that are not in the new list.
                    List<string> removedIds = new List<string>();

                    foreach (string id in oldList)
                    {
                        if (!newList.Contains(id))
                        {
                            removedIds.Add(id);
                        }
                    }

                    return removedIds;
                }
            }
        }

        /// <summary>
        /// An index relative to this model of the change. The index gives the order of the changes.
        /// </summary>
        public int ChangeIndex { get { return m_changeIndex; } }

        public object PreviousValue { get { return m_previousValue; } }

        public object NewValue { get { return m_newValue; } }

        public string PropertyName { get { return m_propertyName; } }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Private, so the factory methods are the only way to build a change and the kind always
        /// matches which fields are filled.
        /// </summary>
        private IsmModelChange()
        {
        }

        #endregion Constructors


        #region Public methods

        /// <summary>
        /// Reads the object's Id and IsmType at this moment; no previous or new value is stored for
        /// this kind.
        /// </summary>
        public static IsmModelChange NewAddedObject(IsmObject addedObject, int changeIndex)
        {
            IsmModelChange c = new IsmModelChange();
            c.m_changeKind = ChangeKind.ObjectAdded;
            c.m_objectId = addedObject.Id;
            c.m_objectType = addedObject.IsmType;
            c.m_changeIndex = changeIndex;
            return c;
        }

        public static IsmModelChange NewRemovedObject(IsmObject removedObject, int changeIndex)
        {
            IsmModelChange c = new IsmModelChange();
            c.m_changeKind = ChangeKind.ObjectRemoved;
            c.m_objectId = removedObject.Id;
            c.m_objectType = removedObject.IsmType;
            c.m_changeIndex = changeIndex;
            return c;
        }

        /// <summary>
        /// Stores the values exactly as given, without converting them to IDs, so AddedIds and
        /// RemovedIds cannot be used on this kind unless the values happen to be string lists.
        /// </summary>
        public static IsmModelChange NewChangedProperty(IsmObject changedObject, string propertyName, Object previousValue,
                                                        Object newValue, int changeIndex)
        {
            IsmModelChange c = new IsmModelChange();
            c.m_changeKind = ChangeKind.PropertyChanged;
            c.m_objectId = changedObject.Id;
            c.m_objectType = changedObject.IsmType;
            c.m_previousValue = previousValue;
            c.m_newValue = newValue;
            c.m_propertyName = propertyName;
            c.m_changeIndex = changeIndex;
            return c;
        }

        /// <summary>
        /// Keeps only each referenced object's Id string, not the object. A null reference stays
        /// null, so a cleared reference can be told apart from one that was set.
        /// </summary>
        public static IsmModelChange NewChangedReferenceProperty(IsmObject changedObject, string propertyName,
                                                                 IsmObject previousValue, IsmObject newValue,
                                                                 int changeIndex)
        {
            IsmModelChange c = new IsmModelChange();
            c.m_changeKind = ChangeKind.ReferencePropertyChanged;
            c.m_objectId = changedObject.Id;
            c.m_objectType = changedObject.IsmType;
            c.m_propertyName = propertyName;
            c.m_changeIndex = changeIndex;
            if (previousValue == null)
            {
                
                c.m_previousValue = previousValue;
            }
            else
            {
                c.m_previousValue = previousValue.Id;
            }
            if (newValue == null)
            {
                c.m_newValue = newValue;
            }
            else
            {
                c.m_newValue = newValue.Id;
            }
            return c;
        }

        /// <summary>
        /// Null and empty stay distinct: a null list remains null, while a non-null list becomes a
        /// fresh List&lt;string&gt; of IDs even when it is empty. AddedIds and RemovedIds later
        /// compare these lists.
        /// </summary>
        public static IsmModelChange NewChangedReferenceListProperty(IsmObject changedObject, string propertyName,
                                                                     Type listItemType,
                                                                     IEnumerable previousValue,
                                                                     IEnumerable newValue,
                                                                     int changeIndex)
        {
            IsmModelChange c = new IsmModelChange();
            c.m_changeKind = ChangeKind.ReferenceListPropertyChanged;
            c.m_objectId = changedObject.Id;
            c.m_objectType = changedObject.IsmType;
            c.m_propertyName = propertyName;
            c.m_changeIndex = changeIndex;
            c.m_valueListItemType = listItemType;
            if (previousValue == null)
            {
                                c.m_previousValue = null;
            }
            else
            {
                c.m_previousValue = GenerateObjectIdList(previousValue);
            }
            if (newValue == null)
            {
                c.m_newValue = null;
            }
            else
            {
                c.m_newValue = GenerateObjectIdList(newValue);
            }
            return c;
        }


        /// <summary>
        /// String representation of object for debug tracing.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Convert.ToString turns a null field into an empty string instead of throwing, so
            // partly filled records still print. ID lists print as their type name, not their
            // contents.
            string str = base.ToString() + ":\n m_changeKind = " + m_changeKind.ToString()
                         + "\n m_changeIndex = " + m_changeIndex.ToString()
                         + "\n m_objectId = " + Convert.ToString(m_objectId)
                         + "\n m_objectType = " + Convert.ToString(m_objectType)
                         + "\n m_previousValue = " + Convert.ToString(m_previousValue)
                         + "\n m_newValue = " + Convert.ToString(m_newValue)
                         + "\n m_valueListItemType = " + Convert.ToString(m_valueListItemType)
                         + "\nm_propertyName = " + Convert.ToString(m_propertyName);
            return str;
        }


        #endregion Public methods

        #region Private others

        /// <summary>
        /// The foreach casts each element to IsmObject, so an element of another type throws
        /// InvalidCastException. Null elements are skipped, so [x, null, y] yields only the IDs of
        /// x and y.
        /// </summary>
        private static List<string> GenerateObjectIdList(IEnumerable objects)
        {
            List<string> objectIds = new List<string>();

            if (objects != null)
            {
                foreach (IsmObject item in objects)
                {
                    if (item != null)
                    {
                        objectIds.Add(item.Id);
                    }
                }
            }

            return objectIds;
        }

        #endregion Private others
    }

    #endregion Class IsmModelChange
}
