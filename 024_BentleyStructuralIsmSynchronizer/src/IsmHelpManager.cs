using System;
using System.Windows.Forms;
using System.Reflection;
using System.Collections.Generic;
using System.IO;

using Bentley.Structural.Ism.ApiImp;

namespace Bentley.Structural.Ism.SynchronizerSupport
{
    /// <summary>
    /// Provides facilities for accessing (contextual) help for ISM products.
    /// </summary>
    /// <remarks>
    /// Forms can be registered with this class. Whenever help 
    /// would be requested (see below), the <see cref="ShowContextualHelp"/>
    /// method is called to display the help topic, based on the form
    /// used when registering the form initially.
    /// </remarks>
    public static class IsmHelpManager
    {
        /// <summary>
        /// Help topics.
        /// </summary>
        public enum Topic
        {
            /// <summary>
            /// Default form, will open help index.
            /// </summary>
            Default = -1,

            /// <summary>
            /// iPad/iPhone export form.
            /// </summary>
            ExportMismForm = 0,

            /// <summary>
            /// iPad/iPhone export to Amazon S3 form.
            /// </summary>
            ExportMismAmazonS3Form = 1,

            /// <summary>
            /// Publish iModel form.
            /// </summary>
            PublishIModelForm = 2,

            /// <summary>
            /// Publish iModel certificate list form.
            /// </summary>
            PublishIModelCertListForm = 3,

            /// <summary>
            /// Import IFC form.
            /// </summary>
            ImportIfcForm = 4,

            /// <summary>
            /// Import IFC material templates form.
            /// </summary>
            ImportIfcMaterialTemplForm = 5,

            /// <summary>
            /// Import IFC material mapping form.
            /// </summary>
            ImportIfcMaterialMapForm = 6,

            /// <summary>
            /// Import IFC settings form.
            /// </summary>
            ImportIfcSettingsForm = 7,

            /// <summary>
            /// Import IFC progress form.
            /// </summary>
            ImportIfcProgressForm = 8,

            /// <summary>
            /// Design history manager form.
            /// </summary>
            DesignHistoryForm = 9,

            /// <summary>
            /// Exchange UI review revision.
            /// </summary>
            ExchangeUIReviewRevision = 10,

            /// <summary>
            /// Exchange UI change management.
            /// </summary>
            ExchangeUIChangeManagement = 11,

            /// <summary>
            /// Level display filter form.
            /// </summary>
            LevelDisplayForm = 12,

            /// <summary>
            /// Synchronizer form.
            /// </summary>
            SynchronizerForm = 13,

            // The engine's forms name these topics by another version's spellings.
            DesignHistory = DesignHistoryForm,
            PublishingIModel = PublishIModelForm,
            EngineIntegrationReadOnly = ExchangeUIReviewRevision,
            EngineIntegrationChanges = ExchangeUIChangeManagement,
            LevelManager = LevelDisplayForm
        }

        /// <summary>
        /// Map each topic to a help topic, defined by html files.
        /// </summary>
        private static readonly Dictionary<Topic, string> HelpTopics =
            new Dictionary<Topic, string>
                {
                    {Topic.ExportMismForm, "SSYNC_EXPORT_IPAD_IPHONE.html"},
                    {Topic.ExportMismAmazonS3Form, "SSYNC_AMAZON_S3.html"},
                    {Topic.PublishIModelForm, "SSYNC_PUBLISH_I-MODEL.html"},
                    {Topic.PublishIModelCertListForm, "SSYNC_CERTIFICATES.html"},
                    {Topic.ImportIfcForm, "SSYNC_IMPORT_IFC.html"},
                    {Topic.ImportIfcMaterialTemplForm, "SSYNC_MATERIAL_MAPPING_TEMPLATES.html"},
                    {Topic.ImportIfcMaterialMapForm, "SSYNC_MATERIAL_MAPPINGS.html"},
                    {Topic.ImportIfcProgressForm, "SSYNC_ISM_IFC_EXCHANGE_PROGRESS.html"},
                    {Topic.ImportIfcSettingsForm, "SSYNC_IMPIFC_OPERATION_SETTINGS.html"},
                    {Topic.DesignHistoryForm, "SSYNC_DESIGN-HISTORY-MANAGER-WINDOW.html"},
                    {Topic.ExchangeUIReviewRevision, "SSYNC_REVIEW_WINDOW.html"},
                    {Topic.ExchangeUIChangeManagement, "SSYNC_CHANGE_WINDOW.html"},
                    {Topic.LevelDisplayForm, "SSYNC_LEVEL_DISPLAY.html"},
                    {Topic.SynchronizerForm, "SSYNC_TASK_BAR.html"}
                };

        /// <summary>
        /// Map of registered form/help topics.
        /// </summary>
        private static readonly Dictionary<Form, Topic> RegisteredForms =
            new Dictionary<Form, Topic>();

        /// <summary>
        /// Register a <see cref="Form"/> with this class, so that
        /// this class can show a contextual help topic with this form.
        /// </summary>
        /// <param name="form">The form to register.</param>
        /// <param name="topic">Given topic, since we will not be able
        /// to detect this automatically.</param>
        public static void RegisterForm(Form form, Topic topic)
        {
            // Checked before anything is stored or subscribed, so a null form never reaches the
            // dictionary or the event hookup.
            IsmExceptionHelper.CheckForNullArgument(form, "form");

            // map the form to the topic, since we won't be able to
            // map html topics to forms otherwise...
            RegisteredForms[form] = topic;

            // register events so we can catch help requests for the
            // given form
            form.HelpButtonClicked += OnHelpButtonClicked;
            // Register each form only once. A second call replaces the topic but adds these
            // handlers again, so every request would then show help twice.
            form.HelpRequested += OnHelpRequested;
            // Removes the form from RegisteredForms when it closes, so the static dictionary does
            // not keep closed forms reachable.
            form.FormClosed += OnFormClosed;
        }

