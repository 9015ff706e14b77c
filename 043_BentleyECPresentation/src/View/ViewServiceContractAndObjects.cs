/*
 * Declares the serializable view object and a helper that fills one with the fixed navigation-node
 * layout. ECView's private fields carry DataMember attributes so they travel through data contract
 * serialization. Its strings start empty, while its content-group list stays null until assigned.
 * ECViewHelper builds one content group of three fields, and BuildNavNodeView installs it as the
 * view's only group; the in-process GetRootView answers this way.
 */
using System.Collections.Generic;
using Bentley.Geometry;
using System.Runtime.Serialization;
using Bentley.Collections;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.ServiceModel;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.EC.Presentation.Navigation;


namespace Bentley.EC.Presentation.View
    {
// You can think of a view as being a controller from the MVC design pattern. It is responsible
// for laying out the ui. The ui sends events back to the view, and the view will also
// respond to events coming out of the backing ec data. The content groups and field display
// infos on a view are the 'model's that the view has access to.
[DataContractAttribute]
public class ECView
    {
    /// <summary>
    /// Null until a caller assigns a list; BuildNavNodeView always does.
    /// </summary>
    [DataMemberAttribute]
    private  List<ContentGroup>  m_contentGroups;
    [DataMemberAttribute]
    private  string       m_id = "";
    [DataMemberAttribute]
    private  string       m_label = "";
    [DataMemberAttribute]
    private  string       m_description = "";
    [DataMemberAttribute]
    private  string       m_appliesTo = "";

    public ECView()
        {
        }

    public string Id
        {
        get
            {
            return m_id;
            }
        set
            {
            this.m_id = value;
            }
        }

    public string Label
        {
        get
            {
            return m_label;
            }
        set
            {
            m_label = value;
            }
        }

    public string Description
        {
        get
            {
            return m_description;
            }
        set
            {
            m_description = value;
            }
        }

    public string AppliesTo
        {
        [System.Diagnostics.DebuggerStepThrough]
        get
            {
            return m_appliesTo;
            }
        [System.Diagnostics.DebuggerStepThrough]
        set
            {
            m_appliesTo = value;
            }
        }

    public List<ContentGroup> ContentGroups
        {
        [System.Diagnostics.DebuggerStepThrough]
        get { return m_contentGroups; }
        [System.Diagnostics.DebuggerStepThrough]
        set { m_contentGroups = value; }
        }
    }

/// <summary>
/// A named bool that the in-process GetView reads from the extended parameters. When it is true,
/// only providers whose policy declares SupportsSpecialGridView are asked to add to the view.
/// </summary>
public class SupportsSpecialGridViewAccessor : NamedValueAccessor<SupportsSpecialGridViewAccessor,bool>
    {
    }

public static class ECViewHelper
    {
    /// <summary>
    /// Returns a new group on each call, with fields in the fixed order NavNode, ImageField, Name.
    /// Only the Name label is localized, using the session's UI culture, so a null session fails at
    /// that step.
    /// </summary>
    public static ContentGroup BuildNavNodeContentGroup(ECSession session, IExtendedParameters extendedParameters)
        {
        ContentGroup  contentGroup = new ContentGroup();

            contentGroup.Name = "Bentley.EC.Presentation:NavNodeContentGroup";
            contentGroup.DisplayType = "FlexibleList";
            contentGroup.FieldDisplayInfos = new List<FieldDisplayInfo>();
            FieldDisplayInfo navNodeFieldDisplayInfo = new FieldDisplayInfo("NavNode", "NavNode", false, true, null, null, typeof(NavNode));
            FieldDisplayInfo imageMonikerFieldDisplayInfo = new FieldDisplayInfo("ImageField", "ImageField", false, true, null, null, typeof(string));
            // Marks this string field as carrying an image moniker, using the shared attribute
            // key.
            imageMonikerFieldDisplayInfo.CustomAttributes[PresentationConstants.FIELDATTRIBUTE_IMAGEMONIKER] = "true";
            FieldDisplayInfo nameFieldDisplayInfo = new FieldDisplayInfo("Name", Resources.LocalizedStrings.GetString(PresentationConstants.LSID_FIELDLABEL_NAME,session.UICulture), true, true, null, null, typeof(string));

            contentGroup.FieldDisplayInfos.Add(navNodeFieldDisplayInfo);
            contentGroup.FieldDisplayInfos.Add(imageMonikerFieldDisplayInfo);
            contentGroup.FieldDisplayInfos.Add(nameFieldDisplayInfo);
            return contentGroup;
        }
        
    /// <summary>
    /// Overwrites the id, label and description and replaces the content-group list, so any groups
    /// already on the view are discarded. The view itself must not be null.
    /// </summary>
    public static void BuildNavNodeView(ECSession session, ECView view, IExtendedParameters extendedParameters)
        {
            view.Label = "";
            view.Description = "";
            view.Id = "Bentley.EC.Presentation:NavNodeView";
            view.ContentGroups = new List<ContentGroup>();
            view.ContentGroups.Add(BuildNavNodeContentGroup(session, extendedParameters));
        }
    }
}
