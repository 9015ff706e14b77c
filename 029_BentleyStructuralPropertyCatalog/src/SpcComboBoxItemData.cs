/*
 * Holds SpcTableProperty values keyed by type name and renders them two ways: a colon-joined
 * string of their DisplayName values, and a condition string of "type = ID" pairs joined by " and
 * ". Both follow the dictionary's key enumeration order.
 */
using System.Collections.Generic;
using DevExpress.XtraVerticalGrid;
using System.Windows.Forms;
using Bentley.Structural.PropertyCatalog.Client;
using AltaRel.DrawingControl2d;
using DevExpress.XtraVerticalGrid.Rows;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;

namespace Bentley.Structural.PropertyCatalog.UI
{
    internal class SpcComboBoxItemData
    {
        Dictionary<string, SpcTableProperty> namevaluePair = new Dictionary<string, SpcTableProperty>();

        public void AddNameValuePair(string typeName, SpcTableProperty value)
        {
            // Dictionary.Add throws ArgumentException if the type name is already present.
            namevaluePair.Add(typeName, value);
        }

        public override string ToString()
        {
            string It = string.Empty;
            int maxItemIndex = 0;
            foreach (string type in namevaluePair.Keys)
            {
                // The separator is skipped only for the first key, so no leading colon appears; an
                // empty dictionary yields an empty string.
                if (maxItemIndex == 0)
                {
                    It += namevaluePair[type].DisplayName;
                }
                else
                {
                    It = It + ":" + namevaluePair[type].DisplayName;
                }

                maxItemIndex++;
            }

            return It;
        }

        public string GetQueryString()
        {
            string It = string.Empty;
            int maxItemIndex = 0;
            foreach (string type in namevaluePair.Keys)
            {
                if (maxItemIndex == 0)
                {
                    It = It + type + " = " + namevaluePair[type].ID;
                }
                else
                {
                    // For keys A (ID 1) and B (ID 2) this produces "A = 1 and B = 2".
                    It = It + " and " + type + " = " + namevaluePair[type].ID;
                }

                maxItemIndex++;
            }

            return It;
        }

        public SpcTableProperty this[string key]
        {
            // Throws KeyNotFoundException when the key was never added.
            get { return namevaluePair[key]; }
        }
    }

}
