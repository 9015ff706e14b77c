/*
 * Represents a link to a named region inside a design model, such as a saved view, fence or
 * reference, layered on an embedded ModelLink that supplies the file, moniker and model.
 * Model-level members delegate to that ModelLink, while the region type, name, subtype, image
 * name, purpose and discipline are held here. ToECInstance and FromECInstance persist the region
 * through the RegionType, RegionName, RegionSubType and RegionImage properties, next to the model
 * link's own data. The type and subtype also drive the icon choice and the link type filter used
 * to test this link against bookmark-tree filters.
 */
using Bentley.Internal.MicroStation;
using Bentley.Internal.MicroStation.Elements;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.UI.Controls.WinForms;
using System;
using System.Collections;

namespace Bentley.DesignLinks
{
    partial class RegionLink : IRegionLink, IViewDescriptor, ILinkTypeFilterSupport
    {
        /// <summary>
        /// Separates the model text from the region lines in ToString.
        /// </summary>
        private static string NewLine = System.Environment.NewLine;

        private ILinkTreeLeaf   m_treeNode;
        private ModelLink       m_modelLink;
        /// <summary>
        /// Starts as Invalid until FromECInstance, SetTarget or the copy constructor sets it.
        /// </summary>
        private RegionType      m_targetType=RegionType.Invalid;
        private string          m_targetName=string.Empty;
        private string          m_targetSubTypeString;
        /// <summary>
        /// When null, GetImageIndex derives a name for view regions and caches it here, and
        /// ToECInstance then saves that cached name as RegionImage.
        /// </summary>
        private string          m_imageName;
        private string          m_discipline=string.Empty;
        /// <summary>
        /// Purpose and discipline default to empty strings and are added to the link type filter
        /// only when non-empty.
        /// </summary>
        private string          m_purpose=string.Empty;

        public RegionLink(ILinkTreeLeaf leaf, RegionLink copyData, ILinkTreeSpec dest)
        {
            m_treeNode = leaf;
            m_targetType = copyData.m_targetType;
            // The model link is copied through its own Copy with the destination spec, so copyData
            // must hold a model link.
            m_modelLink = (ModelLink)copyData.m_modelLink.Copy(leaf, dest);
            // m_targetName, m_purpose and m_discipline are cloned without null checks, so each
            // must be non-null on copyData; the subtype and image are copied only when non-empty
            // and otherwise stay null.
            m_targetName = (string) copyData.m_targetName.Clone();

            if(! string.IsNullOrEmpty(copyData.m_targetSubTypeString))
            {
                m_targetSubTypeString = (string) copyData.m_targetSubTypeString.Clone();
            }

            if (! string.IsNullOrEmpty(copyData.m_imageName))
            {
                m_imageName = (string) copyData.m_imageName.Clone();
            }

            m_purpose = (string)copyData.m_purpose.Clone();
            m_discipline = (string)copyData.m_discipline.Clone();
        }

        public RegionLink(ILinkTreeLeaf leaf)
        {
            m_treeNode = leaf;
            // Only the tree leaf and a fresh model link are set; every region field keeps its
            // default until it is loaded or set.
            m_modelLink = new ModelLink(leaf);
        }

        public virtual ILink Copy(ILinkTreeLeaf leaf, ILinkTreeSpec dest)
        {
            return new RegionLink(leaf, this, dest);
        }

        public virtual ILinkTreeLeaf GetTreeNode()
        {
            return m_treeNode;
        }

