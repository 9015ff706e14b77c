/*
 * Registers link handlers with the DesignLinks manager and defines the model link they serve. Each
 * handler class pairs one link type key with the link object it creates for a tree leaf, and
 * builds the EC class that lists that link's stored properties; every handler here returns the
 * shared DesignLinks schema. ModelLink wraps a FileLink for the document part and adds a model
 * name, a model type code and a markup flag. It reads these from an EC instance in FromECInstance
 * and writes them back in AddDataToECInstance, so both methods must agree on property names and
 * codes.
 */
using System;
using System.Collections;
using Bentley.UI.Controls.WinForms;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.Instance;
using Bentley.Internal.MicroStation;
using Bentley.Internal.MicroStation.Elements;
using Bentley.UI;
using System.Windows.Forms;

namespace Bentley.DesignLinks
{
    using ECObjects = Bentley.ECObjects.ECObjects;

    internal class PrintDefinitionLinkHandler : ILinkHandler
    {
        public PrintDefinitionLinkHandler()
        {
        }

        /// <summary>
        /// Adds a new handler instance to the manager and passes on whatever status the manager
        /// returns.
        /// </summary>
        public static int RegisterHandler()
        {
            return DesignLinks.GetManager().AddLinkHandler(new PrintDefinitionLinkHandler());
        }

        /// <summary>
        /// The key match is exact and case-sensitive; a null key throws here rather than returning
        /// false.
        /// </summary>
        public virtual bool CanHandleKey(string key)
        {
            return key.Equals(DesignLinks.LINK_TYPEKEY_PrintDefinition);
        }

        public virtual string GetKey(ILinkTreeLeaf a)
        {
            return DesignLinks.LINK_TYPEKEY_PrintDefinition;
        }

        public virtual ILink CreateLink(ILinkTreeLeaf leaf)
        {
            return new PrintDefinitionLink(leaf);
        }

        public virtual IECSchema GetECSchema()
        {
            return DesignLinksSchemaHolder.GetSchema();
        }

        /// <summary>
        /// Builds a class holding two string properties; unlike the URL and model classes it leaves
        /// IsDomainClass unset.
        /// </summary>
        public static IECClass CreateECClass()
        {
            IECClass cadPrintDefClass = new ECClass("CadPrintDefinitionLink");
            cadPrintDefClass.Add((IECProperty)new ECProperty("PrintDefGuid", (IECType)Bentley.ECObjects.ECObjects.StringType));
            cadPrintDefClass.Add((IECProperty)new ECProperty("PrintDefMoniker", (IECType)Bentley.ECObjects.ECObjects.StringType));
            return cadPrintDefClass;
        }

    }

    internal class PlotSetLinkHandler : ILinkHandler
    {
        public PlotSetLinkHandler()
        {
        }

        public static int RegisterHandler()
        {
            return DesignLinks.GetManager().AddLinkHandler(new PlotSetLinkHandler());
        }

        public virtual bool CanHandleKey(string key)
        {
            return key.Equals(DesignLinks.LINK_TYPEKEY_PlotSetFile);
        }

        public virtual string GetKey(ILinkTreeLeaf a)
        {
            return DesignLinks.LINK_TYPEKEY_PlotSetFile;
        }

        public virtual ILink CreateLink(ILinkTreeLeaf leaf)
        {
            return new PlotLink(leaf);
        }

        public virtual IECSchema GetECSchema()
        {
            return DesignLinksSchemaHolder.GetSchema();
        }

        /// <summary>
        /// Plot set links store only the file link properties, so the class comes straight from
        /// FileLinkHandler.
        /// </summary>
        public static IECClass CreateECClass()
        {
            return FileLinkHandler.CreateECClass();

        }

    }

    internal class PlotFileLinkHandler : ILinkHandler
    {
        public PlotFileLinkHandler()
        {
        }

        public static int RegisterHandler()
        {
            return DesignLinks.GetManager().AddLinkHandler(new PlotFileLinkHandler());
        }

