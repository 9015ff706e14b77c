using Bentley.ECSystem.Repository;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace Bentley.DgnPlatformNET.DgnEC
    {
    /// <summary>
    /// This class can be used to search for ECInstances (and ECRelationshipInstances) stored in accessible to a Viewport.
    /// </summary>
    /// <remarks>
    /// One can search property links within a DgnModelRef visible within the Viewport; including References to that model and/or attachments within that model.
    /// </remarks>
    public class DgnViewRepositoryConnection : DgnRepositoryConnection
        {
        private Bentley.DgnPlatformNET.Viewport m_viewPort;

        /// <summary>
        /// DgnViewRepositoryConnection constructor
        /// </summary>
        /// <param name="connectionOptions">The constructor's options</param>
        /// <param name="viewPort">target Viewport</param>
        public unsafe DgnViewRepositoryConnection (DgnECConnectionOptions connectionOptions, DgnPlatform.Viewport* viewPort)
            : base (connectionOptions)
            {
            bool    isOk = false;
            try
                {
                // The viewport is wrapped with a null second argument.
                m_viewPort = new Bentley.DgnPlatformNET.Viewport (viewPort, null);
                isOk = true;
                }
            finally
                {
                // If wrapping throws, the base is disposed before the exception leaves the
                // constructor.
                if (!isOk) base.Dispose (true);
                }
            }

        protected DgnViewRepositoryConnection (DgnECConnectionOptions connectionOptions, Bentley.DgnPlatformNET.Viewport viewPort)
            : base (connectionOptions)
            {
            m_viewPort = viewPort;
            }
        /// <summary>
        /// This method always return true - model loading is not supported on a Viewport.
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public override bool LoadModels ()
            {
            // Viewport connections never load models, so this always reports success.
            return true;
            }
        public override DgnFile DgnFile
            {
            get 
                {
                DgnModelRef modelRef = m_viewPort.GetTargetModel();
                // A viewport without a target model has no file.
                return (null == modelRef ? null : modelRef.GetDgnFile());
                }
            }
        public override FindInstancesScope GetScope (DgnECHostType hostType)
            {
            // The requested host type is ignored; viewport searches cover only elements, and
            // reference scope options are not applied.
            FindInstancesScopeOption    option = new FindInstancesScopeOption (DgnECHostType.Element);
            option.SearchPublicChildren = ConnectionOptions.SearchPublicChildren;

            return FindInstancesScope.CreateScope (m_viewPort, option);
            }
        /// <summary>
        /// Tests if this DgnRepositoryConnection is read-only.
        /// </summary>
        public override bool IsReadOnly
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get 
                {
                DgnModel    model = DgnModel;
                // Without a target model the connection is always read-only.
                return (null == model ? true : (model.IsReadOnly || base.IsReadOnly));
                }
            }

        public override DgnModel DgnModel
            {
            get 
                {
                DgnModelRef modelRef = m_viewPort.GetTargetModel();
                return (null == modelRef ? null : modelRef.GetDgnModel());
                }
            }

        public override IEnumerable<string> DiscoverSchemas()
            {
            return DgnECManager.Manager.DiscoverSchemasForModel (DgnModel, ConnectionOptions.ReferenceModelScope, SearchExternalSchemas);
            }
        }
    }
