using System;
using System.Runtime.InteropServices;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Default handler for named view elements. 
    /// </summary>
    /// <see cref="M:Bentley.DgnPlatformNET.NamedView.CreateView"/>
    public interface INamedViewElementHandler
        {
        #region Views accessed with ViewConfig

        /// <summary>
        /// Gets the name of the view config var used to define the File path of the default named viewfile.
        /// </summary>
        /// <value>The view config var name.</value>
        String SeedViewConfigVar { get; }

        /// <summary>
        /// Gets the name of the default named viewfile.
        /// </summary>
        /// <value>The default named viewfile name.</value>
        String DefaultSeedViewName { get; }

        /// <summary>
        /// Gets the default named viewfile file path.
        /// </summary>
        /// <value>The default named view file path.</value>
        String DefaultSeedViewFile { get; }

        /// <summary>
        /// Create a named view.
        /// </summary>
        /// <param name="viewInfo">ViewInfo of view element to create</param>
        /// <param name="viewPortInfo">ViewPortInfo of view element to create</param>
        /// <param name="destinationFile">DgnFile containing the named view</param>
        /// <param name="viewName">Name of view element to create</param>
        /// <returns>Object of type NamedView</returns>
        /// <see cref="Bentley.DgnPlatformNET.NamedView"/>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "CreateView does not accept null arguments.")]
        NamedView CreateView(ViewInfo viewInfo, ViewPortInfo viewPortInfo, DgnFile destinationFile, String viewName);

        /// <summary>
        /// Create a named view from a named view element.
        /// </summary>
        /// <param name="elemHandle">Source element to base new view on</param>
        /// <returns>Object of type NamedView</returns>
        /// <see cref="Bentley.DgnPlatformNET.NamedView"/>
        NamedView CreateView(Element elemHandle);
        #endregion

        #region Native Methods

        /// <summary>
        /// These members mirror the public properties and CreateView overloads above; keep each
        /// signature in step with its public counterpart when either changes.
        /// </summary>
        string _GetSeedViewConfigVar();
        string _GetDefaultSeedViewName();
        string _GetDefaultSeedViewFile();
        /// <summary>
        /// The U1 marshalling passes the result as a single byte, so a native one-byte bool maps
        /// correctly instead of being read as a four-byte value.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool _IsExpectedRootModelType(DgnModelType modelType);

        /// <summary>
        /// Same parameters as the public four-argument CreateView; the attributes there note that
        /// null arguments are not accepted.
        /// </summary>
        NamedView _CreateView(ViewInfo viewInfo, ViewPortInfo viewPortInfo, DgnFile destinationFile, String viewName);

        NamedView _CreateView(Element elemHandle);
        #endregion
        }
    }