        public virtual bool CanHandleKey(string key)
        {
            return key.Equals(DesignLinks.LINK_TYPEKEY_PlotFile);
        }

        public virtual string GetKey(ILinkTreeLeaf a)
        {
            return DesignLinks.LINK_TYPEKEY_PlotFile;
        }

        public virtual ILink CreateLink(ILinkTreeLeaf leaf)
        {
            return new PlotFileLink(leaf);
        }

        public virtual IECSchema GetECSchema()
        {
            return DesignLinksSchemaHolder.GetSchema();
        }

        /// <summary>
        /// PlotModelLinkHandler builds a class with the same name and the same four string
        /// properties, so a change to one should be mirrored in the other.
        /// </summary>
        public static IECClass CreateECClass()
        {
            IECClass plotLinkClass = new ECClass("PlotLink");
            plotLinkClass.Add((IECProperty)new ECProperty("Moniker", (IECType)Bentley.ECObjects.ECObjects.StringType));
            plotLinkClass.Add((IECProperty)new ECProperty("PlotName", (IECType)Bentley.ECObjects.ECObjects.StringType));
            plotLinkClass.Add((IECProperty)new ECProperty("PlotSetMoniker", (IECType)Bentley.ECObjects.ECObjects.StringType));
            plotLinkClass.Add((IECProperty)new ECProperty("ModelName", (IECType)Bentley.ECObjects.ECObjects.StringType));
            return plotLinkClass;
        }
    }

    internal class PlotModelLinkHandler : ILinkHandler
    {
        public PlotModelLinkHandler()
        {

        }

        public static int RegisterHandler()
        {
            return DesignLinks.GetManager().AddLinkHandler(new PlotModelLinkHandler());
        }

        public virtual bool CanHandleKey(string key)
        {
            return key.Equals(DesignLinks.LINK_TYPEKEY_PlotModel);
        }

        public virtual string GetKey(ILinkTreeLeaf a)
        {
            return DesignLinks.LINK_TYPEKEY_PlotModel;
        }

        public virtual ILink CreateLink(ILinkTreeLeaf leaf)
        {
            return new PlotModelLink(leaf);
        }

        public virtual IECSchema GetECSchema()
        {
            return DesignLinksSchemaHolder.GetSchema();
        }


        public static IECClass CreateECClass()
        {
            IECClass plotLinkClass = new ECClass("PlotLink");
            plotLinkClass.Add((IECProperty)new ECProperty("Moniker", (IECType)Bentley.ECObjects.ECObjects.StringType));
            plotLinkClass.Add((IECProperty)new ECProperty("PlotName", (IECType)Bentley.ECObjects.ECObjects.StringType));
            plotLinkClass.Add((IECProperty)new ECProperty("PlotSetMoniker", (IECType)Bentley.ECObjects.ECObjects.StringType));
            plotLinkClass.Add((IECProperty)new ECProperty("ModelName", (IECType)Bentley.ECObjects.ECObjects.StringType));
            return plotLinkClass;
        }

    }


    internal class URLLinkHandler : ILinkHandler
    {
        public URLLinkHandler()
        {

        }

        public static int RegisterHandler()
        {
            return DesignLinks.GetManager().AddLinkHandler(new URLLinkHandler());
        }

        public virtual bool CanHandleKey(string key)
        {
            return key.Equals(DesignLinks.LINK_TYPEKEY_URLLink);
        }

        public virtual string GetKey(ILinkTreeLeaf a)
        {
            return DesignLinks.LINK_TYPEKEY_URLLink;
        }

        public virtual ILink CreateLink(ILinkTreeLeaf a)
        {
            return new URLLink(a);
        }

        public virtual IECSchema GetECSchema()
        {
            return DesignLinksSchemaHolder.GetSchema();
        }

