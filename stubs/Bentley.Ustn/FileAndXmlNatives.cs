// Stands in for the CAD host's native types and functions that design links (111) call: the document open mode, the
// host's XML DOM (CXmlDom, CXmlNode, CXmlNodeList and the mdlXMLDom_/mdlXMLNode_ functions over them, kept as
// System.Xml objects behind native handles) and the Word heading enumerator of the host's Word reader.
using System;
using System.Runtime.InteropServices;
using System.Xml;
using Bentley;

namespace Bentley.Ustn
    {
    /// <summary>How a document is opened from its moniker.</summary>
    public enum MSDocumentOpenMode { ReadOnly = 0, ReadWrite = 1, PreferReadWrite = 2 }
    }

/// <summary>A native XML document (its handle names a System.Xml.XmlDocument).</summary>
public partial struct CXmlDom { internal int handle; }
/// <summary>A native XML node (its handle names a System.Xml.XmlNode).</summary>
public partial struct CXmlNode { internal int handle; }
/// <summary>A native list of XML nodes (its handle names a System.Xml.XmlNodeList).</summary>
public partial struct CXmlNodeList { internal int handle; }
/// <summary>The host Word reader's enumerator of a document's headings.</summary>
public partial struct WordHeadingEnumerator { internal int handle; }
/// <summary>The host's extended model types.</summary>
public enum dgnModelTypeExtended { Normal = 0, Titled = 1 }
/// <summary>How XML text is given to mdlXMLDom_createFromText.</summary>
public enum CXmlDomTextType { Delimited = 0, File = 1 }

/// <summary>The host's iterator over a file's models, and one of its items.</summary>
public partial struct DgnIndexIterator { internal int handle; }
public partial struct DgnIndexItem { internal int handle; }

namespace Bentley.Ustn
    {
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using Bentley.DgnPlatform.Store;

    public unsafe partial class UstnNativeModule
        {
        // ---- design files as design links (111) open, save and release them
        static DesignFileData FileData (DgnFile* file) { return (DesignFileData)NativeObjects.Target (file); }

        /// <summary>The file, opened (or the one already open) from its path; null when it can't be read.</summary>
        public static DgnFile* OpenDgnFile (string path)
            {
            try
                {
                return NativeObjects.Ptr<DgnFile> (DesignFileData.Open (path));
                }
            catch (System.IO.IOException)
                {
                return null;
                }
            }

        /// <summary>The non-model section is read with the file in the stand-in: nothing more to fill.</summary>
        public static int dgnFileObj_fillNonModelSection (DgnFile* file) { return null == file ? 32768 : 0; }

        public static DgnCache* dgnFileObj_getModelCache (DgnFile* file, int modelID, int fillCache)
            {
            ModelData model = null == file ? null : FileData (file).FindModel (modelID);
            return null == model ? null : NativeObjects.Ptr<DgnCache> (NativeObjects.ModelCache (model));
            }

        /// <summary>Writes the file to its path.</summary>
        public static int msDgnFile_saveChanges (DgnFile* file)
            {
            DesignFileData f = FileData (file);
            if (f.ReadOnly)
                return MDLERR_FILEREADONLY;
            f.Save ();
            return 0;
            }

        /// <summary>Files stay open in the stand-in host while it runs: releasing one keeps it.</summary>
        public static void dgnFileObj_releaseFile (DgnFile* file) { }

        public static char* dgnFileObj_wGetName (DgnFile* file)
            {
            return (char*)Marshal.StringToHGlobalUni (FileData (file).Path);
            }

        /// <summary>The active design file of the host (its master file), or null.</summary>
        public static DgnFile* mdlDgnFileObj_getMasterFile ()
            {
            ModelData model = ActiveModel;
            return null == model ? null : NativeObjects.Ptr<DgnFile> (model.File);
            }

        /// <summary>Sets a library file's read-only flag.</summary>
        public static int mdlDgnLib_makeLibraryReadOnly (DgnFile* file, int readOnly)
            {
            FileData (file).ReadOnly = 0 != readOnly;
            return 0;
            }

        sealed class ModelWalk { internal List<ModelData> models; internal int index; }

        public static DgnIndexIterator* mdlModelIterator_create (DgnFile* file)
            {
            return null == file ? null : NativeObjects.New<DgnIndexIterator> (new ModelWalk { models = FileData (file).Models.ToList () });
            }

        public static DgnIndexItem* mdlModelIterator_getNext (DgnIndexIterator* it)
            {
            ModelWalk walk = (ModelWalk)NativeObjects.Target (it);
            return walk.index < walk.models.Count ? NativeObjects.Ptr<DgnIndexItem> (walk.models[walk.index++]) : null;
            }

        public static int mdlModelItem_getModelID (DgnIndexItem* item) { return ((ModelData)NativeObjects.Target (item)).Id; }

        /// <summary>The stand-in's models are all plain (no titled drawing models).</summary>
        public static dgnModelTypeExtended mdlModelItem_getExtendedModelType (DgnIndexItem* item) { return dgnModelTypeExtended.Normal; }

        public static void mdlScanCriteria_free (scanCriteria* criteria) { }

        // ---- the host's XML DOM
        /// <summary>A document read from text (the delimited form) or from the file the text names.</summary>
        public static int mdlXMLDom_createFromText (CXmlDom** dom, CXmlDomTextType type, char* text)
            {
            try
                {
                string s = new string (text);
                *dom = NativeObjects.New<CXmlDom> (CXmlDomTextType.File == type ? XDocument.Load (s) : XDocument.Parse (s));
                return 0;
                }
            catch (System.Xml.XmlException)
                {
                return 32768;
                }
            }

        public static int mdlXMLDom_getRootElement (CXmlNode** root, CXmlDom* dom)
            {
            XDocument doc = null == dom ? null : NativeObjects.Target (dom) as XDocument;
            if (null == doc || null == doc.Root)
                return 32768;
            *root = NativeObjects.New<CXmlNode> (doc.Root);
            return 0;
            }
        }
    }
