using System;
using System.IO;

namespace Bentley.FileLocations
{
    /// <summary>
    /// This object doesn't expect a Title or other Localizable content in all the files it works with. 
    /// It would be a mistake to use for most purposes. This is only good for the FileLocations and the NodeID files for MapSimilarNodes.
    /// </summary>
	class DefaultFileLocations : IFileLocations
	{
		#region Private data and method

		/// <summary>
		/// Cached after the first read. If the folder is deleted later, it is not recreated here.
		/// </summary>
		private string m_localUserTempPath;

		/// <summary>
		/// Overwrites any existing explanation file. The finally block closes the writer even when
		/// the write fails.
		/// </summary>
		private void WriteExplanatoryFile(string resultPath)
		{
			StreamWriter explanation = null;
			try
			{
				explanation = new StreamWriter(Path.Combine(resultPath, "DirectoryExplanation.txt"));
				explanation.WriteLine("This directory contains data for Bentley products");
			}
			finally
			{
				if(explanation != null)
				{
					explanation.Close();
				}
			} 
		}

		#endregion private data

		#region IFileLocations Members
        /// <summary>
        /// You may create additional files or subdirectories in this directory at any time.
        /// Data must be communicated through knowing the explicit file names. 
        /// You must clean up using System.IO.File.Delete or Directory.Delete which are unlike MSDOS in that 
        /// you may only remove "Empty" content. So you must Visit all the fils and directories.
        /// Routines that access this directory will not be localizable.
        /// such as TempGenerator.
        /// </summary>

		public string LocalUserTemporaryPath
		{
			get
			{
				if (this.m_localUserTempPath==null)
				{
					string tempPath =  Path.GetTempPath();
					this.m_localUserTempPath = Path.Combine(tempPath, "Bentley");

					// The explanation file is written only when this code creates the folder
					// itself.
					if(false == Directory.Exists(this.m_localUserTempPath))
					{
						Directory.CreateDirectory(this.m_localUserTempPath);
						this.WriteExplanatoryFile(this.m_localUserTempPath);
					}
				}
				return this.m_localUserTempPath;
			}
		}

		/// <summary>
		/// Nothing is cached, so the folder is checked, and created if absent, on every call.
		/// </summary>
		private string GetFolderPath(System.Environment.SpecialFolder folderId) 
		{
			string result;
			string appDataPath = Environment.GetFolderPath(folderId);

			result = Path.Combine(appDataPath, "Bentley"); 

			// Now because this method is for Bentley defined data we have a further layer of sub directories here.
			// Makes it easy for us to clean up files with out worrying about the "name, company, version" of the application.

			if(false == Directory.Exists(result))
			{
				Directory.CreateDirectory(result);
				WriteExplanatoryFile(result);
			}
			return result;
		}

		public string LocalUserApplicationDataPath 
		{ 
			get{ return GetFolderPath( Environment.SpecialFolder.LocalApplicationData); }
		}
		public string UserApplicationDataPath 
		{ 
			get{ return GetFolderPath( Environment.SpecialFolder.ApplicationData); }
			
		}
		public string CommonApplicationDataPath 
		{ 
			get{ return GetFolderPath( Environment.SpecialFolder.CommonApplicationData); }
		}

		#endregion IFileLocations Members
	}
}
