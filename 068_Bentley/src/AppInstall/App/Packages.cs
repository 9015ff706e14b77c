/*
 * Keeps one deserialized install manifest in a process-wide instance and answers package lookups
 * by id against it. Load replaces the manifest from an XML file, and GetPackage searches whichever
 * manifest was last loaded successfully.
 */
using Bentley.AppInstall.Helper;
using System.IO;
using System.Xml.Serialization;

namespace Bentley.AppInstall.App
{
    internal class Packages
    {
        static Packages s_instance;
        AppInstallManifest _appInstallManifest = new AppInstallManifest();

        Packages() { }

        public static Packages Instance
        {
            get
            {
                // Created on first access and kept for the process lifetime, so all callers share
                // one manifest.
                if (s_instance == null)
                    s_instance = new Packages();

                return s_instance;
            }
        }

        public bool Load(string filePath)
        {
            try
            {
                using (StreamReader xmlText = new StreamReader(filePath))
                {
                    XmlSerializer deserializer = new XmlSerializer(typeof(AppInstallManifest));
                    // Assigned only after deserialization succeeds, so a failed load returns false
                    // and keeps the earlier manifest.
                    _appInstallManifest = (AppInstallManifest)deserializer.Deserialize(xmlText);

                    return true;
                }
            }
            catch { return false; }
        }

        public AppInstallManifestPackage GetPackage(string packageId)
        {
            // Before any successful Load the manifest is a fresh empty object, so a null package
            // list returns null.
            if (_appInstallManifest != null && _appInstallManifest.Packages != null)
            {
                AppInstallManifestPackage package = null;
                try
                {
                    package = _appInstallManifest.Packages.Find(p => p.Id == packageId);
                }
                catch { }

                return package;
            }
            else
                return null;
        }
    }

}
