/*
 * Recognizes component key paths that name an existing file and wraps such a path in an
 * IComponentKeyPath whose Path() returns it unchanged.
 */
using System.ComponentModel.Composition;
using System.IO;

namespace Bentley.QueryWindowsInstaller
    {
    public sealed class FileComponentKeyPath : IComponentKeyPath
        {
        string _filePath;
        public FileComponentKeyPath (string filePath)
            {
            _filePath = filePath;
            }

        public string Path()
            {
            return _filePath;
            }
        }

    internal class FileComponentKeyPathType : IComponentKeyPathType
        {
        public FileComponentKeyPathType ()
            {
            }

        public bool IsType (string keyPath)
            {
            // File.Exists is false for directories, missing files, null or empty strings and paths
            // the process cannot access, so none of those is claimed.
            if (File.Exists (keyPath))
                {
                return true;
                }

            return false;
            }

        public IComponentKeyPath CreateKeyPathObject (string filePath)
            {
            return new FileComponentKeyPath (filePath);
            }
        }
    }
