/*
 * Plain data holder for a product: a numeric ID, a name and a combined name-and-ID string, each
 * kept in its own backing field. Setters return early when the value is unchanged. No change
 * notification is raised, so a view bound to these properties is not refreshed by later
 * assignments.
 */
using System;

namespace Bentley.Connect.Advisor.UI.Models
{
    public class Product
    {
        private int m_ProductID;
        private string m_ProductName;
        /// <summary>
        /// Stored on its own. Nothing here builds it from ProductName and ProductID, so whoever
        /// sets it must keep the three values consistent.
        /// </summary>
        private string m_ProductNameWithId;

        public int ProductID
        {
            get
            {
                return m_ProductID;
            }
            set
            {
                if (value == m_ProductID)
                    return;
                m_ProductID = value;
            }
        }

        public String ProductName
        {
            get
            {
                return m_ProductName;
            }
            set
            {
                if (value == m_ProductName)
                    return;
                m_ProductName = value;
            }
        }

        public String ProductNameWithId
        {
            get
            {
                return m_ProductNameWithId;
            }
            set
            {
                if (value == m_ProductNameWithId)
                    return;
                m_ProductNameWithId = value;
            }
        }
    }
}
