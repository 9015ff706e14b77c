// The settings the native half kept (package and publish settings), their settings file (XML, the package password
// encrypted as settings.cs does it) and the settings manager's message list.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Bentley.MicroStation.Application;

namespace Bentley.MicroStation.PublishDgn
{
    public partial class PublishSettings
    {
        public bool PublishAllContent = true;
        public bool PublishDisplayAttachmentsOnly;
        public bool PublishActiveView;
        public bool PublishDesignLinks;
        public string PublishSavedViewName;

        /// <summary>Reads the PublishSettings element of a settings file; false when the file has none.</summary>
        public static bool LoadPublishSettings(XmlDocument doc, PublishSettings settings)
        {
            XmlElement node = doc.SelectSingleNode("//PublishSettings") as XmlElement;
            if (null == node)
                return false;
            settings.ContentSettings = node.GetAttribute("Content");
            settings.PublishDesignLinks = "true" == node.GetAttribute("DesignLinks");
            settings.PublishSavedViewName = node.GetAttribute("SavedView");
            return true;
        }

        internal void Save(XmlElement node)
        {
            node.SetAttribute("Content", ContentSettings);
            node.SetAttribute("DesignLinks", PublishDesignLinks ? "true" : "false");
            node.SetAttribute("SavedView", PublishSavedViewName ?? "");
        }
    }

    public partial class PackageSettings
    {
        public bool CreatePackage;
        public string PackageFileFullPath;
        public string PackageFileDisplayName;
        /// <summary>The protection: 0 none, 1 password, 2 certificate.</summary>
        public int License_type;
        public bool RightExport, RightView, RightEdit, RightPrint;
        public bool RemoveIModelsAfterPackaging;
        public bool CreateIModel;
        public bool PublishShared;
        public DateTime ExpiryTime;
        private string m_password;
        private string m_certificate;
        private string m_certificateRecipient;

        public string Certificate { get { return m_certificate; } }
        public string CertificateRecipient { get { return m_certificateRecipient; } }

        public void SetPassword(string password)
        {
            m_password = Encrypt(password);
        }

        public void SetCertificate(string certificate, string recipient)
        {
            m_certificate = certificate;
            m_certificateRecipient = recipient;
        }

        /// <summary>Reads the PackageSettings element of a settings file; false when the file has none.</summary>
        public static bool LoadPackageSettings(XmlDocument doc, PackageSettings settings)
        {
            XmlElement node = doc.SelectSingleNode("//PackageSettings") as XmlElement;
            if (null == node)
                return false;
            Func<string, bool> flag = name => "true" == node.GetAttribute(name);
            settings.CreatePackage = flag("CreatePackage");
            settings.PackageFileFullPath = node.GetAttribute("PackageFile");
            settings.PackageFileDisplayName = node.GetAttribute("DisplayName");
            int.TryParse(node.GetAttribute("Protection"), out settings.License_type);
            settings.m_password = node.GetAttribute("Password");
            settings.m_certificate = node.GetAttribute("Certificate");
            settings.m_certificateRecipient = node.GetAttribute("Recipient");
            settings.RightExport = flag("Export");
            settings.RightView = flag("View");
            settings.RightEdit = flag("Edit");
            settings.RightPrint = flag("Print");
            settings.RemoveIModelsAfterPackaging = flag("RemoveIModels");
            settings.CreateIModel = flag("CreateIModel");
            settings.PublishShared = flag("Shared");
            DateTime.TryParse(node.GetAttribute("Expires"), null, System.Globalization.DateTimeStyles.RoundtripKind, out settings.ExpiryTime);
            return true;
        }

        /// <summary>The package password, decrypted.</summary>
        internal string Password
        {
            get { return String.IsNullOrEmpty(m_password) ? "" : DecryptString(m_password); }
        }

        internal void Save(XmlElement node)
        {
            Action<string, bool> flag = (name, value) => node.SetAttribute(name, value ? "true" : "false");
            flag("CreatePackage", CreatePackage);
            node.SetAttribute("PackageFile", PackageFileFullPath ?? "");
            node.SetAttribute("DisplayName", PackageFileDisplayName ?? "");
            node.SetAttribute("Protection", License_type.ToString());
            node.SetAttribute("Password", m_password ?? "");
            node.SetAttribute("Certificate", m_certificate ?? "");
            node.SetAttribute("Recipient", m_certificateRecipient ?? "");
            flag("Export", RightExport);
            flag("View", RightView);
            flag("Edit", RightEdit);
            flag("Print", RightPrint);
            flag("RemoveIModels", RemoveIModelsAfterPackaging);
            flag("CreateIModel", CreateIModel);
            flag("Shared", PublishShared);
            node.SetAttribute("Expires", ExpiryTime.ToString("o"));
        }
    }

    /// <summary>The messages of the settings manager's string list that are named.</summary>
    public enum StringId
    {
        DialogSaveSettingsYesNoMessage = 87,
        DialogSaveSettingsYesNoCaption = 88,
    }

    public partial class SettingsManager
    {
        private static readonly Dictionary<int, string> s_messages = new Dictionary<int, string>
        {
            { 2, "Publish settings" },
            { 5, "The publish settings could not be loaded." },
            { 6, "Schema {0} of the settings file was not found." },
            { 7, "{0} is not a settings file (.xml)." },
            { 63, "The package file name holds invalid characters: {0}" },
            { 86, "Publish settings loaded from {0}." },
            { 87, "Save the changes to {0}?" },
            { 88, "Publish settings" },
            { 89, "The design file has no saved views." },
        };

        public string GetMessageFromStringList(int id)
        {
            string message;
            return s_messages.TryGetValue(id, out message) ? message : "";
        }

        /// <summary>Back to new package and publish settings (the publish state's start).</summary>
        internal void ResetToDefaults()
        {
            m_packageSettings = new PackageSettings();
            m_publishSettings = new PublishSettings();
        }

        /// <summary>Saves the settings to the current settings file; asks for a file name for Save As or when there is none.</summary>
        public void SaveSettings(bool saveAs)
        {
            if (saveAs || String.IsNullOrEmpty(m_settingFileName))
            {
                using (SaveFileDialog dialog = new SaveFileDialog { Filter = "XML (*.xml)|*.xml", InitialDirectory = m_WorkingDirectory })
                {
                    if (DialogResult.OK != dialog.ShowDialog())
                        return;
                    m_settingFileName = dialog.FileName;
                }
            }
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("PublishDgnSettings");
            doc.AppendChild(root);
            root.AppendChild(doc.CreateElement("TimeStamp")).InnerText = DateTime.Now.ToString("o");
            m_packageSettings.Save((XmlElement)root.AppendChild(doc.CreateElement("PackageSettings")));
            m_publishSettings.Save((XmlElement)root.AppendChild(doc.CreateElement("PublishSettings")));
            raise_SavingSettings(this, new SettingsEventArgs(doc));
            doc.Save(m_settingFileName);
            m_isDirty = false;
        }
    }
}
