/*
 * Before an operation runs, replaces each IECClass argument and each ICollection<IECClass>
 * argument with a proxy class. The proxy keeps only the name and struct flag, inside a new schema
 * that copies the owning schema's name, major and minor version and namespace prefix. AfterCall
 * does nothing and BeforeCall returns null, so no state passes between them.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel.Dispatcher;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;

namespace Bentley.ECSystem.ServiceModel
    {
    class CreateProxyClassParameterInspector:IParameterInspector
        {
        #region IParameterInspector Members

        public void AfterCall (String operationName, object[] outputs, object returnValue, object correlationState)
            {
            //NOOP
            }

        public object BeforeCall (String operationName, object[] inputs)
            {
            IECClass ecClass = null;
            ICollection<IECClass> ecClasses = null;
            for (int i = 0; i < inputs.Length; i++)
                {
                if (null != (ecClass = inputs[i] as IECClass))
                    {
                    // Each proxy gets its own new schema, so two classes from the same schema end
                    // up in two separate schema objects.
                    IECClass proxyClass = new ECClass (ecClass.Name, ecClass.IsStruct);
                    IECSchema proxySchema = new ECSchema (ecClass.Schema.Name, ecClass.Schema.VersionMajor, ecClass.Schema.VersionMinor, ecClass.Schema.NamespacePrefix);
                    proxySchema.AddClass (proxyClass);
                    inputs[i] = proxyClass;
                    }
                else if (null != (ecClasses = inputs[i] as ICollection<IECClass>))
                    {
                    // A new list replaces the argument, and the caller's collection is not
                    // modified.
                    ICollection<IECClass> clonedEcClasses = new List<IECClass> ();
                    foreach (IECClass ecClass2 in ecClasses)
                        {
                        IECClass proxyClass = new ECClass (ecClass2.Name, ecClass2.IsStruct);
                        IECSchema proxySchema = new ECSchema (ecClass2.Schema.Name, ecClass2.Schema.VersionMajor, ecClass2.Schema.VersionMinor, ecClass2.Schema.NamespacePrefix);
                        proxySchema.AddClass (proxyClass);
                        clonedEcClasses.Add (proxyClass);
                        }
                    inputs[i] = clonedEcClasses;
                    }
                }
            return null;
            }

        #endregion
        }
    }
