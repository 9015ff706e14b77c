using System;
using Bentley.Collections;
using System.Runtime.InteropServices;
using Bentley.DgnPlatformNET.FileIO;

namespace Bentley.DgnPlatformNET
    {
    /*=================================================================================**//**
    @bsiclass
    +===============+===============+===============+===============+===============+======*/
    /// <summary>
    /// Abstract base class for user line style administration. Called on certain changes so client can persist information
    /// across sessions, and settings.
    /// To be implemented by a Bentley DgnPlatform customer.
    /// </summary>
    // SEE ALSO DgnLineStyleAdmin::Active\DgnLineStyleAdmin.cpp
    public abstract class LineStyleAdministrator 
        {
        /// <summary>  The name of a setting that you can provide through the GetSettingsValue function.</summary>
        public enum Setting
            {
            /// <summary>
            /// Reserved
            /// </summary>
            None = 0,
            /// <summary>
            /// whether to scale linestyles during viewport zoom or rotations
            /// </summary>
            ScaleViewportLineStyles = 1, 
            };

        /// <summary>
        /// Initializes a new instance of the LineStyleAdministrator class.
        /// </summary>
        protected LineStyleAdministrator ()
            {
            }

        /// <summary>
        /// Gets the list of additional directories where line style .rsc files are located. Separated by semi-colons. An example is "c:\\Windows\\;c:\\Users\\Public\\". Note that there *must* be a trailing backslash at the end of each directory. Can be NULL.
        /// </summary>
        public virtual System.String GetLocalLineStylePaths ()
            {
            // Null means there are no extra line-style resource directories.
            return null;
            }

        /// <summary>
        /// Gets the list of additional directories where *.lin files are located. Separated by semi-colons. An example is "c:\\Windows\\;c:\\Users\\Public\\". Note that there *must* be a trailing backslash at the end of each directory. Can be NULL.
        /// </summary>
        public virtual System.String GetLocalLinFilePaths ()
            {
            // Null means there are no extra .lin directories.
            return null;
            }

        /// <summary> 
        /// This function is called during DgnFile semantic loading. It alerts the application that the specified file has either been loaded for the first time or refreshed. This gives the application an opportunity to persist information from this file so it can do things like automatically apply the correct rsc file if the lineStyle data is missing from the DgnFile. 
        /// </summary>
        /// <remarks>
        /// The implementor is expected to call <see cref="Bentley.DgnPlatformNET.DgnFile.GetLineStyleNameMap"/> to idenitify usage of any physical styles on the file.
        /// </remarks>
        public virtual void LoadedNameMap (DgnFile dgnfile)
            {
            // The default does nothing; override it to record name-map data from the file.
            ;   // subclass may override
            }

        /// <summary>
        /// This function is called after a change linestyle name map entry is added by <see cref="Bentley.DgnPlatformNET.DgnFile.SetLineStyleUnitModeUOR(System.Int32,System.Int32,System.Int32,System.Int32)"/>.
        /// </summary>
        /// <param name="dgnfile">The file that owns this id</param>
        /// <param name="lineStyleId">The LineStyle Id in question</param>
        public virtual void AddedNameMapEntry (DgnFile dgnfile, int lineStyleId)
            {
            // The default does nothing; the entry already exists when this is called.
            ; // subclass may override
            }

        /// <summary>
        /// This function is called before a change linestyle name map entry is removed by <see cref="Bentley.DgnPlatformNET.DgnFile.RemoveLineStyleNameMapEntry"/>.
        /// </summary>
        /// <param name="dgnfile">The file that owns this id</param>
        /// <param name="lineStyleId">The LineStyle Id in question</param>
        public virtual void RemovedNameMapEntry (DgnFile dgnfile, int lineStyleId)
            {
            // The default does nothing; the entry still exists when this is called.
            ; // subclass may override
            }

        /// <summary>
        /// This function is called after a change linestyle name map entry is changed by <see cref="Bentley.DgnPlatformNET.DgnFile.RemoveLineStyleNameMapEntry"/> or <see cref="Bentley.DgnPlatformNET.DgnFile.SetLineStyleUnitModeUOR(System.Int32,System.Int32,System.Int32,System.Int32)"/>.
        /// </summary>
        /// <param name="dgnfile">The file that owns this id</param>
        /// <param name="lineStyleId">The LineStyle Id in question</param>
        public virtual void ChangedNameMapEntry (DgnFile dgnfile, int lineStyleId)
            {
            // The default does nothing.
            ; // subclass may override
            }

        /// <summary>
        /// This function is called if the changed linestyle name map if a DgnFile cannot be properly parsed. If you do not overide this function, the app will silently continue, even though the map will be missing.
        /// </summary>
        /// <remarks>
        /// This is an operations type error that needs to be reported to the user and handled in the most appropriate way for this appliation. This might mean contacting a server to obtain the correct map, or warning the user of data corruption without a reliable map recovery strategy.
        /// The clients of <see cref="Bentley.DgnPlatformNET.DgnFile.IsFromServer"/> may have a good idea, since they had to have been given an opporunity to override as well.
        /// </remarks>
        /// <param name="filename">The filename which contained the corrupt map.</param>
        public virtual void ReportCorruptedNameMap (System.String filename)
            {
            // The default does nothing, so a corrupt map goes unreported unless this is
            // overridden.
            ; // subclass may override
            }

        /// <summary>
        /// Gets the value of a setting. If you do not overide this function, the supplied default value is returned.
        /// </summary>
        /// <param name="name">The setting being queried.</param>
        /// <param name="defaultValue">The value to use when the setting is not provided.</param>
        /// <returns>The value of the setting.</returns>
        [return: MarshalAs (UnmanagedType.U1)]
        public virtual bool GetSettingsValue (Setting name, [MarshalAs (UnmanagedType.U1)]bool defaultValue)
            {
            // Every setting falls back to the caller's default unless this is overridden.
            return defaultValue;
            }
        } // End class LineStyleAdministrator
    } // End DgnPlatformNET namespace
