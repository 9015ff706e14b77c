/*
 * Deletes the file at the given path when disposed or finalized, ignoring any errors.
 */
using System;
using System.IO;

namespace Bentley.Structural.Ism.EntryPoint_1_0
{
	internal class IsmTempFile : System.IDisposable
	{
		string m_path;
	
		public IsmTempFile(string path)
		{
			m_path = path;
		}
		~IsmTempFile()
		{
			Dispose();
		}
		public void Dispose() {
           if (m_path == null)
		   {
               return;
		   }
           try {
              if (File.Exists(m_path)) {
                 File.Delete(m_path);
              }
              // Cleared only after the delete succeeds, so a failed attempt leaves the path set
              // and a later Dispose or the finalizer tries again.
              m_path = null;
              }
           catch (Exception ) {
              // Ignore exceptions in the destructor
              }
           }

	}
}
