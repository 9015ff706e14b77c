/*
 * Code-behind for a modal page that registers a package cache folder for Burn. On construction and
 * on each visibility change it reads the PackageCache value under Software\Policies\WiX\Burn in
 * the HKLM view matching the bundle's bitness. If a value is found, it sets the text box and the
 * shared static fields in PackageCacheSettings. Save checks the typed path and asks for
 * confirmation. It then runs an extracted helper executable elevated, with the path as its
 * argument, and maps the helper's exit code through the Error enum. Outcomes that record the
 * location close the page, while failures keep the page open with a message.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;


using WixInstallBA;

namespace SetupPagesLib {
	public partial class RedefineWixPackageCacheUserControl : WixInstallBA.UserControlBase {

		private readonly ObservableCollection<PackageCacheSettings> _packageCacheWarningLists = new ObservableCollection<PackageCacheSettings>();

		/// <summary>
		/// Exit codes of the helper executable, cast straight from Process.ExitCode. A code with no
		/// case in the save switch, such as CantCreateHkcu, falls through and the page closes.
		/// </summary>
		public enum Error {
			Success = 0,
			HklmFailed = 1,
			HkcuFailed = 2,
			HklmAlreadyAvailable = 3,
			HkcuAlreadyAvailable = 4,
			DeletedBothReg = 5,
			CantCreateHkcu = 6
		}
		public RedefineWixPackageCacheUserControl() {
			InitializeComponent();

			ShieldIcon.Visibility = Visibility.Visible;
			System.Windows.Media.Imaging.BitmapImage shieldImage = Util.GetSystemImage(System.Drawing.SystemIcons.Shield);
			if (shieldImage != null) {
				ShieldIcon.Source = shieldImage;
			}

			string existingPackageCacheDirectory = string.Empty;
			// Records a found location in the engine variable as soon as the page is built, even
			// if the page is never shown.
			if (CheckIfPackageCacheLocationIsAlreadyDefined(ref existingPackageCacheDirectory)) {
				WixInstallBA.WixInstallBA.SetupModel.SetStringVariable("WixPackageCacheDirectory", existingPackageCacheDirectory);
			}

			// Each page gets its own settings object, but the registered location, the flag and
			// the error are static and shared.
			this.DataContext = new PackageCacheSettings();
		}

		public ObservableCollection<PackageCacheSettings> PackageCacheWarningLists {
			get {
				return _packageCacheWarningLists;
			}
		}

		private void IsVisibleChanged_RedefineWixPackageCache(object sender, DependencyPropertyChangedEventArgs e) {
			string existingPackageCacheDirectory = string.Empty;
			PackageCacheSettings.PackageCacheLocation = string.Empty;
			// With the flag set, the next PackageCacheDirectory assignment skips validation and
			// adopts PackageCacheLocation. When no location is found, that is the empty string.
			PackageCacheSettings.PackageCacheLocationAlreadyDefined = true;
			PackageCacheSettings.Error = string.Empty;
			PackageCacheRedefineTextBox.Text = string.Empty;

			if (CheckIfPackageCacheLocationIsAlreadyDefined(ref existingPackageCacheDirectory)) {
				PackageCacheRedefineTextBox.Text = existingPackageCacheDirectory;
				WixInstallBA.WixInstallBA.SetupModel.SetStringVariable("WixPackageCacheDirectory", existingPackageCacheDirectory);
			} else {
				PackageCacheSettings.PackageCacheLocation = string.Empty;
				PackageCacheSettings.PackageCacheLocationAlreadyDefined = true;
				PackageCacheSettings.Error = string.Empty;
				PackageCacheRedefineTextBox.Text = string.Empty;
			}
		}

		private void ButtonClick_PageChange_Cancel(object sender, RoutedEventArgs e) {
			PackageCacheRedefineTextBox.Text = string.Empty;
			ErrorMsg.Text = string.Empty;
			PackageCacheSettings.Error = string.Empty;
			// Goes back without running the helper or touching the registry.
			WixInstallBA.WixInstallBA.SetupView.ButtonClick_PageChange_ModalBack(this, null, RedefineWixPackageCachePage, false);
		}

		private bool CheckIfPackageCacheLocationIsAlreadyDefined(ref string wixPackageLocation) {
			// IsWin64Bundle selects the 64-bit or 32-bit registry view, so the Burn policy key is
			// read from the view the bundle uses.
			RegistryKeyX reg = WixInstallBA.WixInstallBA.SetupModel.IsWin64Bundle ? RegistryKeyX.LocalMachine64 : RegistryKeyX.LocalMachine32;

			if (reg == null) {
				return false;
			}

			RegistryKeyX keyBurn = reg.OpenSubKey(string.Format("Software\\Policies\\WiX\\Burn"), REGOPTIONS.Read);

			if (keyBurn == null) {
				return false;
			}

			object pcInstall = keyBurn.GetValue("PackageCache");
			if (pcInstall == null) {
				return false;
			}

			wixPackageLocation = keyBurn.GetValue("PackageCache").ToString();

			// An empty value counts as not defined and leaves the static fields unchanged.
			if (!string.IsNullOrEmpty(wixPackageLocation)) {

				PackageCacheSettings.PackageCacheLocationAlreadyDefined = true;
				PackageCacheSettings.PackageCacheLocation = wixPackageLocation;
				return true;

			} else {
				return false;
			}
		}

		private void ButtonClick_PageChangeSave(object sender, RoutedEventArgs e) {

			string packagecacheLocation = PackageCacheRedefineTextBox.Text;
			if (string.IsNullOrEmpty(packagecacheLocation)) {
				ErrorMsg.Text = Properties.Resources.ErrorText_EmptyPackageCacheLocation;
				return;
			} else {
				string path = Path.Combine(WixInstallBA.WixInstallBA.SetupModel.SafeStringVariable("WixExtractedTempFolder"), "RedefineWixPackageCacheExe.exe");

				// If the helper was not extracted, save returns without a message.
				if (!File.Exists(path)) {
					return;
				}

				// "D:\\Cache\\" becomes "D:\\Cache". Under Windows argument parsing, a trailing
				// backslash before the closing quote added below would escape that quote.
				if (packagecacheLocation.EndsWith("\\")) {
					packagecacheLocation = packagecacheLocation.Substring(0, packagecacheLocation.Length - 1);
				}

				// A quote inside the path would break the single quoted argument passed to the
				// helper.
				if (packagecacheLocation.Contains("\"")) {
					ErrorMsg.Text = Properties.Resources.ErrorText_InvalidPackageCache;
					return;
				}

				MessageBoxResult mbr = MessageBox.Show(Properties.Resources.Alert_Confirmation_SavePackageCache,
				Properties.Resources.Alert_Confirmation_Title, MessageBoxButton.YesNo, MessageBoxImage.Exclamation);

				if (mbr != MessageBoxResult.Yes) {
					return;
				}

				ProcessStartInfo cmdInfo = new ProcessStartInfo(path);
				cmdInfo.UseShellExecute = true;
				// With UseShellExecute, the runas verb requests UAC elevation. A refused or failed
				// start throws, which the catch below handles.
				cmdInfo.Verb = "runas";
				cmdInfo.CreateNoWindow = true;
				cmdInfo.Arguments = "\"" + packagecacheLocation + "\"";


				try {
					WixInstallBA.WixInstallBA.SetupModel.Engine.Log(LogLevel.Standard, "PackageCacheDirectory:: Running the application");

					using (Process proc = Process.Start(cmdInfo)) {
						// Blocks the UI thread until the helper exits, so the exit code is known
						// before the page decides whether to close.
						proc.WaitForExit();

						int ecode = proc.ExitCode;

						Error error = (Error)ecode;
						switch (error) {
							case Error.Success:
								PackageCacheSettings.Error = string.Empty;
								WixInstallBA.WixInstallBA.SetupModel.SetStringVariable("WixPackageCacheDirectory", packagecacheLocation);
								break;

							case Error.HklmFailed:
							case Error.HkcuFailed:
								ErrorMsg.Text = Properties.Resources.ErrorText_FaileToRegister;
								WixInstallBA.WixInstallBA.SetupModel.Engine.Log(LogLevel.Error, Properties.Resources.ErrorText_FaileToRegister);
								return;

							case Error.DeletedBothReg:
								ErrorMsg.Text = Properties.Resources.ErrorText_FaileToRegister;
								WixInstallBA.WixInstallBA.SetupModel.Engine.Log(LogLevel.Error, "Failed to create registry so deleting the both registeries");
								return;

							// Shows a message but still records the location and closes the page.
							case Error.HklmAlreadyAvailable: {
									ErrorMsg.Text = Properties.Resources.ErrorText_AlreadyAvailable;
									WixInstallBA.WixInstallBA.SetupModel.SetStringVariable("WixPackageCacheDirectory", packagecacheLocation);
									WixInstallBA.WixInstallBA.SetupModel.Engine.Log(LogLevel.Error, "both registeries are already there so not creating new.");
									break;
								}
							case Error.HkcuAlreadyAvailable: {
									ErrorMsg.Text = string.Empty;
									WixInstallBA.WixInstallBA.SetupModel.SetStringVariable("WixPackageCacheDirectory", packagecacheLocation);
									WixInstallBA.WixInstallBA.SetupModel.Engine.Log(LogLevel.Error, "HKCU is already there so not creating it");
									break;
								}
						}
					}
				} catch (Exception ex) {
					//Show the warning,progrm could not able to register the package cache location.
					if (ex.Message.ToLower().Contains("elevation")) ErrorMsg.Text = Properties.Resources.ErrorText_Admin_Elevation_PackageCache;
					else ErrorMsg.Text = Properties.Resources.ErrorText_InvalidPackageCache;
					// Every exception path leaves the page open with a message set.
					WixInstallBA.WixInstallBA.SetupModel.Engine.Log(LogLevel.Error, "Exception: PackageCacheDirectory " + ex.Message);
					return;
				}


				// Reached after Success, either AlreadyAvailable code, or any code without a case.
				WixInstallBA.WixInstallBA.SetupView.ButtonClick_PageChange_ModalBack(this, null, RedefineWixPackageCachePage, false);
			}
		}
	}
}
