/*
 * Turns the IECClass arguments an operation receives back into classes from located schemas, using
 * the first RepositoryConnection argument to locate them. BeforeCall scans the inputs in order.
 * After it reaches a connection, it replaces each later IECClass or ICollection<IECClass> argument
 * with the class of the same name from the schema located by FullName with an exact match.
 * AfterCall does nothing, and no correlation state is returned.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel.Dispatcher;
using Bentley.ECSystem.Repository;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;

namespace Bentley.ECSystem.ServiceModel
    {
    /// <summary>
    /// Creates real-object instances of IECClass and ICollection&lt;IECClass&gt; before service
    /// interface methods are invoked.
    /// </summary>
    class RecreateClassParameterInspector : IParameterInspector
        {
        #region IParameterInspector Members

        public void AfterCall (String operationName, object[] outputs, object returnValue, object correlationState)
            {
            //NOOP
            }

        public object BeforeCall (String operationName, object[] inputs)
            {
            RepositoryConnection connection = null;
            IECClass ecClass = null;
            ICollection<IECClass> ecClasses = null;
            for (int i = 0; i < inputs.Length; i++)
                {
                Object input = inputs[i];
                // Only the first connection is used, and arguments placed before it are never
                // replaced, so a class listed ahead of the connection is passed on as received.
                if (null == connection)
                    {
                    connection = input as RepositoryConnection;
                    if (null != connection)
                        {
                        continue;
                        }
                    }
                if (connection != null)
                    {
                    if (null != (ecClass = input as IECClass))
                        {
                        IECSchema parsedSchema = Bentley.ECObjects.ECObjects.LocateSchema (ecClass.Schema.FullName, SchemaMatchType.Exact /*The type and version match must be exact in this case*/, null, connection);
                        // If no schema is located, the received class stays in the argument
                        // unchanged.
                        if (null != parsedSchema)
                            {
                            inputs[i] = parsedSchema.GetClass (ecClass.Name);
                            }
                        }
                    else if (null != (ecClasses = input as ICollection<IECClass>))
                        {
                        ICollection<IECClass> parsedClasses = new List<IECClass> ();
                        foreach (IECClass ecClass2 in ecClasses)
                            {
                            IECSchema parsedSchema = Bentley.ECObjects.ECObjects.LocateSchema (ecClass2.Schema.FullName, SchemaMatchType.Exact /*The type and version match must be exact in this case*/, null, connection);
                            if (null != parsedSchema)
                                {
                                // A class whose schema cannot be located is left out of the new
                                // list. For example, three classes with one unknown schema give a
                                // list of two.
                                parsedClasses.Add (parsedSchema.GetClass (ecClass2.Name));
                                }
                            }
                        inputs[i] = parsedClasses;
                        }
                    }
                }
            return null;
            }

        #endregion
        }
    }
