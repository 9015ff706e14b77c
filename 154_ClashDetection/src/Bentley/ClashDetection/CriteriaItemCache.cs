/*
 * Collects criteria items by criteria kind, with each cache holding its items in a
 * SortedDictionary keyed by identifier and ordered by the cache's own case-insensitive Compare.
 * Identifiers enter a cache through AddIdentifier, which either creates an item or merges the new
 * validation into the item already stored under an equal key. CriteriaItemCache owns one level
 * cache, one reference cache and one named group cache, and routes GetCache, Update and Find calls
 * to them by CriteriaType. A lookup that finds nothing still returns an item, marked as an error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Bentley.Exceptions;
using Bentley.Ustn;

namespace Bentley.ClashDetection
    {
    /**************************************************************************//**
        @ingroup GROUP_ElementSet
    ******************************************************************************/
    internal abstract partial class BaseCriteriaCache :
            IEnumerable<CriteriaItem>,
            IComparer<string>
        {
        /// <summary>
        /// Stored from the constructor; both derived caches here pass true.
        /// </summary>
        private bool                    m_includeRoot;
        /// <summary>
        /// Handed to every item that AddIdentifier creates or merges, where it decides whether
        /// CriteriaListBox.LoadFrom lists that item.
        /// </summary>
        private bool                    m_displayInList;
        /// <summary>
        /// Starts false and changes only through VisitOnlyDisplayInListModels.
        /// </summary>
        private bool                    m_visitOnlyDisplayInList;
        /// <summary>
        /// The kind of criteria this cache holds; Find rejects criteria of any other kind.
        /// </summary>
        private CriteriaType            m_type;

        /// <summary>
        /// Built with this cache as its comparer, so keys that differ only in letter case share one
        /// entry.
        /// </summary>
        private SortedDictionary<string, CriteriaItem>
                                        m_items;


        /// <summary>
        /// For example, adding "Wall" and then "WALL" gives one item under the key "Wall". The
        /// second validation is merged into that item because the comparer treats the two strings
        /// as equal.
        /// </summary>
        protected void                  AddIdentifier
                                        (
                                        string                      id,
                                        CriteriaValidation          validation
                                        )
                                        {
                                        CriteriaItem item = null;

                                        if ( m_items.TryGetValue ( id, out item ) )
                                            {
                                            item.Merge ( validation, m_displayInList );
                                            }
                                        else
                                            {
                                        	item = new CriteriaItem
                                                    (
                                                    new Criteria ( m_type, id ), 
                                                    validation,
                                                    m_displayInList
                                                    );

                                            m_items.Add ( id, item );
                                            }
                                        }


        /// <summary>
        /// Returns -1 when Module1.fn yields a null viewport pointer; otherwise returns the number
        /// Module1.fm reports for that viewport.
        /// </summary>
        protected unsafe int            ViewNumber
            {
            get
                {
                int viewNumber = -1;

                Viewport* viewPort = Module1.fn ();

                if ( null != viewPort )
                    viewNumber = Module1.fm ( viewPort );

                return viewNumber; 
                }
            }


        /// <summary>
        /// Each derived cache supplies how one model reference is read into items.
        /// </summary>
        protected unsafe abstract void  LoadModel ( Bentley.Ustn.DgnModelRef* p0 );

        /// <summary>
        /// Returns true when the model is not treated as 3D, or when it has a cache whose type is
        /// Persistent. Every other model returns false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool ExcludeModel
                                    ( 
                                    Bentley.Ustn.DgnModelRef* model
                                    )
            {
            if ( 0 == Module1.mdlModelRef_treatAs3D ( model ) )
                return true;

			DgnCache* cache = Module1.fp(model);

            // The cache type is only queried for a non-null cache, so a model without a cache is
            // not excluded by this check.
            if ( default(DgnCache*) != cache )
				if ( DgnCacheType.Persistent == Module1.dgnCache_getCacheType( cache ) )
				    {
					return true;
				    }

            return false;
            }

        public BaseCriteriaCache ( CriteriaType type, bool includeRoot )
            {
            m_includeRoot             = includeRoot;
            m_visitOnlyDisplayInList  = false;
            m_type                    = type;

            // This constructor leaves m_displayInList at its default of false.
            m_items = new SortedDictionary<string, CriteriaItem> ( this );
            }

        public CriteriaItem     Find ( Criteria item )
            {
            CriteriaItem    val     = null;

            // Criteria of another kind return null before the dictionary is searched, so
            // identifiers of different kinds never match each other.
            if ( item.Type != m_type )
                return null;

            if ( m_items.TryGetValue ( item.Identifier, out val ) )
                return val;

            return null;
            }

        /// <summary>
        /// Yields items in key order, which is case-insensitive ordinal order of the identifiers.
        /// </summary>
        public virtual   IEnumerator<CriteriaItem>     GetEnumerator ()
            {
            return m_items.Values.GetEnumerator ();
            }

        public virtual   IEnumerator                   GetObjectEnumerator ()
            {
            return GetEnumerator ();
            }

        /// <summary>
        /// The non-generic enumerator goes through the virtual GetObjectEnumerator, so an override
        /// there also changes a plain foreach over IEnumerable.
        /// </summary>
        System.Collections.IEnumerator IEnumerable.GetEnumerator ()
            {
            return this.GetObjectEnumerator ();
            }

        public virtual   int      Compare ( string lhs, string rhs )
            {
            // OrdinalIgnoreCase compares character codes after case folding, so the order does not
            // depend on the current culture.
            return string.Compare ( lhs, rhs, StringComparison.OrdinalIgnoreCase );
            }

        /**********************************************************************//**
            Property: VisitOnlyDisplayInListModels
        **************************************************************************/
        public bool VisitOnlyDisplayInListModels
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return m_visitOnlyDisplayInList;
                }

            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                m_visitOnlyDisplayInList = value;
                }
            }

        }


    /**************************************************************************//**
        @ingroup GROUP_ElementSet
    ******************************************************************************/
    internal partial class LevelCriteriaCache : BaseCriteriaCache
        {
        private uint                            m_filterId;

        public LevelCriteriaCache ( uint filter ) 
            : base ( CriteriaType.Level, true )
            {
            m_filterId = filter;
            }


        }


    /**************************************************************************//**
        @ingroup GROUP_ElementSet
    ******************************************************************************/
    internal partial class NamedGroupCriteriaCache : BaseCriteriaCache
        {
        private bool            m_publish;

        private unsafe delegate int NamedGroupTraverseDelegate ( msElementDescr* element, void* arg );

        private                 NamedGroupTraverseDelegate m_traverseDelegate;


        public unsafe NamedGroupCriteriaCache () : base ( CriteriaType.NamedGroup, true )
            {
            // LoadGroupsCallback is wrapped once here and kept in a field. A delegate handed to
            // native code has to stay referenced for as long as that code may call it.
            m_traverseDelegate = new NamedGroupTraverseDelegate ( LoadGroupsCallback );
            }

        }


    /**************************************************************************//**
        @ingroup GROUP_ElementSet
    ******************************************************************************/
    internal partial class ReferenceCriteriaCache : BaseCriteriaCache
        {

        [return:MarshalAs(UnmanagedType.U1)]
        private static unsafe bool IsActiveDgnOverlay ()
            {
            MSDgnFile* file = Module1.fq();

            // True only when dgnFileObj_isOverlay returns exactly 1 for the file Module1.fq
            // yields; any other return value counts as not an overlay.
            return ( 1 == Module1.dgnFileObj_isOverlay ( (DgnFile*) file ) 
                   ? true : false );
            }

        }


    /**************************************************************************//**
        @ingroup GROUP_ElementSet

        Stores all of our MicroStation criteria items in case they need to be
        validated later on.
    ******************************************************************************/
    internal class CriteriaItemCache 
        {
        private LevelCriteriaCache         m_levelCache;
        private NamedGroupCriteriaCache    m_namedGroupCache;
        private ReferenceCriteriaCache     m_referenceCache;

        public     CriteriaItemCache ()
            {
            // The level cache gets ~0u as its filter id, a value with all bits set.
            m_levelCache      = new LevelCriteriaCache ( ~0u );
            m_referenceCache  = new ReferenceCriteriaCache ();
            m_namedGroupCache = new NamedGroupCriteriaCache ();
            }


        /// <summary>
        /// Returns null for a CriteriaType without a case here, and UpdateCache does nothing for
        /// such a type.
        /// </summary>
        public     BaseCriteriaCache GetCache ( CriteriaType eType )
            {
            switch ( eType )
                {
                case CriteriaType.Level:
                    return m_levelCache;
                case CriteriaType.Reference:
                    return m_referenceCache;
                case CriteriaType.NamedGroup:
                    return m_namedGroupCache;
                }

            return null;
            }


        public     void UpdateCache ( CriteriaType eType )
            {
            switch ( eType )
                {
                case CriteriaType.Level:
                    m_levelCache.Update(); break;
                case CriteriaType.Reference:
                    m_referenceCache.Update(); break;
                case CriteriaType.NamedGroup:
                    m_namedGroupCache.Update(); break;
                }
            }

        /// <summary>
        /// Updates the three caches in a fixed order: level, then reference, then named group.
        /// </summary>
        public     void UpdateAllCaches ()
            {
            m_levelCache.Update ();
            m_referenceCache.Update ();
            m_namedGroupCache.Update ();
            }

        public     CriteriaItem     GetItem ( Criteria e )
            {
            CriteriaItem pItem = null;

            switch ( e.Type )
                {
                case CriteriaType.Level:
                    pItem = m_levelCache.Find ( e );
                    break;

                case CriteriaType.Reference:
                    pItem = m_referenceCache.Find ( e );
                    break;

                case CriteriaType.NamedGroup:
                    pItem = m_namedGroupCache.Find ( e );
                    break;
                }

            if ( null != pItem )
                return pItem;

            // When nothing is found, including for criteria of an unhandled type, a new Error item
            // marked for display is returned. It is not added to any cache, so each call makes a
            // fresh instance; Equals still matches these instances through their Criteria.
            return new CriteriaItem ( e, CriteriaValidation.Error, true );
            }
        }


    } //namespace
