/*
 * Keeps RenbeviaParameter objects in an ArrayList and uses each parameter's IsInCollection flag to
 * refuse adding or inserting a parameter that is already flagged. Add and Insert set the flag,
 * Remove, RemoveAt and Clear clear it, and replacements through the indexers or SetParameter set
 * it on the new parameter and clear it on the old one. The untyped Add, Insert, Remove, Contains
 * and IndexOf require a non-null RenbeviaParameter, while their typed forms check only for null.
 * Name lookups compare ParameterName with ordinal, case-sensitive equality and act on the first
 * match.
 */
namespace Renbevia.Net
{
    using System;
    using System.Data.Common;
    using System.ComponentModel;
    using System.Collections;

    using Net.Properties;

    public sealed class RenbeviaParameterCollection : DbParameterCollection
    {
        #region Fields

        /// <summary>
        /// The list holds Object items, but every method that adds or replaces items admits only
        /// RenbeviaParameter values, and the loops below cast items on that basis.
        /// </summary>
        private IList m_Parameters = new ArrayList();

        #endregion

        #region Constructors

        internal RenbeviaParameterCollection()
            : base()
        {
            RenbeviaLog.LogFunctionEntrance();
        }

        #endregion

        #region Properties

        public override Int32 Count
        {
            get { return m_Parameters.Count; }
        }

        public override Boolean IsFixedSize
        {
            get { return false; }
        }

        public override Boolean IsReadOnly
        {
            get { return false; }
        }

        public override Boolean IsSynchronized
        {
            get { return m_Parameters.IsSynchronized; }
        }

        public override Object SyncRoot
        {
            get { return m_Parameters.SyncRoot; }
        }

        public RenbeviaParameter this[Int32 index]
        {
            get { return (RenbeviaParameter)m_Parameters[index]; }
            // Clears the old parameter's flag before setting the new one's, so assigning a
            // parameter back to its own slot leaves it flagged. An out-of-range index throws from
            // the list read before any flag changes.
            set
            {
                CheckNull(value);

                if (m_Parameters[index] != null)
                {
                    (m_Parameters[index] as RenbeviaParameter).IsInCollection = false;
                }
                value.IsInCollection = true;
                m_Parameters[index] = value;
            }
        }

        public new RenbeviaParameter this[String parameterName]
        {
            // An unknown name gives index -1, and the list then throws
            // ArgumentOutOfRangeException.
            get { return (RenbeviaParameter)m_Parameters[this.IndexOf(parameterName)]; }
            // Goes through the index setter, which checks for null and updates the IsInCollection
            // flags; an unknown name gives index -1, which the list rejects.
            set { this[this.IndexOf(parameterName)] = value; }
        }

        #endregion

        #region Methods

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int Add(Object value)
        {
            RenbeviaLog.LogFunctionEntrance(value);

            CheckType(value);

            RenbeviaParameter newParam = value as RenbeviaParameter;
            // A parameter already in this or any other collection is refused; the flag does not
            // record which collection holds it.
            if (newParam.IsInCollection)
            {
                RenbeviaLog.LogError(Resources.ADD_DUPLICATE_PARAM);
                throw new ArgumentException(Resources.ADD_DUPLICATE_PARAM);
            }
            newParam.IsInCollection = true;
            // Returns the position that ArrayList.Add reports, which is the Count before the add.
            return m_Parameters.Add(newParam);
        }

