/*
 * Shows the named group criteria from the dialog's shared criteria cache in a criteria list box,
 * with the copy and select-all menu attached. The constructor fills the list once, and Update
 * reloads it from the cache without refreshing the cache itself.
 */
using System.Windows.Forms;

using Bentley.Ustn;

namespace Bentley.ClashDetection
    {
    /**************************************************************************//**
        @ingroup GROUP_ElementSet

        Managed wrapper for an ElementSetCreatorPanel tool used for
        displaying named group criteria.
    ******************************************************************************/

    sealed internal class NamedGroupControl :
            CriteriaListBox
        {
        CriteriaItemCache   m_Cache;

        /**********************************************************************//**
            Constructor
        **************************************************************************/
        public         NamedGroupControl ( ElementSetCreatorPanel
                                          pParent )
            {
            bool loaded = false;

            try
                {
                m_Cache          = pParent.Dialog.CriteriaCache;

                ContextMenuStrip = new CriteriaSourceContextMenuStrip ( this );

                // This call must come after m_Cache is assigned, because Update reads it. LoadFrom
                // replaces every shown item, so later calls simply reload the list.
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
            LoadFrom ( m_Cache.GetCache ( CriteriaType.NamedGroup ) );
            }

        }


    } //namespace
