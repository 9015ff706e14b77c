// Stand-in for the platform's native iModel utilities (Bentley.IModel.Core.Native), over the CAD platform
// stand-in's design files (088 / stubs/DgnPlatform). The application passcode check belongs to the platform's
// licensing: this stand-in accepts no passcode.
using System.IO;
using Bentley.DgnPlatformNET;

namespace Bentley.IModel.Core.Native
{
    public static partial class Utilities
    {
        /// <summary>Writes the file, with its unsaved changes, to another path.</summary>
        public static StatusInt SaveTo (DgnFile dgnFile, string filePath)
        {
            if (null == dgnFile || string.IsNullOrEmpty (filePath))
                return StatusInt.Error;
            if (StatusInt.Error == dgnFile.ProcessChanges (DgnSaveReason.FileSave))
                return StatusInt.Error;
            string source = dgnFile.GetFileName ();
            if (!File.Exists (source))
                return StatusInt.Error;
            if (!string.Equals (Path.GetFullPath (source), Path.GetFullPath (filePath)))
                File.Copy (source, filePath, true);
            return StatusInt.Success;
        }

        /// <summary>Makes the saved, augmented file an i-model: the stand-in's files need no change beyond the save.</summary>
        public static int MakeIModel (DgnFile dgnFile, string userName)
        {
            if (null == dgnFile || !File.Exists (dgnFile.GetFileName ()))
                return (int)StatusInt.Error;
            return (int)StatusInt.Success;
        }

        /// <summary>The platform's passcode check of the application: the stand-in refuses, always.</summary>
        public static bool CheckApplicationCode (string applicationCode, string companyName, string applicationName, int saltSize, int subKeyLength, int iterations)
        {
            return false;
        }
    }
}
