using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECExchange.Differencing
{
    /// <summary>
    /// Holds the information included in the ValidationResults.
    /// </summary>
    public abstract class ValidationResults
    {
        /// <summary>
        /// Protected constructor to initialize the base class
        /// </summary>
        /// <param name="comparer">Compared set container.</param>
        /// <param name="selectedKeys">Selected instance keys to work on.</param>
        protected ValidationResults(ObjectSetComparer comparer, List<ECKey> selectedKeys)
        {
            if (null == comparer)
                throw new ArgumentNullException("comparer");
            if (null == selectedKeys)
                throw new ArgumentNullException("selectedKeys");

            _comparer = comparer;
            _selectedKeys = selectedKeys;
        }

        /// <summary>
        /// The comparer object being validated
        /// </summary>
        protected ObjectSetComparer _comparer;

        /// <summary>
        /// Gets the comparer.
        /// </summary>
        /// <value>The comparer.</value>
        public ObjectSetComparer Comparer
        {
            get { return _comparer; }
        }

        /// <summary>
        /// Selected keys to work on.
        /// </summary>
        protected internal List<ECKey> _selectedKeys;

        /// <summary>
        /// Gets or sets the selected keys.
        /// </summary>
        /// <value>The selected keys.</value>
        public List<ECKey> SelectedKeys
        {
            get { return _selectedKeys; }
            set { _selectedKeys = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has errors.
        /// </summary>
        /// <value><c>true</c> if this instance has errors; otherwise, <c>false</c>.</value>
        public abstract bool HasErrors { get; }

        /// <summary>
        /// Gets all instance keys, including required ones.
        /// </summary>
        /// <returns></returns>
        public abstract List<ECKey> GetAllKeys();
    }

    /// <summary>
    /// Results from a HangingRelationship validation.
    /// </summary>
    public class HangingRelationshipsValidationResults : ValidationResults
    {
        private List<ECKey> _hangingRelationshipKeys;
        private List<ECKey> _requiredConstraintInstanceKeys;

        /// <summary>
        /// initializes the HangingRelationshipsValidationResults, validating the given container.
        /// </summary>
        /// <param name="comparer">The ObjectSetComparer container being validated.</param>
        /// <param name="selectedKeys">List of selected keys.</param>
        internal HangingRelationshipsValidationResults(ObjectSetComparer comparer, List<ECKey> selectedKeys) : base(comparer, selectedKeys)
        {
            // The results are computed once, at construction. Changing SelectedKeys afterwards
            // does not recompute them.
            Validate( );
        }

        /// <summary>
        /// Gets the hanging relationship pseudo keys.
        /// </summary>
        public List<ECKey> HangingRelationshipKeys
        {
            get { return _hangingRelationshipKeys; }
        }

        /// <summary>
        /// Gets the required constraint instance keys (constraints enforced by the target of a strict relationship.)
        /// </summary>
        public List<ECKey> RequiredConstraintInstanceKeys
        {
            get { return _requiredConstraintInstanceKeys; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has errors.
        /// </summary>
        /// <value><c>true</c> if this instance has errors; otherwise, <c>false</c>.</value>
        public override bool HasErrors
        {
            get { return HangingRelationshipKeys.Count > 0; }
        }

        /// <summary>
        /// Gets all instance keys, including required ones.
        /// </summary>
        /// <returns></returns>
        public override List<ECKey> GetAllKeys()
        {
            // The required keys are put first so endpoints come before the selected keys. The
            // returned list may contain duplicates if a required key is also selected.
            List<ECKey> keys = new List<ECKey>( _selectedKeys.Count + _requiredConstraintInstanceKeys.Count );
            keys.AddRange( _requiredConstraintInstanceKeys );
            keys.AddRange( _selectedKeys );
            return keys;
        }
        
        /// <summary>
        /// Gets those relationship keys which aren't in the hanging keys list.
        /// </summary>
        /// <returns>List of keys not including the hanging keys list.</returns>
        public List<ECKey> GetWithoutHangingRelationshipKeys()
        {
            // Remove deletes only the first occurrence, so a key selected twice stays once.
            List<ECKey> keys = new List<ECKey>( this._selectedKeys );
            foreach( ECKey key in this.HangingRelationshipKeys ) {
                keys.Remove( key );
            }
            return keys;
        }

        /// <summary>
        /// Determines the hanging relationship keys and the new constraint instances they require.
        /// It is indempotent - if called multiple times, it will have the same results.
        /// </summary>
        private void Validate()
        {
            // Selected keys are deduplicated so each relationship is checked once and lookups are
            // constant time.
            Dictionary<ECKey, bool> keys = new Dictionary<ECKey, bool>( _selectedKeys.Count );
            foreach( ECKey key in _selectedKeys ) {
                if( false == keys.ContainsKey( key ) )
                    keys.Add( key, true );
            }

            _hangingRelationshipKeys = new List<ECKey>( 50 ); // initial capacity. most instance sets will contain less than 50 hanging relationships, so this is a good guess.
            Dictionary<ECKey, object> requiredConstraintInstances = new Dictionary<ECKey, object>( 50 );

            foreach( ECKey key in keys.Keys )
            {
                ComparedPair pair = _comparer.GetPair( key );
                // Only new relationships can hang. An existing relationship already has its
                // endpoints in the target.
                if( DiffStatus.New == pair.InstanceStatus ) 
                {
                    IECRelationshipInstance relInst = pair.Source.Instance as IECRelationshipInstance;
                    if( null != relInst ) 
                    {
                        ECKey sourceKey = _comparer.GetSyncKey( relInst.Source );
                        ECKey targetKey = _comparer.GetSyncKey( relInst.Target );

                        bool anEndpointIsNew = false;
                        // An endpoint that is already selected, or that is not new, needs nothing
                        // added.
                        if( false == keys.ContainsKey( sourceKey ) ) 
                        {

                            DiffStatus sourceStatus = _comparer.GetStatus( sourceKey );
                            
                            if( DiffStatus.New == sourceStatus )
                            {
                                _hangingRelationshipKeys.Add( key );
                                // The flag keeps a relationship with both endpoints new from being
                                // listed twice as hanging.
                                anEndpointIsNew = true;
                                // Required endpoints are deduplicated because several
                                // relationships can share an endpoint.
                                if (!requiredConstraintInstances.ContainsKey(sourceKey))
                                    requiredConstraintInstances.Add( sourceKey, null );
                            }
                        }
                        if( false == keys.ContainsKey( targetKey ) ) 
                        {
                            DiffStatus targetStatus = _comparer.GetStatus( targetKey );

                            if( DiffStatus.New == targetStatus )
                            {
                                if (!anEndpointIsNew)
                                    _hangingRelationshipKeys.Add(key);
                                if (!requiredConstraintInstances.ContainsKey(targetKey))
                                    requiredConstraintInstances.Add( targetKey, null );
                            }
                        }
                    }
                }
            }

            _requiredConstraintInstanceKeys = new List<ECKey>( requiredConstraintInstances.Count );
            _requiredConstraintInstanceKeys.AddRange( requiredConstraintInstances.Keys );
        }
    }

    /// <summary>
    /// Results from a RelationshipStrength validation.
    /// </summary>
    public class RelationshipStrengthValidationResults : ValidationResults
    {
        private List<ECKey> _requiredRelationships;
        private List<ECKey> _requiredInstances;
        private List<OwnershipChain> _brokenChains = new List<OwnershipChain>( 10 );

        /// <summary>
        /// initializes the RelationshipStrengthValidationResults, validating the given container.
        /// </summary>
        /// <param name="comparer">The ObjectSetComparer container being validated.</param>
        /// <param name="selectedKeys">List of selected keys.</param>
        internal RelationshipStrengthValidationResults(ObjectSetComparer comparer, List<ECKey> selectedKeys) : base(comparer, selectedKeys)
        {
            Validate( );
        }

        /// <summary>
        /// Gets a value indicating whether this instance has errors.
        /// </summary>
        /// <value><c>true</c> if this instance has errors; otherwise, <c>false</c>.</value>
        public override bool HasErrors
        {
            get { return _brokenChains.Count > 0; }
        }

        /// <summary>
        /// Gets the collection of broken ownership chains. 
        /// A prerequisite of a strong relationship involves a new instance having a new strong relationship with a new instance or an already existing instance.
        /// </summary>
        /// <value>The broken ownership chains.</value>
        public List<OwnershipChain> BrokenOwnershipChains
        {
            get { return _brokenChains; }
        }

        /// <summary>
        /// Gets the required instances that must be added for this set to be valid (for strong relationships, all instances will be included.)
        /// </summary>
        public List<ECKey> RequiredOwnerInstanceKeys
        {
            get { return _requiredInstances; }
        }

        /// <summary>
        /// Gets the required relationships that must be added for this set to be valid (for strong relationships, all necessary relationships will be included.)
        /// </summary>
        public List<ECKey> RequiredRelationshipKeys
        {
            get { return _requiredRelationships; }
        }

        /// <summary>
        /// Gets all instance keys, including required ones.
        /// </summary>
        /// <returns></returns>
        public override List<ECKey> GetAllKeys()
        {
            List<ECKey> keys = new List<ECKey>( _selectedKeys.Count + _requiredInstances.Count + _requiredRelationships.Count );
            keys.AddRange( _requiredInstances );
            keys.AddRange( _requiredRelationships );
            keys.AddRange( _selectedKeys );
            return keys;
        }

        /// <summary>
        /// Determines the instances and relationships that must be added to the selected keys to keep strong relationships valid.
        /// It is indempotent - if called multiple times, it will have the same results.
        /// </summary>
        private void Validate()
        {
            // Capacity is a guess of one third of the selection per map and only affects
            // allocation.
            Dictionary< ECKey, object > newInstances         = new Dictionary< ECKey, object >( _selectedKeys.Count / 3 );
            Dictionary< ECKey, object > newRelationships     = new Dictionary< ECKey, object >( _selectedKeys.Count / 3 );
            Dictionary< ECKey, object > addedInstances       = new Dictionary< ECKey, object >( _selectedKeys.Count / 3 );
            Dictionary< ECKey, object > addedRelationships   = new Dictionary< ECKey, object >( _selectedKeys.Count / 3 );

            foreach( ECKey key in _selectedKeys )
            {
                ComparedPair pair = _comparer.GetPair( key );
                if( DiffStatus.New == pair.InstanceStatus )
                {
                    if( pair.Source.Instance is IECRelationshipInstance )
                    {
                        if( false == newRelationships.ContainsKey( key ) )
                            newRelationships.Add( key, null );
                    }
                    else
                    {
                        if( false == newInstances.ContainsKey( key ) )
                            newInstances.Add( key, null );
                    }
                }
            }

            // All new relationships in the comparer are scanned, not only the selected ones, to
            // find embedding links pulled in by selected instances.
            List<ECKey> allNewRelationships = _comparer.GetRelationshipKeysWithStatus( DiffStatus.New );

            DoRelationshipStrengthValidationPass( allNewRelationships, newInstances, newRelationships, addedInstances, addedRelationships );

            _requiredInstances = new List<ECKey>( addedInstances.Count );
            _requiredInstances.AddRange( addedInstances.Keys );

            _requiredRelationships = new List<ECKey>( addedRelationships.Count );
            _requiredRelationships.AddRange( addedRelationships.Keys );
        }

        private void DoRelationshipStrengthValidationPass( List<ECKey> allNewRelationships, 
                                                           Dictionary< ECKey, object > newInstances,         
                                                           Dictionary< ECKey, object > newRelationships,     
                                                           Dictionary< ECKey, object > addedInstances,       
                                                           Dictionary< ECKey, object > addedRelationships )
        {
            bool reset = false;

            foreach( ECKey relKey in allNewRelationships )
            {
                IECRelationshipInstance relInst = (IECRelationshipInstance) _comparer.GetPair( relKey ).Source.Instance;

                IECRelationshipClass relClass = (IECRelationshipClass)relInst.ClassDefinition;
                // Only embedding relationships create ownership chains. Other strengths are
                // ignored here.
                if( StrengthType.Embedding == relClass.Strength )
                {
                    ECKey sourceKey = _comparer.GetSyncKey( relInst.Source );
                    ECKey targetKey = _comparer.GetSyncKey( relInst.Target );

                    OwnershipChain oldChain = new OwnershipChain();
                    // The strength direction decides which end owns the other. The chain is built
                    // only when the owned end is a new instance already in the set.
                    if( RelatedInstanceDirection.Forward == relClass.StrengthDirection )
                    {
                        if( newInstances.ContainsKey(targetKey) ) 
                        {
                            // The source owns the target, therefore the source is the owner in the ownership chain.
                            oldChain.RelationshipKey       = relKey;
                            oldChain.OwnerInstanceKey      = sourceKey;
                            oldChain.InstanceKey           = targetKey;
                        }
                    }
                    else if( newInstances.ContainsKey(sourceKey) )
                    {
                        // The target owns the source, therefore the target is the owner in the ownership chain.
                        oldChain.RelationshipKey       = relKey;
                        oldChain.OwnerInstanceKey      = targetKey;
                        oldChain.InstanceKey           = sourceKey;
                    }

                    // A RelationshipKey that is still null means the owned end is not in the set,
                    // so this relationship needs nothing.
                    if( null != oldChain.RelationshipKey )
                    {
                        bool wasBroken = false;

                        // An unselected owning relationship is added, and the chain is recorded as
                        // broken.
                        if( false == newRelationships.ContainsKey( relKey ) )
                        {
                            addedRelationships.Add( relKey, null );
                            newRelationships.Add( relKey, null );
                            wasBroken = true;
                        }

                        // The owner is added only when it is itself new. An existing owner is
                        // already present at the destination.
                        if( DiffStatus.New == _comparer.GetPair(oldChain.OwnerInstanceKey).InstanceStatus )
                        {
                            if( false == newInstances.ContainsKey( oldChain.OwnerInstanceKey ) )
                            {
                                // A newly added owner may be owned in turn, so another pass is
                                // needed. This ends because each pass that resets adds an
                                // instance, and newInstances only grows.
                                reset = true;
                                addedInstances.Add( oldChain.OwnerInstanceKey, null );
                                newInstances.Add( oldChain.OwnerInstanceKey, null );
                                wasBroken = true;
                            }
                        }

                        if( wasBroken )
                        {
                            // A chain is recorded at most once per addition, since later passes
                            // find the relationship and owner already present.
                            _brokenChains.Add( oldChain );
                        }
                    }
                }
            }

            // Any time we add a relationship, we are adding new instances too.  Every pass generally adds one set of relationships, and their sources.  
            // Every relationship added to a set could have been the end of another ownership chain, so we need to restart the pass and validate all 
            // ownership chains again... we could do it more cleverly, but really this code shouldn't get run with sets that "need" this function very often.
            if( reset ) 
            {
                // The pass repeats until no owner is added. The recursion depth is at most the
                // length of the longest ownership chain.
                DoRelationshipStrengthValidationPass( allNewRelationships, newInstances, newRelationships, addedInstances, addedRelationships );
            }
        }
    }

    /// <summary>
    /// Used to hold information about broken relationship ownership chains
    /// 
    /// Only implicitly keyed strong relationships can be hanging relationships.  
    /// This means the prerequisite of a strong relationship requires a new instance referencing a new or existing instance.  
    /// When any of these is broken, we need three keys to resolve the ownership chain.
    /// </summary>
    public class OwnershipChain
    {
        #region Public Properties
        /// <summary>
        /// The source or target (as determined by strength direction), which another instance will be embedded in.
        /// </summary>
        public ECKey InstanceKey;
        /// <summary>
        /// The relationship which "should" be added because the InstanceKey is in this instance set (or was added as a chain link)
        /// </summary>
        public ECKey RelationshipKey;
        /// <summary>
        /// The target or source (opposite of strength direction), which will cause the relationship to be added.
        /// </summary>
        public ECKey OwnerInstanceKey;
        #endregion
    }
}