        /// <summary>
        /// Kept apart from CreateECClass so other classes can take the URL property without
        /// creating a new class.
        /// </summary>
        public static void AddPropertiesToECClass(IECClass a)
        {
            a.Add((IECProperty)new ECProperty("URL", (IECType)Bentley.ECObjects.ECObjects.StringType));
        }

        public static IECClass CreateECClass()
        {
            IECClass urlLinkClass = new ECClass("URLLink");
            AddPropertiesToECClass(urlLinkClass);
            // Marks the class as a domain class, as the model link class is too.
            urlLinkClass.IsDomainClass = true;
            return urlLinkClass;
        }
    }

    internal class PDFRegionLinkHandler : ILinkHandler
    {
        public PDFRegionLinkHandler()
        {
        }

        public static int RegisterHandler()
        {
            return DesignLinks.GetManager().AddLinkHandler(new PDFRegionLinkHandler());
        }

        public virtual bool CanHandleKey(string key)
        {
            return key.Equals(DesignLinks.LINK_TYPEKEY_PDFRegion);
        }

        public virtual string GetKey(ILinkTreeLeaf a)
        {
            return DesignLinks.LINK_TYPEKEY_PDFRegion;
        }

        public virtual ILink CreateLink(ILinkTreeLeaf leaf)
        {
            return new PDFRegionLink(leaf);
        }

        public virtual IECSchema GetECSchema()
        {
            return DesignLinksSchemaHolder.GetSchema();
        }

        /// <summary>
        /// Adds the file link properties first, then an array property whose items are a
        /// PDFRegionInfo struct of type, name and sequence number. The struct class is built again
        /// on every call rather than shared.
        /// </summary>
        public static void AddPropertiesToECClass(IECClass ecClass)
        {
            FileLinkHandler.AddPropertiesToECClass(ecClass);
            IECClass r = new ECClass("PDFRegionInfo");
            r.IsStruct = true;
            r.Add((IECProperty)new ECProperty("RegionType", (IECType)Bentley.ECObjects.ECObjects.StringType));
            r.Add((IECProperty)new ECProperty("RegionName", (IECType)Bentley.ECObjects.ECObjects.StringType));
            r.Add((IECProperty)new ECProperty("PDFRegionSequenceNumber", (IECType)Bentley.ECObjects.ECObjects.IntegerType));
            IECArrayType aType = (IECArrayType)new ECArrayType((IECType)r);
            ecClass.Add((IECProperty)new ECProperty("PDFRegionInfoArray", (IECType)aType));
        }

        public static IECClass CreateECClass()
        {
            IECClass pdfLinkClass = new ECClass("PDFRegionLink");
            AddPropertiesToECClass(pdfLinkClass);
            return pdfLinkClass;
        }
    }

    internal partial class ModelLink : IModelLink, IBookmarkProvider, ISelfValidator, ILinkTypeFilterSupport, IViewDescriptor
    {
        /// <summary>
        /// The leaf that owns this link; SetModelName and SetModelType mark it dirty so changes get
        /// saved.
        /// </summary>
        private ILinkTreeLeaf m_treeNode;
        /// <summary>
        /// Holds the document part of the link; moniker, path, embedding and the file target specs
        /// are all delegated to it.
        /// </summary>
        private FileLink m_fileLink;
        private string m_modelName;
        /// <summary>
        /// Model type code: -1 means not yet known, 0 design, 1 sheet, 3 drawing, as FromECInstance
        /// and GetImageIndex map them.
        /// </summary>
        private int m_modelType;
        /// <summary>
        /// Markup flag: -1 means unset, and 1 marks a sheet as a markup model; no other value is
        /// tested.
        /// </summary>
        private int m_isMarkup;
        private string m_discipline;
        private string m_purpose;
        private static string NewLine = System.Environment.NewLine;

