using System.Resources;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.UI.Controls.WinForms;

#pragma warning disable 0618

namespace Bentley.DesignLinks
{
	#region ECSchema
    /// <summary>
    /// A static ECSchema factory class for the DesignLinks Schema
    /// </summary>
	internal class DesignLinksSchemaHolder
    {
        /// <summary>
        /// Add ECClasses for Links to the ECSchema
        /// </summary>
		private static void AddClassesForLinks()
		{
		   	// Every link class that can be written must be registered here, because ToECInstance
		   	// implementations look their classes up by name.
		   	s_schema.AddClass (FileLinkHandler.CreateECClass());
			s_schema.AddClass (FolderLinkHandler.CreateECClass());
			s_schema.AddClass (ModelLinkHandler.CreateECClass());
			s_schema.AddClass (RegionLinkHandler.CreateECClass());
			s_schema.AddClass (URLLinkHandler.CreateECClass());
			s_schema.AddClass (PDFRegionLinkHandler.CreateECClass());
			s_schema.AddClass (WordHeadingLinkHandler.CreateECClass());
			s_schema.AddClass (LinkLinkSetHandler.CreateECClass());
			s_schema.AddClass (PrintDefinitionLinkHandler.CreateECClass());
			s_schema.AddClass (PlotFileLinkHandler.CreateECClass());
			s_schema.AddClass (ConfigurationVariableLinkHandler.CreateECClass());
		}

        /// <summary>
        /// Add ECClasses for LinkSets to the ECSchema
        /// </summary>
		private static void AddClassesForLinkSets()
		{
		}


        /// <summary>
        /// Add ECClasses for UserData to the ECSchema
        /// </summary>
		private static void AddClassesForUserData()
		{
			s_schema.AddClass (StringUserDataHandler.CreateECClass());
        }

        /// <summary>
        /// Get the DesignLinks Schema if non exists it builds one.
        /// </summary>
        /// <returns>The static ECDesignLinksSchema</returns>
		static public IECSchema GetSchema ()
		{
            // Built once on first use and not locked, so concurrent first calls could each build a
            // schema.
            if (null == s_schema)
            {
                // Schema name, version 1.0 and prefix are part of the stored format; changing them
                // affects existing persisted links.
                s_schema = new Bentley.ECObjects.Schema.ECSchema("BentleyDesignLinksPersistence", 1, 0, "bdlp");
                AddClassesForLinks();
                AddClassesForLinkSets();
                AddClassesForUserData();
            }
            return s_schema;
		}
        private static IECSchema s_schema;
	}
	#endregion
}
