/*
 * Registers with the host client through MEF as an extension, which gets the exposed client
 * functionality through its constructor. Once MEF reports that all imports are set, it passes that
 * object to Startup.Initialize. Its name, description and identifier are fixed values, and Stop
 * does nothing.
 */
using System;
using System.ComponentModel.Composition;
using Bentley.Connect.Client.Extensibility.Contracts;

namespace Bentley.Recommendation.Service
{
    [Export(typeof(IBentleyClientExtension))]
    public class BentleyClientExtension : IBentleyClientExtension, IPartImportsSatisfiedNotification
    {
        private readonly IExposedBentleyClientFunctionality m_exposedBentleyClientFunctionality;

        [ImportingConstructor]
        public BentleyClientExtension(
            [Import(typeof(Bentley.Connect.Client.Extensibility.Contracts.IExposedBentleyClientFunctionality))] IExposedBentleyClientFunctionality iBentleyClient)
        {
            m_exposedBentleyClientFunctionality = iBentleyClient;
        }
        string IBentleyClientExtension.Description
        {
            get { return "Bentley Recommendation Service provides Play Books and Play Lists"; }
        }

        Guid IBentleyClientExtension.Identifier
        {
            // A new Guid is parsed from the same literal on each get, so the identifier never
            // changes between calls.
            get { return new Guid("D458DC92-B90D-43D2-8330-D6B292E0EC88"); }
        }

        string IBentleyClientExtension.Name
        {
            get { return "Bentley Recommendation Service"; }
        }

        void IBentleyClientExtension.Stop() { }

        void IPartImportsSatisfiedNotification.OnImportsSatisfied()
        {
            // MEF calls this only after the constructor import is satisfied, so the stored client
            // functionality is set here.
            Startup.Initialize(m_exposedBentleyClientFunctionality);
        }
    }
}
