using System;
using System.Collections.Generic;
using Bentley.DgnPlatform.Store;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem.Repository;

namespace Bentley.DGNECPlugin
{
    /// <summary>
    /// The names and the element query under which the clash detection (050's QueryHelper) reaches the EC data of a
    /// model: the model ref given in the extended parameters, and the instances that an element carries.
    /// </summary>
    public static partial class DgnECPersistence
    {
        public const string ConnectionLocation_DgnModelRefP_as_IntPtr = "DgnModelRefP_as_IntPtr";
        public const string ConnectionExtendedParameterKey_DgnModelRefP_as_IntPtr = "DgnModelRefP_as_IntPtr";
        public const string DgnRepositoryConnectionDisableAutomaticClose = "DgnRepositoryConnectionDisableAutomaticClose";

        /// <summary>The EC instances that the element (a native element ref) carries in its file; the load modifiers and depth
        /// change nothing here, as the stand-in file relates no instances.</summary>
        public static unsafe IList<IECInstance> GetAllInstancesOnElement<TLoadModifiers>(RepositoryConnection connection, IntPtr elemRef, IntPtr modelRef,
            TLoadModifiers instanceModifiers, TLoadModifiers relatedModifiers, int relationDepth, object extendedParameters)
        {
            List<IECInstance> instances = new List<IECInstance>();
            ElementData element = IntPtr.Zero == elemRef ? null : Bentley.Ustn.NativeObjects.Target((void*)elemRef) as ElementData;
            if (null != element && null != element.Model)
                foreach (string xml in element.EcInstances)
                    instances.Add(Module1.ReadInstance(element.Model.File, xml));
            return instances;
        }
    }
}
