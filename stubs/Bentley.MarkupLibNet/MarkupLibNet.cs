// Stand-in for the markup library (Bentley.MarkupLibNet: the managed face of the native markup engine that draws
// redlines over a design file's overlay) as the DgnNavigator (114/162) calls it. No markup engine runs here: a
// design file has no overlay model and no markup raster, so the calls below find none and render nothing.
using System;
using System.Collections.Generic;
using Bentley.DgnPlatformNET;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.Markup
    {
    /// <summary>The markup engine's entry points.</summary>
    public static class MarkupLibNet
        {
        private static bool s_autoViewSetupDisabled;

        /// <summary>Whether the engine leaves a new markup's view alone (true) or sets it up itself.</summary>
        public static bool AutoViewSetupDisabled { get { return s_autoViewSetupDisabled; } }

        public static void DisableAutoViewSetup (bool disable)
            {
            s_autoViewSetupDisabled = disable;
            }

        /// <summary>The model the markup engine works on; none while no markup session is open.</summary>
        public static DgnModel GetActiveModel ()
            {
            return null;
            }

        /// <summary>The overlay model that holds the markups of a model; none without a markup engine.</summary>
        public static DgnModel GetOverlayModelForMarkup (DgnModel model)
            {
            return null;
            }

        /// <summary>Writes the markups' raster into the design file; there are none to write.</summary>
        public static void RenderMarkupRasterAndSaveToDgn ()
            {
            }
        }

    public enum MarkupEvent { MarkupCreating, MarkupCreated, MarkupOpened, OverlayCreating, OverlayCreated }

    public enum MarkupFilters { All, Active, Related }

    public enum MarkupModelType { Normal, MarkupSet, Overlay }

    public enum MarkupManagerIconBitmapNames { MarkupItem, MarkupSetItem }

    public enum MarkupManagerLocalizableStrings { ColumnName, ColumnFile, ColumnDate }

    public delegate void MarkupEventCallback (MarkupEvent markupEvent);

    public delegate void OpenOverlayCallback (IntPtr overlayFileName);

    public delegate void MarkupEventHandler (object sender, string fileName, string markupName);

    public delegate void MultipleMarkupsEventHandler (object sender, IList<string> fileNames, IList<string> markupNames);

    public delegate void CancelableMultipleMarkupsEventHandler (object sender, IList<string> fileNames, IList<string> markupNames, ref bool cancel);

    public class OpenOverlayEventArgs : EventArgs
        {
        public OpenOverlayEventArgs (string fileName)
            {
            FileName = fileName;
            }

        public string FileName { get; private set; }
        }

    /// <summary>The markup schemas' names and the class that joins a markup's properties with its extension's.</summary>
    public static class MarkupECClassHelper
        {
        public const string SchemaName = "Markup";
        public const string ExtensionSchemaName = "MarkupExtension";
        public const string MarkupClassName = "Markup";

        /// <summary>The markup class of the schema, or null when the schema has none.</summary>
        public static IECClass GetConsolidatedMarkupClass (IECSchema markupSchema, IECSchema extensionSchema)
            {
            if (null == markupSchema)
                return null;
            return markupSchema.GetClass (MarkupClassName);
            }
        }

    /// <summary>What the markup manager control asks of the program that hosts it.</summary>
    public interface IMarkupManagerController
        {
        void DeleteSelectedMarkups ();
        }

    public interface ICommitMarkupsController
        {
        }

    public interface ICreateMarkupController
        {
        }

    public interface IMarkupConfiguration
        {
        }
    }

namespace Bentley.Markup
    {
    /// <summary>The markup engine's design-file queries: without it no markup model is shown.</summary>
    public static class DgnUtilities
        {
        public static bool IsViewingMarkupModel () { return false; }

        public static bool IsViewingMarkupModel (DgnFile file) { return false; }
        }

    public static class DgnPlatformHelper
        {
        public static bool IsViewingMarkupModel () { return false; }

        public static DgnModel GetActiveDgnModel () { return MarkupLibNet.GetActiveModel (); }

        /// <summary>Makes the model the one the markup engine works on; there is no engine to switch.</summary>
        public static void SwitchToModel (DgnModel model) { }
        }
    }
