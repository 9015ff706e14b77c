/*
 * Backs the window that creates or edits a knowledge map, which is a tree of learn modules and
 * grouping nodes tied to a product, level, generation, release labels and related products. Each
 * constructor fills the fixed pick lists and the product list and shows a spinner document. It
 * then loads learn modules on a worker thread and replaces the spinner with tree HTML. The tree
 * page raises static TreeViewScriptingHelper events that reach the save or create handler. Those
 * handlers validate the form, convert the tree JSON into child JSON items, check nesting and pass
 * JSON text to KMapRecorderDataManager. Dispose detaches the static events.
 */
using Bentley.Connect.Advisor.UI.Common;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Business.DataManagers;
using Bentley.Connect.Advisor.Business.DataProviders;
using Bentley.Connect.Advisor.UI.DataProviders;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.KnowledgeMap;
using Bentley.Connect.Advisor.Entity.LearnModel;
using Bentley.Connect.Advisor.UI.EventArguments;
using Bentley.Connect.Advisor.UI.Helpers;
using Bentley.Connect.Advisor.UI.HtmlProviders;
using Bentley.Connect.Advisor.UI.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Newtonsoft.Json.Linq;
using System.Data;

namespace Bentley.Connect.Advisor.UI.ViewModels
{
    /// <summary>
    /// ViewModel class for edit / create knowledgemap window
    /// </summary>
    public class EditKnowledgeMapViewModel : ViewModelBase
    {
        #region private members
        private List<Product> m_cproducts;
        /// <summary>
        /// Identifier of the map being edited, copied from the item by SetViewModelProperties and
        /// sent only by the save handler; it stays null after the create constructor.
        /// </summary>
        private string Id;
        private KnowledgeMapItem m_knowledgeMap;
        private String m_ProductName;
        private String m_kMapTreeViewTextToRender;
        private bool m_isUploadedToCloud;
        private List<String> m_Generations = new List<string>();
        private List<String> m_level = new List<string>();
        private string m_selectedLevel;
        private Product m_selectedProduct;
        private string m_selectedGeneration;
        private string m_SeqNo;
        private string m_title;
        private string m_tags;
        private string m_description;
        private List<LearnItem> m_learnItems;     
    private List<string> m_releaseLabels;
        private List<string> m_selectedReleaseLabels;
        private List<String> m_RelatedProducts;
        private List<string> m_SelectedRelatedProducts;
        private string m_errorMessage;
        /// <summary>
        /// Typed as object for the view binding; both constructors set it to
        /// m_treeViewScriptingHelper so the tree page can call back into the handlers.
        /// </summary>
        private object m_kMapTreeViewScriptingObject;        
        private TreeViewScriptingHelper m_treeViewScriptingHelper = new TreeViewScriptingHelper();
        private ICommand m_closeCommand;
        #endregion

        #region public members              


        /// <summary>
        /// The getter creates an empty list on first read, so the constructors can project product
        /// names from it even before any products are loaded.
        /// </summary>
        public List<Product> CProducts
        {
            get
            {
                if (m_cproducts == null)
                {
                    m_cproducts = new List<Product>();
                }
                return m_cproducts;

            }
            set
            {
                // This is a reference comparison, so assigning a new list with the same contents
                // still raises the notification.
                if (value == m_cproducts)
                    return;
                m_cproducts = value;
                RaisePropertyChanged("CProducts");
            }
        }

        public string ProductName
        {
            get
            {
                return m_ProductName;
            }
            set
            {
                if (value == m_ProductName)
                    return;
                m_ProductName = value;
                RaisePropertyChanged("ProductName");
            }
        }

        /// <summary>
        /// Unlike most setters here, this one raises no change notification, so bindings to
        /// KnowledgeMap do not refresh when it is reassigned.
        /// </summary>
        public KnowledgeMapItem KnowledgeMap
        {
            get
            {
                return m_knowledgeMap;
            }
            set
            {
                if (value == m_knowledgeMap)
                    return;
                m_knowledgeMap = value;
            }
        }

        public string KMapTreeViewTextToRender
        {
            get
            {
                return m_kMapTreeViewTextToRender;
            }
            set
            {
                if (value == m_kMapTreeViewTextToRender)
                    return;
                m_kMapTreeViewTextToRender = value;
                RaisePropertyChanged("KMapTreeViewTextToRender");
            }
        }

