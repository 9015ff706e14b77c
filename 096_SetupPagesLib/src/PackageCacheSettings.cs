/*
 * Validates a package cache folder typed on a setup page and holds it as a bindable property,
 * along with a help command, a help-availability flag and the joined warning text. The
 * PackageCacheDirectory setter works in one of two ways. If the static "already defined" flag is
 * set, it ignores the typed value and adopts the registered location. Otherwise it runs
 * DetectIfPathIsValid, which rejects paths that hold environment variables, UNC or
 * leading-backslash paths, relative paths, paths with bad symbols, and paths on external disks
 * found through WMI. The static fields are shared with the page code-behind, which sets them from
 * the registry before the setter runs.
 */
using Microsoft.Deployment.WindowsInstaller;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using PackageCore = WixInstallBA;

namespace SetupPagesLib {
    public class PackageCacheSettings: PackageCore.SetupNotifyPropertyChanged {

		private string _packageCacheDirectory = string.Empty;
		/// <summary>
		/// Set by the page when a cache location is already registered. The next
		/// PackageCacheDirectory assignment uses it and then clears it.
		/// </summary>
		public static bool PackageCacheLocationAlreadyDefined = false;
		public static string PackageCacheLocation = string.Empty;
		/// <summary>
		/// Static, so the latest validation message is seen by every instance and by the page's
		/// save and cancel handlers.
		/// </summary>
		public static string Error = string.Empty;

		private PackageCore.RelayCommand _launchReadMePackageCachePageCommand;
		public PackageCore.RelayCommand LaunchReadMePackageCachePageCommand {
			get {
				if (_launchReadMePackageCachePageCommand == null) {
					// Created on first read and reused after that.
					_launchReadMePackageCachePageCommand = new PackageCore.RelayCommand(param => PackageCore.BaHelpDocument.LaunchPackageCacheHelpPageChild());
				}
				return _launchReadMePackageCachePageCommand;
			}
		}

		public bool IsPackageCacheHelpDocumentAvailable {
			get {
				// The help link is offered only when a help document exists and the wix variable
				// naming the help page is defined.
				if (PackageCore.BaHelpDocument.IsHelpDocument() && PackageCore.WixInstallBA.SetupModel.IsWixVariableExists("PackageCacheHtmlHelpPageGuid")) {
					return true;
				} else {
					return false;
				}
			}
		}

		private string _invalidInstallDirProgramFilesDirectoryText;
		public string InvalidInstallDirProgramFilesDirectoryText {
			get { return _invalidInstallDirProgramFilesDirectoryText; }
			set {
				_invalidInstallDirProgramFilesDirectoryText = value;
				OnPropertyChanged("InvalidInstallDirProgramFilesDirectoryText");
			}
		}

		public string PackageCacheWarningTexts {
			get {
				// The resource holds warnings separated by ';', and each becomes its own
				// paragraph. For example, "A;B" yields "A\n\nB".
				string[] texts = Properties.Resources.PackageCache_Warnings.Split(new char[] { ';' });
				List<string> textList = new List<string>();
				foreach (string text in texts) {
					textList.Add(text);
				}

				return string.Join("\n\n", textList.ToArray());
			}
		}

