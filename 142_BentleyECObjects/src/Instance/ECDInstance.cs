using System.Diagnostics;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.Exceptions;


namespace Bentley.ECObjects.Instance
    {
    #region ECDInstance Public API
    /// <summary>
    /// Class for static methods to abe to enable ECDInstances. This class cannot be instantiated.
    /// </summary>
    public abstract class ECDInstanceHelper
        {
        /// <summary>
        /// Constructor for ECDInstanceHelper. Undocumented as Abstract means the constructor is never called.
        /// </summary>
        protected ECDInstanceHelper ()
            { }

        /// <summary>
        /// optionally provide a method of setting the override the behavior of ECSchema.CreateInstance so it create a ECDInstance.
        /// </summary>
        /// <param name="schema">The ECSchema whose classes to turn on usage of ECDInstances for</param>
        /// <param name="enable">True to enable, false to disable, the creation of ECDInstances.</param>
        public static void EnableECSchemaToCreateECDInstances (Bentley.ECObjects.Schema.ECSchema schema, bool enable)
            {
            // Only ECClass instances accept a factory. Any other IECClass in the schema is skipped
            // and left unchanged.
            foreach (Bentley.ECObjects.Schema.IECClass ecClass in schema.GetClasses ())
                {
                Bentley.ECObjects.Schema.ECClass memEcClass = ecClass as Bentley.ECObjects.Schema.ECClass;
                if (null != memEcClass)
                    {
                    if (enable)
                        memEcClass.SetInstanceFactory (new ECDInstanceFactory ());
                    else
                        memEcClass.SetInstanceFactory (null);
                    }
                }
            }



        /// <summary>
        /// optionally provide a method of setting the default factory to create ECDInstances. This only has an affect on newly created ECInstances, not existing ECInstances.
        /// </summary>
        /// <param name="enable">True to enable, false to disable, the creation of ECDInstances.</param>
        public static void EnableGlobalUseOfECDInstances (bool enable)
            {
            // This sets a process-wide static, so it affects every later instance creation that
            // goes through the default factory.
            if (enable)
                ECObjects.DefaultInstanceFactory = new ECDInstanceFactory ();
            else
                ECObjects.DefaultInstanceFactory = null;
            }
        };       // end of ECDInstanceHelper class



    /// <summary>
    /// Provides an ECDInstance when requested to create an instance.
    /// Currently the methods of using ECDInstances are:
    /// 1) Set the default IECInstanceFactory to use for instance creation in the ECObjects static class as follows
    ///     ECObjects.DefaultInstanceFactory = new Bentley.ECObjects.Instance.ECDInstanceFactory ();
    /// 2) Set the IECInstanceFactory for a specific ECClass as follows
    ///     ecClassDefinition.SetInstanceFactory (new Bentley.ECObjects.Instance.ECDInstanceFactory ());
    /// 3) Call the helper methods of ECDInstanceHelper for individual schemas or globally, respectively.
    /// </summary>
    public class ECDInstanceFactory : IECInstanceFactory
        {
        #region IECInstanceFactory Members

        /// <summary>
        /// Returns an ECDInstance that will be created to represent the ECClass and initialize the containing ECPropertyValues based on the specified count of ECPropertyValue
        /// </summary>
        /// <param name="classForInstance">The ECClass for which to create an empty ECInstance</param>
        /// <param name="initialPropertyValueCount">The number of ECProperties the caller expects this instance to have. ECDInstances do not use this information.</param>
        /// <returns>The ECDInstance</returns>
        public virtual IECInstance CreateInstance (IECClass classForInstance, int initialPropertyValueCount)
            {
            // initialPropertyValueCount is ignored. The instance is built from the class alone.
            return new StandaloneECDInstance (classForInstance);
            }
        #endregion
        }       // end of ECDInstanceFactory class
    #endregion ECDInstance Public API
    }