        public virtual int GetImageIndex(NamedImageList il, IImageHandler imageHandler)
        {
            string imageName;

            switch(GetTargetType())
            {
                case RegionType.Reference:
                    imageName = "Reference";
                    break;

                case RegionType.View:
                {
                    // Derived only once: an image name already set by FromECInstance, SetImageName
                    // or an earlier call is reused, even if the subtype has changed since.
                    if(null == m_imageName)
                    {
                        // Example: the subtype "section" matches case-insensitively and gives
                        // "SectionMarker"; a null, empty, "Basic" or unrecognised subtype gives
                        // "SavedView".
                        if(! string.IsNullOrEmpty(m_targetSubTypeString) && 0 != string.Compare("Basic", m_targetSubTypeString, true))
                        {
                            if(0 == string.Compare("Elevation", m_targetSubTypeString, true))
                            {
                                m_imageName = "ElevationMarker";
                            }
                            else if(0 == string.Compare("Detail", m_targetSubTypeString, true))
                            {
                                m_imageName = "DetailMarker";
                            }
                            else if(0 == string.Compare("Plan", m_targetSubTypeString, true))
                            {
                                m_imageName = "PlanMarker";
                            }
                            else if(0 == string.Compare("Section", m_targetSubTypeString, true))
                            {
                                m_imageName = "SectionMarker";
                            }
                            else
                            {
                                m_imageName = "SavedView";
                            }
                        }
                        else
                        {
                            m_imageName = "SavedView";
                        }
                    }
                    
                    imageName = m_imageName;
                    break;
                }

                // Fence and Invalid regions both fall through to the generic unknown icon.
                default:
                    imageName = "Unknown_15x15";
                    break;
            }

            return NamedImages.LoadStockImage(il, imageHandler, imageName);
        }

        public virtual string GetShortDescription()
        {
            string description = m_modelLink.GetShortDescription();
            string targetName = GetTargetName();

            return description + "; " + targetName;
        }

        public virtual int FromECInstance(IECInstance dataInstance, ILinkTreeSpec destSpec)
        {
            // Model data is restored first; on failure, 32768 is returned and no region field is
            // touched.
            if(0 != m_modelLink.FromECInstance(dataInstance, destSpec))
            {
                return 32768;
            }

            string typeString;

            typeString = dataInstance.GetPropertyValue("RegionType").StringValue;
            // A null type string leaves the current type unchanged; any other string that does not
            // match exactly, including a differently cased one, sets Invalid.
            if (null != typeString)
            {
                RegionType type = RegionType.Invalid;

                if (0 == string.Compare("View", typeString))
                {
                    type = RegionType.View;
                }

                else if (0 == string.Compare("Fence", typeString))
                {
                    type = RegionType.Fence;
                }

                else if (0 == string.Compare("Refernce", typeString))
                {
                    // The spelling "Refernce" compared here is the one ToECInstance writes, so
                    // stored Reference links round-trip only while both sides keep it identical.
                    type = RegionType.Reference;
                }
                m_targetType = type;
            }


            // Name, subtype and image each overwrite their field only when the stored value is
            // non-null; otherwise the current value is kept.
            if(! dataInstance.GetPropertyValue("RegionName").IsNull)
            {
                m_targetName = dataInstance.GetPropertyValue("RegionName").StringValue;
            }

            if(! dataInstance.GetPropertyValue("RegionSubType").IsNull)
            {
                m_targetSubTypeString = dataInstance.GetPropertyValue("RegionSubType").StringValue;
            }

            if(! dataInstance.GetPropertyValue("RegionImage").IsNull)
            {
                m_imageName = dataInstance.GetPropertyValue("RegionImage").StringValue;
            }

            return 0;
        }

        public virtual IECInstance ToECInstance()
        {
            IECClass regionClass = DesignLinksSchemaHolder.GetSchema().GetClass("RegionLink");

            IECInstance dataInstance = regionClass.CreateInstance();

            ModelLink modelLink = m_modelLink;

            // The model link is written into the same instance first, so the RegionLink class must
            // include the model link's properties, which RegionLinkHandler.AddPropertiesToECClass
            // adds.
            if (null != modelLink)
            {
                modelLink.AddDataToECInstance(dataInstance);
            }

            System.String regionTypeString;

            switch (m_targetType)
            {
            case RegionType.Reference:
                regionTypeString = "Refernce";
                break;

            case RegionType.View:
                    regionTypeString = "View";
                    break;

            case RegionType.Fence:
                regionTypeString = "Fence";
                break;

            // Invalid is written as an empty string, which FromECInstance maps back to Invalid.
            default:
                    regionTypeString = string.Empty;
                    break;
            }

            dataInstance.SetAsString("RegionType", regionTypeString);
            dataInstance.SetAsString("RegionName", m_targetName);

            // Subtype and image are written only when non-null; when either is absent, a later
            // FromECInstance keeps whatever the loading object already holds.
            if(null != m_targetSubTypeString)
            {
                dataInstance.SetAsString("RegionSubType", m_targetSubTypeString);
            }

            if(null != m_imageName)
            {
                dataInstance.SetAsString("RegionImage", m_imageName);
            }

            return dataInstance;
        }

