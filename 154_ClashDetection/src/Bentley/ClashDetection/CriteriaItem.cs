/*
 * Wraps one Criteria, kept in the item's Tag, as an entry of an image list box, with ImageIndex
 * carrying both the criteria kind and its validation state. The tooltip text and IsValid are
 * derived from ImageIndex alone, so anything that changes the index changes them too. Equality and
 * ordering are handed to the wrapped Criteria, so lists can sort items and match them by their
 * criteria. Merge folds a further validation result into an existing item, which lets one item
 * stand for the same identifier met several times.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Bentley.Ustn;
using Bentley.UI.Controls.WinForms;

namespace Bentley.ClashDetection
    {
    /**************************************************************************//**
        @ingroup GROUP_ElementSet
    ******************************************************************************/
    internal partial class CriteriaItem :
            ImageListBoxItem,
            IEquatable<CriteriaItem>,
            IComparable<CriteriaItem>
        {
        /// <summary>
        /// Merge only ever ORs into this flag, so a merge never turns it back to false.
        /// </summary>
        private bool                m_displayInList;

        public            string    ToolTip
            {
            get
                {
                // Each image index picks its own localized format string, and the criteria
                // identifier is its only format argument.
                switch ( ImageIndex )
                    {
                    case (int) CriteriaImageIndex.LevelCriteria:
                        return string.Format
                                (
                                Utility.GetLocalizedString ( "ToolTip_LevelCriteria" ),
                                CriteriaObject.Identifier
                                );
                    case (int) CriteriaImageIndex.LevelCriteriaWarning:
                        return string.Format
                                (
                                Utility.GetLocalizedString ( "ToolTip_LevelCriteriaWarning" ),
                                CriteriaObject.Identifier
                                );
                    case (int) CriteriaImageIndex.LevelCriteriaError:
                        return string.Format
                                (
                                Utility.GetLocalizedString ( "ToolTip_LevelCriteriaError" ),
                                CriteriaObject.Identifier
                                );
                    case (int) CriteriaImageIndex.ReferenceCriteria:
                        return string.Format
                                (
                                Utility.GetLocalizedString ( "ToolTip_ReferenceCriteria" ),
                                CriteriaObject.Identifier
                                );
                    case (int) CriteriaImageIndex.ReferenceCriteriaWarning:
                        return string.Format
                                (
                                Utility.GetLocalizedString ( "ToolTip_ReferenceCriteriaWarning" ),
                                CriteriaObject.Identifier
                                );
                    case (int) CriteriaImageIndex.ReferenceCriteriaError:
                        return string.Format
                                (
                                Utility.GetLocalizedString ( "ToolTip_ReferenceCriteriaError" ),
                                CriteriaObject.Identifier
                                );
                    case (int) CriteriaImageIndex.NamedGroupCriteria:
                        return string.Format
                                (
                                Utility.GetLocalizedString ( "ToolTip_NamedGroupCriteria" ),
                                CriteriaObject.Identifier
                                );
                    case (int) CriteriaImageIndex.NamedGroupCriteriaError:
                        return string.Format
                                (
                                Utility.GetLocalizedString ( "ToolTip_NamedGroupCriteriaError" ),
                                CriteriaObject.Identifier
                                );
                    }
                // Any image index without a case here gives an empty tooltip.
                return string.Empty;
                }
            }


        public            Criteria  CriteriaObject
            {
            get
                {
                // Tag must hold a Criteria; any other non-null object makes this cast throw
                // InvalidCastException.
                return (Criteria) Tag;
                }
            }


        public bool DisplayInList
            {
            [return: MarshalAs(UnmanagedType.U1)] 
            get
                {
                return m_displayInList;
                }
            }

        public            bool      IsValid
            {
            [return: MarshalAs(UnmanagedType.U1)] 
            get
                {
                // Only the three Error images count as invalid; plain and Warning images are both
                // valid.
                switch ( (CriteriaImageIndex) ImageIndex )
                    {
                    case CriteriaImageIndex.LevelCriteriaError:
                    case CriteriaImageIndex.ReferenceCriteriaError:
                    case CriteriaImageIndex.NamedGroupCriteriaError:
                        return false;
                    }
                return true;
                }
            }


        /// <summary>
        /// other must not be null, because its CriteriaObject is read without a check. Two items
        /// are equal when their Criteria objects are equal.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)] 
        public virtual    bool      Equals
        (
        CriteriaItem    other
        )
            {
            return CriteriaObject.Equals ( other.CriteriaObject );
            }

        /// <summary>
        /// Ordering follows Criteria.CompareTo, which List.Sort relies on in
        /// CriteriaListBox.LoadFrom.
        /// </summary>
        public virtual    int       CompareTo ( CriteriaItem other )
            {
            return CriteriaObject.CompareTo ( other.CriteriaObject );
            }

        /// <summary>
        /// Called by BaseCriteriaCache.AddIdentifier when an identifier that is already stored is
        /// added again.
        /// </summary>
        public            void      Merge
        (
        CriteriaValidation    rhs,
        bool                  displayInList
        )
            {
            m_displayInList |= displayInList;

            // Keeps the larger of the current index and the index computed for rhs, so merges can
            // only raise it. For example, current 4 with computed 2 stays 4, and current 2 with
            // computed 4 becomes 4.
            ImageIndex = (ImageIndex > Module1.getImageIndex(CriteriaObject.Type, rhs)) ? ImageIndex : Module1.getImageIndex(CriteriaObject.Type, rhs);
            }

        }


    }
