/*
 * Holds a pointer to the storage DGN file and maps each job name to the JobHandle that owns it in
 * that file. A JobHandle registers itself when its job lives in this file. HasUnsavedChanges
 * treats any handle that isn't the recorded owner as unsaved.
 */
using System.Collections.Generic;
using Bentley.Ustn;

namespace Bentley.ClashDetection
{
    /// <summary>
    /// Synchronizes read/write of job information from/to an interferenceStorageJob DGN file.
    /// </summary>
    public sealed unsafe class StorageSynchronizer
    {
        private MSDgnFile* m_File;
        private Dictionary<string, JobHandle> m_Owners;

        internal StorageSynchronizer(MSDgnFile* file)
        {
            m_File = file;
            m_Owners = new Dictionary<string, JobHandle>();
        }

        internal void SetOwner(string name, JobHandle owner)
        {
            // Registering a name again replaces the earlier owner.
            m_Owners[name] = owner;
        }

        internal JobHandle GetOwner(string name)
        {
            JobHandle job;
            if (m_Owners.TryGetValue(name, out job))
                return job;

            return null;
        }

        internal MSDgnFile* GetFile()
        {
            return m_File;
        }
    }
}
