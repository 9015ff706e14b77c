using System;
using System.Linq;

namespace Bentley.MicroStation.PublishDgn.ProStructures
{
    /// <summary>
    /// ProSteel Properties Enabler, put ProSteelSchema in Property Browser
    /// </summary>
    [Bentley.Properties.InstanceOnLoadAttribute()]
    public class ProStructuresPropertyEnabler : Bentley.Properties.BaseElementPropertyEnabler, IDisposable
    {
        private Bentley.DGNECPlugin.DgnRepositoryConnection m_repositoryConnection;
        ProStructuresPersistenceStrategy m_ProstructuresPersistenceStrategy;

        /// <summary>
        /// Constructor of the ProStructures Property Enabler
        /// </summary>
        public ProStructuresPropertyEnabler(ProStructuresPersistenceStrategy persistenceStrategy, Bentley.DGNECPlugin.DgnRepositoryConnection repositoryConnection)
            : base("ProStructuresPropertyEnabler", "ProStructures Properties")
        {
            this.m_repositoryConnection = repositoryConnection;
            // The enabler registers itself with the property manager before the strategy field is
            // set, so any callback made during registration sees a null strategy.
            Bentley.Properties.PropertyManager.Instance.AddElementPropertyEnabler(this);
            this.m_ProstructuresPersistenceStrategy = persistenceStrategy;
        }

        private void ReleaseManagedResources()
        {
        }

        /// <summary>
        /// Called to Evaluate the properties of the specified element.
        /// </summary>
        /// <param name="value">Receives the returned value.</param>
        /// <param name="className">Name of the class of the property.</param>
        /// <param name="accessString">Name of the property to evaluate.</param>
        /// <param name="mstnElement">The configured element to evaluate the property for.</param>
        /// <returns>An enumerated value indicating the success or failure of the property evaluation.</returns>
        public Bentley.Properties.PropertyStatus EvaluateProperty(ref System.Object value, System.String className, System.String accessString, Bentley.Internal.MicroStation.Elements.Element mstnElement)
        {
            // Every property is reported as unknown, leaving its evaluation to other providers.
            value = null;
            return Bentley.Properties.PropertyStatus.PropertyUnknown;
        }

        /// <summary>
        /// Obtain the ProStructures schema from the connection repository
        /// </summary>
        public override Bentley.ECObjects.Schema.IECSchema Schema
        {
            get
            {
                Bentley.ECObjects.Schema.IECSchema schema = Bentley.ECObjects.ECObjects.LocateSchema("ProStructures.02.00");
                if (null != schema)
                {
                    // Each class without a Category attribute gets its own property browser
                    // category named "ProStructures" plus the class name, e.g. class Plates gives
                    // category ProStructuresPlates.
                    Bentley.ECObjects.Schema.IECClass[] classes = schema.GetClasses();
                    Bentley.ECObjects.Schema.IECClass iecClass;
                    for (int iClass = 0; iClass < classes.Length; iClass++)
                    {
                        iecClass = classes[iClass];
                        // Classes that already have a category keep it, so the loop is harmless to
                        // repeat on every read of this property.
                        if (null == iecClass.GetCustomAttributes("Category"))
                        {
                            string iecClassName = "ProStructures" + iecClass.Name;
                            Bentley.ECObjects.Instance.IECInstance pCategoryInstance = Bentley.ECObjects.UI.ECPropertyPane.CreateCategory(iecClassName, iecClassName, iecClassName, 200000, true);
                            Bentley.ECObjects.UI.ECPropertyPane.SetCategory(iecClass, pCategoryInstance);
                        }
                    }
                }
                return schema;
            }
        }
        /// <summary>
        /// Obtain the repository connection
        /// </summary>
        internal Bentley.DGNECPlugin.DgnRepositoryConnection RepositoryConnection
        {
            get
            {
                return this.m_repositoryConnection;
            }
        }

        /// <summary>
        /// Implement the inherited class method to dispose the privelege property enabler.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the disposing path does work; with no finalizer, Dispose(false) does nothing.
            if (disposing)
            {
                ReleaseManagedResources();
            }
        }

        public sealed override void Dispose()
        {
            Dispose(true);
             GC.SuppressFinalize(this);
        }
    }
}
