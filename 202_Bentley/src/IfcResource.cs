/*
 * Looks up localized strings in the executing assembly's "LocalizableStrings" resources through a
 * lazily created shared object. A missing or empty entry logs a warning and yields the key wrapped
 * as "--<key>--".
 */
using System;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Globalization;

namespace Bentley
{
    public class IfcResource
    {
        #region constructors
        /// <summary>
        /// The constructor is what assigns the static resource manager, so lookups must go through
        /// GetResourceObj first.
        /// </summary>
        public IfcResource()
        {
            m_resourceManager = new ResourceManager("LocalizableStrings", Assembly.GetExecutingAssembly());
        }
        #endregion constructors


        
        #region utilities


        public static IfcResource GetResourceObj()
        {
            if (null == m_resourceObj)
            {
                m_resourceObj = new IfcResource();
            }
            return m_resourceObj;
        }


        /// <summary>
        /// A null key returns null. An empty resource value counts as missing, so key "Foo" with no
        /// usable entry returns "--&lt;Foo&gt;--" after a warning is logged.
        /// </summary>
        public static string GetLocalizedString(string keyString)
        {
            if (null == keyString)
            {
                return null;
            }
            GetResourceObj();
            string outString = null;
            if (null != m_resourceManager)
            {
                outString = m_resourceManager.GetString(keyString);
            }

            if ((null != outString) && (outString.Length > 0))
            {
                return outString;
            }

            IfcLogger.Warning("Cannot find string definition for : ", keyString);

            object[] arguments = new object[1];
            arguments[0] = keyString;
            return String.Format(CultureInfo.InvariantCulture, "--<{0}>--", arguments);
        }

        /// <summary>
        /// A null key returns before anything is written to the buffer; any other key is localized
        /// and then marshalled into pCharMsg.
        /// </summary>
        unsafe public static void GetLocalizedAndMarshalledString( string keyString, char* pCharMsg)
        {
            if (null == keyString)
            {
                return;
            }
            GetResourceObj();
            string outString = GetLocalizedString( keyString );

            IfcInstance.MarshalString(outString, pCharMsg);
        } 


       
        #endregion handleFunctionality

        #region destructors

        public static void DestroyIfcResourceClass()
        {
            if (null != m_resourceObj)
            {
                GetResourceObj();
                IDisposable member;
                member = m_resourceObj as IDisposable;
                if (member != null)
                {
                    member.Dispose();
                }
            }
        }  

        #endregion 

        #region data members

        
        /// <summary>
        /// Both are static and shared; the manager stays null until the first IfcResource is
        /// constructed.
        /// </summary>
        static System.Resources.ResourceManager m_resourceManager = null;
        static IfcResource m_resourceObj = null;

        

        #endregion data members


    }
}
