/*
 * Looks up localized strings in the "LocalizableStrings" resources of the executing assembly
 * through a lazily created singleton, whose constructor sets the shared ResourceManager. Callers
 * get either a managed string or the text marshalled into a native char buffer they supply.
 */
using System;
using System.Text; 
using System.Reflection;
using System.Resources;
using System.Globalization;
namespace Bentley
{
    public class IfcResource
    {
        static ResourceManager m_resourceManager = null;

        static IfcResource m_resourceObj = null;

		public IfcResource ()
		{
			m_resourceManager = new ResourceManager("LocalizableStrings", Assembly.GetExecutingAssembly()); 
		}

        // <summary> 
        // Returns the singleton Modelspace IfcResource
        // </summary>
        // <returns> Modelspace IfcResource </returns>
        public static IfcResource GetResourceObj()
        {
            if (null == m_resourceObj)
            {
                m_resourceObj = new IfcResource();
            }
            return m_resourceObj;
        }

        public static String GetLocalizedString (String keyString)
        {
			if (null == keyString)
				return null;

			GetResourceObj ();
            String resourceString = null;

            if (null != m_resourceManager)
            {
                resourceString = m_resourceManager.GetString(keyString);
            }

            // A missing or empty entry logs a warning and returns the key wrapped as "--<key>--",
            // so "StartProgressBar" becomes "--<StartProgressBar>--" and any non-null key yields
            // non-null text.
            if (null != resourceString && resourceString.Length > 0)
            {
                return resourceString;
            }
            else
            {
                // Non Localized Error message
                IfcLogger.Warning("Cannot find string definition for : ", keyString);
                return string.Format(CultureInfo.InvariantCulture, "--<{0}>--", keyString);
            }
                
        }

        /// <summary>
        /// Writes into the caller's buffer, which must be large enough for the marshalled text; a
        /// null key leaves the buffer untouched.
        /// </summary>
        public unsafe static void GetLocalizedAndMarshalledString (String keyString, sbyte* pCharMsg)
        {
			if (null == keyString)
				return;
			GetResourceObj ();

			String resourceString = GetLocalizedString (keyString);
			IfcInstance.MarshalString (resourceString, pCharMsg);
        }

        
        /// <summary>
        /// Disposes the singleton IfcResource object if it is disposable
        /// </summary>
        public static void DestroyIfcResourceClass()
        {
            // Disposes the singleton only when it implements IDisposable; the static references
            // are not cleared.
            if (m_resourceObj != null)
            {
                GetResourceObj();
                IDisposable disposableObj = m_resourceObj as IDisposable;

                if (disposableObj != null)
                    disposableObj.Dispose();
            }
        }

    }

}
