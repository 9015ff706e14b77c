/*
 * Describes one entry of an edit-action menu: a label, key-in text, description, icon name,
 * enabled and separator flags, a menu mark, a priority, and whether the action runs a key-in or a
 * callback. Every constructor fills every field. The two shorter constructors default to enabled,
 * no mark, UserCommon priority and KeyInCommand. Each field has a getter, and only the separator
 * flag also has a setter. The nested enums supply the values for marks, priorities and action
 * type.
 */
using System.Runtime.InteropServices;


namespace Bentley.ModelingFramework.MicrostationTools
{
    public class MenuAction
    {
        /// <summary>
        /// Builds a separator entry whose label and description are "-" and whose key-in and icon
        /// name are empty; the remaining fields take the same defaults as the four-string
        /// constructor.
        /// </summary>
        public MenuAction(
        [MarshalAs(UnmanagedType.U1)]
            bool isSeperator)
        {
            this.m_label = "-";
            this.m_keyin = "";
            this.m_description = "-";
            this.m_iconName = "";            
            this.m_isEnabled = true;
            this.m_isSeperator = true;
            this.m_menuMark = EditActionMenuMark.MENUMARK_None;
            this.m_priority = EditActionPriority.EDITACTION_PRIORITY_UserCommon;
            this.m_editActionType = EditActionType.KeyInCommand;
        }
        /// <summary>
        /// Builds a normal, enabled, non-separator entry from the four strings as given, so null
        /// arguments are stored unchanged; mark, priority and type take their defaults.
        /// </summary>
        public MenuAction(string label, string keyin, string description, string iconName)
        {
            this.m_label = label;
            this.m_keyin = keyin;
            this.m_description = description;
            this.m_iconName = iconName;
            this.m_isEnabled = true;
            this.m_isSeperator = false;
            this.m_menuMark = EditActionMenuMark.MENUMARK_None;
            this.m_priority = EditActionPriority.EDITACTION_PRIORITY_UserCommon;            
            this.m_editActionType = EditActionType.KeyInCommand;
        }

        /// <summary>
        /// Sets every field straight from its arguments with no defaults or checks; each bool
        /// parameter is marshalled as a single byte.
        /// </summary>
        public MenuAction(string label, string keyin, string description, string iconName,
            [MarshalAs(UnmanagedType.U1)]
            bool isSeperator,
            [MarshalAs(UnmanagedType.U1)]
            bool isEnabled,
            EditActionPriority priority,
            EditActionMenuMark menuMark,
            EditActionType actionType)
        {
            this.m_label = label;
            this.m_keyin = keyin;
            this.m_description = description;
            this.m_iconName = iconName;
            this.m_isEnabled = isEnabled;
            this.m_isSeperator = isSeperator;
            this.m_menuMark = menuMark;
            this.m_priority = priority;
            this.m_editActionType = actionType;
        }

        /// <summary>
        /// Like the other getters, this returns the stored field unchanged, so a null passed to a
        /// constructor comes back as null.
        /// </summary>
        public string Label
        {
            get { return m_label; }
        }

        public string Keyin
        {
            get { return m_keyin; }
        }

        public string Description
        {
            get { return m_description; }
        }

        public string IconName
        {
            get { return m_iconName; }
        }

        /// <summary>
        /// This is the only property with a setter, so an entry can be switched into or out of
        /// separator mode after it is built; U1 marshals the bool as one byte.
        /// </summary>
        public bool IsSeperator
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return m_isSeperator; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { m_isSeperator = value; }
        }

