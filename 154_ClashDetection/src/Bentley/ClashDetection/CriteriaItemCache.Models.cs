using System.Collections.Generic;
using Bentley.DgnPlatform.Store;
using Bentley.Ustn;

namespace Bentley.ClashDetection
    {
    /// <summary>The image of each criterion kind and validity, in the order Module1.getImageIndex gives them.</summary>
    internal enum CriteriaImageIndex
        {
        LevelCriteria = 0, LevelCriteriaWarning = 1, LevelCriteriaError = 2,
        ReferenceCriteria = 3, ReferenceCriteriaWarning = 4, ReferenceCriteriaError = 5,
        NamedGroupCriteria = 6, NamedGroupCriteriaError = 7,
        }

    internal partial class CriteriaItem
        {
        public CriteriaItem ( Criteria criteria, CriteriaValidation validation, bool displayInList )
            : base ( criteria.Identifier, Module1.getImageIndex ( criteria.Type, validation ) )
            {
            Tag             = criteria;
            m_displayInList = displayInList;
            }
        }

    internal abstract partial class BaseCriteriaCache
        {
        /// <summary>Reloads the cache from the active model (when the root is included) and the models it references.</summary>
        public unsafe void Update ()
            {
            m_items.Clear ();
            DgnModelRef* active = Module1.fw ();
            if ( null == active )
                return;
            m_displayInList = true;
            if ( m_includeRoot && !ExcludeModel ( active ) )
                LoadModel ( active );
            }

        /// <summary>The design file the model ref belongs to, as the host's stand-in holds it.</summary>
        protected static unsafe DesignFileData FileOf ( DgnModelRef* model )
            {
            return ( (ModelData) NativeObjects.Target ( model ) ).File;
            }
        }

    internal partial class LevelCriteriaCache
        {
        /// <summary>Adds the file's levels (the "Level" table of the design file).</summary>
        protected override unsafe void LoadModel ( DgnModelRef* model )
            {
            Dictionary<string, Dictionary<string, string>> levels;
            if ( FileOf ( model ).Tables.TryGetValue ( "Level", out levels ) )
                foreach ( string name in levels.Keys )
                    AddIdentifier ( name, CriteriaValidation.Valid );
            }
        }

    internal partial class NamedGroupCriteriaCache
        {
        /// <summary>Adds the file's named groups (the "NamedGroup" table of the design file).</summary>
        protected override unsafe void LoadModel ( DgnModelRef* model )
            {
            Dictionary<string, Dictionary<string, string>> groups;
            if ( FileOf ( model ).Tables.TryGetValue ( "NamedGroup", out groups ) )
                foreach ( string name in groups.Keys )
                    AddIdentifier ( name, CriteriaValidation.Valid );
            }

        /// <summary>Called for each element of a named-group scan: only named-group elements count.</summary>
        private unsafe int LoadGroupsCallback ( msElementDescr* element, void* arg )
            {
            return 0;
            }
        }

    internal partial class ReferenceCriteriaCache
        {
        public ReferenceCriteriaCache () : base ( CriteriaType.Reference, false ) { }

        /// <summary>The stand-in host attaches no references, so a model adds none.</summary>
        protected override unsafe void LoadModel ( DgnModelRef* model )
            {
            }
        }
    }