        /// <summary>
        /// Called to show the contents of a form.
        /// </summary>
        /// <param name="form">The form.</param>
        /// <returns>True if help could be shown.</returns>
        public static bool ShowHelpContents(Form form)
        {
            // Any failure, including a missing help file, is shown to the user here rather than
            // passed to the caller.
            try
            {
                // shows the default topic, i.e. table of contents
                ShowHelp(form, Topic.Default);
                // Table of contents needs no registration, so this works for forms that were never
                // registered.
                return true;
            }
            catch (Exception ex)
            {
                SynchronizerUiUtils.ShowExceptionMessageBox(ex);
                return false;
            }
        }

        /// <summary>
        /// Show contextual help.
        /// </summary>
        /// <param name="form">The form.</param>
        /// <returns>True if contextual help could be opened.</returns>
        public static bool ShowContextualHelp(Form form)
        {
            // Checked outside the try, so a null form reaches the caller as an exception instead
            // of a message box.
            IsmExceptionHelper.CheckForNullArgument(form, "form");

            try
            {
                // Only forms passed to RegisterForm and not yet closed are found here.
                if (!RegisteredForms.ContainsKey(form))
                {
                    // this should not happen if the user has
                    // registered the form properly
                    IsmExceptionHelper.ThrowInternalError("Failed to show contextual help. Form is not registered with IsmHelpManager");
                    // If the internal-error call throws, the catch below shows it and the method
                    // still returns false.
                    return false;
                }

                // map the given form to a topic in order to show
                // the appropriate html topic
                Topic topic = RegisteredForms[form];

                // A topic with no entry in HelpTopics fails inside ShowHelp and ends up in the
                // catch below.
                ShowHelp(form, topic);
                return true;
            }
            catch (Exception ex)
            {
                SynchronizerUiUtils.ShowExceptionMessageBox(ex);
                return false;
            }
        }

        #region Private methods

        /// <summary>
        /// Handle the form closed event. This is used because we keep track
        /// of registered forms and should unregister forms as soon as they
        /// are closed.
        /// </summary>
        /// <param name="sender">Sender (not used).</param>
        /// <param name="e">Event arguments.</param>
        private static void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            // The handler is attached only to forms, but a non-form sender is ignored rather than
            // treated as an error.
            Form form = sender as Form;
            if (form != null)
            {
                // unregister form if it has been registered
                if (RegisteredForms.ContainsKey(form))
                {
                    // Entry removed on close. A form that is reopened must be registered again
                    // before it can show contextual help.
                    RegisteredForms.Remove(form);
                }
            }
        }


        /// <summary>
        /// To be called when the form (or control) has requested help. This occurs a.o. 
        /// when the user pressed the F1 key.
        /// </summary>
        /// <param name="sender">The sender (should be a form or control).</param>
        /// <param name="hlpevent">Event arguments.</param>
        private static void OnHelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Handled is set only when help was actually shown, so on failure the request may
            // continue to other handlers.
            hlpevent.Handled = ShowContextualHelp(sender as Form);
        }


        /// <summary>
        /// To be called when the user clicked the help button.
        /// </summary>
        /// <param name="sender">The sender (should be a form or control).</param>
        /// <param name="e">Event arguments.</param>
        private static void OnHelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // cancel the help event to prevent the WM_HELP message from being sent to 
            // the parent form and in this way preventing ShowContextualHelp() to be called
            // twice...
            e.Cancel = true;

            // Result ignored because the cancel above already decides the event outcome; failures
            // are shown inside ShowContextualHelp.
            ShowContextualHelp(sender as Form);
        }


        /// <summary>
        /// Show help library.
        /// </summary>
        /// <param name="parent">Calling control.</param>
        /// <param name="topic">Topic on which help should be shown.</param>
        private static void ShowHelp(System.Windows.Forms.Control parent, Topic topic)
        {
            // The help file is looked up next to this assembly, not the current directory, so it
            // must be deployed alongside the DLL.
            string configDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string filePath =
                Path.Combine(configDir, "StructuralSynchronizer_en.chm");
            FileInfo file = new FileInfo(filePath);

            // Checked up front so a missing file gives a clear message naming the full path
            // instead of a failure inside Help.ShowHelp.
            if (!file.Exists)
            {
                throw new ApplicationException(string.Format(
                    Resources.Error_HelpFileMissing, filePath));
            }

            // Default has no entry in HelpTopics on purpose; it opens the table of contents
            // instead of a page.
            if (topic == Topic.Default)
            {
                // show the default topic, i.e. contents
                Help.ShowHelp(parent, file.FullName, HelpNavigator.TableOfContents);
            }
            else
            {
                // determine the topic for the (help-) HTML file to be shown
                if (!HelpTopics.ContainsKey(topic))
                {
                    // Every Topic other than Default needs an entry in HelpTopics, or opening its
                    // help ends here.
                    IsmExceptionHelper.ThrowInternalError(
                        "Help topic definition not found for: " + Enum.GetName(typeof(Topic), topic));
                }
                // The value is the html page name inside the .chm, e.g. SynchronizerForm opens
                // "SSYNC_TASK_BAR.html".
                string helpTopic = HelpTopics[topic];
                Help.ShowHelp(parent, file.FullName, HelpNavigator.Topic, helpTopic);
            }
        }

        #endregion
    }
}
