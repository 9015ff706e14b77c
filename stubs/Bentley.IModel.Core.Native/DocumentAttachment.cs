// Stand-in for the platform's native document storage of an i-model (Bentley.IModel.Core.Native.DocumentAttachment):
// the platform keeps embedded documents in the i-model's compound storage; this stand-in keeps each embedded
// document, and its metadata, in a folder beside the i-model named "<i-model file>.documents".
using System;
using System.Collections.Generic;
using System.IO;

namespace Bentley.IModel.Core.Native
{
    public static class DocumentAttachment
    {
        const string MetaDataSuffix = ".metadata";

        static string Storage (string imodelFilePathName) { return imodelFilePathName + ".documents"; }

        /// <summary>The names of the documents the i-model holds.</summary>
        public static List<string> GetEmbeddedDocumentList (string imodelFilePathName)
        {
            List<string> names = new List<string> ();
            if (Directory.Exists (Storage (imodelFilePathName)))
                foreach (string file in Directory.GetFiles (Storage (imodelFilePathName)))
                    if (!file.EndsWith (MetaDataSuffix, StringComparison.Ordinal))
                        names.Add (Path.GetFileName (file));
            names.Sort (StringComparer.Ordinal);
            return names;
        }

        /// <summary>Copies the document into the i-model: 1 on success, 0 otherwise.</summary>
        public static int EmbedDocument (string imodelFilePathName, string documentFilePathName)
        {
            if (!File.Exists (imodelFilePathName) || !File.Exists (documentFilePathName))
                return 0;
            Directory.CreateDirectory (Storage (imodelFilePathName));
            File.Copy (documentFilePathName, Path.Combine (Storage (imodelFilePathName), Path.GetFileName (documentFilePathName)), true);
            return 1;
        }

        /// <summary>True when no other program holds the i-model's file open for writing.</summary>
        public static bool HasExclusiveStorageAccess (string imodelFilePathName)
        {
            try
            {
                using (new FileStream (imodelFilePathName, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                    return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>Removes the document and its metadata: 0 on success.</summary>
        public static int DeleteDocument (string imodelFilePathName, string documentName)
        {
            string path = Path.Combine (Storage (imodelFilePathName), documentName);
            if (!File.Exists (path))
                return 1;
            File.Delete (path);
            if (File.Exists (path + MetaDataSuffix))
                File.Delete (path + MetaDataSuffix);
            return 0;
        }

        /// <summary>Writes the document to the folder under the given file name: 0 on success.</summary>
        public static int ExtractDocument (string imodelFilePathName, string documentName, string extractionDirectory, string extractedFileName)
        {
            string path = Path.Combine (Storage (imodelFilePathName), documentName);
            if (!File.Exists (path) || !Directory.Exists (extractionDirectory))
                return 1;
            File.Copy (path, Path.Combine (extractionDirectory, extractedFileName), true);
            return 0;
        }

        /// <summary>Writes every document to the folder: 0 on success.</summary>
        public static int ExtractAllDocuments (string imodelFilePathName, string extractionDirectory)
        {
            int status = 0;
            foreach (string name in GetEmbeddedDocumentList (imodelFilePathName))
                status |= ExtractDocument (imodelFilePathName, name, extractionDirectory, name);
            return status;
        }

        /// <summary>Writes the document's metadata to the given file: 0 on success.</summary>
        public static int ExtractDocumentMetaData (string imodelFilePathName, string documentName, string extractedFullName)
        {
            string path = Path.Combine (Storage (imodelFilePathName), documentName) + MetaDataSuffix;
            if (!File.Exists (path))
                return 1;
            File.Copy (path, extractedFullName, true);
            return 0;
        }

        /// <summary>Keeps the metadata file with the document: 0 on success.</summary>
        public static int EmbedDocumentMetaData (string imodelFilePathName, string documentName, string metaDataFilePathName)
        {
            string document = Path.Combine (Storage (imodelFilePathName), documentName);
            if (!File.Exists (document) || !File.Exists (metaDataFilePathName))
                return 1;
            File.Copy (metaDataFilePathName, document + MetaDataSuffix, true);
            return 0;
        }
    }
}
