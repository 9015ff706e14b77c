/*
 * Loads an IExternalViewCreate implementation at construction by letting MEF compose this object
 * against the parts exported by the process's entry assembly, and exposes it through ViewCreator.
 * Composition runs once, in the constructor. If composition throws, the exception and any loader
 * exceptions are logged and ViewCreator stays null, so callers must check it.
 */
using Common.Logging;
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Reflection;

using Bentley.Cloud.ThickClient.Util;

namespace Bentley.Connect.Client.Framework
{
    internal class ExternalViewManager : BaseDisposable
    {
        internal ExternalViewManager()
        {
            LoadViewCreator();
        }

        #region Property
        internal IExternalViewCreate ViewCreator { get { return this.m_viewCreator; } }
        #endregion Property

        static readonly ILog s_logger = LogManager.GetLogger(typeof(ExternalViewManager));

        /// <summary>
        /// Filled by ContainerComposeParts through this attribute; the import is required and
        /// single, so zero or several matching exports make composition throw.
        /// </summary>
        [Import(typeof(IExternalViewCreate))]
        private IExternalViewCreate m_viewCreator = null;

        private void LoadViewCreator()
        {
            try
            {
                var catalog = new AggregateCatalog();
                catalog.Catalogs.Add(new AssemblyCatalog(Assembly.GetEntryAssembly()));             
                var container = new CompositionContainer(catalog);
                // Fills every [Import] field on this instance, which is how m_viewCreator gets its
                // value.
                container.ComposeParts(this);
            }
            catch (Exception e)
            {
                s_logger.DebugFormat(string.Format("{0}() encountered an exception during load process -{1}", System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message));

                // A type-load failure carries the real causes in LoaderExceptions, so each is
                // logged on its own before the outer message.
                if (e is System.Reflection.ReflectionTypeLoadException)
                {
                    foreach (Exception le in ((ReflectionTypeLoadException)e).LoaderExceptions)
                    {
                        s_logger.ErrorFormat(le.Message);
                    }
                }
                s_logger.ErrorFormat(e.Message);
            }
        }                              
      
    }
}
