/*
 * Orders field display entries: the instance label field first, then higher priority before lower,
 * then labels in natural string order. UpdatePropertyFieldPriority stores a property's priority in
 * the field's CustomAttributes, and GetPropertyPriority reads it back, falling back to zero when
 * nothing was stored, so storing should happen before sorting.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using Bentley.Geometry;

using Bentley.EC.Presentation;
using Bentley.EC.Presentation.View;

using Bentley.EC.AbstractUI;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.UI;

using Bentley.General;

namespace Bentley.ConfigurableECPlugin
    {
    class FDIComparer : IComparer<FieldDisplayInfo>
        {
        internal const string PRIORITY_VALUE_KEY = "PropertyPriorityValue";
        internal const int DEFAULT_PRIORITY = 0;

        internal static int GetPropertyPriority (FieldDisplayInfo info)
            {
            if (!info.CustomAttributes.ContainsKey(PRIORITY_VALUE_KEY))
                return DEFAULT_PRIORITY;
            return (int) info.CustomAttributes[PRIORITY_VALUE_KEY];
            }

        /// <summary>
        /// add a custom key value pair to attributes 
        /// </summary>
        public static void UpdatePropertyFieldPriority (FieldDisplayInfo fieldInfo, IECProperty property)
            {
            // An existing entry is left alone, so the first stored priority stays.
            if (!fieldInfo.CustomAttributes.ContainsKey(PRIORITY_VALUE_KEY))
                fieldInfo.CustomAttributes.Add(PRIORITY_VALUE_KEY, ECPropertyPane.GetPropertyPriority(property));
            }

        #region IComparer<FieldDisplayInfo> Members

        
        public int Compare (FieldDisplayInfo x, FieldDisplayInfo y)
            {
            // A null on either side counts as equal.
            if ((x == null) || (y == null))
                return 0;

            if (x == y)
                return 0;

            // When both are label fields, x still sorts first.
            if (x.IsInstanceLabelField)
                return -1;
            else if (y.IsInstanceLabelField)
                return 1;

            int xPriority = GetPropertyPriority(x);
            int yPriority = GetPropertyPriority(y);

            // The reversed subtraction sorts higher priority first, e.g. x=5, y=2 gives -3,
            // placing x before y.
            if (xPriority != yPriority)
                return yPriority - xPriority;

            return NaturalStringComparer.NaturalCompare(x.Label, y.Label);
            }

        #endregion
        }
    }
