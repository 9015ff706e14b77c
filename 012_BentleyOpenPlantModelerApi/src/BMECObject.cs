/*
 * Wraps an EC instance describing a mechanical component together with its parametric component
 * object, its regular and tap ports, native model and element references, network system and
 * segment, and a change set used to persist edits. Each constructor bumps the BMECApi object
 * count, optionally registers the object in the API's collection, and then initialises through
 * PerformInit, CreateByElementHandle or Init. When the component instance already has a persistent
 * id, port edits are queued in _portChanges; CommitPortChanges later commits them in their own
 * change sets, deletions before additions, while InitChangeSet fills the main change set with
 * modified or new instances and their component-to-port relationships. Property helpers read and
 * write values by name and hand unit conversion to UnitUtility. Disposal removes any graphics
 * cache entry, history marks and resources, and decrements the object count once.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Controls;
using Bentley.DgnPlatform;
using Bentley.DgnPlatform.Elements;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Schemas = Bentley.ECObjects.Schema;
using Bentley.EC.Persistence;
using Bentley.Building.Mechanical.Components;
using OPMCommon;
using Bentley.ECObjects;
using Bentley.ApplicationFramework.Interfaces;
using CE = Bentley.Building.Mechanical.Components.ComponentException;
using BMP = Bentley.ECObjects.Instance;
using BMC = Bentley.ECObjects.Schema;
using BPC = Bentley.Collections;
using GNS = Bentley.GeometryNET;
using UT = Bentley.Plant.CommonTools.UnitUtility;

namespace Bentley.OpenPlant.Modeler.Api {
	/// <summary>
	/// A class that is a shell around the IBMechComponent Interface class to allow
	/// for direct use of BMECH functions from managed code
	/// </summary>
	/// 
	public unsafe partial class BMECObject: IBMECObject, IDisposable {
		/// <summary>
		/// Private Data
		/// </summary>
		IECInstance			_instance;
		/// <summary>
		/// Parametric component built from the instance by createComponentInstance; IsParametric is
		/// true exactly when this is non-null, and AllowGraphicsUpdate falls back to it when
		/// UPDATE_GRAPHICS has no value.
		/// </summary>
		IBMechComponent		_component;
		/// <summary>
		/// Main change set filled by InitChangeSet; CommitPortChanges removes from it any port or
		/// relationship it has already committed on its own.
		/// </summary>
		ChangeSet			_changeSet;
		string				_placementTool;
		/// <summary>
		/// Native pointer to the model; the default constructor and ClearPersistentData point it at
		/// the active model.
		/// </summary>
		DgnModelRef*		_modelRef;
		IECInstance			_networkSystem;
		IECInstance			_networkSegment;
		ElementRefBase*		_elementRef;
		/// <summary>
		/// Tap ports are kept apart from _ports: OrderPorts sorts them together but renumbers only
		/// regular ports, and CreatePortList appends tap ports after the regular ones.
		/// </summary>
		List<Port>			_tapPorts;
		/// <summary>
		/// Regular ports; OrderPorts gives them IDs 1..n in sorted order and copies them into the
		/// component's Ports list after every change.
		/// </summary>
		List<Port>			_ports;
		IPropertyContainer	_propertyContainer;
		GNS.DTransform3d	_transform;
		IECInstance			_relatedInstance;
		bool				_enableBaseline;
		BMdJustification	_justification;
		NetworkSystemInfo	_networkSystemInfo;
		BMdElementType		_elementType;
		EditElementHandle*	_nonParametricElement;	// native pointer to edit element handle of non-intelligent elements
		bool				_isReadOnly;
		bool				_addRelationships;
		bool				_freeNonParametricElement;
		bool				_isAssociatedComponent;
		/// <summary>
		/// Stack of snapshots pushed by CreateMark; Undo and ClearMark pop the most recent one
		/// first.
		/// </summary>
		Stack<MarkEntry>	_history;
		/// <summary>
		/// Set to Error at the start of createComponentInstance and to Success0 only when a
		/// component was built.
		/// </summary>
		BMErrorStatus		_errorStatus;
		/// <summary>
		/// Guards ReleaseObject so its teardown and the object count decrement happen only once.
		/// </summary>
		bool				_disposed				= false;
		List<IECRelationshipInstance> _relationships;
		List<PortChangesEntry>	_portChanges;        	// allows for port updates outside the commit for components
		/// <summary>
		/// Zero means no cache entry; ReleaseObject removes a non-zero id from the API's
		/// GraphicsCache.
		/// </summary>
		uint				_legacyGraphicsId;		// for legacy drawing component symbols stored in a graphics cache system

		/// <summary>
		/// Clear MCS data
		/// </summary> 
		private void ClearMcsData() {
			// Clears OPMS data on every regular port instance first and then on the component
			// instance; tap ports are not visited.
			var api = BMECApi.Instance;

			foreach( var port in _ports ) {
				api.ClearOPMSData( port.Instance );
			}

			api.ClearOPMSData( _instance );
		}
		/// <summary>
		/// Clear ec instance and their relationships from memory
		/// </summary>
		private void Clear() {
			// Disposes and drops ports, tap ports, the instance, relationships, component, change
			// set, network system and segment. Both port lists are read before any null check and
			// are left null, so Init has to rebuild them before Clear or any port method runs
			// again, as the AllowGraphicsUpdate setter does.
			_elementRef			= null;

			foreach( Port port in _ports ) {
				(port as IDisposable)?.Dispose();
			}

			_ports.Clear();
			(_ports as IDisposable)?.Dispose();
			_ports                  = null;

			foreach( Port port in _tapPorts ) {
				(port as IDisposable)?.Dispose();
			}

			_tapPorts.Clear();
			(_tapPorts as IDisposable)?.Dispose();
			_tapPorts               = null;


			var instance            = _instance;

			if( null != instance ) {
				(instance as IDisposable)?.Dispose();
				_instance           = null;
			}

			var rels                = _relationships;

			if( null != rels ) {
				foreach( var rel in rels ) {
					(rel as IDisposable)?.Dispose();
				}

				_relationships.Clear();
				(_relationships as			IDisposable)?.Dispose();
				_relationships			= null;
			}

			if( null != _placementTool) {
				_placementTool			= null;
			}

			var component			= _component;

			if( null != component) {
				(component as IDisposable)?.Dispose();
				_component			= null;
			}

			var changeSet			= _changeSet;

			if (null != changeSet) {
				changeSet.Dispose();
				_changeSet          = null;
			}

			var networkSystem   = _networkSystem;

			if( null != networkSystem ) {
				(networkSystem as IDisposable)?.Dispose();
				_networkSystem		= null;
			}

			var networkSegment  = _networkSegment;

			if( null != networkSegment ) {
				(networkSegment as IDisposable)?.Dispose();
				_networkSegment		= null;
			}
		}
		/// <summary>
		/// Create port object using port instance
		/// </summary>
		private Port CreatePort( IECInstance instance ) {
			// Returns null for a null instance and also when Port.createPort yields nothing for
			// the instance's class name; otherwise the new port is bound to the given instance.
			if( null == instance)
				return null;

			Port port				= Port.createPort( instance.ClassDefinition.Name );

			if( null != port ) {
				port.Instance			= instance;
			}

			return port;
		}
		/// <summary>
		/// Recalculate expressions
		/// </summary>
		private void RecalculateExpressions() {
			// Resets every calculated property of the instance to NotCalculatedYet so each one is
			// evaluated again on its next read; ordinary values are not touched.
			foreach (IECPropertyValue v in _instance) {
				if (null != v) {
					if (v is IECCalculatedPropertyValue cpv) {
						if (null != cpv) {
							cpv.State			= CalculatedPropertyState.NotCalculatedYet;
						}
					}
				}
			}
		}
		/// <summary>
		/// Commit port changes outside change set
		/// </summary>
		private void CommitPortChanges() {
			// Commits the queued port edits outside the main change set, one entry per commit.
			// Nothing happens when the queue is null or empty; afterwards the queue is disposed
			// and set to null, and ReplacePort, Add_Port, RemovePort and ClearPorts create it
			// again on demand.
			var portChanges			= _portChanges;

			if( null == portChanges || 0 == portChanges.Count)
				return;

			// port changsets are managed outside the component changesets
			// these are the ones that get re-ordered differently if deleted and added back in

			IECRelationshipInstanceCollection rels	= _instance.GetRelationshipInstances();
			var api					= BMECApi.Instance;
			var cs					= new ChangeSet();

			foreach( PortChangesEntry pce in _portChanges) {
				// Deletions run in a first pass so removed ports and relationships are committed
				// before any replacement is added; only port entries, not relationship entries,
				// get the PARENT_INSTANCE link.
				if( ChangeSetElementState.Deleted == pce.State) {
					if( null == pce.Instance as IECRelationshipInstance )
						pce.Instance.ExtendedDataValueSetter["PARENT_INSTANCE"]	= _instance;

					// make sure to remove from changeset container if it exists
					if( null != _changeSet && _changeSet.InChangeSet( pce.Instance )) {
						_changeSet.Remove( pce.Instance );
					}

					// The scratch change set is cleared after each commit so it holds exactly one
					// entry per CommitChangeSet call.
					cs.Add( pce.Instance, pce.State );
					api.Persistence.CommitChangeSet( cs );
					cs.Clear();
				}
			}

			// Second pass for additions: each new port is committed together with a freshly
			// created component-to-port relationship whose source is this instance and target the
			// port.
			foreach( PortChangesEntry pce in _portChanges) {
				if( ChangeSetElementState.New == pce.State) {
					pce.Instance.ExtendedDataValueSetter["PARENT_INSTANCE"]	= _instance;
					cs.Add( pce.Instance, pce.State );

					IECRelationshipInstance rel		= BMECInstanceManager.Instance.CreateECInstance( _networkSystemInfo.ComponentToPortRelation ) as IECRelationshipInstance;

					// Both ids are temporary labels for instances that have no persistent id yet;
					// the relationship label is built from the port's id.
					pce.Instance.InstanceId			= "new port";
					rel.InstanceId					= "new relationship instance for " + pce.Instance.InstanceId;

					rel.Source						= _instance;
					rel.Target						= pce.Instance;

					// Adding the relationship to the instance's own collection keeps navigation
					// from the component to the new port in memory.
					rels.Add( rel );

					cs.Add( rel, ChangeSetElementState.New );
					api.Persistence.CommitChangeSet( cs );
					cs.Clear();

					// As with deletions, the committed relationship is taken out of the main
					// change set if it had been placed there.
					if( null != _changeSet && _changeSet.InChangeSet( rel ) ) {
						_changeSet.Remove( rel );
					}
				}
			}

			cs.Dispose();

			foreach( PortChangesEntry pce in _portChanges) {
				(pce as IDisposable)?.Dispose();
			}
	
			_portChanges.Clear();
			(_portChanges as IDisposable)?.Dispose();
			_portChanges			= null;
		}
		/// <summary>
		/// Initialize change set
		/// </summary>
		protected void InitChangeSet() {
			// Builds the change set that persists this component. A persistent instance is marked
			// modified along with its persisted ports, and ports without persistent ids are added
			// as new with new relationships; a non-persistent instance is added as new, optionally
			// with related targets, and all its port relationships are rebuilt from clones.
			var api					= BMECApi.Instance;

			// A change set created earlier, such as the baseline one from EnableBaseline, is
			// reused rather than replaced.
			if( null == _changeSet ) {
				_changeSet			= new ChangeSet();
			}

			if( BMECApi.Instance.IsPersistentId( _instance.InstanceId) ) {
				_changeSet.Add( _instance );
				_changeSet.MarkModified( _instance );

				// if not an associated component update ports and relationship to them
				if( !_isAssociatedComponent ) {
					foreach( Port port in _ports ) {
						if( BMECApi.Instance.IsPersistentId( port.Instance.InstanceId) ) {
							_changeSet.Add( port.Instance );
							_changeSet.MarkModified( port.Instance );
						}
						else {
							// A port that was never persisted needs a new relationship from this
							// component, and both go into the change set as New.
							IECRelationshipInstance rel	= BMECInstanceManager.Instance.CreateECInstance( _networkSystemInfo.ComponentToPortRelation ) as IECRelationshipInstance;
							port.Instance.InstanceId		= "new port";
							_changeSet.Add( port.Instance, ChangeSetElementState.New );

							rel.Source						= _instance;
							rel.Target						= port.Instance;

							_changeSet.Add( rel, ChangeSetElementState.New );

							port.Instance.ExtendedDataValueSetter["PARENT_INSTANCE"]	= _instance;
							// UPDATING_DATA_ONLY is set on the component whenever at least one
							// non-persistent regular port was found on a persisted component.
							_instance.ExtendedDataValueSetter["UPDATING_DATA_ONLY"]		= true;
						}
					}
				}

				// Tap ports follow the same rule: persisted ones are marked modified, others are
				// added as New with a relationship.
				foreach( TapPort port in _tapPorts ) {
					if( BMECApi.Instance.IsPersistentId( port.Instance.InstanceId) ) {
						_changeSet.Add( port.Instance );
						_changeSet.MarkModified( port.Instance );
					}
					else {
						IECRelationshipInstance rel	= BMECInstanceManager.Instance.CreateECInstance( _networkSystemInfo.ComponentToPortRelation ) as IECRelationshipInstance;
						port.Instance.InstanceId		= "port";
						_changeSet.Add( port.Instance, ChangeSetElementState.New );

						rel.Source						= _instance;
						rel.Target						= port.Instance;

						_changeSet.Add( rel, ChangeSetElementState.New );
					}
				}
			}
			else {
				// used to filter out the relationships when not needed
				bool filterRelationships	= (BMdElementType.CustomItem == _elementType || _addRelationships) ? true:false;

				// the component itself should be fine in the change set once marked as persistence updated
				// persistence modified was causing some problems with missing relationships
				_changeSet.Add( _instance, ChangeSetElementState.New, false );

				// remove relative relationships that are not yet persistent instances
				if( filterRelationships ) {
					// Port and segment relationships are skipped here; for any other relationship
					// the target is added as Modified when its id is persistent or as New when
					// not, unless already present, and the relationship itself is added as New
					// once.
					foreach( IECRelationshipInstance rel in _instance.GetRelationshipInstances() ) {
						if( _networkSystemInfo.ComponentToPortRelation != rel.ClassDefinition.Name &&
							_networkSystemInfo.NetworkSegmentToComponentRelation != rel.ClassDefinition.Name ) {
							if( !_changeSet.InChangeSet( rel.Target ) && BMECApi.Instance.IsPersistentId( rel.Target.InstanceId ) ) {
								_changeSet.Add( rel.Target, ChangeSetElementState.Modified);
							}
							else if( !_changeSet.InChangeSet( rel.Target ) && !BMECApi.Instance.IsPersistentId( rel.Target.InstanceId ) ) {
								_changeSet.Add( rel.Target, ChangeSetElementState.New);
							}

							if( !_changeSet.InChangeSet( rel ) ) {
								_changeSet.Add( rel, ChangeSetElementState.New );
							}
						}
					}
				}

				// The same id ClearPersistentData assigns; set after the relationship scan above.
				_instance.InstanceId		= "mechanical";

				// remove connection to non-intelligent ports
				if( !_isAssociatedComponent ) {
					// Every relationship of the instance is dropped and one new component-to-port
					// relationship is created per regular port. Each port instance is replaced by
					// a clone, so the Port objects now refer to the copies held in the change set.
					_instance.GetRelationshipInstances().Clear();

					foreach( Port port in _ports ) {
						IECRelationshipInstance rel	= BMECInstanceManager.Instance.CreateECInstance( _networkSystemInfo.ComponentToPortRelation ) as IECRelationshipInstance;
						port.Instance				= (port.Instance as ICloneable).Clone() as IECInstance;
						port.Instance.InstanceId	= "port";
						_changeSet.Add( port.Instance, ChangeSetElementState.New );

						rel.Source					= _instance;
						rel.Target					= port.Instance;

						_changeSet.Add( rel, ChangeSetElementState.New );
					}
				}
			}
		}
		/// <summary>
		/// Gets the connected Components
		/// </summary>
		internal int GetConnectedComponents( ElementAgenda* agenda ) {
			// Collects into the agenda the elements of components joined to this one. For each
			// port, regular and tap, with a non-empty ConnectedTo value, the value is resolved to
			// an element, its instance is found, and components related to that instance backward
			// through the component-to-port relationship are inserted with the connected element's
			// model ref. CreatePortList reorders the ports as a side effect; the return value is
			// always 0.
			BMECApi api = BMECApi.Instance;

			string portRel						= _networkSystemInfo.ComponentToPortRelation;

			string nextValues					= null;

			List<Port> ports					= CreatePortList();

			foreach( Port port in ports ) {
				string connectedTo = port.ConnectedTo;
				if ( "" != connectedTo ) {
					ElementRefBase* elemRefBase = null;
					DgnModelRef* modelRef = null;
					nextValues = "";
					// Ports whose ConnectedTo value cannot be resolved to an element are skipped
					// without error.
					if ( api.GetElementRefInfo( out modelRef, out elemRefBase, out nextValues, connectedTo ) ) {
						// get the instance of elemRefBase
						IECInstance instance = api.FindInstance( elemRefBase, modelRef );

						// using the portRel find the related Instances
						RelatedInstanceArgs args = new RelatedInstanceArgs(
							instance,
							_networkSystemInfo.Component,
							portRel,
							RelatedInstanceDirection.Backward
						);
						foreach ( IECInstance instance2 in api.FindRelatedInstances( args ) ) {
							agenda->Insert( api.GetElementRef( instance2 ), modelRef, false );
						}

						(args as IDisposable)?.Dispose();
					}
				}
			}
			ports.Clear();
			(ports as IDisposable)?.Dispose();
            return 0;
		}
		/// <summary>
		/// Get the instance of the component based on its element ref
		/// </summary>
		/// <param name="elmHandle"></param>
		public BMECObject( EditElementHandle* elmHandle) {
			// Builds the object from an existing element through CreateByElementHandle after
			// registering it with the API's object count.
			BMECApi.Instance.IncBMECObjectCount();

			if( BMECApi.Instance.CollectBMECObjects ) {
				BMECApi.Instance.AddBMECObjectToCollection( this );
			}

			CreateByElementHandle( elmHandle );
		}
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="instance"></param>
		/// <param name="numberPropertyValue"></param>
		public	BMECObject( IECInstance instance, int numberPropertyValue) {
			// The number value is handed to PerformInit; the single-argument constructor passes -1
			// instead.
			BMECApi.Instance.IncBMECObjectCount();

			if( BMECApi.Instance.CollectBMECObjects ) {
				BMECApi.Instance.AddBMECObjectToCollection( this );
			}

			PerformInit( instance, numberPropertyValue );
		}
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="instance"></param>
		public	BMECObject( IECInstance instance) {
			BMECApi.Instance.IncBMECObjectCount();

			if( BMECApi.Instance.CollectBMECObjects ) {
				BMECApi.Instance.AddBMECObjectToCollection( this );
			}

			PerformInit( instance, -1 );
		}
		/// <summary>
		/// Constructor
		/// </summary>
		public	BMECObject() {
			// An empty object bound to the active model with no element; Init receives a null
			// instance and false for clearing change sets.
			_modelRef				= Mstn.mdlModelRef_getActive();
			_elementRef				= null;

			BMECApi.Instance.IncBMECObjectCount();

			if( BMECApi.Instance.CollectBMECObjects ) {
				BMECApi.Instance.AddBMECObjectToCollection( this );
			}

			Init( null, false, -1 );
		}
		/// <summary>
		/// Dispose the object rather than letting it be picked up by the garbage collector
		/// </summary>
		private void ReleaseObject() {
			// Runs the teardown once, guarded by _disposed, and decrements the API's object count
			// only on that first call; later calls only clear _elementRef.
			if( !_disposed ) {
				if( 0 != _legacyGraphicsId ) {
					BMECApi.Instance.GraphicsCache.Remove( _legacyGraphicsId );
				}

				// The BMECH_OBJECT entry is removed from the instance's extended data before the
				// references to the instance are dropped.
				if( null != _instance && null != _instance.ExtendedData && _instance.ExtendedData.ContainsKey( "BMECH_OBJECT" )) {
					_instance.ExtendedData.Remove( "BMECH_OBJECT" );
				}

				ClearHistory();
				ClearResources();

				_instance				= null;
				_component				= null;
				_relatedInstance		= null;

				_networkSystem			= null;
				_networkSegment			= null;

				List<IECRelationshipInstance> rels	= _relationships;
				if( null != rels ) {
					rels.Clear();
					_relationships		= null;
				}

				List<PortChangesEntry> pcs = _portChanges;
				if( null != pcs ) {
					pcs.Clear();
					_portChanges		= null;
				}

				GC.SuppressFinalize( this );

				BMECApi.Instance.DecBMECObjectCount();

				_disposed				= true;
			}

			_elementRef					= null;

		}
		/// <summary>
		/// Create the component from the component instance
		/// </summary>
		/// <returns></returns>
		public IBMechComponent createComponentInstance() {
			// Status starts as Error and becomes Success0 only when GetComponentClassFromInstance
			// returns a component; that call may also rewrite _placementTool through its ref
			// parameter. Any previous component is disposed first, and a new one gets a link back
			// to this object.
			_errorStatus								= BMErrorStatus.Error;

			if( null != _component) {
				(_component as IDisposable)?.Dispose();
				_component					= null;
			}

			IBMechComponent	component					= GetComponentClassFromInstance( _instance, ref _placementTool );
			_component									= component;

			if( null != _component) {
				_errorStatus							= BMErrorStatus.Success0;
				_component.BMECObject		= this;
			}

			return _component;
		}
		/// <summary>
		/// Add a relationship to the navigation arrays
		/// </summary>
		/// <param name="relationship"></param>
		public void AddRelationship( IECRelationshipInstance relationship ) {
			// A relationship is recorded only when it has this instance as source or target, the
			// instance has no persistent id yet and the relationship is not already in the list;
			// relationships of persisted components are ignored.
			if( null != relationship) {
				if( relationship.Source == _instance || relationship.Target == _instance) {
					if( !BMECApi.Instance.IsPersistentId( _instance.InstanceId) ) {
						if( !_relationships.Contains( relationship) ) {
							_relationships.Add( relationship);
						}
					}
				}
			}
		}
		/// <summary>
		/// Reorder the ports 
		/// </summary>
		public void OrderPorts() {
			// Runs only when there are at least two regular ports. Regular and tap ports are
			// merged, sorted by Order from highest to lowest, and only the regular ones are
			// renumbered from 1; e.g. regular ports with Order 1, 3 and 2 end in the order 3, 2, 1
			// and get IDs 1, 2 and 3. The component's Ports list is then rebuilt from the result.
			var ports			= _ports;

			if( null != ports && 1 < ports.Count ) {
				List<Port> portSorter	= new List<Port>();
				portSorter.AddRange( _ports);

				var tapPorts			= _tapPorts;
				if( null != tapPorts && 0 != tapPorts.Count) {
					portSorter.AddRange( _tapPorts);
				}

				_ports.Clear();
				_tapPorts.Clear();

				// sort the ports
				portSorter.Sort( ( x,y )	=> y.Order.CompareTo( x.Order ) );

				int count				= 1;
				foreach( Port port in portSorter) {
					// skip tap ports
					if( null == port as TapPort) {
						port.ID			= count++;
						_ports.Add( port );
					}
				}

				// Tap ports keep their IDs and go back in the sorted sequence, after the regular
				// ports have been renumbered.
				foreach( Port port in portSorter) {
					if( null != port as TapPort) {
						_tapPorts.Add( port );
					}
				}

				// The component keeps its own copy of the port list, so it has to be refilled
				// after every change to _ports.
				IBMechComponent cmp		= _component;
				if( null != cmp) {
					cmp.Ports.Clear();
					_component.Ports.AddRange( _ports);
				}

				// clear the sorted list
				portSorter.Clear();
				(portSorter as IDisposable)?.Dispose();
			}
		}
		/// <summary>
		/// Replaces one port for another
		/// </summary>
		/// <param name="newPort"></param>
		/// <param name="oldPort"></param>
		public virtual void ReplacePort( Port newPort, Port oldPort) {
			// oldPort must be in _ports: its index is taken before removal so the new port lands
			// in the same slot with the same ID. RemovePort queues the deletion for persisted
			// ports, and the new port is queued as New when the component is persisted.
			int nth						= _ports.IndexOf( oldPort );
			newPort.ID					= oldPort.ID;
			RemovePort( oldPort );

			if( BMECApi.Instance.IsPersistentId( _instance.InstanceId) ) {
				PortChangesEntry pce	= new PortChangesEntry( newPort, ChangeSetElementState.New );

				if( null == _portChanges) {
					_portChanges		= new List<PortChangesEntry>();
				}
				_portChanges.Add( pce );
			}

			_ports.Insert( nth, newPort );

			IBMechComponent cmp			= _component;
			if( null != cmp) {
				cmp.Ports.Clear();
				_component.Ports.AddRange( _ports);
			}

		}
		/// <summary>
		/// Rebuilds this object from another instance. clearChangeSets is the negation of the
		/// current UPDATE_GRAPHICS value, or false when it is missing or null; e.g. UPDATE_GRAPHICS
		/// false makes Init clear change sets.
		/// </summary>
		public void ReInitialize( IECInstance instance ) {
			bool clearChangeSets;

			IECPropertyValue v		= Instance.GetPropertyValue( "UPDATE_GRAPHICS" );
			clearChangeSets			= false;
			if( null != v) {
				if( !v.IsNull) {
					bool b			= (bool)v.NativeValue;
					clearChangeSets	= !b;
				}
			}

			IECInstance vb;

			// when reinitializing the regular branch point back to a custom branch point keep the new placement type for nozzles
			if( null != (vb = _instance) && BMECApi.Instance.InstanceDefinedAsClass(vb, "NOZZLE", true) ) {
				// copy placement type from the custom branch point
				IECPropertyValue vo		= _instance.GetPropertyValue( "TYPE_FOR_DATUM" );
				IECPropertyValue vp		= _instance.GetPropertyValue( "PLACEMENT_TYPE" );

				if( null != vo && vo.StringValue == "Freeform") {
					instance["PLACEMENT_TYPE"].StringValue	= vp.StringValue;
					instance["TYPE_FOR_DATUM"].StringValue	= "Freeform";
				}
			}

			Init( instance, clearChangeSets, -1 );
		}
		/// <summary>
		/// On a persisted component every regular port is queued for deletion together with its
		/// first matching component-to-port relationship, whether or not the port itself is
		/// persisted, unlike RemovePort. Tap ports stay in place, and the component's port list
		/// ends up empty.
		/// </summary>
		public virtual void ClearPorts() {
			if( BMECApi.Instance.IsPersistentId( _instance.InstanceId) ) {
				if( null == _portChanges) {
					_portChanges			= new List<PortChangesEntry>();
				}

				foreach( Port port in _ports) {
					IECRelationshipInstanceCollection rels	= _instance.GetRelationshipInstances();

					foreach( IECRelationshipInstance rel in rels) {
						if( _networkSystemInfo.ComponentToPortRelation == rel.ClassDefinition.Name && rel.Target.InstanceId == port.Instance.InstanceId) {
							// Enumeration stops right after the removal, so the modified
							// collection is not read again; only one relationship per port is
							// queued.
							rels.Remove( rel);
							_portChanges.Add( new PortChangesEntry( rel, ChangeSetElementState.Deleted ) );
							break;
						}
					}

					_portChanges.Add( new PortChangesEntry( port, ChangeSetElementState.Deleted) );
				}
			}

			_ports.Clear();

			IBMechComponent cmp			= _component;
			if( null != cmp) {
				cmp.Ports.Clear();
				_component.Ports.AddRange( _ports);
			}
		}
		/// <summary>
		/// The new port is queued as New only when the component is persisted. A port with ID 0
		/// gets the next number, e.g. 3 when two ports exist, and OrderPorts may then renumber all
		/// regular ports by Order.
		/// </summary>
		public virtual void Add_Port( Port port) {
			if( BMECApi.Instance.IsPersistentId( _instance.InstanceId) ) {
				PortChangesEntry pce	= new PortChangesEntry( port, ChangeSetElementState.New );

				if( null == _portChanges) {
					_portChanges		= new List<PortChangesEntry>();
				}
				_portChanges.Add( pce );
			}

			if( 0 == port.ID) {
				port.ID					= _ports.Count + 1;
			}

			_ports.Add( port );

			OrderPorts();
		}
		/// <summary>
		/// Deletion is queued only when both the component and the port have persistent ids; a port
		/// that was never persisted is just dropped from the list.
		/// </summary>
		public virtual void RemovePort( Port port) {
			if( BMECApi.Instance.IsPersistentId( _instance.InstanceId) && BMECApi.Instance.IsPersistentId( port.Instance.InstanceId) ) {
				IECRelationshipInstanceCollection rels	= _instance.GetRelationshipInstances();
				if( null == _portChanges) {
					_portChanges			= new List<PortChangesEntry>();
				}

				foreach( IECRelationshipInstance rel in rels) {
					if( _networkSystemInfo.ComponentToPortRelation == rel.ClassDefinition.Name && rel.Target.InstanceId == port.Instance.InstanceId) {
						rels.Remove( rel);
						_portChanges.Add( new PortChangesEntry( rel, ChangeSetElementState.Deleted ) );
						break;
					}
				}

				_portChanges.Add( new PortChangesEntry( port, ChangeSetElementState.Deleted) );
			}

			_ports.Remove( port );

			IBMechComponent cmp			= _component;
			if( null != cmp) {
				cmp.Ports.Clear();
				_component.Ports.AddRange( _ports);
			}
		}
		/// <summary>
		/// Clears the mark
		/// </summary>
		public	void ClearHistory() {
			// Disposes every stored mark and empties the stack without rolling any of them back.
			Stack<MarkEntry> history	= _history;
			if( null != history && 0 != history.Count) {
				foreach( MarkEntry me in _history ) {
					(me as IDisposable)?.Dispose();
				}

				_history.Clear();
			}
		}
		/// <summary>
		/// Clears the current history mark
		/// </summary>
		public	void ClearMark() {
			// Discards the most recent mark without restoring it, so the next Undo goes back to
			// the mark before it.
			Stack<MarkEntry> history	= _history;

			if( null != history && 0 != history.Count) {
				MarkEntry me			= _history.Pop();

				if( null != me) {
					me.Dispose();
				}
			}
		}
		public	void CreateMark() {
			// Pushes a snapshot of this object; Undo restores the most recently pushed one first.
			MarkEntry markEntry			= new MarkEntry( this );
			_history.Push( markEntry );
		}
		/// <summary>
		/// Restore from a mark
		/// </summary>
		public void Undo() {
			// Pops the latest mark, restores this object from it and disposes it; with no marks
			// nothing happens.
			if( 0 != _history.Count ) {
				MarkEntry markEntry		= _history.Pop();

				if( null != markEntry) {
					markEntry.RollBack();
					markEntry.Dispose();
				}
			}
		}
		/// <summary>
		/// Gives this component every relationship the source component has, unless one of the same
		/// class name already exists with this instance as target. The direction comes from each
		/// RelationArgs entry, and each new relationship is committed immediately in its own change
		/// set; commit errors go to the message center and are rethrown.
		/// </summary>
		public void InheritBackwardRelationships( BMECObject sourceComponent ) {
			// copy backward relationships
			if( null != sourceComponent) {
				BMECApi api					= BMECApi.Instance;

				// get list of backward relationship names
				List<RelationArgs> rels		= api.GetRelationships( sourceComponent.Instance, null, false );

				if( null != rels) {
					foreach( RelationArgs rel in rels ) {
						bool foundIt		= false;
						if( null != rel ) {
							IECRelationshipInstanceCollection existingRels	= api.FindRelationshipInstancesFor( _instance, rel.RelationshipName, RelatedInstanceDirection.Backward );

							if( null != existingRels) {
								foreach( IECRelationshipInstance r0 in existingRels ) {
									if( rel.RelationshipName != r0.ClassDefinition.Name )
										continue;

									if( _instance.InstanceId == r0.Target.InstanceId) {
										foundIt = true;
										break;
									}
								}

								if( !foundIt) {
									IECRelationshipInstance rl		= BMECInstanceManager.Instance.CreateECInstance( rel.RelationshipName ) as IECRelationshipInstance;
									if( RelatedInstanceDirection.Forward == rel.Direction ) {
										rl.Source						= Instance;
										rl.Target						= rel.RelatedInstance;
									}
									else {
										rl.Source						= rel.RelatedInstance;
										rl.Target						= Instance;
									}

									// The using block disposes the one-entry change set whether or
									// not the commit throws.
									ChangeSet cs		= new ChangeSet();

									cs.Add( rl, ChangeSetElementState.New );

                                    if ( null != cs ) {
                                        using ( cs ) {
                                            try {
                                                api.Persistence.CommitChangeSet( cs );
                                            } catch ( Exception exc ) {
                                                api.SendToMessageCenter( OutputMessagePriority.Error, exc.Message );
                                                api.SendToMessageCenter( OutputMessagePriority.Error, exc.StackTrace );
                                                throw;
                                            }
                                        }
                                    }
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		///  Copy the updated Defaults of the Child Classes
		///  This method copies the DEFAULT_VALUE properties of the source component to this component
		/// </summary>
		/// <param name="sourceComponent"></param>
		public void CopyUpdatedDefaults( BMECObject sourceComponent) {
			// For every property of this instance's class that has a DEFAULT_VALUE custom
			// attribute with a VALUE entry and is writable, the source's value is copied by string
			// conversion. Only string, double, integer and boolean targets are written; missing or
			// null source values are skipped. A parse failure is logged and rethrown, which ends
			// the copy.
			if( null != sourceComponent) {

				try {
					IECClass			ecClass			= Instance.ClassDefinition;
					if( null == ecClass) {
						return;
					}

					foreach( IECProperty ppropertyInfo in ecClass ) {
						IECPropertyValue		v2;
						IECPropertyValue		propertyValue	= Instance.GetPropertyValue( ppropertyInfo.Name );

						IECInstance				caInstance		= ppropertyInfo.GetCustomAttributes( "DEFAULT_VALUE" );

						if( null != caInstance && null != caInstance["VALUE"] && !propertyValue.IsReadOnly  ) {

							if( null == (v2	= sourceComponent.Instance.GetPropertyValue( ppropertyInfo.Name ) ) ) {
								continue;
							}

							if( v2.IsNull ) {
								continue;
							}

							// The value goes through its string form, so a source value that does
							// not parse as the target type, e.g. text into a double, raises an
							// exception.
							string nativeValue	= v2.StringValue;

							if( Bentley.ECObjects.ECObjects.StringType == propertyValue.Type ) {

								propertyValue.StringValue					= nativeValue;
							}
							else if( Bentley.ECObjects.ECObjects.DoubleType == propertyValue.Type ) {
								propertyValue.DoubleValue					= Double.Parse( nativeValue );
							}
							else if( Bentley.ECObjects.ECObjects.IntegerType == propertyValue.Type ) {
								propertyValue.IntValue						= int.Parse( nativeValue );
							}
							else if( Bentley.ECObjects.ECObjects.BooleanType == propertyValue.Type ) {
								propertyValue.NativeValue					= bool.Parse(nativeValue);
							}
						}
					}
				}
				catch( Exception e) {
					var api				= BMECApi.Instance;
					api.SendToMessageCenter( OutputMessagePriority.Error, e.Message );
					api.SendToMessageCenter( OutputMessagePriority.Error, e.StackTrace );
					throw;
				}
			}
		}
		/// <summary>
		/// Copy the properties
		/// This method copies the value of a EC Property to another EC Property whose value 
		/// is in an array and is a "<EC Class Name>|<EC Property Name>"
		///  
		/// </summary>
		/// <param name="targetComponent"></param>
		/// 
		public void CopyMappedProperties( BMECObject targetComponent) {

			// Each non-null property with a PROPERTY_MAPPINGS_FOR_REPLACE attribute is copied to
			// the target as named by its MAPPED_TO entries of the form class|property. An empty
			// class part matches any target class; e.g. "|NAME" writes NAME on any target. The
			// first entry that is written successfully ends the search for that property.
			if( null != targetComponent && null != targetComponent.Instance && null != Instance	) {

				var api					= BMECApi.Instance;

				try {
					IECClass	ecClass	= Instance.ClassDefinition;
					if( null == ecClass) {
						return;
					}

					foreach( IECProperty ppropertyInfo in ecClass	) {

						IECPropertyValue propertyValue								= Instance.GetPropertyValue( ppropertyInfo.Name );

						if( null != propertyValue && !propertyValue.IsNull ) {
							string propertyValueString								= propertyValue.StringValue;

							IECInstance caInstance									= ppropertyInfo.GetCustomAttributes( "PROPERTY_MAPPINGS_FOR_REPLACE" );

							if( null != caInstance && null != caInstance["MAPPED_TO"] ) {
								IECArrayValue caArrayValue							= caInstance["MAPPED_TO"] as IECArrayValue;

								if( null != caArrayValue && 0 != caArrayValue.Count ) {
									for( int itr = 0 ; itr < caArrayValue.Count ; itr++) {
										if( null != caArrayValue[itr] && !caArrayValue[itr].IsNull) {
											string[] values = caArrayValue[itr].StringValue.Split( '|' );

											// Entries without a separator give fewer than two
											// parts and are skipped.
											if( null != values && 2 <= values.Length ) {
												if( !string.IsNullOrEmpty( values[0] ) && targetComponent.Instance.ClassDefinition.Name != values[0]) {
													continue;
												}
												else {
													if( string.IsNullOrEmpty( values[1] ) ) {
														continue;
													}
													else {
														// The target property is looked up by name;
														// read-only or missing properties, and types other
														// than string, double, integer and boolean, move on
														// to the next entry.
														IECPropertyValue propertyInfo	= targetComponent.Instance.FindPropertyValue( values[1], true, false, false );

														if( null != propertyInfo && !propertyInfo.IsReadOnly ) {
															try {
																if( Bentley.ECObjects.ECObjects.StringType == propertyInfo.Type ) {
																	propertyInfo.StringValue									= propertyValueString;
																}
																else if( Bentley.ECObjects.ECObjects.DoubleType == propertyInfo.Type) {
																	propertyInfo.DoubleValue									= Double.Parse( propertyValueString );
																}
																else if( Bentley.ECObjects.ECObjects.IntegerType == propertyInfo.Type) {
																	propertyInfo.IntValue										= int.Parse( propertyValueString );
																}
																else if( Bentley.ECObjects.ECObjects.BooleanType == propertyInfo.Type) {
																	propertyInfo.NativeValue									= bool.Parse( propertyValueString);
																}
																else {
																	continue;
																}

																break;
															}
															catch( Exception e) {
																api.SendToMessageCenter( OutputMessagePriority.Error, e.Message );
																api.SendToMessageCenter( OutputMessagePriority.Error, e.StackTrace );
															}
														}
														else {
															continue;
														}
													}
												}
											}
											else {
												// there are no values
												continue;
											}
										}
									}
								}
								else {
									continue;
								}
							}
						}
					}
				}
				catch( Exception e) {
					api.SendToMessageCenter( OutputMessagePriority.Error, e.Message );
					api.SendToMessageCenter( OutputMessagePriority.Error, e.StackTrace );
					throw e;
				}
			}
		}
		/// <summary>
		/// Copy the properties that match for component replacement
		/// This method copies the value of a Property Value to target EC Instance other Property Value using the names specified.
		/// This is performed only when the Current EC Instance and the Target EC Instance have the values of the their Match Property Value
		/// as identical.
		/// </summary>
		/// <param name="targetComponent"></param>
		/// 
		public void MatchAndCopyProperties( BMECObject targetComponent ) {

			// For each property carrying a PROPERTY_MATCH_DURING_REPLACE attribute with a
			// non-empty COPY_PROPERTIES array, the property's string value is compared on this
			// instance and the target; only when they are equal is every listed property copied as
			// a string. E.g. matching values "A" and "A" copy the listed properties, while "A" and
			// "B" copy nothing.
			if( null != targetComponent && null != targetComponent.Instance && null != Instance) {
				var api									= BMECApi.Instance;

				try {
					IECClass	ecClass				= Instance.ClassDefinition;
					if( null == ecClass) {
						return;
					}

					foreach( IECProperty propertyInfo in ecClass ) {
						IECPropertyValue propertyValue			= Instance.GetPropertyValue( propertyInfo.Name );

						if( null != propertyValue && !propertyValue.IsNull) {
							string propertyValueString		= propertyValue.StringValue;

							IECInstance matchCAInstance		= propertyInfo.GetCustomAttributes( "PROPERTY_MATCH_DURING_REPLACE" );

							if( null != matchCAInstance && null != matchCAInstance["COPY_PROPERTIES"]) {
								IECArrayValue copyCAValue	= matchCAInstance["COPY_PROPERTIES"] as IECArrayValue;

								if( null != copyCAValue && 0 != copyCAValue.Count) {

									propertyValue			= targetComponent.Instance[propertyInfo.Name];

									if( null != propertyValue && !propertyValue.IsNull) {
										string matchValue	= propertyValue.StringValue;

										// check if the values are identical
										if( 0 == String.Compare( propertyValueString, matchValue) ) {
											for( int itr = 0 ; itr < copyCAValue.Count ; itr++) {
												if( null != copyCAValue[itr] && !copyCAValue[itr].IsNull) {
													string copyString		= copyCAValue[itr].StringValue;

													// The source lookup passes false and the target
													// lookup true; a listed property missing or null on
													// the source, or missing on the target, is skipped.
													propertyValue			= Instance.FindPropertyValue( copyString, false );

													if( null != propertyValue && !propertyValue.IsNull) {
														propertyValueString = propertyValue.StringValue;
														propertyValue		= targetComponent.Instance.FindPropertyValue( copyString, true );

														if( null != propertyValue) {
															propertyValue.StringValue				= propertyValueString;
														}
														else {
															// property is in local only - not dynamic
															continue;
														}

													}
													else {
														// property is in local only - not dynamic
														continue;
													}
												}
											}
										}
										else {
											continue;
										}
									}
								}
								else {
									continue;
								}
							}
						}
					}
				}
				catch( Exception e) {
					api.SendToMessageCenter( OutputMessagePriority.Error, e.Message );
					api.SendToMessageCenter( OutputMessagePriority.Error, e.StackTrace );
					throw e;
				}
			}
		}
		/// <summary>
		/// Uses the PROPERTY_MATCH_DURING_REPLACE attribute on the class itself rather than on
		/// properties, and copies every listed property as a string without any match check;
		/// missing or null values are skipped.
		/// </summary>
		public void CopyPropertiesWithoutMatch( BMECObject targetComponent ) {

			if( null != targetComponent && null != targetComponent.Instance && null != Instance) {
				var api									= BMECApi.Instance;

				try {
					IECClass	ecClass				= Instance.ClassDefinition;
					if( null == ecClass) {
						return;
					}

					IECInstance matchCAInstance		= ecClass.GetCustomAttributes( "PROPERTY_MATCH_DURING_REPLACE" );

					if( null != matchCAInstance && null != matchCAInstance["COPY_PROPERTIES"]) {
						IECArrayValue copyCAValue	= matchCAInstance["COPY_PROPERTIES"] as IECArrayValue;

						if( null != copyCAValue && 0 != copyCAValue.Count) {
							for( int itr = 0 ; itr < copyCAValue.Count ; itr++) {
								if( null != copyCAValue[itr] && !copyCAValue[itr].IsNull) {
									string	copyString	= copyCAValue[itr].StringValue;
									IECPropertyValue propertyValue			= Instance.FindPropertyValue( copyString, false );

									if( null != propertyValue && !propertyValue.IsNull) {
										string propertyValueString = propertyValue.StringValue;
										propertyValue		= targetComponent.Instance.FindPropertyValue( copyString, true );

										if( null != propertyValue) {
											propertyValue.StringValue				= propertyValueString;
										}
										else {
											// property is in local only - not dynamic
											continue;
										}
									}
									else {
										// original property either not found or it is not dynamic - don't copy and wait until available on target
										continue;
									}
								}
							}
						}
					}
				}
				catch( Exception e) {
					api.SendToMessageCenter( OutputMessagePriority.Error, e.Message );
					api.SendToMessageCenter( OutputMessagePriority.Error, e.StackTrace );
					throw e;
				}
			}
		}
		/// <summary>
		/// Get line drawing symbol for the projection
		/// </summary>
		/// <param name="modeType"></param>
		/// <param name="includeEnds"></param>
		/// <returns></returns>
		public opprojectionlist* GetDrawingSymbols( BMdDrawingMode modeType, bool includeEnds) {
			return null;
		}
		/// <summary>
		/// Sync tranform
		/// </summary>
		/// <param name="pTransform"></param>
		public void SyncTransform( Transform* pTransform) {
			// Stores the new transform, applies it, flags the instance with UPDATING_DATA_ONLY and
			// commits the instance as Modified at once in its own change set.
			BMECApi api				= BMECApi.Instance;
			SetTransform( pTransform );
			UpdateTransform();
			_instance.ExtendedDataValueSetter["UPDATING_DATA_ONLY"]		= true;
			using( ChangeSet cs = new ChangeSet() { { _instance, ChangeSetElementState.Modified } } ) {
				api.Persistence.CommitChangeSet( cs );
			}
		}
		public void GetTransform( Transform* pTransform) {
			// Converts the cached _transform into the native buffer; the instance is not read.
			ComponentHelper.Instance.ConvertToNativeTransform( (IntPtr)pTransform, _transform );
		}
		/// <summary>
		/// Get all peer class names of the specified class
		/// </summary>
		/// <returns></returns>
		public List<string> GetPeerClassNames() {
			// other definition types don't appear to use base class or aren't helpful
			List<IECClass> derivedClasses= null;

			// Peers are the classes derived from the instance's first base class in that base
			// class's schema, minus this instance's own class. Without a base class, or without a
			// descriptor, the list is empty.
			if( null != Instance.ClassDefinition.BaseClasses.FirstOrDefault()) {
				var baseClass			= Instance.ClassDefinition.BaseClasses[0];
				var analyzer			= new ECSchemaAnalyzer( new IECSchema[] { baseClass.Schema } );
				ECSchemaAnalyzer.ECClassDescriptor desc	= analyzer.GetClassDescriptor( baseClass );

				if( null != desc ) {
					derivedClasses		= desc.GetDerivedClasses(false);
				}
			}

			List<string> range		= new List<string>();

			if( null != derivedClasses) {
				for( int ic = 0; ic < derivedClasses.Count ; ic++) {
					if( !derivedClasses[ic].Name.Equals( ClassName ) )
						range.Add( derivedClasses[ic].Name );
				}
			}

			return range;
		}
		/// <summary>
		/// Check if the end is flanged
		/// </summary>
		/// <param name="nth"></param>
		/// <returns></returns>
		public bool IsEndFlanged( int nth) {
			// Indexes regular ports only. Returns true when the port's END_PREPARATION is flanged
			// or wafered according to the API, and false for an index out of range or a missing or
			// null value.
			if( 0 <= nth && nth < _ports.Count) {
				IECPropertyValue propertyInfo	= _ports[nth].Instance.GetPropertyValue( "END_PREPARATION" );

				if( null != propertyInfo && !propertyInfo.IsNull ) {
					var api						= BMECApi.Instance;
					if( !api.IsEndFlanged( propertyInfo.StringValue ) && !api.IsEndWafered( propertyInfo.StringValue ) )
						return false;
					else
						return true;
				}
				else {
					return false;
				}
			}
			else {
				return false;
			}
		}
		/// <summary>
		/// Check if the end has a seal
		/// </summary>
		/// <param name="nth"></param>
		/// <returns></returns>
		public bool DoesObjectHaveSeal( int nth ) {
			// Regular ports only; an index out of range yields false.
			if( 0 <= nth && nth < _ports.Count) {
				return BMECApi.Instance.DoesPortHaveSeal( _ports[nth]);
			}
			else {
				return false;
			}
		}
		/// <summary>
		/// The index runs over CreatePortList, so tap ports follow the regular ones and the call
		/// may reorder ports first. Returns Success0, or ExceptionDeviceIndexOutOfRange leaving
		/// *pVal untouched.
		/// </summary>
		public int GetNthPointPropertyInUors( string propName, double* pVal, int nTh) {
			List<Port> ports	= CreatePortList();

			if( 0 <= nTh && nTh < ports.Count ) {
				*pVal			= ports[nTh].GetDoubleValueInUors( propName);
				ports.Clear();
				(ports as IDisposable)?.Dispose();
				return (int)BMErrorStatus.Success0;
			}
			else {
				ports.Clear();
				(ports as IDisposable)?.Dispose();
				return (int)BMErrorStatus.ExceptionDeviceIndexOutOfRange;
			}
		}
		/// <summary>
		/// Same indexing as the getter; the value is written through the Port, which converts it
		/// from UORs.
		/// </summary>
		public int SetNthPointPropertyFromUors( string propName, double val, int nTh) {
			List<Port> ports	= CreatePortList();

			if( 0 <= nTh && nTh < ports.Count ) {
				ports[nTh].SetDoubleValueFromUors( propName, val );
				ports.Clear();
				(ports as IDisposable)?.Dispose();
				return (int)BMErrorStatus.Success0;
			}
			else {
				ports.Clear();
				(ports as IDisposable)?.Dispose();
				return (int)BMErrorStatus.ExceptionDeviceIndexOutOfRange;
			}
		}
		/// <summary>
		/// A port that is not a FluidPort gives the same out-of-range code as a bad index, and
		/// *pDiameter is written only on success.
		/// </summary>
		public int GetNthPointDiameter( double* pDiameter, int nTh) {
			List<Port> ports	= CreatePortList();

			if( 0 <= nTh && nTh < ports.Count ) {
				FluidPort port	= ports[nTh] as FluidPort;

				if( null == port) {
					ports.Clear();
					(ports as IDisposable)?.Dispose();
					return (int)BMErrorStatus.ExceptionDeviceIndexOutOfRange;
				}

				*pDiameter		= port.DiameterInUors;
				ports.Clear();
				(ports as IDisposable)?.Dispose();
				return (int)BMErrorStatus.Success0;
			}
			else {
				ports.Clear();
				(ports as IDisposable)?.Dispose();
				return (int)BMErrorStatus.ExceptionDeviceIndexOutOfRange;
			}
		}
		/// <summary>
		/// Detaches the object from any stored element: regular port and component ids become
		/// "mechanical" as in InitChangeSet, the element ref is cleared, and the model ref and
		/// read-only flag are taken from the active model. Tap port ids are not changed.
		/// </summary>
		public void ClearPersistentData() {
			foreach( Port port in _ports) {
				port.Instance.InstanceId	= "mechanical";
			}

			_instance.InstanceId	= "mechanical";

			_elementRef				= null;

			_modelRef				= Mstn.mdlModelRef_getActive();
			
			bool b0;

			if( !Mstn.mdlModelRef_isReadOnly( _modelRef ) ) {
				b0					= false;
			}
			else {
				b0					= true;
			}

			_isReadOnly				= b0;
		}
		public void Resync() {
			// Requires a component; it is set up again before the 3D element is regenerated.
			_component.Setup();
			Get3DElementDescr();
		}
		/// <summary>
		/// Returns a new list, so callers can clear it without touching _ports. OrderPorts runs
		/// first, which can renumber the regular ports; tap ports are appended after them.
		/// </summary>
		public List<Port> CreatePortList() {
			List<Port> ports	= new List<Port>();

			OrderPorts();

			ports.AddRange(	_ports );

			if( 0 != _tapPorts.Count) {
				ports.AddRange( _tapPorts );
			}

			return ports;
		}
		public void UpdateConnections() {
			// Updates connections at regular port indexes only; tap ports are not visited.
			for( int ip = 0 ; ip < _ports.Count ; ip++) {
				UpdateConnectionAtPort( ip );
			}
		}

		/// <summary>
		/// Gets or sets to enable or disable updates of graphics model items
		/// </summary>
		public bool AllowGraphicsUpdate {
			// Acts only when the instance has an UPDATE_GRAPHICS property. It writes the value,
			// tears the object down and re-initialises it, clearing change sets when updates are
			// turned off; e.g. setting false passes true to Init. The instance is held in a local
			// because Clear sets _instance to null.
			set {
				IECInstance instance			= _instance;
				IECPropertyValue field			= instance.FindPropertyValue( "UPDATE_GRAPHICS", true );

				if( null != field) {
					field.NativeValue		= value;
					Clear();
					ClearHistory();
					ClearResources();
					bool b0;

					if( !value ) {
						b0					= true;
					}
					else {
						b0					= false;
					}

					Init( instance, b0, -1);
				}
			}
			get {

				// With no UPDATE_GRAPHICS value, updates count as enabled exactly when a
				// parametric component exists.
				IECPropertyValue field			= _instance.GetPropertyValue( "UPDATE_GRAPHICS" );
				if( null == field) {
					return !( null == _component);
				}
				else {
					if( field.IsNull) {
						return !( null == _component);
					}
					else {
						return (bool)field.NativeValue;
					}
				}
			}
		}
		// readonly
		public bool Disposed {
			get {
				return _disposed;
			}
		}
		// writeable
		public virtual GNS.DTransform3d Transform3d {
			set {
				_transform				= value;
			}
			get
			{
				return _transform;
			}
		}
		// readonly
		public bool IsReadOnly {
			get {
				return _isReadOnly;
			}
		}
		// readonly
		public NetworkSystemInfo NetworkSysInfo {
			get {
				return _networkSystemInfo;
			}
		}
		// readonly
		public ushort Discipline {
			get {
				return _networkSystemInfo.Discipline;
			}
		}
		public bool EnableBaseline {
			// Turning the baseline on creates a new ChangeSet(true); turning it off disposes the
			// current one. In both cases InitChangeSet then refills the change set, creating a
			// plain one when it was disposed.
			set {
				_enableBaseline			= value;

				if( value)
					_changeSet			= new ChangeSet( true );
				else {
					ChangeSet changeset = _changeSet;
					if( null != changeset) {
						changeset.Dispose();
						_changeSet		= null;
					}
				}
				InitChangeSet();
			}
			get {
				return _enableBaseline;
			}
		}
		// writeable
		public bool IsAssociatedComponent {
			set {
				_isAssociatedComponent	= value;
			}
			get {
				return _isAssociatedComponent;
			}
		}
		// writeable
		public BMdJustification Justification {
			set {
				_justification	= value;
			}
			get {
				return _justification;
			}
		}
		// writeable
		public IECInstance NetworkSystem {
			set {
				// Runs only when the value changes. LINENUMBER and HVAC_IDENTIFICATION_CODE are
				// rewritten only when a system was set before, using the new system's NAME, or an
				// empty string when it is null; e.g. going from no system to S leaves them alone,
				// while S1 to S2 writes S2's NAME.
				IECInstance nwsystem	= _networkSystem;
				if( nwsystem != value) {
					bool b1;
					if( nwsystem != null ) {
						b1					= true;
					}
					else {
						b1					= false;
					}

					{
						int	iNull = b1 ? 1 : 0;
						_networkSystem		= value;
						if( null != _instance && 0 != iNull ) {
							IECPropertyValue		linenumberValue		= _instance.FindPropertyValue( "LINENUMBER", true );

							if( null != linenumberValue && !linenumberValue.IsReadOnly ) {
								nwsystem			= _networkSystem;

								linenumberValue.StringValue					= (null != nwsystem) ? nwsystem["NAME"].StringValue : "";
							}

							IECPropertyValue		identificationCode	= _instance.FindPropertyValue( "HVAC_IDENTIFICATION_CODE", true );

							if( null != identificationCode && !identificationCode.IsReadOnly ) {
								nwsystem			= _networkSystem;

								identificationCode.StringValue				= (null != nwsystem) ? nwsystem["NAME"].StringValue : "";
							}
						}
					}
				}
			}
			get {
				// A missing system is derived lazily from the network segment before it is
				// returned.
				if( null == _networkSystem) {
					SetSystemFromSegment();
				}

				return _networkSystem;
			}
		}
		// writeable
		public IECInstance NetworkSegment {
			set {
				_networkSegment	= value;
			}
			get {
				return _networkSegment;
			}
		}
		// readonly
		public bool IsValid {
			get {
				byte b0;
				BMECApi a				= BMECApi.Instance;
				IECInstance v0			= _instance;

				// Valid means the instance is defined as the DEVICE class, with true as the third
				// argument; a null instance is invalid.
				if( null != v0 && a.InstanceDefinedAsClass(v0, "DEVICE", true) ) {
					b0					= 1;
				}
				else {
					b0					= 0;
				}
				return 0 != b0;
			}
		}
		// readonly
		public string PlacementTool {
			get {
				return _placementTool;
			}
		}
		// writeable
		public IBMechComponent Component {
			set {
				_component				= value;
			}
			get {
				return _component;
			}
		}
		// readonly
		public virtual IPropertyContainer PropertyContainer {
			get {
				// Created on first access and reused afterwards.
				if( null == _propertyContainer) {
					_propertyContainer	= new BMECPropertyContainer( this);
				}

				return _propertyContainer;
			}
		}
		// readonly
		public virtual string ClassName {
			get {
				IECInstance instance	= _instance;
				string		name;

				if( null != instance) {
					name				= instance.ClassDefinition.Name;
				}
				else {
					name				= "";
				}

				return name;
			}
		}
		// readonly
		public virtual IECSchema Schema
		{
			get {
				IECInstance instance	= _instance;
				IECSchema schema;

				if( null != instance) {
					schema				= instance.ClassDefinition.Schema;
				}
				else {
					schema				= null;
				}

				return schema;
			}
		}
		// writeable
		public virtual IECInstance Instance {
			get {
				return _instance;
			}
			// Assigning an instance re-runs Init and always clears change sets.
			set {
				Init( value, true, -1 );
			}
		}
		// writeable
		public virtual IECInstance RelatedInstance {
			get {
				return _relatedInstance;
			}
			set
			{
				_relatedInstance = value;
			}
		}
		// readonly
		public List<Port> TapPorts {
			get {
				return _tapPorts;
			}
		}
		// readonly
		public virtual List<Port> Ports {
			get {
				return _ports;
			}
		}
		// readonly
		public bool IsParametric {
			get {
				byte b0;
				if( null == _component) {
					b0					= 0;
				}
				else {
					b0					= 1;
				}

				return 0 != b0;
			}
		}
		public BMdElementType ElementType{
			get {
				return _elementType;
			}
		}
		public EditElementHandle* NonParametricElement{
			get {
				return _nonParametricElement;
			}
		}
		public uint LegacyGraphicsId {
			get {
				return _legacyGraphicsId;
			}
		}
		// writeable
		public bool AddRelationships {
			set {
				_addRelationships		= value;
			}
			get {
				return _addRelationships;
			}
		}

		public virtual BMErrorStatus ErrorStatus {
			get {
				return _errorStatus;
			}
			set {
				_errorStatus			= value;
			}
		}
		/// <summary>
		/// Get active uors per sub
		///  Gets the cell library scale of the active model
		/// </summary>
		/// <returns></returns>
		public double GetActiveUorPerSub() {
			// Reads the units-per-sub ratio of whichever model is active at the time of the call,
			// not _modelRef.
			return Mstn.mdlModelRef_getUorPerSub( Mstn.mdlModelRef_getActive() );
		}
		public double GetActiveUorPerMM() {
			return UT.GetActiveUorsPerMM();
		}
		public void SetSystemFromSegment() {
			// Runs only when a segment is set and the system is not. The first backward
			// system-to-segment relationship found supplies the system as its source; if the
			// segment's own relationship collection lacks that relationship id, it is added
			// backward so later navigation finds it. Only one relationship is used.
			if( null != _networkSegment && null == _networkSystem) {
				foreach( IECRelationshipInstance rel in BMECApi.Instance.FindRelationshipInstancesFor( _networkSegment, _networkSystemInfo.NetworkSystemToNetworkSegmentRelation, RelatedInstanceDirection.Backward) ) {
					if( rel.ClassDefinition.Name.Equals( _networkSystemInfo.NetworkSystemToNetworkSegmentRelation )) {
						bool bFound = false;
						IECRelationshipClass relClass = rel.ClassDefinition as IECRelationshipClass;

						_networkSystem = rel.Source;
						foreach( IECRelationshipInstance relOfSegment in _networkSegment.GetRelationshipInstances() ) {
							if( relOfSegment.InstanceId == rel.InstanceId) {
								bFound = true;
								break;
							}
						}

						if( bFound)
							break;

						_networkSegment.GetRelationshipInstances().Add( relClass, RelatedInstanceDirection.Backward, _networkSystem, rel.InstanceId );
						break;
					}
				}
			}
		}
		/// <summary>
		/// A null integer value is overwritten with 0 on the instance itself before it is read; a
		/// missing property returns 0.
		/// </summary>
		public static int GetIntValue( IECInstance instance,string propName ) {
			IECPropertyValue pv	= instance.FindPropertyValue( propName, true, false, false );

			if( null != pv) {
				if( pv.IsNull) {
					if( Bentley.ECObjects.ECObjects.IntegerType == pv.Type)
						pv.IntValue = 0;
				}
				return pv.IntValue;
			}

			return 0;
		}
		/// <summary>
		/// Same rule as the static form, but looks the property up with GetPropertyValue on this
		/// object's instance.
		/// </summary>
		public virtual int GetIntValue( string propName ) {
			IECPropertyValue pv	= Instance.GetPropertyValue( propName );

			if( null != pv) {
				if( pv.IsNull)
					if( Bentley.ECObjects.ECObjects.IntegerType == pv.Type)
						pv.IntValue = 0;

				return pv.IntValue;
			}
			
			return 0;
		}
		/// <summary>
		/// Gets the string value property of a class
		/// </summary>
		/// <param name="instance"></param>
		/// <param name="propName"></param>
		/// <returns></returns>
		public static string GetStringValue( IECInstance instance,string propName ) {
			// A null string value is set to an empty string on the instance before it is read; a
			// missing property returns null.
			IECPropertyValue pv	= instance.GetPropertyValue( propName );

			if( null != pv) {
				if( pv.IsNull)
					if( Bentley.ECObjects.ECObjects.StringType == pv.Type)
						pv.StringValue = "";

				return pv.StringValue;
			}

			return null;
		}
		public virtual string GetStringValue( string propName ) {
			IECPropertyValue pv	= Instance.GetPropertyValue( propName );

			if( null != pv) {
				if( pv.IsNull)
					if( Bentley.ECObjects.ECObjects.StringType == pv.Type)
						pv.StringValue = "";

				return pv.StringValue;
			}
			
			return null;
		}
		public static double GetDoubleValueInMM( IECInstance instance,string propName ) {
			// val starts at 0.0 and is returned as the utility leaves it, whether or not the read
			// succeeded.
			double val			= 0.0;
			UT.GetDoubleValueInMM( instance, propName, ref val);
			return val;
		}
		public virtual double GetDoubleValueInMM( string  propName) {
			double val			= 0.0;
			UT.GetDoubleValueInMM( Instance, propName, ref val );
			return val;
		}
		public virtual double GetDoubleValueInUors( string  propName) {
			double val			= 0.0;
			UT.GetDoubleValueInUors( Instance, propName, ref val );
			return val;
		}
		public virtual double GetDoubleValueInSQUors( string propName) {
			double val			= 0.0;
			UT.GetDoubleValueInSQUors( Instance, propName, ref val );
			return val;
		}
		public virtual double GetDoubleValueInSpecUnits( string propName) {
			double val			= 0.0;
			UT.GetDoubleValueInSpecUnits( Instance, propName, ref val );
			return val;
		}
		public virtual double GetDoubleValueInSpecLengthUnits( string propName) {
			double val			= 0.0;
			UT.GetDoubleValueInSpecLengthUnits( Instance, propName, ref val );
			return val;
		}
		public static double GetDoubleValueInDegrees( IECInstance instance, string  propName) {
			double val			= 0.0;
			UT.GetDoubleValueInDegrees( instance, propName, ref val );
			return val;
		}
		public virtual double GetDoubleValueInDegrees( string propName) {
			double val			= 0.0;
			UT.GetDoubleValueInDegrees( Instance, propName, ref val );
			return val;
		}
		public static double GetDoubleValueInDisplayUnits( IECInstance instance, string propName) {
			double val			= 0.0;
			UT.GetDoubleValueInDisplayUnits( instance, propName, ref val );
			return val;
		}
		public virtual double GetDoubleValueInDisplayUnits( string propName) {
			double val			= 0.0;
			UT.GetDoubleValueInDisplayUnits( Instance, propName, ref val );
			return val;
		}
		public static double GetDoubleValueInRadians( IECInstance instance, string propName ) {
			double val			= 0.0;
			UT.GetDoubleValueInRadians( instance, propName, ref val );
			return val;
		}
		public virtual double GetDoubleValueInRadians( string propName) {
			double val			= 0.0;
			UT.GetDoubleValueInRadians( Instance, propName, ref val );
			return val;
		}
		public static double GetUnitlessDoubleValue( IECInstance instance,string propName ) {
			double val			= 0.0;
			UT.GetUnitlessDoubleValue( instance, propName, ref val );
			return val;
		}
		public virtual double GetUnitlessDoubleValue( string propName) {
			double val			= 0.0;
			UT.GetUnitlessDoubleValue( Instance, propName, ref val );
			return val;
		}
		public virtual bool SetDoubleValueFromMM( string propName, double val) {
			// _instance is passed by ref, so the utility may replace the stored instance; each of
			// these setters returns the utility's result.
			return UT.SetDoubleValueFromMM( ref _instance, propName, val);
		}
		public virtual bool SetDoubleValueFromUors( string propName, double val) {
			return UT.SetDoubleValueFromUors( ref _instance, propName, val);
		}
		public virtual bool SetDoubleValueFromSQUors( string propName, double val ) {
			return UT.SetDoubleValueFromSQUors( ref _instance, propName, val );
		}
		public virtual bool SetDoubleValueFromDegrees( string propName, double val) {
			return UT.SetDoubleValueFromDegree( ref _instance, propName, val);
		}
		public virtual bool SetDoubleValueFromRadians( string propName, double val) {
			return UT.SetDoubleValueFromRadian( ref _instance, propName, val);
		}
		public virtual bool SetDoubleValueFromSpecUnits( string propName, double val) {
			return UT.SetDoubleValueFromSpecUnits( ref _instance, propName, val);
		}
		public virtual bool SetDoubleValueFromSpecLengthUnits( string propName, double val ) {
			return UT.SetDoubleValueFromSpecLengthUnits( ref _instance, propName, val );
		}
		public virtual bool SetDoubleValueFromDisplayUnits( string propName, double val ) {
			// Unlike the other setters, the instance is passed by value here.
			return UT.SetDoubleValueFromDisplayUnits( _instance, propName, val );
		}
		public virtual bool SetUnitlessDoubleValue( string propName, double val) {
			return	UT.SetUnitlessDoubleValue( ref _instance, propName, val );
		}
		public virtual bool SetStringValue( string propName, string val) {
			// Writes only string-typed properties; a missing property or another type returns
			// false and leaves the instance unchanged.
			IECPropertyValue v	= Instance.FindPropertyValue( propName, true );

			if( null == v)
				return false;
			else {
				if( Bentley.ECObjects.ECObjects.StringType == v.Type ) {
					v.StringValue	= val;
					return true;
				}
				else
					return false;
			}
		}
		public virtual bool SetIntValue( string propName, int val) {
			// Writes only integer-typed properties; otherwise returns false.
			IECPropertyValue v	= Instance.FindPropertyValue( propName, true );

			if( null == v)
				return false;
			else {
				if( Bentley.ECObjects.ECObjects.IntegerType == v.Type ) {
					v.IntValue	= val;
					return true;
				}
				else
					return false;
			}
		}
		public virtual bool SetBoolValue( string propName, bool val) {
			// No type check: any property found receives the boolean, and only a missing property
			// returns false.
			IECPropertyValue v	= Instance.FindPropertyValue( propName, true );

			if( null == v)
				return false;
			else {
				v.NativeValue	= val;
				return true;
			}
		}
		public static bool CopyDoubleValue( IECInstance sourceInstance, IECInstance targeInstance, string sourcePropName, string targetPropName) {
			// Returns false when the target property cannot be found, or when the source is
			// missing or null; the value is copied as a raw double with no unit conversion.
			IECPropertyValue t	= targeInstance.FindPropertyValue( targetPropName, true );

			if( null == t)
				return false;
			
			IECPropertyValue sv	= sourceInstance.FindPropertyValue( sourcePropName );

			if( null != sv && !sv.IsNull) {
				t.DoubleValue	= sv.DoubleValue;
				return true;
			}
			else
				return false;
		}
		/// <summary>
		///  Copy double value
		/// </summary>
		/// <param name="sourceInstance"></param>
		/// <param name="targeInstance"></param>
		/// <param name="propName"></param>
		/// <returns></returns>
		public static bool CopyDoubleValue( IECInstance sourceInstance, IECInstance targeInstance, string propName) {
			// Same as the overload above with one name used on both instances.
			IECPropertyValue t	= targeInstance.FindPropertyValue( propName, true );

			if( null == t)
				return false;
			
			IECPropertyValue sv	= sourceInstance.FindPropertyValue( propName );

			if( null != sv && !sv.IsNull) {
				t.DoubleValue	= sv.DoubleValue;
				return true;
			}
			else
				return false;
		}
		/// <summary>
		/// copy double value
		/// Copy Value.
		/// </summary>
		/// <param name="sourceInstance"></param>
		/// <param name="propName"></param>
		/// <returns></returns>
		public virtual bool CopyDoubleValue( IECInstance sourceInstance, string propName) {
			// Copies from the given instance into this object's instance.
			return CopyDoubleValue( sourceInstance, Instance, propName);
		}
		public static bool IsDoubleValueSmaller( IECInstance sourceInstance, IECInstance targeInstance, string sourcePropName, string targetPropName) {
			// Both values are read in millimetres, so differing stored units are compared on one
			// scale; a failed read on either side yields false, and equal values are not smaller.
			double val1 = 0.0;

			if( !UT.GetDoubleValueInMM( sourceInstance, sourcePropName, ref val1 ) ) {
				return false;
			}

			double val2	= 0.0;

			if( !UT.GetDoubleValueInMM( targeInstance, targetPropName, ref val2 ) ) {
				return false;
			}

			if( val1 < val2 )
				return true;
			else
				return false;
		}
		public static bool IsDoubleValueNullorZero( IECInstance instance, string propName) {
			// True for a missing or null property as well as for any value whose magnitude is
			// below 0.001; e.g. 0.0005 counts as zero and 0.002 does not.
			IECPropertyValue pv	= instance.FindPropertyValue( propName );

			if( null != pv && !pv.IsNull) {
				if( Math.Abs( pv.DoubleValue) < 0.001)
					return true;
				else
					return false;
			}

			return true;
		}
		protected virtual void Dispose( bool isDisposing ) {
			// Teardown runs only for explicit disposal; a call with false does nothing.
			if( isDisposing ) {
				ReleaseObject();
			}
		}

		public void Dispose() {
			// Routes explicit disposal through the virtual overload so derived classes can add
			// their own cleanup.
			Dispose( true );
			GC.SuppressFinalize( this );
		}
	}
}
