/*
 * Acts as the ProStructures persistence strategy for a DGN repository connection: it locates and
 * registers the "ProStructures.02.00" schema when a supported reference is attached, and drops it
 * when a detach leaves the root model hierarchy unsupported. The attach and detach handlers share
 * m_schema, and the two detach handlers pass state through m_reEvaluateOnDetach, so detaching must
 * run before detached. The relationship helpers use m_schema to pick a relationship class by the
 * source and target class names. The named-group callback gathers unique element-handle pointers
 * into m_relatedElementsList. Appending and replacing instances throw, and the pre-processing,
 * post-processing and removal overrides do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
using Bentley.DGNECPlugin;
using Bentley.ECObjects.Instance;
using Bentley.Ustn.Element;
using Bentley.Ustn;
using static Bentley.MicroStation.AddIn;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;
using Bentley.Internal.MicroStation;

namespace Bentley.MicroStation.PublishDgn.ProStructures
{
    /// <summary>
    /// Configures the instances of ProStructures classes in the object instance and supports related services.
    /// </summary>
    public partial class ProStructuresPersistenceStrategy : PersistenceStrategy
    {
        private IECClass m_ecClass;
        /// <summary>
        /// Set only by HandleReferenceAttachedEvent and cleared by HandleReferenceDetachedEvent;
        /// the relationship helpers dereference it without a null check, so they need a located
        /// schema.
        /// </summary>
        private IECSchema m_schema;
        private int m_componentNumber = 1000;
        private HybridDictionary m_ModelToElementsCount;
        private HybridDictionary m_ModelToPsElementsExist;
        private bool m_PropertyEnablerMode;
        /// <summary>
        /// Raised by HandleReferenceDetachingEvent and read, then cleared, by
        /// HandleReferenceDetachedEvent; it carries the decision from the detaching phase to the
        /// detached phase.
        /// </summary>
        private bool m_reEvaluateOnDetach = false;
        /// <summary>
        /// While this is null, GetElementsFromNamedGroup returns at once and collects nothing, so
        /// the caller must assign a list before the scan.
        /// </summary>
        private IList<IntPtr> m_relatedElementsList;

        /// <summary>
        /// Appending instances is not supported.
        /// </summary>
        public override string AppendECInstance(InstanceArgs instanceArgs)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Disconnect from the given repository connection.
        /// </summary>
        /// <param name="repositoryConnection">The repository that we are disconnecting from.</param>
        public override void DgnRepositoryConnectionClosing(DgnRepositoryConnection repositoryConnection)
        {
            // Closing is handled entirely by the static extension handler; this strategy clears
            // none of its own fields here.
            ProStructuresDgnECPluginExtension.HandleRepositoryConnectionClosing(repositoryConnection);
        }
        /// <summary>
        /// Default No-Op
        /// </summary>
        public override void PostProcessOperations(DgnECOperationsContext operationsContext, IEnumerable<IECInstance> instances)
        {
        }

        /// <summary>
        /// Default No-Op
        /// </summary>
        public override void PreProcessOperations(DgnECOperationsContext operationsContext, IEnumerable<IECInstance> instances)
        {

        }

        /// <inheritdoc/>
        public override void RemoveECInstance(InstanceArgs instanceArgs)
        {
        }

        /// <summary>
        /// Replacing instances is not supported.
        /// </summary>
        public override void ReplaceECInstance(InstanceArgs instanceArgs)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Create a BP relationship among a given ProStructures elements. For example : GroupsToObjects relationship
        /// </summary>
        /// <param name="sourceECInstance">Source element</param>
        /// <param name="targetECInstance">Target element</param>
        private IECRelationshipInstance CreateAndAddRelationship
            (
                IECInstance sourceECInstance, IECInstance targetECInstance
            )
        {
            IECRelationshipInstance iECRI;
            IECRelationshipClass iECRC = null;
	        // Because && binds tighter than ||, this reads as "source not one of the four names,
	        // or target not one of the eleven names", so it passes only when both names are in
	        // their sets; for example Plates to Bolts returns null here.
	        if(("Groups" != sourceECInstance.ClassDefinition.Name)
	        && ("Assemblies" != sourceECInstance.ClassDefinition.Name)
	        && ("SubGroups" != sourceECInstance.ClassDefinition.Name)
	        && ("RebarBeam" != sourceECInstance.ClassDefinition.Name)
	        || (targetECInstance.ClassDefinition.Name != "Shapes") 
	        && (targetECInstance.ClassDefinition.Name != "ArcShapes")
	        && (targetECInstance.ClassDefinition.Name != "BendShapes")
	        && (targetECInstance.ClassDefinition.Name != "Plates")
	        && (targetECInstance.ClassDefinition.Name != "ArcPlates")
	        && (targetECInstance.ClassDefinition.Name != "BendPlates")
	        && (targetECInstance.ClassDefinition.Name != "VolBodies")
	        && (targetECInstance.ClassDefinition.Name != "Bolts")
	        && (targetECInstance.ClassDefinition.Name != "Groups")
	        && (targetECInstance.ClassDefinition.Name != "SubGroups")
	        && (targetECInstance.ClassDefinition.Name != "Rebar"))
	        {
                return null;
	        }

            // The source name alone chooses the class for Groups, Assemblies and SubGroups.
            // RebarBeam also needs a Rebar target, so RebarBeam to Plates passes the filter above
            // but gets no class and returns null below.
            if ("Groups" == sourceECInstance.ClassDefinition.Name)
            {
                iECRC = (IECRelationshipClass)this.m_schema.GetClass("GroupsToObjects");
            }
            else if ("Assemblies" == sourceECInstance.ClassDefinition.Name)
            {
                iECRC = (IECRelationshipClass)this.m_schema.GetClass("AssembliesToObjects");
            }
            else if ("SubGroups" == sourceECInstance.ClassDefinition.Name)
            {
                iECRC = (IECRelationshipClass)this.m_schema.GetClass("SubGroupsToObjects");
            }
            else if ("RebarBeam" == sourceECInstance.ClassDefinition.Name && "Rebar" == targetECInstance.ClassDefinition.Name)
            {
                iECRC = (IECRelationshipClass)this.m_schema.GetClass("RebarBeamToRebar");
            }

            // Null when no branch matched or GetClass found nothing; the cast on a class that
            // exists but is not a relationship class would already have thrown
            // InvalidCastException.
            if (null == iECRC) { return null; }
            
            iECRI = (IECRelationshipInstance)((IECClass)iECRC).CreateInstance();
            
            if (null == iECRI) { return null; }

            // Source and target are set before the instance goes into either collection, so both
            // ends hold a fully linked relationship.
            iECRI.Source = sourceECInstance;
            iECRI.Target = targetECInstance;

            IECRelationshipInstanceCollection ecRISc;
            // The same relationship instance goes into the source's collection and into the
            // target's, each only when that collection is non-null.
            ecRISc = sourceECInstance.GetRelationshipInstances();
            if (null != ecRISc)
            {
                ecRISc.Add(iECRI);
            }

            IECRelationshipInstanceCollection ecRITc;
            ecRITc = targetECInstance.GetRelationshipInstances();
            if (null != ecRITc)
            {
                ecRITc.Add(iECRI);
            }

            return iECRI; 
        }

        /// <summary>
        /// Callback used to collect the element handles of a named group
        /// </summary>
        unsafe private int GetElementsFromNamedGroup(DisplayPath* path, NamedGroup* groupP, int index, void* args) 
        {
            // Returns 1 without scanning when no list is set, and 0 after a full scan.
            if (null == m_relatedElementsList)
            {
                return 1;
            }

	        // The count is read again on each pass, and each entry's element and the path root are
	        // used to build one handle.
	        for (int scan = 0; scan < Module1.mdlDisplayPath_getCount(path); ++ scan)
	        {
                IElementRef* pIElementRef = Module1.mdlDisplayPath_getElem(path, scan);

                DgnModelRef* rootModel = Module1.mdlDisplayPath_getPathRoot(path);

                // If the memory is null, no handle is built, v stays null and the entry is skipped
                // by the zero check below.
                ElemHandle* memory = (ElemHandle*)Module1.AllocateMemory2(24);
                ElemHandle* v = null;
                bool constructed = false;
                try
                {
                    if (null != memory)
                    {
                        // constructed becomes true only if this call returns, so an exception from
                        // it reaches the finally block with constructed still false, and the
                        // memory is released before the exception propagates.
                        v = Module1.CreateElemHandleFromRef(memory, pIElementRef, rootModel);
                    }
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                    {
                        Module1.delete(memory);
                    }
                }

                // The handle's address is what gets stored, so duplicates are found by pointer
                // equality, not by element identity.
                IntPtr worker = (IntPtr) v;

                // Contains makes the list a set of distinct pointers, so the same handle pointer
                // is never stored twice.
                if (IntPtr.Zero != worker && ! m_relatedElementsList.Contains(worker))
                {
                    m_relatedElementsList.Add(worker);
                }
            }
            return 0;
        }

        /// <summary>
        /// Set the target class in the relationship
        /// </summary>
        private DirectedRelationship GetDirectedRelationship(IECClass sourceClass, IECClass targetClass )
	    {
            IECRelationshipClass iECRC = null;
	        // The same "both names in their sets" filter as CreateAndAddRelationship, with
	        // RebarSet added as a source. A Stirrup target passes even when the filter fails, so
	        // Plates to Stirrup reaches the branches below, matches none and returns null.
	        if(("Groups" != sourceClass.Name)
                && ("Assemblies" != sourceClass.Name)
                && ("SubGroups" != sourceClass.Name)
	            && ("RebarBeam" != sourceClass.Name)
                && ("RebarSet" != sourceClass.Name)
	            || (targetClass.Name != "Shapes")
                && (targetClass.Name != "ArcShapes")
                && (targetClass.Name != "BendShapes")
                && (targetClass.Name != "Plates")
                && (targetClass.Name != "ArcPlates")
                && (targetClass.Name != "BendPlates")
                && (targetClass.Name != "VolBodies")
                && (targetClass.Name != "Bolts")
                && (targetClass.Name != "Groups")
                && (targetClass.Name != "SubGroups")
                && ("Rebar" != targetClass.Name))
            {
	            // Stirrup is not in the target set, so this is how RebarBeam to Stirrup gets
	            // through to the RebarBeamToStirrup branch.
	            if("Stirrup" != targetClass.Name)
                {
	                return null;
	            }
            }

            // Groups, Assemblies and SubGroups map by source alone. RebarBeam maps to Rebar or
            // Stirrup, and RebarSet maps only to Rebar, so RebarSet to Stirrup gets no class.
            if ("Groups" == sourceClass.Name)
            {
                iECRC = (IECRelationshipClass)m_schema.GetClass("GroupsToObjects");
            }
            else if("Assemblies" == sourceClass.Name)
            {
                iECRC = (IECRelationshipClass)m_schema.GetClass("AssembliesToObjects");
            }
            else if("SubGroups" == sourceClass.Name)
            {
                iECRC = (IECRelationshipClass)m_schema.GetClass("SubGroupsToObjects");
            }
	        else if("RebarBeam" == sourceClass.Name && "Rebar" == targetClass.Name)
	        {
                iECRC = (IECRelationshipClass)m_schema.GetClass("RebarBeamToRebar");
	        } 
            else if("RebarBeam" == sourceClass.Name && "Stirrup" == targetClass.Name)
	        {
                iECRC = (IECRelationshipClass)m_schema.GetClass("RebarBeamToStirrup");
            } 
            else if("RebarSet" == sourceClass.Name && "Rebar" == targetClass.Name)
	        {
                iECRC = (IECRelationshipClass)m_schema.GetClass("RebarSetToRebar");
            }
          
            if (null == iECRC) { return null; }

            // The relationship is always returned in the forward direction, from source class to
            // target class.
            return new DirectedRelationship(iECRC, RelatedInstanceDirection.Forward);
	    }

        /// <summary>
        /// Check if ModelRef contains prosteel elements
        /// </summary>
        /// <param name="ModelRef"></param>
        /// <returns>true if model contain prosteel elements</returns>
        unsafe bool IsProsteelModel(DgnModelRef* ModelRef)
        {
            // Passes the model and true to CalculateElementCount and returns its result unchanged.
            return CalculateElementCount(ModelRef, true);
        }

        /// <summary>
        /// Handle the ReferenceAttached event by checking if itreferences a ProSteel model
        /// </summary>
        /// <param name="repositoryConnection">The entity repository.</param>
        /// <param name="eventArgs">The attached event arguments, containing informatin about the attaching model(s).</param>
        internal unsafe void HandleReferenceAttachedEvent(DgnRepositoryConnection repositoryConnection, ReferenceAttachedEventArgs eventArgs)
        {
            // The attachment is cast to ModelReference to get the native model pointer that the
            // hierarchy check needs.
            DgnModelRef* modelRef = (DgnModelRef*)((ModelReference)eventArgs.ReferenceAttachment).DgnModelRefPtr;

            // The check uses the connection's model iteration mask with false, the same arguments
            // as both detach handlers.
            if (IsModelRefHierarchySupported(modelRef, repositoryConnection.ModelIterationMask, false))
            {
                // The schema is located and registered once; later supported attaches leave it as
                // it is.
                if (null == this.m_schema)
                {
                    IECSchema schema = Bentley.ECObjects.ECObjects.LocateSchema("ProStructures.02.00");
                    this.m_schema = schema;

                    // If the lookup returns null, m_schema stays null, so the next supported
                    // attach tries to locate it again.
                    if (null != schema)
                    {
                        base.AddHandledSchema(schema);
                    }                
                }
            }
        }          
        /// <summary>
        /// Handle the ReferenceDetaching event by checking if the model is of proSteel type
        /// </summary>
        /// <param name="repositoryConnection">The entity repository</param>
        /// <param name="eventArgs">The detached event arguments, containing information about the detaching model(s).</param>
        internal unsafe void HandleReferenceDetachingEvent(DgnRepositoryConnection repositoryConnection, ReferenceDetachedEventArgs eventArgs)
        {
            // Cleared first so that a detach of an unsupported reference, or one made while no
            // schema is loaded, cannot leave an earlier decision in place.
            m_reEvaluateOnDetach = false;

            if (null != this.m_schema)
            {
                DgnModelRef* modelRef = (DgnModelRef*)((ModelReference)eventArgs.ReferenceAttachment).DgnModelRefPtr;

                // Only flags a recheck; nothing is removed yet, because the reference is still
                // attached at this point.
                if (IsModelRefHierarchySupported(modelRef, repositoryConnection.ModelIterationMask, false))
                {
                    m_reEvaluateOnDetach = true;
                }
            }
        }

        /// <summary>
        /// Handle the ReferenceDetached event, remove the proSteel schema
        /// </summary>
        /// <param name="repositoryConnection">The entity repository.</param>
        internal unsafe void HandleReferenceDetachedEvent(DgnRepositoryConnection repositoryConnection)
        {
            // When no detaching event set the flag, a detached event changes nothing.
            if (m_reEvaluateOnDetach)
            {
                m_reEvaluateOnDetach = false;

                // After the detach, the whole hierarchy is checked again from the root model,
                // because other attached references may still be supported.
                DgnModelRef* modelRef = (DgnModelRef*)repositoryConnection.RootModel;

                // For example, detaching one of two supported references leaves the root hierarchy
                // supported, so the schema is kept.
                if (!IsModelRefHierarchySupported(modelRef, repositoryConnection.ModelIterationMask, false))
                {
                    // The handled schemas are removed and m_schema is cleared, so the next
                    // supported attach locates and registers the schema again.
                    RemoveAllHandledSchemas();
                    this.m_schema = null;
                }
            }
        }
    }
} // namespace Bentley.MicroStation.PublishDgn.ProStructures
