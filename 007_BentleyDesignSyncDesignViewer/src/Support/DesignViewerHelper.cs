using System;
using System.Windows.Forms;
using Bentley.DesignSync.Controls;

namespace Bentley.DesignSync.DesignViewer.Support
{
    /// <summary>
    /// Provides helper functions for the design viewer
    /// </summary>    
    public sealed class DesignViewerHelper
    {
        private DesignViewerHelper()
        {
        }

        #region Helper Functions
        internal static IDifferencingControlBase CreateDifferencingControl(bool autoInitialize)
        {
            // The registered type needs a public constructor taking a single bool. Otherwise
            // Activator throws MissingMethodException and no fallback happens.
            object newControl = Activator.CreateInstance(m_differencingControlType, autoInitialize);

            IDifferencingControlBase result = newControl as IDifferencingControlBase;
            // An object that does not implement the interface is replaced by the default
            // DifferencingControl.
            if (result == null)
            {
                result = new DifferencingControl2(autoInitialize);
            }

            return result;
        } 
        #endregion

        private static Type m_differencingControlType = typeof(DifferencingControl2);

        /// <summary>
        /// Connector applications can use this entry point to configure the type of differencing control that will be created.
        /// </summary>
        /// <typeparam name="T">An <see cref="IDifferencingControlBase"/> derived type.</typeparam>
        /// <remarks>
        /// A constructor taking a single bool (autoInitialize) argument is required.
        /// </remarks>
        public static void RegisterDifferencingControlType<T>() where T : IDifferencingControlBase
        {
            // This is static, so it affects every later creation in the process. Controls that
            // already exist are not replaced.
            m_differencingControlType = typeof(T);
        }
    }
}
