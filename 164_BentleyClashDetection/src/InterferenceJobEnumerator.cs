using System;
using System.Collections;
using System.Collections.Generic;
using Bentley.ClashDetection;

namespace Bentley.ClashDetection
    {
    //----------------------------------------------------------------------------+
    //! \brief Represents an interface for enumerating jobs.
    //----------------------------------------------------------------------------+
    internal interface IInterferenceJobEnumerator : IEnumerator, IDisposable
        {
        //----------------------------------------------------------------------------+
        //! \brief Gets the existing job at the current index.
        //! \returns The existing job at the current index.
        //----------------------------------------------------------------------------+
         new InterferenceJob Current
            {
            get;
            }
        };
    }

    //----------------------------------------------------------------------------+
    //! \brief An enumerator of jobs. Not all jobs need to be run.
    //----------------------------------------------------------------------------+
    internal class InterferenceJobEnumerator : IInterferenceJobEnumerator
        {
        /// <summary>
        /// Jobs are kept in insertion order and duplicates by name are allowed; HasJob lets callers
        /// check first.
        /// </summary>
        List<InterferenceJob> m_jobs = new List<InterferenceJob>();
        /// <summary>
        /// -1 places the enumerator before the first job, as IEnumerator requires, so MoveNext must
        /// be called before Current.
        /// </summary>
        Int32 m_current = -1;

        //----------------------------------------------------------------------------+
        //! \brief Intializes a new enumerator of jobs, empty jobs can be added.
        //----------------------------------------------------------------------------+
        public InterferenceJobEnumerator()
            {}

        //----------------------------------------------------------------------------+
        //! \brief Determines whether the enumerator is valid.
        //! \returns true if the current pointer points to a valid value in the collection; otherwise, false.
        //----------------------------------------------------------------------------+
        public bool IsValid()
            {
            // False both before the first MoveNext and after passing the end, so Current returns
            // null in either case instead of throwing.
            return (0 <= m_current && m_current < m_jobs.Count);
            }

        //----------------------------------------------------------------------------+
        //! \brief Sets the enumerator to its initial position, which is before the first element.
        //----------------------------------------------------------------------------+
        public virtual void Reset()
            {
            m_current = -1;
            }

        //----------------------------------------------------------------------------+
        //! \brief Advances the enumerator to the next element of the collection.
        //! \returns true if the enumerator was successfully advanced to the next element; false if the enumerator has passed the end of the collection.
        //----------------------------------------------------------------------------+
        public virtual bool MoveNext()
            {
            // The index keeps growing past the end on repeated MoveNext calls; Reset is the only
            // way back.
            ++m_current;
            return IsValid();
            }

        //----------------------------------------------------------------------------+
        //! \brief Gets the job at the current position of the enumerator.
        //! \returns job at the current position of the enumerator.
        //----------------------------------------------------------------------------+
        public virtual InterferenceJob Current
            {
            get
                {
                if (IsValid())
                    return m_jobs[m_current];
                return null;
                }
            }

        //----------------------------------------------------------------------------+
        //! \brief Gets the job at the collection index at the current position of the enumerator.
        //! \returns job at the current position of the enumerator, or null if the enumerator is not positioned on an element.
        //----------------------------------------------------------------------------+
        Object IEnumerator.Current
            {
            get
                {
                if (IsValid())
                    return m_jobs[m_current];
                return null;
                }
            }

        //----------------------------------------------------------------------------+
        //! \brief Adds a job to the enumerator.
        //! \param job The job to add.
        //----------------------------------------------------------------------------+
        public void AddJob(InterferenceJob job)
            {
            // Adding during enumeration is allowed, because validity is checked against the live
            // count.
            m_jobs.Add(job);
            }

        //----------------------------------------------------------------------------+
        //! \brief Determines wether the enumerator has a specific job.
        //! \param jobName The job to search for by name.
        //! \returns True if the enumerator has the specific job; otherwise, false.
        //----------------------------------------------------------------------------+
        public bool HasJob(string jobName)
            {
            foreach (InterferenceJob job in m_jobs)
                {
                // Names are compared by exact, case-sensitive ordinal equality; a null jobName
                // throws.
                if (jobName.Equals(job.Name))
                    return true;
                }
            return false;
            }

        //----------------------------------------------------------------------------+
        //! \brief Helper method to dispose of resources.
        //----------------------------------------------------------------------------+
        protected virtual void Dispose(bool disposing)
            {
            }

        //----------------------------------------------------------------------------+
        //!\brief Dispose an IDisposable object prior to its GC reclamation using the Dispose pattern.
        //! Also suppress finalization.
        //----------------------------------------------------------------------------+
        public void Dispose()
            {
            // There are no resources to release; this follows the dispose pattern so derived
            // classes can override.
            Dispose(true);
            GC.SuppressFinalize(this);
            }
        }