        public virtual bool IsTargetFullyQualified(ref string problemDescription)
        {
            // Only Reference regions need a non-empty name; views and fences count as fully
            // qualified even when unnamed, and problemDescription is never written.
            if(RegionType.Reference == GetTargetType())
            {
                string targetName = GetTargetName();
               if(null == targetName || 0 >= targetName.Length)
                {
                   return false;
                }
            }

            return true;
        }

        public virtual ILinkTargetSpec GetTargetSpec()
        {
            string ak = DesignLinks.TARGETKEY_Region;
            string targetType = GetTargetTypeString();
            string targetName = GetTargetName();
            // The container joins path and model: a path "site.dgn" and model "Default" give
            // "site.dgn, Default".
            string targetContainer = string.Format("{0}, {1}", GetPath(), GetModelName());

            return new LinkTargetSpec(ak, targetType, targetName, targetContainer);
        }

        public virtual object GetTargetObject()
        {
            return this.GetTargetObject(DesignLinks.TARGETKEY_Region);
        }

        public virtual unsafe void ReleaseTargetObject(object target, string ancestryKey)
        {
            // ancestryKey must be non-null; any key other than Region is handed to the model link
            // to release.
            if(! ancestryKey.Equals(DesignLinks.TARGETKEY_Region))
            {
                m_modelLink.ReleaseTargetObject(target, ancestryKey);
                return;
            }

            switch(this.GetTargetType())
            {
                // Only views and references free model references: a view's element frees its own
                // model ref, and a reference frees the parent of its model ref. Fence and Invalid
                // targets, or a target of the wrong runtime type, release nothing.
                case RegionType.View:
                {
                    Element element = target as Element;
                    if(null != element)
                    {
                        Utilities.FreeModelRef((Bentley.Ustn.DgnModelRef*)element.DgnModelRefP);
                    }
                    break;
                }

                case RegionType.Reference:
                {
                    ModelReference reference = target as ModelReference;
                    if (null != reference)
                    {
                        Utilities.FreeModelRef(Utilities.mdlModelRef_getParent((Bentley.Ustn.DgnModelRef*)reference.DgnModelRefPtr));
                    }
                    break;
                }
            }
        }
        public virtual void ReleaseTargetObject(object target)
        {
            // Uses the Region key, so the region's own target is released rather than the model
            // link's.
            this.ReleaseTargetObject(target, DesignLinks.TARGETKEY_Region);
        }


        public virtual ArrayList GetTargetAncestry()
        {
            // The region spec comes first when present, then the model link's specs, so the list
            // runs from the region outward.
            ArrayList ancestry = new ArrayList();

            ILinkTargetSpec targetSpec = GetTargetSpec();

            if(null != targetSpec)
            {
                ancestry.Add(targetSpec);
            }

            m_modelLink.AddAllTargetSpecs(ancestry);

            return ancestry;
        }

        public virtual string BuildSuggestedName(ILinkTreeBranch contextParent, bool fullContext)
        {
            return Utilities.BuildLinkName(this, contextParent, fullContext);
        }

        public virtual LinkTypeFilter GetLinkTypeFilter()
        {
            // Built fresh on each call from the region type, mapped through
            // Utilities.GetLinkTypeFilter, and the subtype; purpose and discipline become named
            // arguments only when non-empty.
            LinkTypeFilter filter = new LinkTypeFilter(Utilities.GetLinkTypeFilter(m_targetType), m_targetSubTypeString);

            string purpose = GetPurpose();
            if(!string.IsNullOrEmpty(purpose))
            {
                filter.Arguments.Add("Purpose", purpose);
            }

            string discipline = GetDiscipline();
            if(!string.IsNullOrEmpty(discipline))
            {
                filter.Arguments.Add("Discipline", discipline);
            }

            return filter;
        }

        public virtual RegionType GetTargetType()
        {
            return m_targetType;
        }