        public bool IsUploadedToCloud
        {
            get { return m_isUploadedToCloud; }
            // No equality check is made, so every assignment raises the notification, even one
            // that repeats the current value.
            set
            {
                m_isUploadedToCloud = value;
                RaisePropertyChanged("IsUploadedToCloud");
            }
        }

        public List<String> Generations
        {
            get { return m_Generations; }
            set
            {
                if (value == m_Generations)
                    return;
                m_Generations = value;
                RaisePropertyChanged("Generations");
            }
        }

        public List<String> Level
        {
            get { return m_level; }
            set
            {
                if (value == m_level)
                    return;
                m_level = value;
                RaisePropertyChanged("Level");
            }
        }
        public string SelectedLevel
        {
            get { return m_selectedLevel; }
            set
            {
                if (value == m_selectedLevel)
                    return;
                m_selectedLevel = value;
                RaisePropertyChanged("SelectedLevel");
            }
        }
        /// <summary>
        /// The getter never returns null: until a product is chosen it hands back a placeholder
        /// Product, and ValidateViewModelProperties rejects a product whose ProductID is 0.
        /// </summary>
        public Product SelectedProduct
        {
            get
            {
                if (m_selectedProduct == null)
                {
                    m_selectedProduct = new Product();
                }
                return m_selectedProduct;
            }
            // The setter always raises the notification; SetViewModelProperties assigns it from a
            // worker thread.
            set
            {
                m_selectedProduct = value;
                RaisePropertyChanged("SelectedProduct");
            }
        }
        public string SelectedGeneration
        {
            get { return m_selectedGeneration; }
            set
            {
                if (value == m_selectedGeneration)
                    return;
                m_selectedGeneration = value;
                RaisePropertyChanged("SelectedGeneration");
            }
        }

        public string SeqNo
        {
            get { return m_SeqNo; }
            set
            {
                if (value == m_SeqNo)
                    return;
                m_SeqNo = value;
                RaisePropertyChanged("SeqNo");
            }
        }

        public string Title
        {
            get { return m_title; }
            set
            {
                if (value == m_title)
                    return;
                m_title = value;
                RaisePropertyChanged("Title");
            }
        }
        public string Tags
        {
            get { return m_tags; }
            set
            {
                if (value == m_tags)
                    return;
                m_tags = value;
                RaisePropertyChanged("Tags");
            }
        }
        public string Description
        {
            get { return m_description; }
            set
            {
                if (value == m_description)
                    return;
                m_description = value;
                RaisePropertyChanged("Description");
            }
        }
        /// <summary>
        /// The setter raises no notification; both constructors write it from their worker task and
        /// then build the tree HTML from it.
        /// </summary>
        public List<LearnItem> LearnItems
        {
            get
            {
                if (m_learnItems == null)
                {
                    m_learnItems = new List<LearnItem>();
                }
                return m_learnItems;
            }
            set
            {
                if (value == m_learnItems)
                    return;
                m_learnItems = value;
            }
        }
   

        public List<string> ReleaseLabels
        {
            get
            {
                if (m_releaseLabels == null)
                {
                    m_releaseLabels = new List<string>();
                }
                return m_releaseLabels;
            }
            set
            {
                if (value == m_releaseLabels)
                    return;
                m_releaseLabels = value;
                RaisePropertyChanged("ReleaseLabels");
            }
        }

        /// <summary>
        /// The handlers join these labels with ", " and SetViewModelProperties rebuilds them by
        /// splitting on ',', so a label that contained a comma would come back as two entries.
        /// </summary>
        public List<string> SelectedReleaseLabels
        {
            get
            {
                if (m_selectedReleaseLabels == null)
                {
                    m_selectedReleaseLabels = new List<string>();
                }
                return m_selectedReleaseLabels;
            }
            set
            {
                if (value == m_selectedReleaseLabels)
                    return;
                m_selectedReleaseLabels = value;
                RaisePropertyChanged("SelectedReleaseLabels");
            }
        }
        /// <summary>
        /// Holds product names rather than IDs; the handlers turn each selected name back into a
        /// ProductID through GetProductHelper.GetProductByName, so names act as the lookup key.
        /// </summary>
        public List<string> RelatedProducts
        {
            get
            {
                if (m_RelatedProducts == null)
                {
                    m_RelatedProducts = new List<string>();
                }
                return m_RelatedProducts;
            }
            set
            {
                if (value == m_RelatedProducts)
                    return;
                m_RelatedProducts = value;
                RaisePropertyChanged("RelatedProducts");
            }
        }

