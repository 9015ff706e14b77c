using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Reflection;

namespace Bentley.QueryWindowsInstaller
    {
    // This class is used to manage all the ComponentKeyPath types
    // it performs the MEF composition to import the ComponentKeyPath types
    // found in the executing assembly
    internal class ComponentKeyPathTypes
        {
        private static ComponentKeyPathTypes _instance;

        [ImportMany(typeof(IComponentKeyPathType))]
        public List<IComponentKeyPathType> _componentKeyPathTypesList;

        /// <summary>
        /// The instance is built and composed on first access; later calls return the same
        /// instance.
        /// </summary>
        public static ComponentKeyPathTypes KeyPathTypes
            {
            get
                {
                if (_instance == null)
                    {
                    _instance = new ComponentKeyPathTypes();
                    _instance.Compose();
                    }

                return _instance;
                }
            }

        private ComponentKeyPathTypes()
            {

            }

        private void Compose()
            {
            var catalog = new AssemblyCatalog (Assembly.GetExecutingAssembly());
            var container = new CompositionContainer(catalog);

            try
                {
                // A composition failure is swallowed and leaves the list null, so GetObject then
                // returns null for every key path.
                container.SatisfyImportsOnce (this);
                }
            catch
                {
                }
            }

        /// <summary>
        /// Get a Key Path type of type object
        /// </summary>
        /// <param name="keyPath"> The keypath to look at to determine the type of ComponentKeyPath
        /// object to create </param>
        /// <returns> The created Key Path object. If a proper type was not found null is returned</returns>
        public object GetObject(string keyPath)
            {
            if (_componentKeyPathTypesList == null)
                return null;

            // The first type whose IsType accepts the key path wins, so the order of the imported
            // list decides any overlap.
            foreach (var keyPathType in _componentKeyPathTypesList)
                {
                if (keyPathType.IsType(keyPath))
                    {
                    return keyPathType.CreateKeyPathObject(keyPath);
                    }
                }

            // if there is no type found returned back a failure
            return null;
            }
        }
    }
