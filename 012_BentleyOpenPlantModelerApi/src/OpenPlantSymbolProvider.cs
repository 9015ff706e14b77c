/*
 * Supplies an expression context with symbols that describe the object an expression is evaluated
 * against. PublishSymbols publishes that object under OPITEM and, when it is a BMECObject, also
 * publishes a pipeline under PIPELINE. The pipeline comes from the object's network system, then a
 * pipeline looked up by its LINENUMBER value, then the active pipeline, in that order.
 * AddOpenPlantSymbolProvider creates a single provider with the default name and registers it with
 * the global symbol provider manager. The other interface members return the stored name and
 * label, accept every symbol name, and do nothing when usage ends or symbols are documented.
 */
namespace Bentley.OpenPlant.Modeler.Api
{
    using System;
    using System.Collections.Specialized;
    using System.Diagnostics;
    using System.Security.Permissions;
    using System.Xml;
    using Bentley.ECObjects.Expressions;
    using Bentley.ECObjects.Instance;
    using Bentley.OpenPlant.Modeler.Api;

    /// <summary>
    /// Holds only a name and a display label; the instance and pipeline data it publishes are
    /// fetched from the context object and BMECApi.Instance on each call.
    /// </summary>
    public class OpenPlantSymbolProvider : IECSymbolProvider
    {
        private string m_providerName;
        private string m_displayLabel;

        /// <summary>
        /// Both values are stored as given and returned unchanged by Name and DisplayLabel.
        /// </summary>
        public OpenPlantSymbolProvider ( string name, string displayLabel )
        {
            m_providerName = name;
            m_displayLabel = displayLabel;
        }

        /// <summary>
        /// This is the constructor AddOpenPlantSymbolProvider uses, so the registered provider is
        /// always named "OP" with a localized label.
        /// </summary>
        public OpenPlantSymbolProvider ()
        {
            m_providerName = "OP";
            m_displayLabel = OPMCommon.Localized.GetString ( "OpenPlant" );
        }

        public string DisplayLabel
        {
            get { return m_displayLabel; }
        }