        public virtual string GetTargetName()
        {
            return m_targetName;
        }

        public virtual void SetTarget(RegionType type, string name)
        {
            m_targetType = type;
            m_targetName = name;
            // SetTarget, SetLinkSubTypeFilter and SetImageName mark the tree leaf dirty and so
            // need a non-null leaf; SetPurpose, SetDiscipline and the model setters do not mark
            // it.
            m_treeNode.SetDirty();
        }

        public virtual void SetLinkSubTypeFilter(string subType)
        {
            m_targetSubTypeString = subType;
            m_treeNode.SetDirty();
        }

        public virtual string GetLinkSubTypeFilter()
        {
            return m_targetSubTypeString;
        }

        public virtual void SetImageName(string imageName)
        {
            m_imageName = imageName;
            m_treeNode.SetDirty();
        }

        public virtual string GetModelName()
        {
            return m_modelLink.GetModelName();
        }

        public virtual void SetModelName(string modelName)
        {
            m_modelLink.SetModelName(modelName);
        }

      public virtual int GetModelType()
        {
            return m_modelLink.GetModelType();
        }

        public virtual void SetMonikerString(string str)
        {
            m_modelLink.SetMonikerString(str);
        }

        public virtual string GetMonikerString()
        {
            return m_modelLink.GetMonikerString();
        }

        public virtual void SetPath(string path)
        {
            m_modelLink.SetPath(path);
        }

        public virtual string GetPath()
        {
            return m_modelLink.GetPath();
        }

        public virtual MSDocumentMoniker CreateMonikerObject()
        {
            return m_modelLink.CreateMonikerObject();
        }

        public virtual bool IsEmbedded()
        {
            return m_modelLink.IsEmbedded();
        }


        public override string ToString()
        {
            string regionType;
            // Example: a View with subtype "Plan" named "Level 1" yields the model text, then
            // "Region Type: <View:Plan>" and "Region Name: <Level 1>" on separate lines.
            switch (m_targetType)
            {
                case RegionType.Reference:
                    regionType = "Refernce";
                    break;

                case RegionType.View:
                    regionType = "View";
                    break;

                case RegionType.Fence:
                    regionType = "Fence";
                    break;

                default:
                    regionType = "Invalid Type";
                    break;

            }

            string regionSubType;
            // A null subtype adds nothing, but an empty one still adds the colon.
            if (m_targetSubTypeString == null)
            {
                regionSubType = "";
            }
            else
            {
                regionSubType = ":" + m_targetSubTypeString;
            }


            ModelLink modelLink = m_modelLink;
            String sModel = null;
            if (null != modelLink)
            {
                sModel = modelLink.ToString();
            }

            // A null model link leaves the first line empty, because a null string concatenates as
            // empty.
            return sModel + NewLine + "Region Type: " + "<" + regionType + regionSubType + ">" +
                NewLine + "Region Name: " + "<" + m_targetName + ">";
            
        }


        public string GetTargetTypeString()
        {
            string strType;

            // Only Reference and View have localized names; Fence and Invalid give an empty
            // string, which GetTargetSpec then uses as the target type.
            switch(GetTargetType())
            {
                case RegionType.Reference:
                    strType = DesignLinks.GetLocalizedString("TXT_LINKTYPE_Reference");
                    break;

                case RegionType.View:
                    strType = DesignLinks.GetLocalizedString("TXT_LINKTYPE_SavedView");
                    break;

                default:
                    strType = string.Empty;
                    break;
            }
            
            return strType;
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

        public virtual bool TestLinkTypeFilter(LinkTypeFilter filter)
        {
            LinkTypeFilter linkFilter = GetLinkTypeFilter();

            // The passed filter must be non-null. It must accept this link's filter, and both the
            // Purpose and Discipline arguments must pass Utilities.TestFilterArgument; the checks
            // run in that order and stop at the first failure.
            if(filter.TestLinkTypeFilter(linkFilter) &&
                Utilities.TestFilterArgument(filter, linkFilter, "Purpose") &&
                Utilities.TestFilterArgument(filter, linkFilter, "Discipline"))
            {
                return true;
            }

            return false;
        }
    }
}
