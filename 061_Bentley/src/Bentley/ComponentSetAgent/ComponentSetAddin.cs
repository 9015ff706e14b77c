using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.MicroStation;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.EC.Controls;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using System.Windows.Forms;

namespace Bentley.ComponentSetAgent
    {
    /// <summary>Addin is a managed code application add-in to MicroStation.
    /// <para>The Addin class is instantiated during initialization of the add-in (see Addin.Load)
    /// and provides event handling and other features for the application.</para>
    /// </summary>
    [AddIn(KeyinTree="componentset.keyins", MdlTaskID="COMPONENTSET" , Password="ADDIN-PASSWORD-PLACEHOLDER")]
    public partial class ComponentSetAddin : AddIn, IEventHookHandler
        {

        /// <summary>Used to keep track of the number of arguments on the command line in Program.Main</summary>
        public static int s_argc = 0;
        /// <summary>Used to keep track of the command line arguments passed to Program.Main</summary>
        public static unsafe sbyte** s_argv = null;

        /// <summary>All the event types the Component Set Addin wants to know about</summary>
        static string[] s_eventApplicationTypes;
        
        /// <summary>Keep the connection for the instance document </summary>
        static RepositoryConnection s_repConnection;
        /// <summary>Keep the ECSession for the event hook registration</summary>
        static ECSession s_ecSession;

        /// <summary>An EC Query UI datastructure needed for Form File File Location/ Query Strings</summary>
        private static QueryForm s_qForm;

        /// <summary> Keep track of which events we're watching for</summary>
        virtual public string[] ApplicationTypes
            {
            get
                {
                 return s_eventApplicationTypes;
                }
            }

        /// <summary>Keep track of the repository connection</summary>
        public static RepositoryConnection RepConnection
            {
            get { return s_repConnection; }
            set { s_repConnection = value; }
            }

        /// <summary>Keep track of the EC session, created on first use</summary>
        public static ECSession MyECSession
            {
            get 
                {
                // The session is created lazily on first access. The constructor resets it to
                // null, so each load of the add-in starts with a fresh session.
                if (null == s_ecSession)
                    {
                    s_ecSession = SessionManager.CreateSession();
                    }
                return s_ecSession;
                }
            }
      
        private ComponentSetAddin (System.IntPtr mdlDesc) : base (mdlDesc)
            {
            System.Collections.ArrayList eventTypeList = new System.Collections.ArrayList();

            //The types of events this event hook handler is ineterested in.
            eventTypeList.Add (PersistenceEvents.APPLICATION);
            eventTypeList.Add (RepositoryEvent.APPLICATION);            
            eventTypeList.Add (QueryFormFileEvent.APPLICATION);            


            // keep track of the event application types for the virtual property ApplicationTypes
            s_eventApplicationTypes = (eventTypeList.ToArray (typeof (string))) as string[];
            s_ecSession = null;
            s_repConnection = null;
            s_qForm = null;

            //Tell the Event Hook Manager about the event types this Event Hook is interested in
            EventHookManager.RegisterEventHook (this);

            return;
            }

        //if the component set addin gets unloaded
        protected sealed override void OnUnloaded (UnloadedEventArgs eventArgs)
            {
            base.OnUnloaded (eventArgs);
            }

        //add a list of related EC Elements to the Group
        private static unsafe int AddRelatedElements (IECInstance ecInst, NamedGroup* namedGroup)
            {
            // The starting instance is seeded as visited so that a relationship leading back to it
            // is not added a second time.
            Dictionary<string, bool> instances = new Dictionary<string, bool>();
            instances.Add (ecInst.InstanceId, true);
            return CollectAllRelatedInstances (instances, ecInst.ClassDefinition, ecInst.InstanceId, 20, namedGroup);
            }

        //Get the DGN elements associated with this eleRefs, added a limit on the depth of search
        //The related instances can go on and on.
        private static unsafe int GetDgnElements (IECInstance ecInst, NamedGroup* namedGroup)
            {            
            // The starting instance's own elements are counted first, then those of everything
            // reachable from it. The return value is the sum of both.
            int count = GetReferenceElements (ecInst, namedGroup);

            return AddRelatedElements(ecInst, namedGroup) + count;
            }        

        //Recursively collect all related DGN Instances
        private static unsafe int CollectAllRelatedInstances (Dictionary<string, bool> instances, IECClass thisClass, string thisInstanceId, int nestingDepth, NamedGroup* namedGroup)
            {
            int count = 0;

            //query to find all of the related ECInstances.            
            ECQuery query = new ECQuery(thisClass);
            string[] ids = {thisInstanceId};
            ECInstanceIdExpression instanceIdExpression = new ECInstanceIdExpression (ids);
            query.WhereClause.Add(instanceIdExpression);
            // This widens the query so that each result carries its directly related instances
            // (one level), which the relationship loop below reads.
            QueryHelper.SelectAllRelatedInstances (query, RepConnection, false, 1);

            PersistenceService service = PersistenceServiceFactory.GetService ();
            QueryResults results = null;
            try
                {
                // The query is executed with a page size of 100 rows, and ElementsInAllPages walks
                // every page, so the result count is not capped at 100.
                results =  service.ExecuteQuery (RepConnection, query, 100);

                //iterate over all of the rows of results
                foreach (IECInstance ecInst in results.ElementsInAllPages)
                    {
                    //Iterate over all of the relationships attached to this instance
                    foreach (IECRelationshipInstance relInstance in ecInst.GetRelationshipInstances ())
                        {
                         IECRelationshipClass ecClass = relInstance.ClassDefinition as IECRelationshipClass;

                        //if its not a strong or holding relationship the its not a component
                        if (ecClass.Strength != StrengthType.Embedding && ecClass.Strength != StrengthType.Holding)
                            continue;

                        IECInstance relatedInstance = relInstance.Target;
                        // The strength direction decides which end is the component. With Backward
                        // the source is the related instance, otherwise the target.
                        if (ecClass.StrengthDirection == RelatedInstanceDirection.Backward)
                            relatedInstance = relInstance.Source;

                        string instanceId = relatedInstance.InstanceId;

                        //if we've already seen this instance ignore it.
                        if (instanceId == ecInst.InstanceId)
                            continue;

                        // The shared dictionary is the visited set across the whole recursion, so
                        // cycles and shared components are visited and counted once.
                        if (instances.ContainsKey(instanceId))
                            continue;
                        
                        // The id is marked visited before recursing, so a relationship that points
                        // back to it cannot recurse into it again.
                        instances.Add(instanceId, true);
                        count += GetReferenceElements (relatedInstance, namedGroup);

                        //if we haven't traversied to the bottom yet, keep going
                        if (nestingDepth > 1)
                            {
                            count += CollectAllRelatedInstances (instances, relatedInstance.ClassDefinition, instanceId, nestingDepth - 1, namedGroup);
                            }
                        }
                    }
                }
            finally
                {
                // results stays null when ExecuteQuery throws, so Dispose is only called on a
                // query that actually ran.
                if (null != results)
                    results.Dispose();
                } 
            return count;
            }



        ///<summary>The entry point of the Component Set Addin</summary>
        
        public static unsafe int Main(int argc, sbyte** argv)
            {
            s_argc = argc;
            s_argv = argv;            

            int i;
            // The native ANSI argv strings are copied into managed strings for AddIn.Load, while
            // the raw pointers are kept in s_argv.
            String[] args = new String[argc];
            for(i = 0; i < argc; i++)
                {
                IntPtr strPtr = (IntPtr)argv[i];
                args[i] = Marshal.PtrToStringAnsi (strPtr);
                }

            IntPtr mdlDescr = System.IntPtr.Zero;
            // The current MDL descriptor identifies this add-in's native task and is passed to the
            // AddIn constructor through Load.
            mdlDescr = (System.IntPtr)Module1.mdlSystem_getCurrMdlDesc ();
            

            return MicroStation.AddIn.Load (args, mdlDescr);

            }

        /// <summary>
        /// Keyin handlers take the unparsed remainder of the keyin text. These ignore it and
        /// forward straight to the native command.
        /// </summary>
        public static void DeleteAll (string unparsed)
            {
            Module1.componentSet_deleteAll ();
            }

        public static void HiliteOff (string unparsed)
            {
            Module1.componentSet_hiliteOff ();
            }
        public static void IsolateOff (string unparsed)
            {
            Module1.componentSet_isolateOff ();
            }
        public static void ModelTransparencyOff (string unparsed)
            {
            Module1.componentSet_modelTransparencyOff ();
            }

        public static void FeatureTrack (string unparsed)
            {
            
            }
        }
    }
