/*
 * Keeps a list of interference jobs and walks it with an index cursor, serving both the typed and
 * non-generic Current. AddJob appends jobs, HasJob finds one by name, MoveNext advances the cursor
 * and Reset puts it back before the first job.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bentley.ClashDetection
{
    class InterferenceJobEnumerator : IInterferenceJobEnumerator
    {
        List<InterferenceJob> m_jobs = new List<InterferenceJob>();
        /// <summary>
        /// Starts before the first job, so the first MoveNext lands on index 0.
        /// </summary>
        Int32 m_current = -1;
        #region  == IInterferenceJobEnumerator ==

        public InterferenceJobEnumerator()
        { 
        
        }
        public bool IsValid()
        {
            // Valid only within 0 to Count-1, so an empty list never has a valid position.
            if (0 <= m_current && m_current < m_jobs.Count)
                return true;
            return false;
        }

        virtual public void Reset()
        {
            m_current = -1;
        }

        virtual public bool MoveNext()
        {
            // The index keeps growing past the end, so MoveNext keeps returning false until Reset.
            m_current += 1;
            return IsValid();
        }

        virtual public InterferenceJob Current
        {
            get
            {
                if (IsValid())
                    return m_jobs[m_current];
                // Before the first MoveNext or after the end, this gives null instead of throwing.
                return null;
            }
        }

        Object System.Collections.IEnumerator.Current
        {
          get
          {
            if (IsValid())
              return m_jobs[m_current];
            return null;
          }
        }

        #endregion == IInterferenceJobEnumerator ==

        public void AddJob(InterferenceJob job)
        {
            m_jobs.Add(job);
        }

        public bool HasJob(string jobName)
        {
            foreach (InterferenceJob job in m_jobs)
            {
                // Ordinal, case-sensitive match; a null jobName matches a job whose Name is null.
                if (String.Equals(jobName, job.Name))
                {
                    return true;
                }
            }
            return false;
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    }
}
