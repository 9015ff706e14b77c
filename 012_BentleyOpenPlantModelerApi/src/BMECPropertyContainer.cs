/*
 * Wraps a BMECObject as an EC property container that shares the object's schema and instance.
 * Whenever the container's instance changes, the handler re-initializes the object from that
 * instance. It sets the tool state "CURRENT_INSTANCE_CHANGED" to "true" only while that call runs.
 * Disposing clears the references and detaches the handler.
 */
using System;

using Bentley.ApplicationFramework;
using Bentley.ApplicationFramework.Events;
using Bentley.ApplicationFramework.Interfaces;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.OpenPlant.Modeler.Api
{
    public class BMECPropertyContainer : ECPropertyContainer, IDisposable
    {
        BMECObject      _object;
        /// <summary>
        /// Built lazily by the Serialization getter, or replaced through its setter.
        /// </summary>
        IPropertyContainerSerialization _writer;

        void OnECInstanceChanged (object sender, ECInstanceChangedEventArgs args)
        {
            BMECApi         api = BMECApi.Instance;
            IToolStateInstance  tsInstance;

            //  If this is a multistage valve, re-initialize the object for the current values.
            if (api.InstanceDefinedAsClass (_object.Instance, "MULTISTAGE_VALVE", true))
                _object.ReInitialize (this.Instance);

            // The tool state may be absent; then the flag toggling is skipped and only
            // ReInitialize runs.
            tsInstance = api.ToolStateInstanceContainer["CURRENT_INSTANCE_CHANGED"];

            if (tsInstance != null)
                tsInstance.Value = "true";
     
            _object.ReInitialize (this.Instance);

            if (tsInstance != null)
                tsInstance.Value = "false";
        }

        public BMECPropertyContainer (BMECObject object1) : base (object1.ClassName)
        {
            _object = object1;

            // Both come from the wrapped object, so the instance that OnECInstanceChanged passes
            // to ReInitialize is the object's own.
            ECSchema = object1.Schema;
            Instance = _object.Instance;

            ECInstanceChanged += new EventHandler<ECInstanceChangedEventArgs> (OnECInstanceChanged);
        }

        public BMECObject Object
        {
            get { return _object; }
        }

        public override IPropertyContainerSerialization Serialization
        {
            [System.Security.Permissions.PermissionSet (System.Security.Permissions.SecurityAction.LinkDemand)]
            get
            {
                // A null assigned through the setter makes the next read build a fresh
                // BMECObjectWriter.
                if (null == _writer)
                    _writer = new BMECObjectWriter (_object);

                return _writer;
            }

            [System.Security.Permissions.PermissionSet (System.Security.Permissions.SecurityAction.LinkDemand)]
            set
            {
                _writer = value as IPropertyContainerSerialization;
            }
        }

        protected virtual void Dispose ( bool disposing )
        {
            if ( disposing )
            {
                _object = null;
                ECSchema = null;
                Instance = null;

                // A new delegate still removes the original subscription, because delegates
                // compare equal by target and method.
                ECInstanceChanged -= new EventHandler<ECInstanceChangedEventArgs>(OnECInstanceChanged);
            }
        }

        public sealed override void Dispose ()
        {
            Dispose (true);
            GC.SuppressFinalize ( this );
        }
    }
}
