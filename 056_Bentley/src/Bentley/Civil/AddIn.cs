using System;
using System.Text;
using Bentley.MicroStation;
using Bentley.ResourceManagement;

namespace Bentley.Civil
{
    /// <summary>
    /// Initialization class of the add-in
    /// </summary>
    [Bentley.MicroStation.AddInAttribute(MdlTaskID = "CIVILEH")]
    public class AddIn : Bentley.MicroStation.AddIn, System.IDisposable
    {
        #region Static AddIn Members
        /// <summary>
        /// Throws instead of returning null when used before the host has built the add-in, or
        /// after Dispose has cleared it.
        /// </summary>
        static internal AddIn Instance
        {
            get
            {
                if (null == s_singleton)
                {
                    throw new Exception("Singleton not exist!");
                }

                return s_singleton;
            }
        }
        static IMatchLifetime GetInstance()
        { return SystemAddIn.Instance; }
        #endregion

        #region Constructor and "destructor"
        static AddIn s_singleton = null;

        /// <summary>
        /// The host builds the add-in from its native descriptor. Recording this object here is
        /// what lets Instance serve it.
        /// </summary>
        private AddIn(IntPtr mdlDescIn)
            : base(mdlDescIn)
        {
            s_singleton = this;
        }

        private void ClearSingleton()
        {
            s_singleton = null;
        }
        #endregion

        /// <summary>
        /// Called by the host once it has built the add-in; 0 keeps the add-in loaded.
        /// </summary>
        public override int Run(string[] commandLine)
        {
            return 0;
        }

        /// <summary>
        /// Retrieves the string from resources
        /// </summary>
        /// <param name="key">The name of the string to retrieve.</param>
        /// <returns>
        /// The converted string if found otherwise XX-key-XX where key is the first parameter.
        /// </returns>
        static internal String GetLocalizedString(String key)
        {
            String returnString;

            // Created on first lookup and reused after that. The base name must match the resource
            // name embedded in this assembly.
            if (null == s_stringResourceManager)
                {
                System.Reflection.Assembly resourceAssembly = System.Reflection.Assembly.GetExecutingAssembly();
                s_stringResourceManager = new System.Resources.ResourceManager("CivilEH.LocalizableStrings", resourceAssembly);
                }

                returnString = s_stringResourceManager.GetString(key);

            if (null == returnString)
                {
                System.Diagnostics.Debug.WriteLine("Can't find string ", key);
                }

            // A missing key stays visible in the UI, for example key "Title" shows as
            // "XX-Title-XX" rather than as blank text.
            return null != returnString ? returnString : string.Format("XX-{0}-XX", key);
            }

        static System.Resources.ResourceManager s_stringResourceManager = null;
        #region IDisposable Members

        new protected virtual void Dispose(bool disposing)
        {
        if (disposing)
            {
            /* Free or nullify any member variables. */
            ClearSingleton();
            }
        else
            {
        typeof(Bentley.MicroStation.AddIn).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
        }
    }
    /// <summary>
    /// Sealed, so subclasses extend Dispose(bool) instead. Finalization is suppressed because the
    /// cleanup has already run.
    /// </summary>
    public sealed override void Dispose()
        {
        Dispose(true);
        GC.SuppressFinalize(this);
        }
        #endregion IDisposable Members
    }
}
