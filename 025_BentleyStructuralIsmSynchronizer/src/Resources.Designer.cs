namespace Bentley.Structural.Ism.SynchronizerUI {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Bentley.Structural.Ism.SynchronizerUI.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static System.Drawing.Bitmap Edit {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Edit", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Export {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Export", resourceCulture); }
        }

        internal static System.Drawing.Bitmap History {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("History", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Import {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Import", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Publish {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Publish", resourceCulture); }
        }

        internal static System.Drawing.Bitmap View {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("View", resourceCulture); }
        }

        internal static string DialogTitle_ProgramUsageAlert {
            get { return ResourceManager.GetString("DialogTitle_ProgramUsageAlert", resourceCulture); }
        }

        internal static string Error_FailedToOpenPWDocument {
            get { return ResourceManager.GetString("Error_FailedToOpenPWDocument", resourceCulture); }
        }

        internal static string Error_IFCExport {
            get { return ResourceManager.GetString("Error_IFCExport", resourceCulture); }
        }

        internal static string Error_IFCImport {
            get { return ResourceManager.GetString("Error_IFCImport", resourceCulture); }
        }

        internal static string Error_IModelPublish {
            get { return ResourceManager.GetString("Error_IModelPublish", resourceCulture); }
        }

        internal static string Error_ShowHistory {
            get { return ResourceManager.GetString("Error_ShowHistory", resourceCulture); }
        }

        internal static string Error_UnknownTask {
            get { return ResourceManager.GetString("Error_UnknownTask", resourceCulture); }
        }

        internal static string Error_ViewRepository {
            get { return ResourceManager.GetString("Error_ViewRepository", resourceCulture); }
        }

        internal static string FileExtension_IsmDgnRepository {
            get { return ResourceManager.GetString("FileExtension_IsmDgnRepository", resourceCulture); }
        }

        internal static string FileFilter_IsmDgnRepository {
            get { return ResourceManager.GetString("FileFilter_IsmDgnRepository", resourceCulture); }
        }

        internal static string MessageTitle_SelectFromPW {
            get { return ResourceManager.GetString("MessageTitle_SelectFromPW", resourceCulture); }
        }

        internal static string MessageTitle_SelectLocal {
            get { return ResourceManager.GetString("MessageTitle_SelectLocal", resourceCulture); }
        }

        internal static string Message_FailedToCheckoutFromPW {
            get { return ResourceManager.GetString("Message_FailedToCheckoutFromPW", resourceCulture); }
        }

        internal static string Message_FileDoesNotExist {
            get { return ResourceManager.GetString("Message_FileDoesNotExist", resourceCulture); }
        }

        internal static string Message_IfcDoesNotExist {
            get { return ResourceManager.GetString("Message_IfcDoesNotExist", resourceCulture); }
        }

        internal static string Message_RepositoryNotValid {
            get { return ResourceManager.GetString("Message_RepositoryNotValid", resourceCulture); }
        }

        internal static string Message_RepositoryNotValidPW {
            get { return ResourceManager.GetString("Message_RepositoryNotValidPW", resourceCulture); }
        }

        internal static string ProgramUsage_Edit {
            get { return ResourceManager.GetString("ProgramUsage_Edit", resourceCulture); }
        }

        internal static string ProgramUsage_ExportIfc {
            get { return ResourceManager.GetString("ProgramUsage_ExportIfc", resourceCulture); }
        }

        internal static string ProgramUsage_Help {
            get { return ResourceManager.GetString("ProgramUsage_Help", resourceCulture); }
        }

        internal static string ProgramUsage_History {
            get { return ResourceManager.GetString("ProgramUsage_History", resourceCulture); }
        }

        internal static string ProgramUsage_ImportIfc {
            get { return ResourceManager.GetString("ProgramUsage_ImportIfc", resourceCulture); }
        }

        internal static string ProgramUsage_NoAarguments {
            get { return ResourceManager.GetString("ProgramUsage_NoAarguments", resourceCulture); }
        }

        internal static string ProgramUsage_PublishIModel {
            get { return ResourceManager.GetString("ProgramUsage_PublishIModel", resourceCulture); }
        }

        internal static string ProgramUsage_View {
            get { return ResourceManager.GetString("ProgramUsage_View", resourceCulture); }
        }
    }
}
