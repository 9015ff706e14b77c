/*
 * Defines the file event raised to export content managed by a ContentModelController. It passes
 * the repository connection to FileEvent and keeps the controller so handlers can read it back.
 * Application reports the shared APPLICATION string and EventCode reports 1.
 */
using System;
using Bentley.EC.AbstractUI;
using Bentley.ECSystem.Repository;
namespace Bentley.EC.Controls
    {
    /// <summary>
    /// File event for exporting content managed by a ContentModelController.
    /// </summary>
    public class ExportEvent : FileEvent
        {
        /// <summary>
        /// The application name used by this FileEvent.
        /// </summary>
        public static readonly string APPLICATION = "Bentley.EC.Controls.FileEvent";
        public const int EVENTCODE= 1;

        private ContentModelController m_controller;

        public override string Application
            {
            get { return APPLICATION; }
            }

        public override int EventCode
            {
            // Returns the literal 1, the same value as EVENTCODE.
            get { return 1; }
            }

        public ContentModelController ContentModelController
            {
            get { return m_controller; }
            }

        public ExportEvent (RepositoryConnection repositoryConnection, ContentModelController controller)
            : base (repositoryConnection)
            {
            // A null controller is rejected before anything is stored, so ContentModelController
            // is never null once construction succeeds.
            if (controller==null)
                {
                throw new ArgumentNullException ("controller");
                }
            m_controller = controller;
            }
        }
    }
