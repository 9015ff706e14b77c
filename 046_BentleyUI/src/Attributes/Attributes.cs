using System;

namespace Bentley.UI.Attributes
    {
    /// <summary>
    /// Inherited = false and the non-inherited lookup in DialogInformation mean a subclass of a
    /// tagged dialog reports as unpopulated unless it carries its own attribute.
    /// </summary>
    [AttributeUsage (AttributeTargets.Class, Inherited = false)]
    public sealed class DialogInformationAttribute : Attribute
        {
        public DialogInformationAttribute ()
            {
            }
        /// <summary>
        /// Gets and sets the keyin used to open the dialog
        /// </summary>
        public string OpenKeyin { get; set; }

        /// <summary>
        /// Gets and sets the English dialog title
        /// </summary>
        public string EnglishTitle { get; set; }

        /// <summary>
        /// Gets and sets the resx string ID used for the dialog title
        /// </summary>
        public string ResxTitle { get; set; }

        /// <summary>
        /// Gets and sets the keyin used to close the dialog, if any
        /// </summary>
        public string CloseKeyin { get; set; }

        /// <summary>
        /// Gets and sets the native source file the dialog is defined in, if any.
        /// </summary>
        public string SourceFile { get; set; }
        /// <summary>
        /// Gets and sets the ID used to track dialog
        /// </summary>
        public string FeatureTrackingId { get; set; }
        /// <summary>
        /// Gets and sets the ID used to for a dialog screen shot
        /// </summary>
        public string ScreenShotId { get; set; }

        /// <summary>
        /// Optional instructions to open the dialog
        /// </summary>
        public string OpenInstructions { get; set; }

        /// <summary>
        /// A number that indicates the priority of this dialog.
        ///
        /// 0   : Stages, critical dialogs
        /// 1   : Meaningful reference dialogs
        /// 2   : Keep in docs for search (little actual use)
        /// 3   : Remove after certain time or if found
        ///
        /// </summary>
        public int Priority { get; set; }
        public DialogInformationStatus Status { get; set; }

        }

    /// <summary>
    /// Snapshot of the DialogInformationAttribute on a dialog's runtime type, with null strings
    /// turned into empty strings.
    /// </summary>
    public class DialogInformation
        {
        public string OpenKeyin { get; set; }
        public string CloseKeyin { get; set; }
        public string FeatureTrackingId { get; set; }
        public string ScreenShotId { get; set; }
        public string SourceFile { get; set; }
        public string EnglishTitle { get; set; }
        public string OpenInstructions { get; set; }
        public int Priority { get; set; }
        public DialogInformationStatus Status { get; set; }

        public bool Populated { get; set; }

        /// <summary>
        /// A null dialog throws at GetType. When the type has no attribute, Populated stays false
        /// and every string property stays null, so check Populated before reading them.
        /// </summary>
        public DialogInformation (object dialog)
            {
            Populated = false;
            Type type = dialog.GetType ();
            // false skips attributes declared on base classes; the first
            // DialogInformationAttribute found fills the object and ends the search.
            foreach (var attr in type.GetCustomAttributes (false))
                {
                var diAttr = attr as DialogInformationAttribute;
                if (null != diAttr)
                    {
                    OpenKeyin           = String.Copy (diAttr.OpenKeyin != null ? diAttr.OpenKeyin : "");
                    CloseKeyin          = String.Copy (diAttr.CloseKeyin != null ? diAttr.CloseKeyin : "");
                    FeatureTrackingId   = String.Copy (diAttr.FeatureTrackingId != null ? diAttr.FeatureTrackingId : "");
                    ScreenShotId        = String.Copy (diAttr.ScreenShotId != null ? diAttr.ScreenShotId : "");
                    SourceFile          = String.Copy (diAttr.SourceFile != null ? diAttr.SourceFile : "");
                    EnglishTitle        = String.Copy (diAttr.EnglishTitle != null ? diAttr.EnglishTitle : "");
                    OpenInstructions    = String.Copy (diAttr.OpenInstructions != null ? diAttr.OpenInstructions : "");
                    Priority            = diAttr.Priority;
                    Status              = diAttr.Status;
                    Populated           = true;
                    return;
                    }
                }
            }

        /// <summary>
        /// Does nothing when no tracking manager has been assigned.
        /// </summary>
        public void FeatureTrackOpen ()
            {
            if (null != IDialogFeatureTrackingManager)
                {
                IDialogFeatureTrackingManager.FeatureTrackOpenInfo (this);
                }
            }

        /// <summary>
        /// Static and shared by every dialog in the process; leaving it null turns all open
        /// tracking into a no-op.
        /// </summary>
        public static IDialogFeatureTrackingManager IDialogFeatureTrackingManager { get; set; }

        /// <summary>
        /// Unlike the instance method, this passes the dialog object itself rather than the
        /// extracted metadata.
        /// </summary>
        public static void FeatureTrackOpen (object dialog)
            {
            if (null != IDialogFeatureTrackingManager)
                {
                IDialogFeatureTrackingManager.FeatureTrackOpen (dialog);
                }
            }
        }
    }