        public List<string> SelectedRelatedProducts
        {
            get
            {
                if (m_SelectedRelatedProducts == null)
                {
                    m_SelectedRelatedProducts = new List<string>();
                }
                return m_SelectedRelatedProducts;
            }
            set
            {
                if (value == m_SelectedRelatedProducts)
                    return;
                m_SelectedRelatedProducts = value;
                RaisePropertyChanged("SelectedRelatedProducts");
            }
        }
        public string ErrorMessage
        {
            get
            {
                return m_errorMessage;
            }
            set
            {
                if (value == m_errorMessage)
                    return;
                m_errorMessage = value;
                RaisePropertyChanged("ErrorMessage");
            }
        }

        public object KMapTreeViewScriptingObject
        {
            get
            {
                return m_kMapTreeViewScriptingObject;
            }

            set
            {
                if (value == m_kMapTreeViewScriptingObject)
                    return;
                m_kMapTreeViewScriptingObject = value;
                RaisePropertyChanged("KMapTreeViewScriptingObject");
            }
        }

        public ICommand CloseCommand
        {
            get
            {
                if (m_closeCommand == null)
                {
                    // The command parameter must be the Window itself; the `as` cast gives null
                    // for anything else, and Close on null throws NullReferenceException.
                    m_closeCommand = new RelayCommand<object>((o) =>
                    {
                        (o as Window).Close();
                    });
                }
                return m_closeCommand;
            }
            // The setter is empty, so assignments are ignored and the lazily created command is
            // always returned.
            set
            {

            }
        }

        #endregion
        #region constructor
        /// <summary>
        /// Constructor to be used when creating new knowledgemap
        /// </summary>
        public EditKnowledgeMapViewModel(int productId)
        {
            // Events are attached before anything else, so this instance receives clicks from the
            // tree page as soon as the page can raise them.
            SubscribeEvents();
            KMapTreeViewScriptingObject = m_treeViewScriptingHelper;
            Utilities.GetProductSettingsServiceUrlByRegionCode("PROD");
            Utilities.GetLearnUrlByRegionCode("PROD");
            // Products must be loaded before RelatedProducts is built, because that list is
            // projected from CProducts and would otherwise be empty.
            GetAllProducts();
            // Items appear in the pick lists in the order they are added here; the edit
            // constructor adds the same items in the same order.
            Level.Add("Quickstart");
            Level.Add("Beginner");
            Level.Add("Intermediate");
            Level.Add("Advanced");
            Generations.Add("V8i");
            Generations.Add("CONNECT Edition");
            ReleaseLabels.Add("Base Release");
            ReleaseLabels.Add("SELECT Series 1");
            ReleaseLabels.Add("SELECT Series 2");
            ReleaseLabels.Add("SELECT Series 3");
            ReleaseLabels.Add("SELECT Series 4");
            ReleaseLabels.Add("SELECT Series 5");
            ReleaseLabels.Add("SELECT Series 6");
            ReleaseLabels.Add("SELECT Series 7");
            ReleaseLabels.Add("SELECT Series 8");
            ReleaseLabels.Add("SELECT Series 9");
            ReleaseLabels.Add("Update 1");
            ReleaseLabels.Add("Update 2");
            ReleaseLabels.Add("Update 3");
            ReleaseLabels.Add("Update 4");
            ReleaseLabels.Add("Update 5");
            ReleaseLabels.Add("Update 6");
            ReleaseLabels.Add("Update 7");
            ReleaseLabels.Add("Update 8");
            ReleaseLabels.Add("Update 9");
            RelatedProducts = CProducts.Select(o => o.ProductName).ToList();
            // The spinner is shown while the worker task loads modules; the task's final
            // assignment replaces it with the tree.
            KMapTreeViewTextToRender = BaseHtmlProvider.GetSpinnerDocument("loading.gif");
            // Both assignments run on a worker thread, so the property-changed notifications for
            // LearnItems and the tree HTML are raised off the calling thread.
            Task.Run(() =>
            {
                LearnItems = LearnDataProvider.GetLearnModules(productId);
                KMapTreeViewTextToRender = TreeViewHtmlProvider.Instance.GetCreateTreeViewKnowledgeMap(LearnItems);
            });
        }

