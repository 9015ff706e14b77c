/*
 * Resolves received schema collections into located schemas before an operation, and turns
 * returned classes into detached proxies after it. BeforeCall finds the first RepositoryConnection
 * argument. It then replaces each later ICollection<IECSchema> argument with the schemas located
 * by FullName, with an exact match, through that connection. AfterCall refills a returned
 * ICollection<IECClass> with new classes that keep only the name and struct flag, each inside a
 * new schema that copies the owner's name, versions and namespace prefix.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel.Dispatcher;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;
using Bentley.ECObjects;

namespace Bentley.ECSystem.ServiceModel
    {
    class RecreateSchemaParameterInspector : IParameterInspector
        {
        #region IParameterInspector Members

        public void AfterCall (String operationName, object[] outputs, object returnValue, object correlationState)
            {
            ICollection<IECClass> inputCollection;
            if (null == (inputCollection = returnValue as ICollection<IECClass>))
                {
                return;
                }
            ICollection<IECClass> realizedClasses = new List<IECClass> ();
            foreach (IECClass realClass in inputCollection)
                {
                // The proxies are collected in a separate list first, because the returned
                // collection cannot be changed while it is being enumerated.
                IECClass proxyClass = new ECClass (realClass.Name, realClass.IsStruct);
                IECSchema proxySchema = new ECSchema (realClass.Schema.Name, realClass.Schema.VersionMajor, realClass.Schema.VersionMinor, realClass.Schema.NamespacePrefix);
                proxySchema.AddClass (proxyClass);
                realizedClasses.Add (proxyClass);
                }
            // Clearing and refilling is needed because AfterCall receives the return value by
            // reference copy and cannot swap in a new collection object.
            inputCollection.Clear ();
            foreach (IECClass realClass in realizedClasses)
                {
                inputCollection.Add(realClass);
                }
            }

        public object BeforeCall (String operationName, object[] inputs)
            {
            RepositoryConnection connection = null;
            ICollection<IECSchema> proxySchemas = null;
            for (int i = 0; i < inputs.Length; i++)
                {
                Object input = inputs[i];
                if (null == connection)
                    {
                    connection = input as RepositoryConnection;
                    if (null != connection)
                        {
                        continue;
                        }
                    }
                // Schema collections that appear before the connection are left as received.
                if (connection != null)
                    {
                    if (null != (proxySchemas = input as ICollection<IECSchema>))
                        {
                        ICollection<IECSchema> realSchemas = new List<IECSchema> ();
                        foreach (IECSchema proxySchema in proxySchemas)
                            {
                            IECSchema realSchema = Bentley.ECObjects.ECObjects.LocateSchema (proxySchema.FullName, SchemaMatchType.Exact /*The type and version match must be exact in this case*/, null, connection);
                            // A schema that cannot be located is dropped, so the list passed on
                            // may hold fewer schemas than were sent.
                            if (null != realSchema)
                                {
                                realSchemas.Add (realSchema);
                                }
                            }
                        inputs[i] = realSchemas;
                        }
                    }
                }
            return null;
            }

        #endregion
        }
    }
