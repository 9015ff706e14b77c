namespace Bentley.DgnPlatformNET {

    /// <summary>
    /// ParseFileNameResult contains the results of parsing one or more of the <see cref="BeFileName.FileNamePart">parts</see> of a full pathname.
    /// </summary>
    public class ParseFileNameResult {                
        /// <summary>The <see cref="BeFileName.FileNamePart.Device">device part</see> of the file name, if requested in the call to ParseFileName.</summary>
        public System.String Device;                
        /// <summary>The <see cref="BeFileName.FileNamePart.Directory">directory part</see> of the file name, if requested in the call to ParseFileName.</summary>
        public System.String Directory;                
        /// <summary>The <see cref="BeFileName.FileNamePart.BaseName">base name part</see> of the file name, if requested in the call to ParseFileName.</summary>
        public System.String BaseName;                
        /// <summary>The <see cref="BeFileName.FileNamePart.Extension">file extension part</see> of the file name, if requested in the call to ParseFileName.</summary>
        public System.String Extension;                

        /// <summary>
        /// Constructor for new File name result.  All four parts of the filename are required to allow passing null to components.
        /// </summary>
        /// <param name="device">The device part of the file name, if requested in the call to ParseFileName.</param>
        /// <param name="directory">The directory part of the file name, if requested in the call to ParseFileName.</param>
        /// <param name="baseName">The base name part of the file name, if requested in the call to ParseFileName.</param>
        /// <param name="extension">The file extension part of the file name, if requested in the call to ParseFileName.</param>
        public ParseFileNameResult
        (
        System.String    device,
        System.String    directory,
        System.String    baseName,
        System.String    extension
        )
            {
            // Fields are stored as given, so parts not requested or not present stay null.
            this.Device     = device;
            this.Directory  = directory;
            this.BaseName   = baseName;
            this.Extension  = extension;
            }

        }//End of ParseFileNameResult class.

    /// <summary>
    /// BeFileName encapsulates a path string.
    /// <see cref="BeFileName.FileNamePart">BeFileName.FileNamePart</see> describes the pieces of a path string.
    /// </summary>
   public partial class BeFileName {
        /// <summary>
        /// Holds native data as a plain byte buffer instead of a pointer.
        /// </summary>
        private byte[] m_native;

        private void AllocateNative ()
        {
        // Allocates eight bytes to hold the native data.
        m_native = new byte[8];
        }

        internal unsafe BeFileName (global::Bentley.BeFileName* peer)
            {
            // Wraps a native file name that already exists instead of building one from a string.
            this.SetNative (peer);
            }

        /// <summary>
        /// Parses a full path name into its device, directory, base name and extension.
        /// </summary>
        /// <param name="fullName">The full path name containing one or more of the file name parts.
        /// For example: c:\temp\SubDir\Filename.ext</param>
        /// <returns>The parts of the file name.</returns>
        public static ParseFileNameResult ParseName (System.String fullName)
            {
            // Asks for all four parts, so every part found in the name is filled into the result.
            BeFileName bfn = new BeFileName(BeFileName.FileNamePart.All, fullName);
            return bfn.ParseName ();
            }

       /// <summary>
       /// Part of a <see cref="Bentley.DgnPlatformNET.BeFileName">BeFileName</see>: a device, a directory, a basename
       /// or an extension.  A full path name can be composed from one or more of these "parts."
       /// </summary>
   [System.Flags]
   public enum FileNamePart
      {
       /// <summary>
       /// Bit flags: single parts are powers of two and combined members are their sums.
       /// </summary>
       None                     = 0,    //!< No parse parts allowed
       Device                   = 1,    //!< The drive or network device
       Directory                = 2,    //!< The directory path
       BaseName                 = 4,    //!< The file basename
       Extension                = 8,    //!< The file extension
       /// <summary>
       /// DeviceAndDirectory is Device | Directory, that is 1 + 2 = 3.
       /// </summary>
       DeviceAndDirectory       = 3,    //!< The host device name and the directory path
       /// <summary>
       /// NameAndExtension is BaseName | Extension, that is 4 + 8 = 12.
       /// </summary>
       NameAndExtension         = 12,   //!< The file name and extension
       /// <summary>
       /// All is 1 + 2 + 4 + 8 = 15, every part together.
       /// </summary>
       All                      = 15    //!< All parts of a file name
      }
   }
}