        public bool IsEnabled
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return m_isEnabled; }
        }

        public EditActionMenuMark MenuMark
        {
            get { return m_menuMark; }
        }

        public EditActionPriority Priority
        {
            get { return m_priority; }
        }

        /// <summary>
        /// Reports whether the entry runs as a key-in or as a callback, as set by the constructor.
        /// </summary>
        public EditActionType ActoinType
        {
            get { return m_editActionType; }
        }

        /// <summary>
        /// The fields are protected, so derived classes can change values that the public
        /// properties expose only for reading.
        /// </summary>
        protected string m_label;
        protected string m_keyin;
        protected string m_description;
        protected string m_iconName;
        protected bool m_isSeperator;
        protected bool m_isEnabled;
        protected EditActionMenuMark m_menuMark;
        protected EditActionPriority m_priority;
        protected EditActionType m_editActionType;


        #region EditActionMenuMark
        /// <summary>
        /// Enums describing options that can be set for menu item marks.
        /// </summary>
        public enum EditActionMenuMark
        {
            /// <summary>
            /// Don't mark the menu item
            /// </summary>
            MENUMARK_None,
            /// <summary>
            /// Item is a toggle, but displayed out.
            /// </summary>
            MENUMARK_ToggleOut,
            /// <summary>
            /// Item is a toggle, but displayed in.
            /// </summary>
            MENUMARK_ToggleIn,
            /// <summary>
            /// Item is a radio button, but displayed inactive.
            /// </summary>
            MENUMARK_RadioOut,
            /// <summary>
            /// Item is a radio button, but displayed active.
            /// </summary>
            MENUMARK_RadioIn,
            /// <summary>
            /// Item is a submenu item. This cannot be used in SetItemMark()
            /// </summary>
            MENUMARK_RightArrow
        };
        #endregion

        #region EditActionCommandPriority
        /// <summary>
        /// Listing of handler command priorities.  Higher priorities override lower.
        /// </summary>
        public enum EditActionPriority
        {
            /// <summary>
            /// Values run from 1000 down to -1000 with gaps between them; for example, the
            /// constructors' default UserCommon (700) ranks above ElementSpecific (400) and below
            /// TopGroup5 (900).
            /// </summary>
            EDITACTION_PRIORITY_Highest = 1000,
            EDITACTION_PRIORITY_TopGroup1 = 950,
            EDITACTION_PRIORITY_TopGroup2 = 940,
            EDITACTION_PRIORITY_TopGroup3 = 930,
            EDITACTION_PRIORITY_TopGroup4 = 920,
            EDITACTION_PRIORITY_TopGroup5 = 900,
            EDITACTION_PRIORITY_UserCommon = 700,               //!< Use with caution
            EDITACTION_PRIORITY_CommonManipulation = 500,      //!< DO NOT USE!  For typical manipulation commands like move and rotate
            EDITACTION_PRIORITY_ElementSpecific = 400,
            EDITACTION_PRIORITY_UserSelection = 350,      //!< Use with caution
            EDITACTION_PRIORITY_Selection = 300,
            EDITACTION_PRIORITY_UserClipboard = 250,      //!< Use with caution
            EDITACTION_PRIORITY_Clipboard = 200,
            EDITACTION_PRIORITY_UserDelete = 150,              //!< Use with caution
            EDITACTION_PRIORITY_Delete = 100,
            EDITACTION_PRIORITY_UserProperties = 50,
            EDITACTION_PRIORITY_Properties = 0,
            /// <summary>
            /// The bottom groups step down by 2, from -2 to -10, all below Properties (0) and above
            /// Lowest (-1000).
            /// </summary>
            EDITACTION_PRIORITY_BottomGroup1 = -2,
            EDITACTION_PRIORITY_BottomGroup2 = -4,
            EDITACTION_PRIORITY_BottomGroup3 = -6,
            EDITACTION_PRIORITY_BottomGroup4 = -8,
            EDITACTION_PRIORITY_BottomGroup5 = -10,
            EDITACTION_PRIORITY_Lowest = -1000
        }
        #endregion

        /// <summary>
        /// Selects how the action is carried out; both shorter constructors choose KeyInCommand.
        /// </summary>
        public enum EditActionType
        {
            KeyInCommand,
            CallbackCommand
        }
    }
}
