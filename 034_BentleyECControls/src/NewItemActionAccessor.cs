/*
 * A NamedValueAccessor holding two boolean options, SetItemToEditMode and ItemIsGrandchild, each
 * kept in its own backing field.
 */
using Bentley.Collections;

namespace Bentley.EC.Controls
{
    public class NewItemActionAccessor : NamedValueAccessor<NewItemActionAccessor, NewItemActionAccessor>
    {
        /// <summary>
        /// Both options start as false until a caller sets them.
        /// </summary>
        public NewItemActionAccessor()
        {
            SetItemToEditMode = false;
            ItemIsGrandchild = false;
        }

        private bool m_setItemToEditMode;

        public bool SetItemToEditMode
        {
            get { return m_setItemToEditMode; }
            set { m_setItemToEditMode = value; }
        }

        private bool m_itemIsGrandchild;

        public bool ItemIsGrandchild
        {
            get { return m_itemIsGrandchild; }
            set { m_itemIsGrandchild = value; }
        }
    }
}