        public Int32 Add(RenbeviaParameter value)
        {
            RenbeviaLog.LogFunctionEntrance(value);

            CheckNull(value);

            if (value.IsInCollection)
            {
                RenbeviaLog.LogError(Resources.ADD_DUPLICATE_PARAM);
                throw new ArgumentException(Resources.ADD_DUPLICATE_PARAM);
            }
            value.IsInCollection = true;
            return m_Parameters.Add(value);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AddRange(Array values)
        {
            // Values are added one at a time, so a failure partway through, such as a duplicate or
            // a wrong type, leaves the earlier values added and flagged.
            RenbeviaLog.LogFunctionEntrance(values);

            foreach (Object val in values)
            {
                this.Add(val);
            }
        }

        public void AddRange(RenbeviaParameter[] values)
        {
            RenbeviaLog.LogFunctionEntrance(values);

            foreach (RenbeviaParameter val in values)
            {
                this.Add(val);
            }
        }

        public override void Clear()
        {
            RenbeviaLog.LogFunctionEntrance();

            // Every parameter is unflagged so it can later be added to another collection.
            foreach (RenbeviaParameter param in m_Parameters)
            {
                param.IsInCollection = false;
            }
            m_Parameters.Clear();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Boolean Contains(Object value)
        {
            RenbeviaLog.LogFunctionEntrance(value);

            CheckType(value);
            // ArrayList.Contains uses Equals, so the result follows RenbeviaParameter's equality,
            // which is reference equality unless that type overrides Equals.
            return m_Parameters.Contains(value);
        }

        public Boolean Contains(RenbeviaParameter value)
        {
            RenbeviaLog.LogFunctionEntrance(value);

            CheckNull(value);
            return m_Parameters.Contains(value);
        }

        public override Boolean Contains(String parameterName)
        {
            RenbeviaLog.LogFunctionEntrance(parameterName);

            // Returns true on the first exact name match, so "@id" does not match "@ID".
            foreach (RenbeviaParameter param in m_Parameters)
            {
                if (parameterName == param.ParameterName)
                {
                    return true;
                }
            }
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void CopyTo(Array array, Int32 index)
        {
            RenbeviaLog.LogFunctionEntrance(array, index);

            // Copies the parameter references into the array, not copies of the parameters.
            m_Parameters.CopyTo(array, index);
        }

        public void CopyTo(RenbeviaParameter[] array, Int32 index)
        {
            RenbeviaLog.LogFunctionEntrance(array, index);

            m_Parameters.CopyTo(array, index);
        }

        public override System.Collections.IEnumerator GetEnumerator()
        {
            RenbeviaLog.LogFunctionEntrance();

            // This is the list's own enumerator, so changing the collection during enumeration
            // makes the next step throw.
            return m_Parameters.GetEnumerator();
        }

        protected override DbParameter GetParameter(Int32 index)
        {
            RenbeviaLog.LogFunctionEntrance(index);

            return (DbParameter)m_Parameters[index];
        }

        /// <summary>
        /// Unlike IndexOf(String), an unknown name throws ArgumentOutOfRangeException here instead
        /// of returning -1.
        /// </summary>
        protected override DbParameter GetParameter(String parameterName)
        {
            RenbeviaLog.LogFunctionEntrance(parameterName);

            foreach (RenbeviaParameter param in m_Parameters)
            {
                if (param.ParameterName == parameterName)
                {
                    return param;
                }
            }
            RenbeviaLog.LogError(Resources.INVALID_PARAM_NAME + parameterName);
            throw new ArgumentOutOfRangeException(Resources.INVALID_PARAM_NAME + parameterName);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Int32 IndexOf(Object value)
        {
            RenbeviaLog.LogFunctionEntrance(value);

            CheckType(value);
            // Uses Equals, the same test as Contains.
            return m_Parameters.IndexOf(value);
        }
        
        public Int32 IndexOf(RenbeviaParameter value)
        {
            RenbeviaLog.LogFunctionEntrance(value);

            CheckNull(value);
            return m_Parameters.IndexOf(value);
        }
        
        public override Int32 IndexOf(String parameterName)
        {
            RenbeviaLog.LogFunctionEntrance(parameterName);

            for (int i = 0; i < m_Parameters.Count; i++)
            {
                RenbeviaParameter param = m_Parameters[i] as RenbeviaParameter;
                if (param.ParameterName == parameterName)
                {
                    return i;
                }
            }
            // -1 means no match; the string indexer passes it on to the list, which rejects it.
            return -1;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Insert(Int32 index, Object value)
        {
            RenbeviaLog.LogFunctionEntrance(index, value);

            CheckType(value);

            RenbeviaParameter newParam = value as RenbeviaParameter;
            // Applies the same duplicate rule as Add before inserting at index.
            if (newParam.IsInCollection)
            {
                RenbeviaLog.LogError(Resources.ADD_DUPLICATE_PARAM);
                throw new ArgumentException(Resources.ADD_DUPLICATE_PARAM);
            }
            newParam.IsInCollection = true;
            m_Parameters.Insert(index, newParam);
        }

        public void Insert(Int32 index, RenbeviaParameter value)
        {
            RenbeviaLog.LogFunctionEntrance(index, value);

            CheckNull(value);

            if (value.IsInCollection)
            {
                RenbeviaLog.LogError(Resources.ADD_DUPLICATE_PARAM);
                throw new ArgumentException(Resources.ADD_DUPLICATE_PARAM);
            }
            value.IsInCollection = true;
            m_Parameters.Insert(index, value);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Remove(Object value)
        {
            RenbeviaLog.LogFunctionEntrance(value);

            CheckType(value);
            // The flag is cleared only when the list holds the value; removing an absent parameter
            // changes nothing, because the list removal then does nothing either.
            if (m_Parameters.Contains(value))
            {
                ((RenbeviaParameter)value).IsInCollection = false;
            }
            m_Parameters.Remove(value);
        }
        
        public void Remove(RenbeviaParameter value)
        {
            RenbeviaLog.LogFunctionEntrance(value);

            CheckNull(value);
            if (m_Parameters.Contains(value))
            {
                value.IsInCollection = false;
            }
            m_Parameters.Remove(value);
        }
        
        public override void RemoveAt(Int32 index)
        {
            RenbeviaLog.LogFunctionEntrance(index);

            // The list read throws for an out-of-range index before any flag changes.
            RenbeviaParameter simParam = m_Parameters[index] as RenbeviaParameter;
            if (simParam != null)
            {
                simParam.IsInCollection = false;
            }
            m_Parameters.RemoveAt(index);
        }
        
        public override void RemoveAt(String parameterName)
        {
            RenbeviaLog.LogFunctionEntrance(parameterName);

            // Only the first parameter with the name is removed, and an unknown name throws
            // ArgumentOutOfRangeException.
            for (int i = 0; i < m_Parameters.Count; i++)
            {
                RenbeviaParameter simParam = m_Parameters[i] as RenbeviaParameter;
                if (simParam.ParameterName == parameterName)
                {
                    simParam.IsInCollection = false;
                    m_Parameters.RemoveAt(i);
                    return;
                }
            }
            RenbeviaLog.LogError(Resources.INVALID_PARAM_NAME + parameterName);
            throw new ArgumentOutOfRangeException(Resources.INVALID_PARAM_NAME + parameterName);
        }

        /// <summary>
        /// Flags the new parameter, then unflags the one it replaces, and stores the new one at
        /// index.
        /// </summary>
        protected override void SetParameter(Int32 index, DbParameter value)
        {
            RenbeviaLog.LogFunctionEntrance(index, value);

            CheckType(value);

            RenbeviaParameter newParam = value as RenbeviaParameter;
            newParam.IsInCollection = true;
            RenbeviaParameter oldParam = m_Parameters[index] as RenbeviaParameter;
            if (oldParam != null)
            {
                oldParam.IsInCollection = false;
            }
            m_Parameters[index] = newParam;
        }
        
        protected override void SetParameter(String parameterName, DbParameter value)
        {
            RenbeviaLog.LogFunctionEntrance(parameterName, value);

            CheckType(value);

            // Replaces the first parameter with the name; an unknown name throws
            // ArgumentOutOfRangeException and leaves the list unchanged.
            for (int i = 0; i < m_Parameters.Count; i++)
            {
                RenbeviaParameter simParam = m_Parameters[i] as RenbeviaParameter;
                if (simParam.ParameterName == parameterName)
                {
                    simParam.IsInCollection = false;
                    RenbeviaParameter newParam = value as RenbeviaParameter;
                    newParam.IsInCollection = true;
                    m_Parameters[i] = newParam;
                    return;
                }
            }
            RenbeviaLog.LogError(Resources.INVALID_PARAM_NAME + parameterName);
            throw new ArgumentOutOfRangeException(Resources.INVALID_PARAM_NAME + parameterName);
        }

        /// <summary>
        /// A null value gives ArgumentNullException before the type test, and a value of any other
        /// type gives InvalidCastException.
        /// </summary>
        private void CheckType(Object parameter)
        {
            CheckNull(parameter);
            if (!(parameter is RenbeviaParameter))
            {
                throw new InvalidCastException(Resources.INVALID_PARAM_OBJECT);
            }
        }

        private void CheckNull(Object parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(Resources.INVALID_PARAM_NULL);
            }
        }

        #endregion
    }
}
