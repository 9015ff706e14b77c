using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.IO;
using System.Xml;
using System.Text;
using System.Diagnostics;

using Bentley.General;
using Bentley.UI.Controls.WinForms;
using Bentley.Logging;
using Bentley.MicroStation.WinForms.Controls;
using Bentley.MicroStation;
using Bentley.ECObjects.Schema;
using Bentley.Ustn;

namespace Bentley.ClashDetection
    {
    /// <summary>
    /// Static collection of utility functions
    /// </summary>
    public sealed partial class Utility 
        {
        /// <summary>
        /// The namespace for the logging service
        /// </summary>
        const string l_logNamespace = "ustation.ClashDetection";

        /// <summary>
        /// This class is for static functions only and has no instance.
        /// </summary>
        private Utility()
            {
            }
        #region -GROUP- Private members

        /// <summary>
        /// Access to the Localization dll 
        /// </summary>
        /// 
        private static ResourceManager Resource
            {
            get
                {
                // The ResourceManager is created once, on first use, and reused; the check is not
                // locked, so two threads arriving together may each build one, and the last
                // assignment wins.
                if(null == s_ResourceManager)
                    {
                    // Get the executing assembly, which holds the localized resources
                    Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                    // "Localizable" is the base name of the resource set looked up in this
                    // assembly; a key missing from it makes GetString return null, which the
                    // callers below turn into a marked string.
                    s_ResourceManager = new ResourceManager("Localizable", assembly);
                    }
                return s_ResourceManager;
                }
            }
        // cache the ResourceManager for speed.
        private static ResourceManager s_ResourceManager = null;

        #endregion

        #region -GROUP- Public Functions

        /// <summary>
        /// Create a standard ToolStrip for toolbar contents
        /// </summary>
        /// <returns>
        /// A newly created instance of <c>ToolBoxToolStrip</c> with standard
        /// settings including a standard icon size.
        /// </returns>
        public static ToolBoxToolStrip CreateToolBoxToolStrip()
            {
            // The strip is docked at the top and sized to the host's preferred icon size, so
            // buttons made by CreateToolStripButton fill it without rescaling.
            ToolBoxToolStrip toolStrip = new ToolBoxToolStrip();
            toolStrip.Dock = System.Windows.Forms.DockStyle.Top;
            Size iconSize = GetPreferredIconSize();
            toolStrip.ImageScalingSize = iconSize;
            // AllowMerge lets this strip's items merge into another ToolStrip.
            toolStrip.AllowMerge = true;
            return toolStrip;
            }

        /// <summary>
        /// Create a standard ToolStripButton.
        /// </summary>
        /// <param name="textName">
        /// the key in the resource file for the <code>Text</code> value for the button.
        /// </param>
        /// <param name="iconName">
        /// the icon to use for the image part of the button.
        /// </param>
        /// <param name="handler">
        /// The event handler to use when the button in the ToolStrip is clicked.
        /// </param>
        /// <returns>
        /// A newly created instance of <c>System.Windows.Forms.ToolStripButton</c> with standard
        /// settings including a standard icon size.
        /// </returns>
        public static System.Windows.Forms.ToolStripButton CreateToolStripButton(string textName, string iconName, EventHandler handler)
            {
            // The handler is attached after text and icon are set; a null handler adds nothing to
            // Click and leaves the button with no action.
            ToolStripButton button = CreateToolStripButton(textName, iconName);
            button.Click += handler;
            return button;
            }

        /// <summary>
        /// Create a standard ToolStripButton.
        /// </summary>
        /// <param name="textName">
        /// the key in the resource file for the <code>Text</code> value for the button.
        /// </param>
        /// <param name="iconName">
        /// the icon to use for the image part of the button.
        /// </param>
        /// <returns>
        /// A newly created instance of <c>System.Windows.Forms.ToolStripButton</c> with standard
        /// settings including a standard icon size.
        /// </returns>
        public static System.Windows.Forms.ToolStripButton CreateToolStripButton(string textName, string iconName)
            {
            // The icon is loaded first and the localized text set afterwards; the display style
            // stays Image, so the text shows only as the tooltip and accessible name.
            ToolStripButton button = CreateToolStripButton(iconName);
            button.Text = Utility.GetLocalizedString(textName);
            return button;
            }
        /// <summary>
        /// Create a standard ToolStripButton.
        /// </summary>
        /// <param name="iconName">
        /// the icon to use for the image part of the button.
        /// </param>
        /// <returns>
        /// A newly created instance of <c>System.Windows.Forms.ToolStripButton</c> with standard
        /// settings including a standard icon size.
        /// </returns>
        public static System.Windows.Forms.ToolStripButton CreateToolStripButton(string iconName)
            {
            ToolStripButton button = new ToolStripButton();
            Size iconSize = GetPreferredIconSize();
            // The bitmap is requested at the preferred icon size, so ImageScalingSize on the strip
            // does not stretch it.
            button.Image = MSWinFormUtilities.GetMSIconFromNameAsBitmap(iconName, iconSize);
            button.DisplayStyle = ToolStripItemDisplayStyle.Image;
            // Every button starts disabled; callers must set Enabled themselves once the command
            // is available, or the button stays grey.
            button.Enabled = false; // assume neccessary, caller overrides as required
            return button;
            }

        /// <summary>
        /// Create a standard ToolStripMenuItem.
        /// </summary>
        /// <param name="textName">
        /// the key in the resource file for the <code>Text</code> value for the button.
        /// </param>
        /// <param name="iconName">
        /// the icon to use, may be null.
        /// </param>
        /// <param name="handler">
        /// The event handler to use when the button in the ToolStrip is clicked.
        /// </param>
        /// <returns>
        /// A newly created instance of <c>ToolStripMenuItem</c> with standard
        /// settings including a standard icon size.
        /// </returns>
        public static System.Windows.Forms.ToolStripMenuItem CreateToolStripMenuItem(string textName, string iconName, EventHandler handler)
            {
            ToolStripMenuItem button = CreateToolStripMenuItem(textName, iconName);
            button.Click += handler;
            return button;
            }

        /// <summary>
        /// Create a standard ToolStripMenuItem.
        /// </summary>
        /// <param name="textName">
        /// the key in the resource file for the <code>Text</code> value for the button.
        /// </param>
        /// <param name="iconName">
        /// the icon to use, may be null.
        /// </param>
        /// <returns>
        /// A newly created instance of <c>ToolStripMenuItem</c> with standard
        /// settings including a standard icon size.
        /// </returns>
        public static System.Windows.Forms.ToolStripMenuItem CreateToolStripMenuItem(string textName, string iconName)
            {
            // iconName may be null here, which leaves the item without an image; only the text is
            // always set.
            ToolStripMenuItem item = CreateToolStripMenuItem(iconName);
            item.Text = Utility.GetLocalizedString(textName);
            return item;
            }

        /// <summary>
        /// Create a standard ToolStripMenuItem.
        /// </summary>
        /// <param name="iconName">
        /// the icon to use, may be null.
        /// </param>
        /// <returns>
        /// A newly created instance of <c>ToolStripMenuItem</c> with standard
        /// settings including a standard icon size.
        /// </returns>
        public static System.Windows.Forms.ToolStripMenuItem CreateToolStripMenuItem(string iconName)
            {
            ToolStripMenuItem item = new ToolStripMenuItem();
            // A null iconName skips the icon lookup entirely, so text-only menu items are allowed.
            if(iconName != null)
                {
                Size iconSize = GetPreferredIconSize();
                item.Image = MSWinFormUtilities.GetMSIconFromNameAsBitmap(iconName, iconSize);
                }
            return item;
            }

        /// <summary>
        /// Create a collapsable GroupPanel instance.
        /// </summary>
        /// <param name="title">
        /// the key in the resource file for the Title of the group
        /// </param>
        /// <param name="content">
        /// the control to put in the ContentPanel of the GroupPanel instance,
        /// may be null.
        /// </param>
        /// <param name="iconName">
        /// the icon to potentially use in the header of the group.
        /// </param>
        /// <returns>
        /// An instance of <c>GroupPanel</c>
        /// </returns>
        public static Bentley.UI.Controls.WinForms.GroupPanel.GroupPanel CreateGroupPanel(string title, System.Windows.Forms.Control content, string iconName)
            {
            Bentley.UI.Controls.WinForms.GroupPanel.GroupPanel groupPanel = new Bentley.UI.Controls.WinForms.GroupPanel.GroupPanel();
            // The title is the localized text, and the fallback "XX-key-XX" when the key is
            // missing.
            groupPanel.Header.Title = Utility.GetLocalizedString(title);
            groupPanel.Dock = DockStyle.Top;

            // Make sure the state is remembered in the user environment.
            groupPanel.PersistentSettingsKey = groupPanel.Header.Title;

            // If a control is supplied, add it to the ContentPanel
            if(null != content)
                {
                // A null content leaves the ContentPanel empty; the caller can add controls later.
                groupPanel.ContentPanel.Controls.Add(content);
                }
            // if a icon file is supplied, add it to the Header Icon 
            if(null != iconName)
                {
                // The header icon uses the same preferred size as toolbar icons.
                Size iconSize = GetPreferredIconSize();
                groupPanel.Header.Icon = MSWinFormUtilities.GetMSIconFromNameAsBitmap(iconName, iconSize);
                }

            return groupPanel;
            }

        /// <summary>
        /// Get the MicroStationConfigured value for preferred icon size and return it as a <c>Size</c> structure
        /// </summary>
        /// <returns>
        /// A <c>Size</c> structure containing the standard default value for the icon size.
        /// </returns>
        public static Size GetPreferredIconSize()
            {
            // Both dimensions come from the running session, so this must not be called before the
            // session exists.
            Size size = new Size(Bentley.Internal.MicroStation.Session.Instance.PreferredIconWidth, Bentley.Internal.MicroStation.Session.Instance.PreferredIconHeight);
            return size;
            }

        /// <summary>
        /// Get the value for a resource that is a <c>Size</c> structure
        /// </summary>
        /// <param name="key">
        /// The key for the resource, e.g. for the resource 
        /// "MyDocks_DockTitle", the key string would be "MyDocks_DockTitle".
        /// </param>
        /// <returns>
        /// A <c>Size</c> structure.
        /// If the resource cannot be found or it does not match the requested type of <c>Size</c> then an
        /// empty <c>Size</c> structure will be returned.
        /// </returns>
        public static Size GetLocalizedSize(string key)
            {
            // GetObject returns null for a missing key, so both a missing key and a value of
            // another type fall through to an empty Size.
            Object resource = Resource.GetObject(key);
            // The type must be exactly Size; a resource of another type is ignored rather than
            // converted.
            if(null != resource && typeof(Size) == resource.GetType())
                return (Size)resource;

            // An empty Size (0, 0) is the sentinel for "no resource"; callers cannot tell it apart
            // from a stored zero size.
            Size size = new Size( 0, 0);
            return size;
            }

        /// <summary>
        /// Get the value for a resource that is a <c>int</c>
        /// </summary>
        /// <param name="key">
        /// The key for the resource, e.g. for the resource 
        /// "MyDocks_DockTitle", the key string would be "MyDocks_DockTitle".
        /// </param>
        /// <returns>
        /// A <c>int</c>.
        /// If the resource cannot be found or it does not match the requested type of <c>int</c> then an
        /// empty <c>int</c> will be returned.
        /// </returns>
        public static int GetLocalizedDistance(string key)
            {
            // Only a boxed int is accepted; a string such as "12" or a long stored under the key
            // returns 0.
            Object resource = Resource.GetObject(key);
            // Zero is returned both for a missing key and for a wrong type, so a real stored 0
            // looks the same.
            if(null == resource || typeof(int) != resource.GetType())
                return 0;

            return (int)resource;
            }

        /// <summary>
        /// Check to see is a localized string is available for the specified key.
        /// </summary>
        /// <param name="key">
        /// The key for the resource, e.g. for the resource 
        /// "MyDocks_DockTitle", the key string would be "MyDocks_DockTitle".
        /// </param>
        /// <returns>
        /// <code>Boolean true</code> if the resource exists.
        /// <code>Boolean false</code> if the resource does not exist.
        /// </returns>
        public static Boolean HasLocalizedString(string key)
            {
            // Only a null result counts as missing; a key holding an empty string counts as
            // present.
            return (null != Resource.GetString(key));
            }

        
        /// <summary>
        /// Provide a localized string  with dynamic data appended.
        /// </summary>
        /// <param name="key">
        /// The key for the resource, e.g. for the resource 
        /// "MyDocks_DockTitle", the key string would be "MyDocks_DockTitle".
        /// </param>
        /// <param name="data">
        /// String, folllowed by a comma-separated list of format specifications and
        /// parameters to be used for a format string. The specification is documented
        /// as per <code>String.Format</code>. For example:
        /// 
        /// <code>GetLocalizedString("MyDocks_DockTitle", myValue1, myValue2)</code>  
        /// where
        /// <code>String myValue1 = "Remove";</code>  
        /// <code>int myValue2 = 1;</code>  
        /// </param>
        /// <returns>
        /// A string containing the localized string with the dynamic data appended.
        /// </returns>
        public static string GetLocalizedString(string key, params object[] data)
            {
            // The format string 
            string format = Resource.GetString(key);

            // If the key was not found in the resource file
            // then use the key directly to make it look different.
            if(null == format)
                {
                // The marker text makes an untranslated key visible in the UI instead of throwing;
                // the data arguments are dropped in that case.
                return String.Format("XX-{0}-XX", key);
                }

            // The resource text is a composite format string; a placeholder index beyond the
            // supplied data throws FormatException.
            return String.Format(format, data);
            }

        /// <summary>
        /// Provide a localized string.
        /// </summary>
        /// <param name="key">
        /// The key for the resource, e.g. for the resource 
        /// "MyDocks_DockTitle", the key string would be "MyDocks_DockTitle".
        /// </param>
        /// <returns>
        /// A string containing the localized string.
        /// </returns>
        public static string GetLocalizedString(string key)
            {
            // The localized string 
            string ret = Resource.GetString(key);

            // If the key was not found in the resource file
            // then use the key directly to make it look different.
            return (null == ret) ? String.Format("XX-{0}-XX", key) : ret;
            }

        /// <summary>
        /// Brings up a message box to notify the user of an error
        /// </summary>
        /// <param name="openAlertBox">
        /// If <code>true</code> then the message box will be raised
        /// in addition to the Message Center notification
        /// </param>
        /// <param name="summary">
        /// a string sting of the message
        /// </param>
        /// <param name="details">
        /// Optional second string with more details
        /// </param>
        public static void ShowLocalizedErrorMessage(string summary, string details, bool openAlertBox)
            {
            // The message is shown first and logged afterwards, so the log entry is written only
            // after ShowMessage returns.
            ShowMessage(MsgSeverity.ERROR, summary, details, openAlertBox);

            // Log the error
            ILogger log = LoggerRegistry.CreateLogger(l_logNamespace);
            // The summary and the details are logged as two separate entries, and the details
            // entry only when details are given.
            log.error(summary);
            if (null != details)
                {
                log.error(details);
                }
            }
        /// <summary>
        /// Brings up a message box to notify the user of an error
        /// </summary>
        /// <param name="summaryFormatString">
        /// Summary message, format string
        /// </param>
        /// <param name="detailsFormatString">
        /// Detailed message format string. If NULL then no detailed message will be displayed.
        /// Use a summary only message where details do not add any value.
        /// </param>
        /// <param name="openAlertBox">
        /// If <code>true</code> then the message box will be raised
        /// in addition to the Message Center notification
        /// </param>
        /// <param name="data">
        /// Formatted data supplied to convert the format strings into final messages.
        /// </param>
        public static void ShowErrorMessage(string summaryFormatString, string detailsFormatString, bool openAlertBox, params object[] data)
            {
            // Get localized and formatted version of the messages.
            string summary = String.Format(Utility.GetLocalizedString(summaryFormatString), data);

            // Details stay null when no details key is given, which tells
            // ShowLocalizedErrorMessage to show and log only the summary.
            string details = null;
            // The same data array formats both strings, so summary and details each pick out their
            // own placeholders from one shared argument list.
            if (null != detailsFormatString)
                details = String.Format(Utility.GetLocalizedString(detailsFormatString), data);

            // This calls a generic routine that can display the message.
            ShowLocalizedErrorMessage(summary, details, openAlertBox);
            }

        /// <summary>
        /// Brings up a message box to notify the user of an error
        /// </summary>
        /// <param name="summaryFormatString">
        /// Summary message, format string
        /// </param>
        /// <param name="detailsFormatString">
        /// Detailed message format string. If NULL then no detailed message will be displayed.
        /// Use a summary only message where details do not add any value.
        /// </param>
        /// <param name="openAlertBox">
        /// If <code>true</code> then the message box will be raised
        /// in addition to the Message Center notification
        /// </param>
        /// <param name="data">
        /// Formatted data supplied to convert the format strings into final messages.
        /// </param>
        public static void ShowErrorMessage(string summaryFormatString, string detailsFormatString, bool openAlertBox, object data)
            {
            // Get localized and formatted version of the messages.
            string summary = String.Format(Utility.GetLocalizedString(summaryFormatString), data);

            // The overload with a single object formats with exactly one argument, so both strings
            // may use only {0}.
            string details = null;
            // A missing details key still produces the "XX-key-XX" marker rather than null; only a
            // null key skips details.
            if (null != detailsFormatString)
                details = String.Format(Utility.GetLocalizedString(detailsFormatString), data);

            // This calls a generic routine that can display the message.
            ShowLocalizedErrorMessage(summary, details, openAlertBox);
            }

        /// <summary>
        /// Brings up a message box to notify the user of an error
        /// </summary>
        /// <param name="summaryFormatString">
        /// Summary message, format string
        /// </param>
        /// <param name="detailsFormatString">
        /// Detailed message format string. If NULL then no detailed message will be displayed.
        /// Use a summary only message where details do not add any value.
        /// </param>
        /// <param name="openAlertBox">
        /// If <code>true</code> then the message box will be raised
        /// in addition to the Message Center notification
        /// </param>
        public static void ShowErrorMessage(string summaryFormatString, string detailsFormatString, bool openAlertBox)
            {
            // This overload does no formatting, so braces in the resource text are shown as they
            // stand.
            string summary = Utility.GetLocalizedString(summaryFormatString);
            // A null details key gives null details, and no second line is shown or logged.
            string details = (null != detailsFormatString) ? Utility.GetLocalizedString(detailsFormatString) : null;
           
            // This calls a generic routine that can display the message.
            ShowLocalizedErrorMessage(summary, details, openAlertBox);
            }

        /// <summary>
        /// Brings up a message box to notify the user of an information string
        /// </summary>
        /// <param name="openAlertBox">
        /// If <code>true</code> then the message box will be raised
        /// in addition to the Message Center notification
        /// </param>
        /// <param name="summary">
        /// a string sting of the message
        /// </param>
        /// <param name="details">
        /// Optional second string with more details
        /// </param>
        public static void ShowLocalizedInfoMessage(string summary, string details, bool openAlertBox)
            {
            // Information is shown before it is logged, as with errors.
            ShowMessage(MsgSeverity.INFO, summary, details, openAlertBox);

            // Log the information
            ILogger log = LoggerRegistry.CreateLogger(l_logNamespace);
            // Summary and details are logged as two info entries.
            log.info(summary);

            if (null != details)
                {
                log.info(details);
                }
            }
        /// <summary>
        /// Brings up a message box to notify the user of an information string
        /// </summary>
        /// <param name="summary">
        /// a string sting of the message
        /// </param>
        /// <param name="details">
        /// Optional second string with more details
        /// </param>
        public static void ShowLocalizedInfoMessage(string summary, string details)
            {
            // This overload never opens the alert box; it only notifies.
            ShowLocalizedInfoMessage(summary, details, false);
            }

        /// <summary>
        /// Brings up a message box to notify the user of an information string
        /// </summary>
        /// <param name="summaryFormatString">
        /// Summary message, format string
        /// </param>
        /// <param name="detailsFormatString">
        /// Detailed message format string. If NULL then no detailed message will be displayed.
        /// Use a summary only message where details do not add any value.
        /// </param>
        /// <param name="data">
        /// Formatted data supplied to convert the format strings into final messages.
        /// </param>
        public static void ShowInfoMessage(string summaryFormatString, string detailsFormatString, params object[] data)
            {
            // Get localized and formatted version of the messages.
            string summary = String.Format(Utility.GetLocalizedString(summaryFormatString), data);

            // Details stay null unless a details key is supplied.
            string details = null;
            // Summary and details share the same data arguments.
            if (null != detailsFormatString)
                details = String.Format(Utility.GetLocalizedString(detailsFormatString), data);

            // This calls a generic routine that can display the message.
            ShowLocalizedInfoMessage(summary, details, false);
            }

        /// <summary>
        /// Brings up a message box to notify the user of an information string
        /// </summary>
        /// <param name="summaryFormatString">
        /// Summary message, format string
        /// </param>
        /// <param name="detailsFormatString">
        /// Detailed message format string. If NULL then no detailed message will be displayed.
        /// Use a summary only message where details do not add any value.
        /// </param>
        /// <param name="data">
        /// Formatted data supplied to convert the format strings into final messages.
        /// </param>
        public static void ShowInfoMessage(string summaryFormatString, string detailsFormatString, object data)
            {
            // Get localized and formatted version of the messages.
            string summary = String.Format(Utility.GetLocalizedString(summaryFormatString), data);

            // With a single object, both format strings may use only {0}.
            string details = null;
            if (null != detailsFormatString)
                details = String.Format(Utility.GetLocalizedString(detailsFormatString), data);

            // This calls a generic routine that can display the message.
            ShowLocalizedInfoMessage(summary, details, false);
            }

        /// <summary>
        /// Brings up a message box to notify the user of an information string
        /// </summary>
        /// <param name="summaryFormatString">
        /// Summary message, format string
        /// </param>
        /// <param name="detailsFormatString">
        /// Detailed message format string. If NULL then no detailed message will be displayed.
        /// Use a summary only message where details do not add any value.
        /// </param>
        public static void ShowInfoMessage(string summaryFormatString, string detailsFormatString)
            {
            // No formatting is applied; the localized strings are shown exactly as stored.
            string summary = Utility.GetLocalizedString(summaryFormatString);
            string details = (null != detailsFormatString) ? Utility.GetLocalizedString(detailsFormatString) : null;
           
            // This calls a generic routine that can display the message.
            ShowLocalizedInfoMessage(summary, details, false);
            }

        /// <summary>
        /// Brings up a message box to notify the user of a warning
        /// </summary>
        /// <param name="openAlertBox">
        /// When set to <code>true</code> the message box will be raised
        /// in addition to the Message Center notification 
        /// </param>
        /// <param name="summary">
        /// a string sting of the message
        /// </param>
        /// <param name="details">
        /// Additional string with more message details.
        /// </param>
        public static void ShowLocalizedWarningMessage(string summary, string details, bool openAlertBox)
            {
            // Warnings use the same show-then-log order as errors and information.
            ShowMessage(MsgSeverity.WARNING, summary, details, openAlertBox);

            // Log the warning
            ILogger log = LoggerRegistry.CreateLogger(l_logNamespace);
            // Summary and details become separate warning log entries.
            log.warning(summary);
            if (null != details)
                {
                log.warning(details);
                }
            }
        /// <summary>
        /// Brings up a message box to notify the user of a warning
        /// </summary>
        /// <param name="summary">
        /// a string sting of the message
        /// </param>
        /// <param name="details">
        /// Additional string with more message details.
        /// </param>
        public static void ShowLocalizedWarningMessage(string summary, string details)
            {
            // This overload never opens the alert box.
            ShowLocalizedWarningMessage(summary, details, false);
            }

        /// <summary>
        /// Brings up a message box to notify the user of a warning
        /// </summary>
        /// <param name="summaryFormatString">
        /// Summary message, format string
        /// </param>
        /// <param name="detailsFormatString">
        /// Detailed message format string. If NULL then no detailed message will be displayed.
        /// Use a summary only message where details do not add any value.
        /// </param>
        /// <param name="data">
        /// Formatted data supplied to convert the format strings into final messages.
        /// </param>
        public static void ShowWarningMessage(string summaryFormatString, string detailsFormatString, params object[] data)
            {
            // Get localized and formatted version of the messages.
            string summary = String.Format(Utility.GetLocalizedString(summaryFormatString), data);

            // Details stay null unless a details key is supplied.
            string details = null;
            if (null != detailsFormatString)
                details = String.Format(Utility.GetLocalizedString(detailsFormatString), data);

            // Send it without alert box
            ShowLocalizedWarningMessage(summary, details, false);
            }

        /// <summary>
        /// Brings up a message box to notify the user of a warning
        /// </summary>
        /// <param name="summaryFormatString">
        /// Summary message, format string
        /// </param>
        /// <param name="detailsFormatString">
        /// Detailed message format string. If NULL then no detailed message will be displayed.
        /// Use a summary only message where details do not add any value.
        /// </param>
        /// <param name="data">
        /// Formatted data supplied to convert the format strings into final messages.
        /// </param>
        public static void ShowWarningMessage(string summaryFormatString, string detailsFormatString, object data)
            {
            // Get localized and formatted version of the messages.
            string summary = String.Format(Utility.GetLocalizedString(summaryFormatString), data);

            // With a single object, both format strings may use only {0}.
            string details = null;
            if (null != detailsFormatString)
                details = String.Format(Utility.GetLocalizedString(detailsFormatString), data);

            // Send it without alert box
            ShowLocalizedWarningMessage(summary, details, false);
            }

        /// <summary>
        /// Brings up a message box to notify the user of a warning
        /// </summary>
        /// <param name="summaryFormatString">
        /// Summary message, format string
        /// </param>
        /// <param name="detailsFormatString">
        /// Detailed message format string. If NULL then no detailed message will be displayed.
        /// Use a summary only message where details do not add any value.
        /// </param>
        public static void ShowWarningMessage(string summaryFormatString, string detailsFormatString)
            {
            // No formatting is applied; the localized strings are shown exactly as stored.
            string summary = Utility.GetLocalizedString(summaryFormatString);
            string details = (null != detailsFormatString) ? Utility.GetLocalizedString(detailsFormatString) : null;
           
            // This calls a generic routine that can display the message.
            ShowLocalizedWarningMessage(summary, details, false);
            }

        /// <summary>
        /// Builds a string that concatenates all exception messages from a nested sequence.
        /// </summary>
        /// <param name="exception">Reference to the <code>Exception</code> to query</param>
        /// <returns>Complete string containing all messages.</returns>
        public static string BuildFullExceptionMessage(Exception exception)
            {

            // A null exception gives an empty string, so callers can log the result without a null
            // check.
            if (null == exception)
                {
                return "";
                }
   
            // Walk the inner exception "linked list" and concatenate the messages
            string completeMessage = exception.Message;
            // Messages are joined outermost first, e.g. "Save failed -> Access denied".
            Exception deeperException = exception.InnerException;

            if (null != deeperException)
                {
                do
                    {
                    completeMessage += (" -> " + deeperException.Message);
                    deeperException = deeperException.InnerException;

                    } while (null != deeperException);
                }

            return completeMessage;
            }

        /// <summary>
        /// Parses a string that represents a "boolean".
        /// </summary>
        /// <param name="value">
        /// The string to parse.
        /// </param>
        /// <param name="defaultValue">
        /// The value that should be returned if the string is NULL or empty or could not be parsed.
        /// </param>
        /// <returns>
        /// The boolean value of the string or the default if the value did not represent a valid boolean string.
        /// </returns>
        public static Boolean ParseBool(string value, Boolean defaultValue)
            {

            // Null and empty strings return the default without attempting to parse.
            if (null == value || 0 == value.Length)
                return defaultValue;

            // Convert.ToBoolean accepts only "True" or "False" in any case, with surrounding
            // spaces allowed; any other text moves on to the numeric attempt.
            try
                {
                // If the string does not represent a boolean a format exception is thrown
                return Convert.ToBoolean(value);
                }
            catch (FormatException)
                {
                // try converting it to a number and then see if that is zero or not
                try
                    {
                    // Any parsable Int16 other than zero is true, e.g. "0" is false and "-3" is
                    // true; a number outside the Int16 range throws OverflowException, which is
                    // not caught here.
                    return ((Convert.ToInt16(value) == 0) ? false : true);
                    }
                catch (FormatException)
                    {
                    // Text that is neither a boolean nor an integer returns the default.
                    return defaultValue;
                    }
                }
            }

        /// <summary>
        /// Parses a string that represents a "double".
        /// </summary>
        /// <param name="value">
        /// The string to parse.
        /// </param>
        /// <param name="defaultValue">
        /// The value that should be returned if the string is NULL or empty or could not be parsed.
        /// </param>
        /// <returns>
        /// The double value of the string or the default if the value did not represent a valid double string.
        /// </returns>
        public static double ParseDouble(string value, double defaultValue)
            {

            // Null and empty strings return the default.
            if (null == value || 0 == value.Length)
                return defaultValue;

            try
                {
                // Parsing uses the current culture, so "1,5" reads as 1.5 under a comma-decimal
                // culture; overflow is not caught.
                return Convert.ToDouble(value);
                }
            catch (FormatException)
                {
                // Only format errors fall back to the default.
                return defaultValue;
                }
            }

        /// <summary>
        /// Create a composite of two icons
        /// </summary>
        /// <param name="baseName">
        /// the base icon to use
        /// </param>
        /// <param name="overlayName">
        /// The overlay icon to use
        /// </param>
        /// <param name="relativeSize">
        /// The relative size of the overlay icon. Keep in mind an 
        /// icon is the square [0, 0] - [16, 16] at standard size.
        /// The value is in the range [0..1] meaning 1 indicates the
        /// overlay icon will be the same size as the base icon.
        /// </param>
        /// <returns>
        /// A Bitmap instance
        /// </returns>
        public static Image CreateCompositeIcon(string baseName, string overlayName, float relativeSize)
            {
            // Load the base and the overlay icons
            Size iconSize = GetPreferredIconSize();

            // The base bitmap is returned to the caller, who owns it and must dispose it.
            Image baseIcon = MSWinFormUtilities.GetMSIconFromNameAsBitmap(baseName, iconSize);

            // The overlay size is truncated, e.g. a 16 px icon at 0.6 gives a 9 px overlay,
            // because 9.6 rounds down.
            Size overlayIconSize = new Size((int)(iconSize.Width * relativeSize), (int)(iconSize.Height * relativeSize));
            Image overlayIcon = MSWinFormUtilities.GetMSIconFromNameAsBitmap(overlayName, overlayIconSize);

            // Obtain a Graphics object for the baseIcon
            Graphics graphics = Graphics.FromImage(baseIcon);
 
            // The offset puts the overlay in the lower-right corner, e.g. 16 * (1 - 0.6) = 6.4,
            // which truncates to 6, so the overlay covers pixels 6 to 14.
            float coordScale = 1.0f - relativeSize;
            // Begin use graphics object for the baseIcon, to draw the
            // overlay icon at the base icon's lower right corner.
            graphics.DrawImage(
                overlayIcon,
                (int)(iconSize.Width * coordScale),
                (int)(iconSize.Height * coordScale));

            // Clean up the resource
            if (null != overlayIcon)
                overlayIcon.Dispose();

            // The overlay is drawn into baseIcon itself, so the returned image already holds the
            // composite.
            return baseIcon;
            }

        /// <summary>
        /// Create a composite of two icons
        /// </summary>
        /// <param name="baseName">
        /// the base icon to use
        /// </param>
        /// <param name="overlayName">
        /// The overlay icon to use, the overlay icon will be rendered with a size of 0.60 of the size of the base icon,
        /// if you need another size, call the other variant of this method.
        /// </param>
        /// 
        /// <returns>
        /// A Bitmap instance
        /// </returns>
        public static Image CreateCompositeIcon(string baseName, string overlayName)
            {
            // 0.6 is the default overlay fraction of the base icon size.
            return CreateCompositeIcon(baseName, overlayName, 0.6f);
            }

        /// <summary>
        /// Create a file based stream to open the current state file.
        /// </summary>
        /// <param name="stateFilename">
        /// The file name of the state file. This should NOT contain any path information (relative or absolute).
        /// </param>
        /// <param name="create">
        /// If the file does not exist then setting to True will create it.
        /// </param>
        /// <remarks>
        /// The local user application data location from <code>StandardFileLocations</code> is queried first,
        /// then the $msdata location.
        /// 
        /// If the file is found in the user data location, it is opened (and truncated in the case that <code>true</code> is passed for
        /// <code>create</code>. 
        /// 
        /// If it is not found there and <code>create</code> is set <code>true</code>, the file is created in
        /// the user data location. If <code>create</code> is <code>false</code>, that location is skipped.
        /// 
        /// If the user data file is not found or if the user data file cannot be opened, then the $msdata file is opened
        /// unless <code>create</code> is <code>true</code>.
        /// 
        /// If the file cannot be found or opened then <code>null</code> will be returned.
        /// </remarks>
        /// <returns>
        /// A new instance of <code>Stream</code> that has been opened for Read mode or null if the file could not be found
        /// or opened.
        /// </returns>
        public static Stream OpenStateStream(string stateFilename, bool create)
            {
            // A null name returns null instead of throwing inside Path.Combine.
            if (null == stateFilename)
                return null;

            // Create truncates an existing file, so writing replaces the whole saved state;
            // reading never creates a file.
            FileMode fileMode = (create ? FileMode.Create : FileMode.Open);
            FileAccess fileAccess = (create ? FileAccess.Write : FileAccess.Read);

            // create the full path to the file in the app client data.
            string localDataPath = System.IO.Path.Combine(StandardFileLocations.LocalUserApplicationDataPath, stateFilename);

            FileStream fileStream;
            // When writing, the user data location is always tried, even if the file does not
            // exist there yet; when reading, it is tried only if the file exists.
            if (create || File.Exists(localDataPath))
                {
                // An IOException here is swallowed, so the $msdata fallback below can still be
                // tried when reading.
                try
                    {
                    fileStream = new FileStream(localDataPath, fileMode, fileAccess);
                    return fileStream;
                    }
                catch (IOException)
                    {
                    }
                }

            // user data location failed, try msdata location
            string msDataPath = ConfigHelper.MsData;
            // The $msdata copy is only read, never written, so a save that fails in the user data
            // location returns null.
            if (!create && (null != msDataPath))
                {
                try
                    {
                    // The user data copy takes precedence, and $msdata supplies state only when no
                    // user copy could be opened.
                    string fileName = System.IO.Path.Combine(msDataPath, stateFilename);	// file name
                    if (File.Exists(fileName))
                        {
                        fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                        return fileStream;
                        }
                    }
                catch (IOException)
                    {
                    }
                }
            // Null means neither location gave a stream; other exceptions, such as access denied,
            // are not caught and reach the caller.
            return null;
            }

        /// <summary>
        /// Create an <code>XmlWriter</code> instance for writing the standard format.
        /// </summary>
        /// <param name="stream">
        /// An open <code>Stream</code> to be used by the <code>XmlWriter</code>
        /// </param>
        /// <param name="writerClosesStream">
        /// <code>True</code> if the <code>XmlTextWriter</code> is to close the <code>Stream</code> as well.
        /// </param>
        /// <returns>
        /// A new instance of <code>XmlWriter</code>.
        /// </returns>
        public static XmlWriter CreateXmlWriter(Stream stream, bool writerClosesStream)
            {
            // The shared writer settings are adjusted here for each call, so only CloseOutput
            // differs between callers.
            XmlWriterSettings settings = GetWriterSettings();
            // When this is true, disposing the writer also closes the stream; when false, the
            // caller must close the stream.
            settings.CloseOutput = writerClosesStream;
            return XmlWriter.Create(stream, settings);
            }

        /// <summary>
        /// Create an <code>XmlWriter</code> instance for writing the standard format
        /// into a <code>StringBuilder</code>.
        /// </summary>
        /// <param name="builder">
        /// An open <code>StringBuilder</code> object to write into.
        /// </param>
        /// <returns>
        /// A new instance of <code>XmlWriter</code>.
        /// </returns>
        public static XmlWriter CreateXmlWriter(StringBuilder builder)
            {
            // Writing into a StringBuilder has no stream to close, so the default settings are
            // used.
            return XmlWriter.Create(builder, GetWriterSettings());
            }

        /// <summary>
        /// Create an <code>XmlReader</code> instance for reading the standard format
        /// </summary>
        /// <param name="stream">
        /// An open <code>Stream</code> to be read by the <code>XmlReader</code>
        /// </param>
        /// <param name="writerClosesStream">
        /// <code>True</code> if the <code>XmlReader</code> is to close the <code>Stream</code> as well.
        /// </param>
        /// <returns>
        /// A new instance of <code>XmlReader</code>.
        /// </returns>
        public static XmlReader CreateXmlReader(Stream stream, bool writerClosesStream)
            {
            // The reader uses default settings apart from CloseInput.
            XmlReaderSettings settings = new XmlReaderSettings();
            // When this is true, disposing the reader also closes the stream.
            settings.CloseInput = writerClosesStream;
            return XmlReader.Create(stream, settings);
            }

        /// <summary>
        /// Get the master unit label -- for example, we might return "m" for the standard metric DGN model.
        /// </summary>
        /// <param name="model">
        /// The model whose master unit is desired.
        /// </param>
        /// <returns>
        /// The master unit label for the model.
        /// </returns>
        public static unsafe string GetMasterUnitLabel(DgnModelRef* model)
            {
            // The returned model information may be null, for example for an invalid model
            // reference.
            DgnCache* modelInfo = Manipulation.GetDgnModelInfoCP(model);

            // A null model information pointer gives an empty label instead of a dereference.
            if (IntPtr.Zero == new IntPtr((Int64*)modelInfo))
                    return string.Empty;

            // This calls the overload that takes DgnCache*.
            return GetMasterUnitLabel(modelInfo);
            }

        /// <summary>
        /// Get the sub unit label -- for example, we might return "cm" for the standard metric DGN model.
        /// </summary>
        /// <param name="model">
        /// The model whose sub unit is desired.
        /// </param>
        /// <returns>
        /// The sub unit label for the model.
        /// </returns>
        public static unsafe string GetSubUnitLabel(DgnModelRef* model)
            {
            // The model information may be null, as in GetMasterUnitLabel.
            DgnCache *modelInfo = Manipulation.GetDgnModelInfoCP(model);

            // A null pointer gives an empty label.
            if (IntPtr.Zero == new IntPtr((Int64*)modelInfo))
                return string.Empty;

            // This calls the overload that takes DgnCache*.
            return GetSubUnitLabel(modelInfo);
            }

        /// <summary>
        /// This function returns the name of the method that calls it.
        /// It could also use MethodInfo.GetCurrentMethod().Name, which is marginally faster if performance were
        /// critical (we can definitely afford SOME performance overhead in logging for normal operation.
        /// </summary>
        /// <returns>The name of the method that calls this function.</returns>
        public static string GetNameOfThisMethod()
            {
            // Frame 0 is this method and frame 1 is its caller; inlining by the JIT can shift
            // frames, so the name is not guaranteed.
            System.Diagnostics.StackTrace trace = new System.Diagnostics.StackTrace();
            return trace.GetFrame(1).GetMethod().Name;
            }

        /// <summary>
        /// This function returns the name of the calling method.
        /// </summary>
        /// <returns>The name of the method one level above the caller.</returns>
        public static string GetNameOfCallingMethod()
            {
            // Frame 2 is the caller's caller; GetFrame returns null if the stack is that shallow,
            // and the call then throws.
            System.Diagnostics.StackTrace trace = new System.Diagnostics.StackTrace();
            return trace.GetFrame(2).GetMethod().Name;
            }

        #endregion
        }
    }