        /// <summary>
        /// Results go into the context passed by ref, and nothing is returned. If contextObject is
        /// neither a BMECObject nor an IECInstance, including when it is null, no symbol is added.
        /// </summary>
        [PermissionSet ( SecurityAction.LinkDemand )]
        public virtual void PublishSymbols ( ref ECContext context, object contextObject, System.Collections.Specialized.StringCollection requiredSymbolSets )
        {
            IECInstance netSys;
            IECInstance opItem;

            netSys = null;
            opItem = null;

            BMECObject opObject = null;
            try
                {
                // The as cast yields null rather than throwing when the type does not match, so a
                // non-BMECObject leaves opObject null and skips the first branch.
                opObject = contextObject as BMECObject;
                }
            catch ( Exception ex )
                {
                Debug.WriteLine ( ex.Message );
                Debug.WriteLine ( ex.StackTrace );
                try
                    {
                    opItem = contextObject as IECInstance;
                    }
                catch ( Exception ex2 )
                    {
                    Debug.WriteLine ( ex2.Message );
                    Debug.WriteLine ( ex2.StackTrace );
                    }
                }

            //// Add the OpenPlant Item
            if ( null != opObject )
                {
                ECInstanceList itemInstances = new ECInstanceList ();
                itemInstances.Add ( opObject.Instance );
                InstanceListSymbol objectSymbol = new InstanceListSymbol ( "OPITEM", itemInstances );
                context.AddSymbol ( objectSymbol );

                //// Add the Network or Pipeline
                ////-------------------------------------
                netSys = null;
                // Without a network system, the pipeline is found by the LINENUMBER property's
                // text. A missing, null or empty value skips the lookup, so netSys stays null. For
                // example, a LINENUMBER of "" falls through to the active-pipeline case below.
                if ( null == opObject.NetworkSystem )
                    {
                    IECPropertyValue lineNumberprop = ( ( IECValueContainer ) opObject.Instance ).FindPropertyValue ( "LINENUMBER", false, false, false);
                    if ( null != lineNumberprop && !(lineNumberprop.IsNull) && !(string.IsNullOrEmpty(lineNumberprop.StringValue)))
                        {
                        IECInstance pipelineIns = BMECApi.Instance.GetPipelineInstance ( lineNumberprop.StringValue );
                        if ( null != pipelineIns )
                            {
                            netSys = pipelineIns;
                            }
                        }
                    }
                else
                    {
                    netSys = opObject.NetworkSystem;
                    }
                // Only a pipeline resolved from the object itself reaches this branch, and its
                // relationships are filled in before it is published.
                if ( netSys != null )
                    {
                    ECInstanceList netInstances = new ECInstanceList ();
                    if ( null == netSys.GetRelationshipInstances () || netSys.GetRelationshipInstances ().Count == 0 )
                        {
                        // If the instance is not populated with relationship instances, retrieve them.
                        netSys = BMECApi.Instance.FindAllInformationOnInstance ( netSys );
                        }
                    netInstances.Add ( netSys );
                    InstanceListSymbol netSymbol = new InstanceListSymbol ( "PIPELINE", netInstances );
                    context.AddSymbol ( netSymbol );
                    }
                else if ( null != BMECApi.Instance.GetActivePipeline () )
                    {
                    ECInstanceList pipelineInstances = new ECInstanceList ();
                    pipelineInstances.Add ( BMECApi.Instance.GetActivePipeline () );
                    InstanceListSymbol pipelineSymbol = new InstanceListSymbol ( "PIPELINE", pipelineInstances );
                    context.AddSymbol ( pipelineSymbol );
                    }
                }
            else if ( null != opItem ) //// Just an OP Item - No Pipeline Information
                {
                ECInstanceList itemInstances = new ECInstanceList ();
                itemInstances.Add ( opItem );
                InstanceListSymbol objectSymbol = new InstanceListSymbol ( "OPITEM", itemInstances );
                context.AddSymbol ( objectSymbol );
                }
            else
                {
                // opItem is only assigned inside the catch above, so a plain IECInstance context
                // object is published here as OPITEM with no PIPELINE symbol.
                opItem = contextObject as IECInstance;
                if ( null != opItem )
                    {
                    ECInstanceList itemInstances = new ECInstanceList ();
                    itemInstances.Add ( opItem );
                    InstanceListSymbol objectSymbol = new InstanceListSymbol ( "OPITEM", itemInstances );
                    context.AddSymbol ( objectSymbol );
                    }
                }
        }

        /// <summary>
        /// Publishing keeps no per-call state, so there is nothing to release when usage ends.
        /// </summary>
        [PermissionSet ( SecurityAction.LinkDemand )]
        public virtual void SymbolUsageComplete ( StringCollection requiredSymbolSets )
        {
        }

        [PermissionSet ( SecurityAction.LinkDemand )]
        public virtual bool ProvidesSymbol ( string symbol )
        {
            // Every symbol name is answered true, including names PublishSymbols never adds.
            return true;
        }

        public virtual string Name
        {
            [PermissionSet ( SecurityAction.LinkDemand )]
            get { return m_providerName; }
        }

        /// <summary>
        /// No documentation is written to the writer.
        /// </summary>
        [PermissionSet ( SecurityAction.LinkDemand )]
        public virtual void DocumentSymbols ( XmlTextWriter xwriter )
        {
        }

        /// <summary>
        /// Keeps the registered provider so that registration happens at most once.
        /// </summary>
        private static OpenPlantSymbolProvider m_instance = null;

        public static void AddOpenPlantSymbolProvider ()
        {
            // Once m_instance is set, later calls neither create nor register another provider.
            if ( null == m_instance )
                {
                m_instance = new OpenPlantSymbolProvider ();
                Bentley.ECObjects.Expressions.ECSymbolProviderManager.GlobalSymbolProviderManager.AddSymbolsProvider ( m_instance );
                }
        }
    }
}
