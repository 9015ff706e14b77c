/*
 * Replaces schema collection arguments with proxy schemas before a call, and maps returned classes
 * back onto the real schemas afterwards. BeforeCall replaces each ICollection<IECSchema> argument
 * with new, empty schemas that copy the name, versions and namespace prefix. It returns the
 * original collection, which WCF passes to AfterCall as correlationState. AfterCall takes a
 * returned ICollection<IECClass>, matches each class's schema FullName against those real schemas,
 * and refills the returned collection in place with the real class of the same name.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel.Dispatcher;
using Bentley.ECObjects.Schema;

namespace Bentley.ECSystem.ServiceModel
    {
    class CreateProxySchemaParameterInspector : IParameterInspector
        {
        #region IParameterInspector Members

        public void AfterCall (String operationName, object[] outputs, object returnValue, object correlationState)
            {
            ICollection<IECSchema> schemas = (ICollection<IECSchema>) correlationState;
            ICollection<IECClass> returnedClasses;
            if (null == (returnedClasses = returnValue as ICollection<IECClass>))
                {
                return;
                }
            ICollection<IECClass> realizedClasses = new List<IECClass> ();
            foreach (IECClass proxyClass in returnedClasses)
                {
                foreach (IECSchema realSchema in schemas)
                    {
                    // A returned class whose schema FullName matches none of the real schemas is
                    // left out of the refilled collection.
                    if (realSchema.FullName == proxyClass.Schema.FullName)
                        {
                        realizedClasses.Add (realSchema.GetClass (proxyClass.Name));
                        break;
                        }
                    }
                }
            // The collection is cleared and refilled because AfterCall cannot replace the return
            // value reference itself.
            returnedClasses.Clear ();
            foreach (IECClass realClass in realizedClasses)
                {
                returnedClasses.Add (realClass);
                }
            }

        public object BeforeCall (String operationName, object[] inputs)
            {
            ICollection<IECSchema> schemas = null;
            Object retval = null;
            for (int i = 0; i < inputs.Length; i++)
                {
                if (null != (schemas = inputs[i] as ICollection<IECSchema>))
                    {
                    // If there are several schema collection arguments, only the last one becomes
                    // the correlation state.
                    retval = schemas;
                    ICollection<IECSchema> replacementSchemas = new List<IECSchema> ();
                    foreach (IECSchema realSchema in schemas)
                        {
                        IECSchema proxySchema = new ECSchema (realSchema.Name, realSchema.VersionMajor, realSchema.VersionMinor, realSchema.NamespacePrefix);
                        replacementSchemas.Add (proxySchema);
                        }
                    inputs[i] = replacementSchemas;
                    }
                }
            return retval;
            }

        #endregion
        }
    }