        /// <summary>
        /// A non-empty sheet name is returned as it stands. Otherwise the label is the context
        /// path, with the sheet number in brackets only when it is positive: path P with
        /// sheetNumber 2 gives "P [2]", while 0 or a negative number gives just "P".
        /// </summary>
        private string BuildSuggestedName(ILinkTreeBranch contextParent, bool fullContext, int sheetNumber, string sheetName)
        {
            string suggestion;
            if ((sheetName != null) && !sheetName.Equals(""))
            {
                return sheetName;
            }
            suggestion = Labeller.GetContextPath(this, contextParent, fullContext);
            if (0 < sheetNumber)
            {
                suggestion += (" [" + sheetNumber + "]");
            }
            return suggestion;
        }

        /// <summary>
        /// Copy constructor used by Copy: the file link is copied for the new leaf and destination
        /// spec, and the model fields are taken over. Purpose and discipline are not carried
        /// across.
        /// </summary>
        public ModelLink(ILinkTreeLeaf treeNode, ModelLink copy, ILinkTreeSpec path)
        {
            m_treeNode = treeNode;
            m_fileLink = (FileLink)copy.m_fileLink.Copy(treeNode, path);
            m_modelName = (string)copy.m_modelName.Clone();
            m_modelType = copy.m_modelType;
            m_isMarkup = copy.m_isMarkup;
        }

        /// <summary>
        /// A fresh link starts with an empty model name and both type and markup set to -1.
        /// </summary>
        public ModelLink(ILinkTreeLeaf treeNode)
        {
            m_treeNode = treeNode;
            m_modelName = String.Empty;
            m_modelType = -1;
            m_isMarkup = -1;
            m_fileLink = new FileLink(treeNode);
        }

        public virtual ILink Copy(ILinkTreeLeaf leaf, ILinkTreeSpec dest)
        {
            return new ModelLink(leaf, this, dest);
        }

        public virtual ILinkTreeLeaf GetTreeNode()
        {
            return m_treeNode;
        }

        /// <summary>
        /// Picks the icon from the model type code; a sheet with the markup flag set to 1 gets the
        /// markup icon, and any code other than 0, 1 or 3 gets the fallback icon.
        /// </summary>
        public virtual int GetImageIndex(NamedImageList pImageList, IImageHandler pHandler)
        {
            string iconName;

            switch (GetModelType())
            {
                case 0:
                    {
                        iconName = "DesignModel";
                        break;
                    }
                case 1:
                    {
                        if (1 == GetMarkupModel())
                        {
                            iconName = "MarkupPlacemark";
                        }
                        else
                        {
                            iconName = "SheetModel";
                        }
                        break;
                    }
                case 3:
                    {
                        iconName = "DrawingModel";
                        break;
                    }
                default:
                    {
                        iconName = "Unknown_15x15";
                        break;
                    }
            }
            return DesignLinks.GetImageIndexFromModelType(pImageList, pHandler, iconName);
        }

        /// <summary>
        /// Joins the file link's description and the model name with "; ", for example "file;
        /// Default".
        /// </summary>
        public virtual string GetShortDescription()
        {
            string symbol1 = m_fileLink.GetShortDescription();
            string symbol2 = GetModelName();
            return (symbol1 + "; " + symbol2);
        }