        /// <summary>
        /// Constructor to to be use when editing existing knowledgemap
        /// </summary>
        /// <param name="kMap"></param>
        public EditKnowledgeMapViewModel(KnowledgeMapItem kMap)
        {
            SubscribeEvents();
            KMapTreeViewScriptingObject = m_treeViewScriptingHelper;
            Level.Add("Quickstart");
            Level.Add("Beginner");
            Level.Add("Intermediate");
            Level.Add("Advanced");
            Generations.Add("V8i");
            Generations.Add("CONNECT Edition");
            ReleaseLabels.Add("Base Release");
            ReleaseLabels.Add("SELECT Series 1");
            ReleaseLabels.Add("SELECT Series 2");
            ReleaseLabels.Add("SELECT Series 3");
            ReleaseLabels.Add("SELECT Series 4");
            ReleaseLabels.Add("SELECT Series 5");
            ReleaseLabels.Add("SELECT Series 6");
            ReleaseLabels.Add("SELECT Series 7");
            ReleaseLabels.Add("SELECT Series 8");
            ReleaseLabels.Add("SELECT Series 9");
            ReleaseLabels.Add("Update 1");
            ReleaseLabels.Add("Update 2");
            ReleaseLabels.Add("Update 3");
            ReleaseLabels.Add("Update 4");
            ReleaseLabels.Add("Update 5");
            ReleaseLabels.Add("Update 6");
            ReleaseLabels.Add("Update 7");
            ReleaseLabels.Add("Update 8");
            ReleaseLabels.Add("Update 9");
            // This matches the create constructor: the products load first so the following
            // projection of names has data.
            GetAllProducts();
            RelatedProducts = CProducts.Select(o => o.ProductName).ToList();
            KnowledgeMap = kMap;
            KMapTreeViewTextToRender = BaseHtmlProvider.GetSpinnerDocument("loading.gif");
            // Field copying and module loading happen off the calling thread, so the form fields
            // fill in after the constructor returns.
            Task.Run(() =>
            {
                SetViewModelProperties(kMap);                
            });
        }

        /// <summary>
        /// The events are static, so every instance that has subscribed and not yet been disposed
        /// receives every click. Save-as and create share one handler, so a save-as goes through
        /// the create path and carries no Id.
        /// </summary>
        private void SubscribeEvents()
        {
            TreeViewScriptingHelper.SaveKnowledgeMapClicked += TreeViewScriptingHelper_SaveKnowledgeMapClicked;
            TreeViewScriptingHelper.SaveAsKnowledgeMapClicked += TreeViewScriptingHelper_CreateKnowledgeMapClicked;
            TreeViewScriptingHelper.CreateKnowledgeMapClicked += TreeViewScriptingHelper_CreateKnowledgeMapClicked;
        }

        /// <summary>
        /// This removes exactly the delegates added in SubscribeEvents, including the shared create
        /// handler that was added twice under two events; Dispose calls it.
        /// </summary>
        private void UnSubscribeEvents()
        {
            TreeViewScriptingHelper.SaveKnowledgeMapClicked -= TreeViewScriptingHelper_SaveKnowledgeMapClicked;
            TreeViewScriptingHelper.SaveAsKnowledgeMapClicked -= TreeViewScriptingHelper_CreateKnowledgeMapClicked;
            TreeViewScriptingHelper.CreateKnowledgeMapClicked -= TreeViewScriptingHelper_CreateKnowledgeMapClicked;
        }