		/// <summary>
		/// Returns false with err set for paths that cannot be used as a local cache. A path
		/// containing '%' returns false with the invalid cache path message.
		/// </summary>
		public bool DetectIfPathIsValid(string path, ref string err) {
			// Any exception, including one from a null path, is logged and the method returns
			// false without setting err.
			try {
				//The path contains environment variable
				if (path.Contains('%')) {
					err = Properties.Resources.ErrorText_InvalidPackageCache;
					return false;
				}
				try {
					// The Uri constructor throws on relative paths. The empty catch lets those
					// fall through to the checks below, while "\\\\server\\share" gives IsUnc true
					// and is rejected here.
					Uri uri = new Uri(path);
					if (uri.IsUnc) {
						err = Properties.Resources.Error_PackageCache_ExternalHardDiskErr;
						return false;
					}
				} catch {
				}

				// Also rejects paths that start with a single backslash, such as "\\Cache", which
				// are rooted on the current drive.
				List<string> startEx = new List<string> { "\\" };
				foreach (var s in startEx) {
					//To Dectect if the path is on the external disk drive or not.
					if (path.StartsWith(s, StringComparison.InvariantCultureIgnoreCase)) {
						err = Properties.Resources.Error_PackageCache_ExternalHardDiskErr;
						return false;
					}
				}

				// A path like "Cache\\Files" has no root and is rejected.
				if (!System.IO.Path.IsPathRooted(path)) {
					err = Properties.Resources.ErrorText_InvalidPackageCache;
					return false;
				}

				// "C:\\Cache" gives the root "C:\\". This root is also what the external-disk
				// check receives.
				string driveLetter = System.IO.Path.GetPathRoot(path);
				if (string.IsNullOrEmpty(driveLetter)) {
					err = Properties.Resources.ErrorText_InvalidPackageCache;
					return false;
				}

				List<string> invalidSymbols = new List<string> { "<", ">", ":", "\"", "/", "|", "?", "*", "\\\\" };
				// With "C:\\Temp\\Cache" the root is "C:\\", so "temp\\cache" is scanned. A second
				// colon, a doubled backslash or a forward slash after the root then fails.
				string pathAfterRoot = path.ToLower().Substring(driveLetter.Length);

				if (driveLetter.Length < 1) {
					err = Properties.Resources.ErrorText_InvalidSymbols;
					return false;
				}

				foreach (var s in invalidSymbols) {
					//If this symbol is contained in our InstallDirectory, beyond RootDrive, it is invalid. 
					if (pathAfterRoot.Contains(s)) {
						err = Properties.Resources.Error_PackageCache_ExternalHardDiskErr;
						return false;
					}
				}

				if (IsProjectOnExternalDisk(driveLetter)) {
					err = Properties.Resources.Error_PackageCache_ExternalHardDiskErr;
					return false;
				}

				return true;
			}
			catch(Exception ex) {
				PackageCore.WixInstallBA.SetupModel.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Error, ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Trims the trailing backslash so "C:\\" becomes "C:", the form of
		/// Win32_LogicalDisk.DeviceID. It returns true only when that logical disk sits on a drive
		/// whose MediaType contains "external" or whose InterfaceType contains "usb". WMI failures
		/// are logged and the current flag is returned.
		/// </summary>
		public bool IsProjectOnExternalDisk(string driveLetter) {
			bool isProjectOnExternalDisk = false;

			try {
				driveLetter = driveLetter.TrimEnd(new Char[] { '\\' });

				// Walks disk drive, then its partitions, then their logical disks, keeping the
				// drive object so its media and interface type can be tested.
				using (var diskDriveSearcher = new ManagementObjectSearcher("select DeviceID, MediaType,InterfaceType from Win32_DiskDrive")) {
					foreach (ManagementObject diskDriveObject in diskDriveSearcher.Get()) {
						using (var partitionSearcher = new ManagementObjectSearcher(string.Format("associators of {{Win32_DiskDrive.DeviceID='{0}'}} ", diskDriveObject["DeviceID"]) +
																					"where AssocClass = Win32_DiskDriveToDiskPartition")) {
							foreach (ManagementObject partitionObject in partitionSearcher.Get()) {
								if (partitionObject != null) {
									using (var logiSearcher = new ManagementObjectSearcher(string.Format("associators of {{Win32_DiskPartition.DeviceID='{0}'}} ", partitionObject["DeviceID"]) + "where AssocClass= Win32_LogicalDiskToPartition")) {
										foreach (ManagementObject logisearcher in logiSearcher.Get()) {
											if (logisearcher != null) {
												using (var logDiskSearcher = new ManagementObjectSearcher("select DeviceID from Win32_LogicalDisk " + string.Format("where Name='{0}'", logisearcher["Name"]))) {
													ManagementObjectCollection.ManagementObjectEnumerator logicalEnumerator = logDiskSearcher.Get().GetEnumerator();
													// The MoveNext result is not checked. If the query
													// finds no row, reading Current or its properties
													// throws, and the outer catch logs it.
													logicalEnumerator.MoveNext();
													ManagementObject objLogical = (ManagementObject)logicalEnumerator.Current;

													//if Diskdrive type is Removable media or Interface Type is USB.
													if (driveLetter.ToLowerInvariant().Equals(objLogical["DeviceID"].ToString().ToLowerInvariant()) &&
														(diskDriveObject["MediaType"].ToString().ToLowerInvariant().Contains("external") || diskDriveObject["InterfaceType"].ToString().ToLowerInvariant().Contains("usb"))) {
														isProjectOnExternalDisk = true;
														// This break leaves only the innermost loop. The
														// outer loops keep running, but the flag is never
														// reset to false.
														break;
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			catch(Exception ex) { PackageCore.WixInstallBA.SetupModel.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Error, ex.Message); }

			return isProjectOnExternalDisk;
		}
		public string PackageCacheDirectory {

			get {
				return _packageCacheDirectory;
			}

			set {

				// In this branch the entered value is discarded. The field takes the registered
				// location, a message naming that location is shown when it is non-empty, and the
				// flag is cleared so the next edit gets normal validation.
				if (PackageCacheLocationAlreadyDefined) {

					if (!string.IsNullOrEmpty(PackageCacheLocation)) {
						//Edited the Path in PackageCacheSetting Again edited after the package cache already defined.
						string pathAlreadyDefinedText = string.Format(Properties.Resources.ErrorPackageCacheAlreadyDefined, PackageCacheLocation);
						InvalidInstallDirProgramFilesDirectoryText = pathAlreadyDefinedText;
						Error = pathAlreadyDefinedText;
					}
					_packageCacheDirectory = PackageCacheLocation;
					PackageCacheLocationAlreadyDefined = false;
					OnPropertyChanged("PackageCacheDirectory");

				} else {
					string err = string.Empty;

					// On failure the message goes to both the display property and the static
					// Error, and the stored directory is emptied.
					if (!DetectIfPathIsValid(value, ref err)) {
						InvalidInstallDirProgramFilesDirectoryText = err;
						_packageCacheDirectory = string.Empty;
						Error = err;
					} else {
						_packageCacheDirectory = value;
						InvalidInstallDirProgramFilesDirectoryText = string.Empty;
						Error = string.Empty;
						OnPropertyChanged("PackageCacheDirectory");
					}
				}
			}
		}
	}
}
