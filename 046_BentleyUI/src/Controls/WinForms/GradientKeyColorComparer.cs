using System.Windows.Forms;
using System.Collections.Generic;

namespace Bentley.UI.Controls.WinForms
    {
    /// <summary>
    /// GradientKeyColor comparer based on GradientKeyColor.KeyLocation property (double type)
    /// </summary>
    class GradientKeyColorComparer : IComparer<GradientKeyColor>
        {
        #region Member and Constructor
        public GradientKeyColorComparer()
            {
            }
        #endregion Member and Constructor

        #region Public Methods
        /// <summary>
        /// Performs comparison between two GradientKeyColor objects, returned results as follows
        /// </summary>
        /// <param name="key1">First GradientKeyColor</param>
        /// <param name="key2">Second GradientKeyColor</param>
        /// <returns>
        /// 1) 0 is returned if "key1" KeyLocation is equal to "key2" KeyLocation
        /// 2) -1 is returned if "key1" KeyLocation is less than "key2" KeyLocation
        /// 3) +1 is returned if "key1" KeyLocation is greater than "key2" KeyLocation
        /// </returns>
        public int Compare(GradientKeyColor key1, GradientKeyColor key2)
            {
            // Exact double equality: keys at the same location compare equal, and List.Sort gives
            // no guaranteed order among them.
            if (key1.KeyLocation == key2.KeyLocation)
                return 0;

            return key1.KeyLocation > key2.KeyLocation ? 1 : -1;
            }
        #endregion Public Methods
        }
    }
