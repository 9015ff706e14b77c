/*
 * Builds the presentation view for the file-system plugin. GetView first checks the connection,
 * then sets the view's label and id, and then picks one of three builders from the selected
 * navigation node. A file-backed node gets a property-pane group with one query for that document.
 * Any other node gets a folder list with two queries, child directories and then child documents.
 * No selection gets a drive list that queries directories flagged IsDrive. Each builder replaces
 * ecView.ContentGroups with a single group and attaches its queries. The group's name and display
 * type later decide how MyCompContentProvider runs the queries and whether
 * MyCompElementToDatasetMapper fills table rows.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Bentley.EC.Plugin;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.UI;
using Bentley.EC.Presentation;
using Bentley.EC.Presentation.View;
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.AbstractUI;
using Bentley.Exceptions;
using Bentley.ECSystem;
using Bentley.Collections;

namespace Bentley.MyComputerECPlugin
    {
    /// <summary>
    /// implement ViewProvider, create a default View for the file system provider
    /// </summary>
    [Bentley.ECSystem.Extensibility.ECExtension]
    public class MyCompViewProvider : ViewProvider
        {
        #region Public functions
        /// <summary>
        /// Create a new MyCompViewProvider.
        /// </summary>
        public MyCompViewProvider()
            {
            }        
        /// <summary>
        /// Return a ECView for current navigation node.
        /// </summary>
        public override void GetView(RepositoryConnection connection, ECView ecView, IAUISelectionControl selectionControl, string[] requiredFields, string preferredDisplayType, Bentley.Collections.IExtendedParameters extendedParameters)
            {
            // The first selected display item, if it is a NavNode, chooses the branch below. Any
            // other item, or no selection at all, gives null and so leads to the drive view.
            NavNode navNode = AUISelectionControlAdapter.GetFirstSelectedDisplayItem(selectionControl) as NavNode;
            if (null == connection)
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new System.ArgumentNullException("connection"));
                }
            // A connection owned by another plugin is not an error here. The method returns and
            // leaves ecView untouched.
            if (connection.RepositoryIdentifier.ECPluginID != MyComputerConstants.ECPLUGINID)
                {
                return;
                }
            // A fresh repository provider is created on each call, only to ask whether it accepts
            // the connection and whether that connection is open. Nothing from it is kept.
            MyCompRepositoryProvider provider = new MyCompRepositoryProvider();
            if (!provider.supportsConnection (connection))
                {
                return;
                }
            // A connection that is accepted but not open throws ClosedRepositoryException instead
            // of producing an empty view.
            if (provider.GetState(connection, null) != ConnectionState.Open)
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ClosedRepositoryException(connection.Session, connection.RepositoryIdentifier));
                }  	
            // Label, description and id are set before branching, so every view that gets past the
            // checks carries them, even if its builder adds nothing.
            ecView.Label = "Default File System View";
            ecView.Description = "This is view for displaying file system ";
            ecView.Id = "MyComputerView";
            // The three branches together cover every value of navNode, so exactly one builder
            // runs.
            if (null != navNode && navNode.IsFileBacked)
                {
                BuildFileView(connection, ecView, navNode, requiredFields, extendedParameters);
                }
            else  if (null != navNode && !navNode.IsFileBacked)
                {
                BuildFolderView(connection, ecView, navNode, requiredFields, extendedParameters);
                }
            else  if (null == navNode) 
                {
                BuildDriveView(connection, ecView, navNode, requiredFields, extendedParameters);
                }
            }

        /// <summary>
        /// return the unique ECPluginIdentifier
        /// </summary>
        public override ECPluginIdentifier GetECPluginIdentifier(ECSession session)
            {
            // The session's UI culture localizes the display name. Without a session, the thread's
            // current UI culture is used, so a null session is accepted here.
            System.Globalization.CultureInfo cultureInfo;
            if (null == session)
                {
                cultureInfo = System.Globalization.CultureInfo.CurrentUICulture;
                }
            else
                {
                cultureInfo = session.UICulture;
                }
            return new ECPluginIdentifier(MyComputerConstants.ECPLUGINID, Resources.LocalizedStrings.GetString(MyComputerConstants.LSID_PROVIDERDISPLAYNAME, cultureInfo));
            }

        #endregion
        #region Private functions
        private void BuildDriveView(Bentley.ECSystem.Repository.RepositoryConnection connection, Bentley.EC.Presentation.View.ECView ecView, Bentley.EC.Presentation.Navigation.NavNode navNode, string[] requiredFields, Bentley.Collections.IExtendedParameters extendedParameters)
            {
            if (null == navNode)
                {
                // Any content groups already on the view are replaced, which leaves the drive list
                // as group 0, the group the query below is attached to.
                ecView.ContentGroups = new List<ContentGroup>();
                ecView.ContentGroups.Add(CreateDriveList(connection));

                IECSchema myCompSchema = Utility.GetMyCompSchema(connection);  
                ECQuery dirQuery = QueryHelper.CreateQuery(myCompSchema, MyComputerConstants.DIRECTORY_CLASS);
                dirQuery.SelectClause.SelectAllProperties = true;
                // Only directory instances whose IsDrive property equals true are selected, so the
                // top level lists drives and not every folder.
                QueryHelper.WherePropertyExpressions(dirQuery, MyComputerConstants.DIRECTORY_CLASS_PROP_ISDRIVE, RelationalOperator.EQ, true);

                ecView.ContentGroups[0].Queries = new List<ECQuery>();
                ecView.ContentGroups[0].Queries.Add(dirQuery);
                }
            }

        private void BuildFolderView(Bentley.ECSystem.Repository.RepositoryConnection connection, Bentley.EC.Presentation.View.ECView ecView, Bentley.EC.Presentation.Navigation.NavNode navNode, string[] requiredFields, Bentley.Collections.IExtendedParameters extendedParameters)
            {
            if (null != navNode)
                {
                // The folder list becomes the view's only group. Its name makes the mapper build
                // table rows, and its FlexibleList display type makes the content provider turn
                // results into navigation elements.
                ecView.ContentGroups = new List<ContentGroup>();
                ecView.ContentGroups.Add(CreateFolderList(connection));
                
                ECQuery[] queryArray = null;
                queryArray = new ECQuery[2];
                IECSchema myCompSchema = Utility.GetMyCompSchema(connection);  

                ECQuery dirQuery = QueryHelper.CreateQuery(myCompSchema, MyComputerConstants.DIRECTORY_CLASS);
                dirQuery.SelectClause.SelectAllProperties = true;
                IECClass dirClass = myCompSchema.GetClass(MyComputerConstants.DIRECTORY_CLASS);
                // Forward (child to parent) over DirectoryParent selects directories whose parent is the instance
                // matched by the related criterion, that is, the children of the node.
                QueryRelatedClassSpecifier relatedClassSpecifier1 = new QueryRelatedClassSpecifier(myCompSchema, null, MyComputerConstants.DIRECTORY_PARENT_CLASS, RelatedInstanceDirection.Forward, dirClass.Name);
                RelatedCriterion relatedCriterion1 = new RelatedCriterion(relatedClassSpecifier1, new WhereCriteria());
                // Both relationship filters match this same instance id, so directories and
                // documents are listed for the one selected node.
                string instanceID = navNode.Key.InstanceId;
                relatedCriterion1.RelatedWhereCriteria.Add(new ECInstanceIdExpression(instanceID));
                dirQuery.WhereClause.Add(relatedCriterion1);
                queryArray[0] = dirQuery;

                ECQuery docQuery = QueryHelper.CreateQuery(myCompSchema, MyComputerConstants.DOCUMENT_CLASS);
                docQuery.SelectClause.SelectAllProperties = true;
                // Same pattern as the directory query but over DocumentParent, still naming the
                // directory class as the related end. It selects documents whose parent directory
                // is the selected node.
                QueryRelatedClassSpecifier relatedClassSpecifier2 = new QueryRelatedClassSpecifier(myCompSchema, null, MyComputerConstants.DOCUMENT_PARENT_CLASS, RelatedInstanceDirection.Forward, dirClass.Name);
                RelatedCriterion relatedCriterion2 = new RelatedCriterion(relatedClassSpecifier2, new WhereCriteria());
                relatedCriterion2.RelatedWhereCriteria.Add(new ECInstanceIdExpression(instanceID));
                docQuery.WhereClause.Add(relatedCriterion2);
                queryArray[1] = docQuery;

                ecView.ContentGroups[0].Queries = new List<ECQuery>();
                // Queries are added in array order, directories before documents. The content
                // provider runs them in this order and merges both into one list, so folders come
                // first.
                foreach (ECQuery singleQuery in queryArray)
                    {
                    ecView.ContentGroups[0].Queries.Add(singleQuery);
                    }                
                } 
            }

        private void BuildFileView(Bentley.ECSystem.Repository.RepositoryConnection connection, Bentley.EC.Presentation.View.ECView ecView, Bentley.EC.Presentation.Navigation.NavNode navNode, string[] requiredFields, Bentley.Collections.IExtendedParameters extendedParameters)
            {
            // Reads an optional DisplayType entry from the extended parameters. When the entry is
            // absent or there are no parameters, displayType stays null.
            string displayType = null;
            object displayAttr;
            if (null != extendedParameters)
                {
                if (extendedParameters.TryGetValueAs<object>("DisplayType", out displayAttr))
                    {
                    displayType = (string)displayAttr;
                    }
                }

            // The group is built when a node is selected, or when the caller asks for the property
            // pane through DisplayType. GetView reaches this method only with a non-null,
            // file-backed node.
            if ((null != navNode) || (null != extendedParameters && extendedParameters.ContainsKey("DisplayType") && displayType == "PropertyPane"))
                {
                ecView.ContentGroups = new List<ContentGroup>();
                ecView.ContentGroups.Add(CreateFileList(connection));
                IECSchema myCompSchema =  Utility.GetMyCompSchema(connection);  
                ECQuery fileQuery = QueryHelper.CreateQuery(myCompSchema, MyComputerConstants.DOCUMENT_CLASS);
                fileQuery.SelectClause.SelectAllProperties = true;
                // Filtering by the node's own instance id makes the query return just the selected
                // document, whose properties the property pane then shows.
                fileQuery.WhereClause.Add(new ECInstanceIdExpression(navNode.Key.InstanceId));

                ecView.ContentGroups[0].Queries = new List<ECQuery>();
                ecView.ContentGroups[0].Queries.Add(fileQuery);
                }
            }

        internal ContentGroup CreateFolderList(Bentley.ECSystem.Repository.RepositoryConnection connection)
            {
            // Builds the six-column folder list. A NavNode column and an image column are read
            // through the plugin's accessor keys. Localized Name, Type, Size and DateModified
            // columns are read by EC expression from the instance properties.
            ContentGroup contentGroup = new ContentGroup();
            contentGroup.Name = "Bentley.MyComputerECPlugin://Folder";
            contentGroup.DisplayType = "FlexibleList";
            contentGroup.FieldDisplayInfos = new List<FieldDisplayInfo>();
            FieldDisplayInfo navFieldDisplayInfo = new FieldDisplayInfo("NavNode", "NavNode", false, false, true, MyComputerConstants.FIELD_ACCESSOR_NODE, null, typeof(NavNode));
            // The image column carries the node's collapsed image id, as
            // MyCompContentElement.GetPropertyValue returns it. The image-moniker attribute marks
            // that string as an image reference.
            FieldDisplayInfo imageFieldDisplayInfo = new FieldDisplayInfo("MyCompImageField", "MyCompImageField", false, false ,true, MyComputerConstants.FIELD_ACCESSOR_IMAGE, null, typeof(string));           
            imageFieldDisplayInfo.CustomAttributes[PresentationConstants.FIELDATTRIBUTE_IMAGEMONIKER] = "true";                
            // Labels are looked up in the session's UI culture, so connection.Session must be set.
            // The directory property names also serve document rows, because the Document class
            // uses the same names.
            FieldDisplayInfo nameFieldDisplayInfo = new FieldDisplayInfo("Name", Resources.LocalizedStrings.GetString(MyComputerConstants.FIELDLABEL_NAME, connection.Session.UICulture), true, true, true, MyComputerConstants.DIRECTORY_CLASS_PROP_NAME, PresentationConstants.ACCESSORSYNTAX_ECEXPRESSION, typeof(string));
            nameFieldDisplayInfo.Width = 200;             
            FieldDisplayInfo typeFieldDisplayInfo = new FieldDisplayInfo("Type", Resources.LocalizedStrings.GetString(MyComputerConstants.FIELDLABEL_TYPE, connection.Session.UICulture), true, true, MyComputerConstants.DIRECTORY_CLASS_PROP_TYPE, PresentationConstants.ACCESSORSYNTAX_ECEXPRESSION, typeof(string));
            FieldDisplayInfo dateFieldDisplayInfo = new FieldDisplayInfo("DateModified", Resources.LocalizedStrings.GetString(MyComputerConstants.FIELDLABEL_DATEMODIFIED, connection.Session.UICulture), true, true, MyComputerConstants.DIRECTORY_CLASS_PROP_DATEMODIFIED, PresentationConstants.ACCESSORSYNTAX_ECEXPRESSION, typeof(DateTime));
            FieldDisplayInfo sizeFieldDisplayInfo = new FieldDisplayInfo("Size", Resources.LocalizedStrings.GetString(MyComputerConstants.FIELDLABEL_SIZE, connection.Session.UICulture), true, true, MyComputerConstants.DIRECTORY_CLASS_PROP_SIZE, PresentationConstants.ACCESSORSYNTAX_ECEXPRESSION, typeof(long));
            // The size column gets an extended type whose type converter is FileSizeTypeConverter,
            // stored under the ExtendType key, so byte counts are shown through that converter.
            // The column is right aligned like a numeric column.
            IECInstance extendType = ECPropertyPane.CreateExtendedType(MyComputerConstants.EXTENDEDTYPE_CLASSNAME);
            ECPropertyPane.SetExtendedTypeTypeConverter(extendType,typeof(FileSizeTypeConverter)); 
            sizeFieldDisplayInfo.CustomAttributes.Add(MyComputerConstants.EXTENDEDTYPE_CLASSNAME, extendType);
            sizeFieldDisplayInfo.Align = ECAlign.Right;
            // The order of adding sets the column order: NavNode, image, Name, Type, Size,
            // DateModified. The mapper's dataset table columns are created from this list.
            contentGroup.FieldDisplayInfos.Add(navFieldDisplayInfo);
            contentGroup.FieldDisplayInfos.Add(imageFieldDisplayInfo);
            contentGroup.FieldDisplayInfos.Add(nameFieldDisplayInfo);
            contentGroup.FieldDisplayInfos.Add(typeFieldDisplayInfo);            
            contentGroup.FieldDisplayInfos.Add(sizeFieldDisplayInfo);
            contentGroup.FieldDisplayInfos.Add(dateFieldDisplayInfo);
            return contentGroup;
            }
        private ContentGroup CreateDriveList(Bentley.ECSystem.Repository.RepositoryConnection connection)
            {
            ContentGroup contentGroup = new ContentGroup();
            // The drive list shares the folder group name, so the mapper fills rows for it too. It
            // has only the NavNode, image, Name and Type columns, with no size or date.
            contentGroup.Name = "Bentley.MyComputerECPlugin://Folder";
            contentGroup.DisplayType = "FlexibleList";
            contentGroup.FieldDisplayInfos = new List<FieldDisplayInfo>();
            FieldDisplayInfo navFieldDisplayInfo = new FieldDisplayInfo("NavNode", "NavNode", false, false, true, MyComputerConstants.FIELD_ACCESSOR_NODE, null, typeof(NavNode));
            FieldDisplayInfo imageFieldDisplayInfo = new FieldDisplayInfo("MyCompImageField", "MyCompImageField", false, false ,true, MyComputerConstants.FIELD_ACCESSOR_IMAGE, null, typeof(string));                     
            imageFieldDisplayInfo.CustomAttributes[PresentationConstants.FIELDATTRIBUTE_IMAGEMONIKER] = "true";                    
            FieldDisplayInfo nameFieldDisplayInfo = new FieldDisplayInfo("Name", Resources.LocalizedStrings.GetString(MyComputerConstants.FIELDLABEL_NAME, connection.Session.UICulture), true, true, MyComputerConstants.DIRECTORY_CLASS_PROP_NAME, PresentationConstants.ACCESSORSYNTAX_ECEXPRESSION, typeof(string));
            FieldDisplayInfo typeFieldDisplayInfo = new FieldDisplayInfo("Type", Resources.LocalizedStrings.GetString(MyComputerConstants.FIELDLABEL_TYPE, connection.Session.UICulture), true, true, MyComputerConstants.DIRECTORY_CLASS_PROP_TYPE, PresentationConstants.ACCESSORSYNTAX_ECEXPRESSION, typeof(string));
            contentGroup.FieldDisplayInfos.Add(navFieldDisplayInfo);
            contentGroup.FieldDisplayInfos.Add(imageFieldDisplayInfo);
            contentGroup.FieldDisplayInfos.Add(nameFieldDisplayInfo);
            contentGroup.FieldDisplayInfos.Add(typeFieldDisplayInfo);
            return contentGroup;
            }

        private ContentGroup CreateFileList(Bentley.ECSystem.Repository.RepositoryConnection connection)
            {
            // The file group has no field display infos. Its PropertyPane display type makes the
            // content provider hand raw query results to the container, and its name is not the
            // one the mapper fills rows for.
            ContentGroup contentGroup = new ContentGroup();
            contentGroup.Name = "Bentley.MyComputerECPlugin://File";
            contentGroup.DisplayType = "PropertyPane";
            return contentGroup;
            }
        #endregion
        }
    }