        /// <summary>
        /// Handles both create and save-as. The order of checks is form validation, non-empty tree,
        /// building the JSON item, the nesting check and then upload. Any failure sets ErrorMessage
        /// and stops before upload.
        /// </summary>
        private void TreeViewScriptingHelper_CreateKnowledgeMapClicked(object sender, TreeViewEventArgs e)
        {
            // ValidateViewModelProperties sets its own ErrorMessage, so the handler simply
            // returns.
            if (!ValidateViewModelProperties())
            {
                return;
            }
            try
            {
                // The custom resolver maps each node's "text" field onto KnowledgeMapItem.Title;
                // the standard resolver would leave Title empty.
                List<KnowledgeMapItem> treeViewKmaps = JsonConvert.DeserializeObject<List<KnowledgeMapItem>>(e.KnowledgeMapJSON, new JsonSerializerSettings() { ContractResolver = CustomDataContractResolver.Instance });
                if (treeViewKmaps.Count == 0)
                {
                    ErrorMessage = "Knowledge Map Tree can not be empty!!";
                    return;
                }
                KnowledgeMapJsonItem submitKMap = new KnowledgeMapJsonItem();
                submitKMap.ProductId = SelectedProduct.ProductID.ToString();
                submitKMap.Title = Title;
                // The labels are concatenated with a trailing separator. For example, "Base
                // Release" and "Update 1" give "Base Release, Update 1, ". Validation guarantees
                // at least one label.
                foreach (string releaseLabel in SelectedReleaseLabels)
                {
                    submitKMap.ReleaseLabel = submitKMap.ReleaseLabel + releaseLabel + ", ";
                }
                // Trimming the space before the comma matters: "…Update 1, " becomes "…Update 1,"
                // and then "…Update 1". In the reverse order the comma would still be followed by
                // the space and would not be removed.
                submitKMap.ReleaseLabel = submitKMap.ReleaseLabel.TrimEnd(' ');
                submitKMap.ReleaseLabel = submitKMap.ReleaseLabel.TrimEnd(',');
                // Each selected name is resolved to its product's ID; an empty selection yields an
                // empty list, because validation does not require related products.
                submitKMap.RelatedProducts = SelectedRelatedProducts.Select(o => GetProductHelper.GetProductByName(o).ProductID.ToString()).ToList();
                submitKMap.Generation = SelectedGeneration;
                submitKMap.Level = SelectedLevel;
                submitKMap.SequenceNo = SeqNo;
                submitKMap.IsDeleted = false;
                submitKMap.Tags = Tags;
                submitKMap.CourseID = "";
                submitKMap.Description = Description;
                KnowledgeMapJsonItem property = submitKMap;
                property.UserId = Guid.Empty.ToString();

                submitKMap.Settingtype = "KnowledgeMapBentleyTemp";
                // The tree is converted after the top-level fields are set; CheckChildList then
                // walks this converted tree, not the deserialized one.
                submitKMap.Children = GetChildList(treeViewKmaps);

                string childerrormessage = CheckChildList(submitKMap.Children);
                if (!string.IsNullOrEmpty(childerrormessage))
                {
                    ErrorMessage = childerrormessage;
                    return;
                }
                // JObject.ToString produces indented JSON text, which is the form handed to the
                // data manager.
                JObject o1KMaps = JObject.FromObject(submitKMap);
                string textJson = o1KMaps.ToString();
                KMapRecorderDataManager.UploadKMapToQA(textJson);
                // The error text is cleared only after the upload call returns without throwing.
                ErrorMessage = "";
                MessageBox.Show("Knowlodge Map Saved!!");
            }
            catch (Exception)
            {
                // Every exception, whether from deserialization, title parsing, product lookup or
                // upload, becomes this one message, and nothing is rethrown.
                ErrorMessage = "Some problem occured, could not save!";
            }
        }