        /// <summary>
        /// Reads the file part first; if that fails the method returns a non-zero status and leaves
        /// the model fields as they were.
        /// </summary>
        public virtual int FromECInstance(IECInstance instance, ILinkTreeSpec path)
        {
            int res = m_fileLink.FromECInstance(instance, path);
            if (0 != res)
            {
                return 32768;
            }
            // A missing ModelName falls back to the name from the tree spec. This pairs with
            // AddDataToECInstance, which leaves ModelName out for a local link to the owning
            // model.
            if (!((IECValueContainer)instance)["ModelName"].IsNull)
            {
                m_modelName = ((IECValueContainer)instance)["ModelName"].StringValue;
            }
            else
            {
                m_modelName = path.GetModelName();
            }
            // When ModelType is absent, m_modelType keeps its current value, which is -1 for a new
            // link. The markup flag is only ever set to 1 here and is never reset.
            if (!((IECValueContainer)instance)["ModelType"].IsNull)
            {
                string modelType = ((IECValueContainer)instance)["ModelType"].StringValue;
                // "Sheet" maps to 1. Any other string maps to design (0), unless ExtendedModelType
                // is "Drawing", which gives 3. So the written pair Design/Drawing reads back as 3.
                if (0 == String.Compare(modelType, "Sheet"))
                {
                    m_modelType = 1;
                    if (!((IECValueContainer)instance)["ExtendedModelMarkUpType"].IsNull)
                    {
                        string extendedModelType = ((IECValueContainer)instance)["ExtendedModelMarkUpType"].StringValue;
                        if (0 == String.Compare(extendedModelType, "MarkUp"))
                        {
                            m_isMarkup = 1;
                        }
                    }
                }
                else
                {
                    m_modelType = 0;
                    if (!((IECValueContainer)instance)["ExtendedModelType"].IsNull)
                    {
                        string extendedModelType = ((IECValueContainer)instance)["ExtendedModelType"].StringValue;
                        if (0 == String.Compare(extendedModelType, "Drawing"))
                        {
                            m_modelType = 3;
                        }
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Creates an instance of the schema's ModelLink class and fills it. The property names
        /// written match those that ModelLinkHandler.AddPropertiesToECClass defines.
        /// </summary>
        public virtual IECInstance ToECInstance()
        {
            IECInstance instance = DesignLinksSchemaHolder.GetSchema().GetClass("ModelLink").CreateInstance();
            AddDataToECInstance(instance);
            return instance;
        }

        /// <summary>
        /// The target counts as valid when FindModelType returns zero or more; a negative result
        /// means the model was not found.
        /// </summary>
        public virtual bool IsTargetValid()
        {
            return (0 <= FindModelType()) ? true : false;
        }

        /// <summary>
        /// Always reports the target as fully qualified and never writes to diagnostic.
        /// </summary>
        public virtual bool IsTargetFullyQualified(ref string diagnostic)
        {
            return true;
        }

        /// <summary>
        /// Describes the model target with the model key, the localized type label, the model name
        /// and the file path taken as the moniker.
        /// </summary>
        public virtual ILinkTargetSpec GetTargetSpec()
        {
            string linkType = DesignLinks.TARGETKEY_Model;
            string moniker;
            string modelName, linktypeString;
            linktypeString = GetTargetTypeString();
            modelName = GetModelName();
            moniker = GetPath();
            return new LinkTargetSpec(linkType, linktypeString, modelName, moniker);
        }

        public virtual object GetTargetObject()
        {
            return GetTargetObject(DesignLinks.TARGETKEY_Model);
        }

        /// <summary>
        /// Model targets are freed through the model handle, and only when the object really is a
        /// ModelReference with a handle. Keys from the file part of the ancestry go to the file
        /// link.
        /// </summary>
        public virtual void ReleaseTargetObject(object target, string ancestryKey)
        {
            if (ancestryKey.Equals(DesignLinks.TARGETKEY_Model))
            {
                ModelReference pModel = target as ModelReference;
                if (pModel != null)
                {
                    ModelHandle pHandle = pModel.ModelHandle;
                    if (pHandle != null)
                    {
                        pHandle.ReleaseModel();
                    }
                }
            }
            else
            {
                m_fileLink.ReleaseTargetObject(target, ancestryKey);
            }
        }

        public virtual void ReleaseTargetObject(object target)
        {
            ReleaseTargetObject(target, DesignLinks.TARGETKEY_Model);
        }

        /// <summary>
        /// The list holds the model spec first, followed by the file link's specs, so it runs from
        /// the nearest target outward.
        /// </summary>
        public virtual System.Collections.ArrayList GetTargetAncestry()
        {
            ArrayList resultList = new ArrayList();
            AddAllTargetSpecs(resultList);
            return resultList;
        }

        /// <summary>
        /// GetModelType is called before m_modelType is read for the filter string. Purpose and
        /// Discipline arguments are attached only for drawing models (3), and only when they are
        /// non-empty.
        /// </summary>
        public virtual LinkTypeFilter GetLinkTypeFilter()
        {
            int modelType = GetModelType();
            LinkTypeFilter filter = new LinkTypeFilter(DesignLinks.LINK_FILTERTYPE_Model, DesignLinks.LINK_MODEL_TYPE.FormatFilterTypeString(m_modelType, GetMarkupModel()));
            if (modelType == 3)
            {
                string purpose = GetPurpose();
                if(!String.IsNullOrEmpty(purpose))
                {
                    filter.Arguments.Add("Purpose", purpose);
                }
                string discipline = GetDiscipline();
                if (!String.IsNullOrEmpty(discipline))
                {
                    filter.Arguments.Add("Discipline", discipline);
                }
            }
            return filter;
        }

        /// <summary>
        /// The progress flag is ignored.
        /// </summary>
        public virtual ILinkTree LoadBookmarkTree(bool showProgress)
        {
            return LoadBookmarkTree();
        }

        /// <summary>
        /// Nothing is cached, so there is nothing to discard and the value is never stale.
        /// </summary>
        public virtual void DiscardBookmarkTreeCachedValue()
        {
        }

        public virtual bool IsBookmarkTreeCachedValueStale()
        {
            return false;
        }

        public virtual string GetBookmarkTreeIdentifier()
        {
            string symbol = (m_fileLink != null) ? m_fileLink.GetBookmarkTreeIdentifier() : "";
            return "Model://{" + symbol + "}:" + m_modelName;
        }

        public virtual bool IsBookmarkTreeVisibleFolder()
        {
            return false;
        }

        public virtual bool IsBookmarkTreeHarvested()
        {
            return true;
        }

        /// <summary>
        /// A model's bookmark tree can hold a filtered type only when the filter does not test for
        /// file, model or region-view links.
        /// </summary>
        public virtual bool CanBookmarkTreeContainLinkTypeFilter(LinkTypeFilter filter)
        {
            return ((!filter.TestLinkType(DesignLinks.LINK_FILTERTYPE_File) && !filter.TestLinkType(DesignLinks.LINK_FILTERTYPE_Model)) && !filter.TestLinkType(DesignLinks.LINK_FILTERTYPE_Region_View)) ? true : false;
        }

        public virtual bool IsEmbedded()
        {
            return m_fileLink.IsEmbedded();
        }

        /// <summary>
        /// Logs a localized not-found problem and fails when the model type cannot be found.
        /// Otherwise it succeeds only if the property update helper returns 0.
        /// </summary>
        public virtual bool DoSelfValidate(bool a, ILogLinkValidation b)
        {
            if (0 > FindModelType())
            {
                b.LogValidationProblem(this, DesignLinks.GetLocalizedString("ERROR_ModelNotFound", GetModelName()));
                return false;
            }
            else
            {
                string c = null;
                return (0 == GetTargetPropertiesAndUpdateIntrinsicProperties(ref c, a, b));
            }
        }

        /// <summary>
        /// Passes only when the base filter matches and both the Purpose and Discipline arguments
        /// pass the shared argument tester.
        /// </summary>
        public virtual bool TestLinkTypeFilter(LinkTypeFilter filter)
        {
            LinkTypeFilter thisFilter = GetLinkTypeFilter();
            return ((filter.TestLinkTypeFilter(thisFilter))
                    && DesignLinks.LinkTypeFilterArgumentTester(filter, thisFilter, "Purpose")
                    && DesignLinks.LinkTypeFilterArgumentTester(filter, thisFilter, "Discipline"));
        }

        public virtual string GetModelName()
        {
            return m_modelName;
        }

        /// <summary>
        /// Null or empty names become String.Empty. The type code is reset to -1 because it
        /// belonged to the old model, so callers that set a type must do so after this call.
        /// </summary>
        public virtual void SetModelName(string modelName)
        {
            m_modelName = (String.IsNullOrEmpty(modelName)) ? String.Empty : String.Copy(modelName);
            m_modelType = -1;
            m_treeNode.SetDirty();
        }

        public virtual void SetMonikerString(string str)
        {
            m_fileLink.SetMonikerString(str);
        }

        public virtual string GetMonikerString()
        {
            return m_fileLink.GetMonikerString();
        }

        public virtual void SetPath(string path)
        {
            m_fileLink.SetPath(path);
        }

        public virtual string GetPath()
        {
            return m_fileLink.GetPath();
        }

        public virtual MSDocumentMoniker CreateMonikerObject()
        {
            return m_fileLink.CreateMonikerObject();
        }

        /// <summary>
        /// Without a file link the text falls back to the owning file of the tree, then adds the
        /// model name on a second line.
        /// </summary>
        public override string ToString()
        {
            string str = (null != m_fileLink) ? m_fileLink.ToString() : ("LocalFile    : " + "<" + GetTreeNode().GetTree().GetOwningFile() + ">");
            return (str + NewLine + "ModelName    : " + "<" + m_modelName + ">");
        }

        /// <summary>
        /// The file link reports through isLocal whether the link points at the owning file.
        /// ModelName is written unless the link is local and names the owning model, in which case
        /// FromECInstance restores it from the tree spec.
        /// </summary>
        public void AddDataToECInstance(IECInstance instance)
        {
            string modelType = null;
            bool isLocal = false;
            m_fileLink.AddDataToECInstance(ref isLocal, instance);
            if (!isLocal || 0 != String.Compare(this.GetModelName(), m_treeNode.GetTree().GetOwningModel()))
            {
                ((IECNamedValueContainer)instance).SetAsString("ModelName", m_modelName);
            }
            int newModelType = m_modelType;
            // An unknown type (-1) writes no ModelType. A drawing is written as ModelType "Design"
            // plus ExtendedModelType "Drawing", and a markup sheet adds ExtendedModelMarkUpType
            // "MarkUp"; both read back to the same codes in FromECInstance.
            if (0 <= newModelType)
            {
                switch (newModelType)
                {
                    case 0:
                        {
                            modelType = "Design";

                            break;
                        }
                    case 1:
                        {
                            modelType = "Sheet";
                            if (1 == m_isMarkup)
                            {
                                ((IECNamedValueContainer)instance).SetAsString("ExtendedModelMarkUpType", "MarkUp");
                            }

                            break;
                        }
                    case 3:
                        {
                            modelType = "Design";
                            ((IECNamedValueContainer)instance).SetAsString("ExtendedModelType", "Drawing");
                            break;
                        }
                }
                ((IECNamedValueContainer)instance).SetAsString("ModelType", modelType);
            }
        }

        /// <summary>
        /// The model spec is added only when it is not null, and it goes before the file specs.
        /// </summary>
        public void AddAllTargetSpecs(ArrayList resultList)
        {
            ILinkTargetSpec pModelSpec = GetTargetSpec();
            if (null != pModelSpec)
            {
                resultList.Add(pModelSpec);
            }
            m_fileLink.AddAllTargetSpecs(resultList);
        }

        /// <summary>
        /// Returns a localized label for codes 0, 1 and 3, and an empty string for an unknown type.
        /// </summary>
        public string GetTargetTypeString()
        {
            switch (GetModelType())
            {
                case 0:
                    {
                        return DesignLinks.GetLocalizedString("TXT_LINKTYPE_DesignModel");
                    }
                case 1:
                    {
                        return DesignLinks.GetLocalizedString("TXT_LINKTYPE_SheetModel");
                    }
                case 3:
                    {
                        return DesignLinks.GetLocalizedString("TXT_LINKTYPE_DrawingModel");
                    }
            }
            return string.Empty;
        }

        /// <summary>
        /// Negative codes are ignored, so -1 cannot clear a known type here. Only a real change
        /// marks the leaf dirty.
        /// </summary>
        public void SetModelType(int modelType)
        {
            if ((0 <= modelType) && (m_modelType != modelType))
            {
                m_modelType = modelType;
                m_treeNode.SetDirty();
            }
        }

        /// <summary>
        /// GetModelType is called first and its result discarded; only the markup field is
        /// returned.
        /// </summary>
        public int GetMarkupModel()
        {
            GetModelType();
            return m_isMarkup;
        }

        /// <summary>
        /// Unlike the other setters, this does not mark the leaf dirty.
        /// </summary>
        public void SetMarkupModel(int isMarkup)
        {
            m_isMarkup = isMarkup;
        }

        public virtual string GetPurpose()
        {
            return m_purpose;
        }

        public virtual string GetDiscipline()
        {
            return m_discipline;
        }

        public virtual void SetPurpose(string purpose)
        {
            m_purpose = purpose;
        }

        public virtual void SetDiscipline(string discipline)
        {
            m_discipline = discipline;
        }

        #region --- Helper Methods ----

        /// <summary>
        /// Relies on the manager creating a ModelLink for the model key. The calls run in this
        /// order because SetModelName resets the type code to -1 before SetModelType applies the
        /// new one. The markup value goes straight into the field, so a negative modelType leaves
        /// the type at -1.
        /// </summary>
        public static ILinkTreeLeaf CreateModelLink(string moniker, string modelName, int modelType, int isMarkup)
        {
            ILinkTreeLeaf tmpLink = DesignLinks.GetManager().CreateLink(DesignLinks.LINK_TYPEKEY_Model);
            ModelLink mLink = tmpLink.GetLink() as ModelLink;
            mLink.SetMonikerString(moniker);
            mLink.SetModelName(modelName);
            mLink.SetModelType(modelType);
            mLink.m_isMarkup = isMarkup;
            return tmpLink;
        }
        #endregion
    }

    internal class ModelLinkHandler : ILinkHandler
    {
        public ModelLinkHandler()
        {
        }

        public static int RegisterHandler()
        {
            return DesignLinks.GetManager().AddLinkHandler(new ModelLinkHandler());
        }

        public virtual bool CanHandleKey(string key)
        {
            return key.Equals(DesignLinks.LINK_TYPEKEY_Model);
        }

        public virtual string GetKey(ILinkTreeLeaf a)
        {
            return DesignLinks.LINK_TYPEKEY_Model;
        }

        public virtual ILink CreateLink(ILinkTreeLeaf a)
        {
            return new ModelLink(a);
        }

        public virtual IECSchema GetECSchema()
        {
            return DesignLinksSchemaHolder.GetSchema();
        }

        /// <summary>
        /// Adds the file link properties and then four string properties; their names must match
        /// the keys that FromECInstance and AddDataToECInstance use.
        /// </summary>
        public static void AddPropertiesToECClass(IECClass ecClass)
        {
            FileLinkHandler.AddPropertiesToECClass(ecClass);

            ecClass.Add((IECProperty)new ECProperty("ModelName", (IECType)Bentley.ECObjects.ECObjects.StringType));
            ecClass.Add((IECProperty)new ECProperty("ModelType", (IECType)Bentley.ECObjects.ECObjects.StringType));
            ecClass.Add((IECProperty)new ECProperty("ExtendedModelType", (IECType)Bentley.ECObjects.ECObjects.StringType));
            ecClass.Add((IECProperty)new ECProperty("ExtendedModelMarkUpType", (IECType)Bentley.ECObjects.ECObjects.StringType));
        }

        public static IECClass CreateECClass()
        {
            IECClass modelLinkClass = new ECClass("ModelLink");
            AddPropertiesToECClass(modelLinkClass);
            modelLinkClass.IsDomainClass = true;
            return modelLinkClass;
        }
    }
}
