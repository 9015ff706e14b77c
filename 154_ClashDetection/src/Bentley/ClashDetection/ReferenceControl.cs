/*
 * Shows the reference criteria held in the dialog's shared criteria cache in a criteria list box
 * that carries the copy and select-all context menu. The constructor loads the list once, and each
 * later Update reloads it from the cache as it stands.
 */
using System.Windows.Forms;

using Bentley.Interop.MicroStationDGN;

namespace Bentley.ClashDetection
    {
    /**************************************************************************//**
        @ingroup GROUP_ElementSet

        Managed wrapper for an ElementSetCreatorPanel tool used for
        displaying invisible and nested reference criteria.
    ******************************************************************************/

    sealed internal class ReferenceControl :
            CriteriaListBox
        {
        CriteriaItemCache   m_Cache;


        /**********************************************************************//**
            Constructor
        **************************************************************************/
        public         ReferenceControl ( ElementSetCreatorPanel parent )
            {
            bool loaded = false;

            try
                {
                m_Cache = parent.Dialog.CriteriaCache;

                ContextMenuStrip = new CriteriaSourceContextMenuStrip ( this );

                // Update reads m_Cache, so it has to run after the assignment above; since
                // LoadFrom clears the list first, calling it again never duplicates entries.
                Update ();

                loaded = true;
                }
            finally
                {
                if ( false == loaded )
                    Dispose (true);
                }
            }

        public void        Update ()
            {
            LoadFrom ( m_Cache.GetCache ( CriteriaType.Reference ) );
            }

        }


    } //namespace