        /// <summary>
        /// Mirrors the create handler, but it also sends the stored Id and calls UpdateKMapToQA
        /// instead of UploadKMapToQA. The related-product IDs are built by an explicit loop rather
        /// than LINQ.
        /// </summary>
        private void TreeViewScriptingHelper_SaveKnowledgeMapClicked(object sender, TreeViewEventArgs e)
        {
            if (!ValidateViewModelProperties())
            {
                return;
            }
            try
            {
                List<KnowledgeMapItem> treeViewKmaps = JsonConvert.DeserializeObject<List<KnowledgeMapItem>>(e.KnowledgeMapJSON, new JsonSerializerSettings() { ContractResolver = CustomDataContractResolver.Instance });
                if (treeViewKmaps.Count == 0)
                {
                    ErrorMessage = "Knowledge Map Tree can not be empty!!";
                    return;
                }
                KnowledgeMapJsonItem submitKMap = new KnowledgeMapJsonItem();
                submitKMap.ProductId = SelectedProduct.ProductID.ToString();
                submitKMap.Title = Title;
                foreach (string releaseLabel in SelectedReleaseLabels)
                {
                    submitKMap.ReleaseLabel = submitKMap.ReleaseLabel + releaseLabel + ", ";
                }
                submitKMap.ReleaseLabel = submitKMap.ReleaseLabel.TrimEnd(' ');
                submitKMap.ReleaseLabel = submitKMap.ReleaseLabel.TrimEnd(',');
                submitKMap.Level = SelectedLevel;
                submitKMap.Generation = SelectedGeneration;
                submitKMap.SequenceNo = SeqNo;
                List<string> lstproductId = new List<string>();
                foreach (string relatedproducts in SelectedRelatedProducts)
                {
                    lstproductId.Add(GetProductHelper.GetProductByName(relatedproducts).ProductID.ToString());
                }
                submitKMap.RelatedProducts = lstproductId;
                submitKMap.Tags = Tags;
                submitKMap.IsDeleted = false;
                submitKMap.CourseID = "";
                submitKMap.Description = Description;
                submitKMap.Children = GetChildList(treeViewKmaps);
                KnowledgeMapJsonItem property = submitKMap;
                property.UserId = Guid.Empty.ToString();

                submitKMap.Settingtype = "KnowledgeMapBentleyTemp";
                // Id comes from SetViewModelProperties; when this handler fires on an instance
                // built by the create constructor, the value sent is null.
                submitKMap.Id = Id;
                string childerrormessage = CheckChildList(submitKMap.Children);
                if (!string.IsNullOrEmpty(childerrormessage))
                {
                    ErrorMessage = childerrormessage;
                    return;
                }
                JObject o1KMaps = JObject.FromObject(submitKMap);
                string textJson = o1KMaps.ToString();
                KMapRecorderDataManager.UpdateKMapToQA(textJson);
                ErrorMessage = "";
                MessageBox.Show("Knowlodge Map Updated!!");
            }
            catch (Exception ex)
            {
                // Unlike the create handler, this one sets the message and then rethrows, so the
                // exception propagates to whatever raised the static event.
                ErrorMessage = "Some problem occured, could not save!";
                throw ex;
            }
        }
        /// <summary>
        /// Recursively copies the deserialized tree into child JSON items, with one output node per
        /// input node in the same order. The recursion depth equals the tree depth, and every
        /// node's children list must be non-null because its Count is read.
        /// </summary>
        private static List<KnowledgeMapChildJsonItem> GetChildList(List<KnowledgeMapItem> knowledgeMapList)
        {
            List<KnowledgeMapChildJsonItem> childMapList = new List<KnowledgeMapChildJsonItem>();
            foreach (KnowledgeMapItem item in knowledgeMapList)
            {
                KnowledgeMapChildJsonItem kmc = new KnowledgeMapChildJsonItem();
                kmc.CourseID = item.CourseID;
                // A node with a CourseID must have a '(' in its title. The text from the last '('
                // onward is dropped, so "Intro to Drawing (C123)" has the '(' at index 17 and
                // gives "Intro to Drawing". Without a '(', Substring receives -1 and throws, which
                // the calling handler catches.
                if (!string.IsNullOrEmpty(item.CourseID))
                {
                    int lastindex = item.Title.LastIndexOf('(');
                    kmc.Title = item.Title.Substring(0, lastindex).Trim();
                }
                else
                {
                    kmc.Title = item.Title;
                }

                // Children is assigned only when the node has children; leaf nodes keep whatever
                // default KnowledgeMapChildJsonItem gives them.
                if (item.children.Count > 0)
                {
                    kmc.Children = GetChildList(item.children);
                }
                childMapList.Add(kmc);
            }
            return childMapList;
        }

        /// <summary>
        /// Depth-first walk enforcing that a node with a CourseID has no children. It returns the
        /// first message found and stops, or "" for an empty or valid tree. It reads Children.Count
        /// on every node, so each node's Children must be non-null.
        /// </summary>
        private static string CheckChildList(List<KnowledgeMapChildJsonItem> knowledgeMapList)
        {
            string message = "";
            foreach (KnowledgeMapChildJsonItem item in knowledgeMapList)
            {
                if (!string.IsNullOrEmpty(item.CourseID) && item.Children.Count > 0)
                {
                    message = "Learn Module can not have any child element";
                    return message;

                }
                if (item.Children.Count > 0)
                {
                    message = CheckChildList(item.Children);
                    if (!string.IsNullOrEmpty(message))
                    {
                        return message;
                    }
                }
            }
            return message;
        }

