using System;
using System.Text;
using System.ComponentModel;
using Bentley.FileLocations;
using Bentley.General.Win32;
using System.Runtime.InteropServices;

namespace Bentley.FileLocations
{
    /// <summary>
    /// This object doesn't expect a Title or other Localizable content in all the files it works with. 
    /// It would be a mistake to use for most purposes. This is only good for the FileLocations and the NodeID files for MapSimilarNodes.
    /// </summary>
    public class TempGenerator
    {
			/// <summary>
			/// A uUnique of zero makes GetTempFileName create an empty file to reserve the name.
			/// The caller is responsible for deleting it.
			/// </summary>
			public static String GetUniqueFileName(String partialPathName, String threeCharPrefixString)
			{
				return GetFileName (partialPathName, threeCharPrefixString, 0);
			}

			/// <summary>
			/// A nonzero uUnique builds the name from that number alone. No file is created and
			/// uniqueness is not checked.
			/// </summary>
			public static String GetFileName(String partialPathName, String threeCharPrefixString, UInt32 uUnique)
			{
				String actualTempDirectory;
                IFileLocations fileLocations = Bentley.General.Switchboard.StandardFileLocations;
				// 260 is MAX_PATH. GetTempFileName writes up to that many characters, so the
				// directory must leave room for the prefix, number and extension.
				StringBuilder tempBuilder = new StringBuilder(260);

				// Null or over-long prefixes are rejected here; the native call uses at most three
				// characters.
				if ((threeCharPrefixString==null)||(threeCharPrefixString.Length>3))
				{
					throw new ArgumentException("The prefix argument to {0}.GetFileName must be non-NULL and 3 chars or less in length.", typeof(TempGenerator).FullName);
				}

                // Null selects the temp root. Because of Path.Combine, a rooted partialPathName
                // replaces the root instead of extending it.
                if (partialPathName==null)
                {
                    actualTempDirectory = fileLocations.LocalUserTemporaryPath;
                }
                else
                {
                    actualTempDirectory = System.IO.Path.Combine(fileLocations.LocalUserTemporaryPath, partialPathName);
                }

				if(!System.IO.Directory.Exists(actualTempDirectory))
				{
					// CreateDirectory also creates any missing intermediate folders.
					System.IO.Directory.CreateDirectory(actualTempDirectory);
				}

				UInt32 returnVal = ManagedWin32.IsWindows ? Kernel32.GetTempFileNameW(actualTempDirectory, threeCharPrefixString, uUnique, tempBuilder) : ManagedWin32.GetTempFileName(actualTempDirectory, threeCharPrefixString, uUnique, tempBuilder);

				if (returnVal == 0)
				{
					throw new Exception("Win32 Error: " + Marshal.GetLastWin32Error());
				}

				return (String) tempBuilder.ToString();
			}

			/// <summary>
			/// GetUniqueSubFolderName creates a folder with a unique name.  This method builds on the 
			/// GetUniqueFileName function, which sets the file name.  We simply create a directory with the 
			/// same name as the file, keeping it unique, but allowing us to store multiple files here.  
			/// This method returns a directory, whereas GetUniqueFileName returns a filename in a directory.
			/// The original file is also deleted, not needed by this method.
			/// </summary>
			public static String GetUniqueSubFolderName(String partialPathName, String threeCharPrefixString)
			{
				String uniqueFile = GetFileName(partialPathName, threeCharPrefixString, 0);
				// The placeholder file must go first, because a directory cannot take a name that
				// a file holds.
				System.IO.File.Delete(uniqueFile);
				System.IO.Directory.CreateDirectory(uniqueFile);
				return uniqueFile;
			}

			/// <summary>
			/// This method simply takes a partial foldername and makes it a full folder name.  It also checks
			/// to make sure the folder exists, and if not, it creats it.
			/// </summary>
			public static String GetFolderName(String partialPathName)
			{
				String actualTempDirectory;
				IFileLocations fileLocations = Bentley.General.Switchboard.StandardFileLocations;


				// Same path rules as GetFileName: null gives the root, and a rooted argument
				// replaces it.
				if (partialPathName==null)
				{
					actualTempDirectory = fileLocations.LocalUserTemporaryPath;
				}
				else
				{
					actualTempDirectory = System.IO.Path.Combine(fileLocations.LocalUserTemporaryPath, partialPathName);
				}

				if(!System.IO.Directory.Exists(actualTempDirectory))
				{
					System.IO.Directory.CreateDirectory(actualTempDirectory);
				}

				return (String) actualTempDirectory;
			}
    }
}