        /// <summary>
        /// Copies an existing map into the form and then loads that product's learn modules and
        /// tree HTML. The edit constructor calls it on a worker thread.
        /// </summary>
        public void SetViewModelProperties(KnowledgeMapItem kMap)
        {
            // The product list is refreshed before the product is looked up, so SelectedProduct
            // resolves against current data.
            GetAllProducts();
            SelectedProduct = GetProductHelper.GetProduct(kMap.ProductId);
            SelectedGeneration = kMap.Generation;
            SeqNo = kMap.SequenceNo;
            SelectedLevel = kMap.Level;
            Title = kMap.Title;
            Tags = kMap.Tags;
            // Stored here so that a later save sends it with the update.
            Id = kMap.Id;
            Description = kMap.Description;
            // This reverses the handlers' join. "Base Release, Update 1" splits into "Base
            // Release" and " Update 1", and Trim removes the leading space. Entries are appended
            // to the existing list, which is empty when the constructor calls this.
            List<string> selecteditems = kMap.ReleaseLabel.Split(',').ToList();
            foreach (string relaseLabel in selecteditems)
            {
                SelectedReleaseLabels.Add(relaseLabel.Trim());
            }
            LearnItems = LearnDataProvider.GetLearnModules(Convert.ToInt32(kMap.ProductId));
            // Unlike the create constructor, the tree builder receives the existing map as well as
            // the modules.
            KMapTreeViewTextToRender = TreeViewHtmlProvider.Instance.GetCreateTreeViewKnowledgeMap(kMap, LearnItems);
        }
        /// <summary>
        /// Checks the fields in a fixed order. The first failure sets ErrorMessage and returns
        /// false, and success clears ErrorMessage. Related products are not checked.
        /// </summary>
        public bool ValidateViewModelProperties()
        {
            // A placeholder from the SelectedProduct getter or an unselected product is rejected
            // here through its ProductID of 0.
            if (SelectedProduct.ProductID == 0)
            {
                ErrorMessage = "Please Enter Product ID.";
                return false;
            }
            if(SelectedReleaseLabels.Count == 0)
            {
                ErrorMessage = "Please Select Release Label.";
                return false;
            }
            if (string.IsNullOrEmpty(SelectedLevel))
            {
                ErrorMessage = "Please Select Level.";
                return false;
            }
            if (string.IsNullOrEmpty(SelectedGeneration))
            {
                ErrorMessage = "Please Select Generations.";
                return false;
            }
            if (string.IsNullOrEmpty(SeqNo))
            {
                ErrorMessage = "Please Enter Sequence Number.";
                return false;
            }
            if (string.IsNullOrEmpty(Title))
            {
                ErrorMessage = "Please Enter Title.";
                return false;
            }
            if (string.IsNullOrEmpty(Tags))
            {
                ErrorMessage = "Please Enter Tags.";
                return false;
            }
            if (string.IsNullOrEmpty(Description))
            {
                ErrorMessage = "Please Enter Description.";
                return false;
            }
            ErrorMessage = "";
            return true;
        }


        /// <summary>
        /// Always assigns a new list, so the reference check in the CProducts setter passes and the
        /// notification fires.
        /// </summary>
        public void GetAllProducts()
        {
            CProducts = new List<Product>(GetProductHelper.GetAllProducts());
        }

        #endregion  

        /// <summary>
        /// UnSubscribeEvents must run before the base dispose; without it the static events keep
        /// reaching this instance's handlers.
        /// </summary>
        public override void Dispose()
        {
            UnSubscribeEvents();
            base.Dispose();
        }

        /// <summary>
        /// Json.NET resolver that renames a single property. It is used only where it is passed in,
        /// which is tree deserialization in the two handlers.
        /// </summary>
        public class CustomDataContractResolver : DefaultContractResolver
        {
            /// <summary>
            /// A single shared instance lets Json.NET's per-resolver contract cache be reused
            /// across calls.
            /// </summary>
            public static readonly CustomDataContractResolver Instance = new CustomDataContractResolver();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var prop = base.CreateProperty(member, memberSerialization);
                // Only the Title property declared on KnowledgeMapItem, matched
                // case-insensitively, is renamed to "text"; Title on other types keeps its default
                // name.
                if (prop.DeclaringType == typeof(KnowledgeMapItem) && prop.PropertyName.Equals("Title", StringComparison.OrdinalIgnoreCase))
                {
                    prop.PropertyName = "text";
                }
                return prop;
            }
        }
    }
}
