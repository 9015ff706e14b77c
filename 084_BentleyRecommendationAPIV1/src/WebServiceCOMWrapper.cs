using System;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;

namespace Bentley.Recommendation.API.V1
    {
    /// <summary>
    /// Information about a Product.
    /// </summary>
    [ComVisible(false)]
    public struct ProductInfo
    {
        /// <summary>
        /// Gets the Product identifier.
        /// </summary>
        public int ID { get; private set; }
        /// <summary>
        /// Gets the name of the Product.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the Product description.
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// Gets the thumbnail representing the Product
        /// </summary>
        public Bitmap Image { get; private set; }

        /// <summary>
        /// Gets the URL of the Product's info web page.
        /// </summary>
        public string WebPageURL { get; private set; }

        /// <summary>
        /// Gets the URL of the Product's communities.
        /// </summary>
        public string CommunitiesURL { get; private set; }

        /// <summary>
        /// The chained call to this() is required because a struct with auto-properties must have
        /// every field assigned before any property setter runs.
        /// </summary>
        internal ProductInfo(ServiceContract1B.ProductInfo contract) : this()
            {
            ID = contract.ID;
            Name = contract.Name;
            Description = contract.Description;
            // The Bitmap reference is shared with the contract object and not cloned, so disposing
            // one affects the other.
            Image = contract.Image;
            WebPageURL = contract.WebPageURL;
            CommunitiesURL = contract.CommunitiesURL;
            }
        }

    /// <summary>
    /// Information about a Recommendation Role.
    /// </summary>
    [ComVisible(false)]
    public struct RecommendationRole
        {
        /// <summary>
        /// Gets the Recommendation Role identifier.
        /// </summary>
        public int ID { get; private set; }
        /// <summary>
        /// Gets the name of the Recommendation Role.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// The chained call to this() initializes the backing fields so the private setters can be
        /// called inside a struct constructor.
        /// </summary>
        internal RecommendationRole(ServiceContract1B.RecommendationRole contract) : this()
            {
            ID = contract.ID;
            Name = contract.Name;
            }
        }

    /// <summary>
    /// Information returned to the caller.
    /// </summary>
    [ComVisible(false)]
    public struct ProjectProperty
        {
        /// <summary>
        /// Gets if this property Should Be Displayed.
        /// </summary>
        public bool Display { get; set; }

        /// <summary>
        /// Gets the Key in Project.
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Gets the Name in Project.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets the value for Project Aspect.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// The properties are public and settable, so callers can change a copy. Since this is a
        /// struct, such changes never affect the array they were read from.
        /// </summary>
        internal ProjectProperty(ServiceContract1B.ProjectProperty contract) : this()
            {
            Display = contract.Display;
            Key = contract.Key;
            Value = contract.Value;
            Name = contract.Name;
            }
        }

    /// <summary>
    /// Information about a Project.
    /// </summary>
    [ComVisible(false)]
    public struct ProjectInfo
        {
        /// <summary>
        /// Gets If Project is Active or Not-Active.
        /// </summary>
        public bool Active { get; set; }

        /// <summary>
        /// Gets the Asset ID of this Project.
        /// </summary>
        public int AssetID { get; set; }

        /// <summary>
        /// Gets the Asset Name of this Project.
        /// </summary>
        public string AssetName { get; set; }

        /// <summary>
        /// Gets the Description of this Project.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets the Unique Identifier of this Project.
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// Gets the Industry ID of this Project.
        /// </summary>
        public int IndustryID { get; set; }

        /// <summary>
        /// Gets the Industry Name of this Project.
        /// </summary>
        public string IndustryName { get; set; }

        /// <summary>
        /// Gets the Project Name of this Project.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets the non-guaranteed serial number of this Project. This number might not be unique.
        /// </summary>
        public string Number { get; set; }
        
        /// <summary>
        /// Gets the last modified date of this Project/
        /// </summary>
        public string LastModified { get; set; }
        
        /// <summary>
        /// Gets the Location of this Project.
        /// </summary>
        public string Location { get; set; }
        
        /// <summary>
        /// Gets the Status of this Project.
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// Create Project given a contract.
        /// </summary>
        /// <param name="contract">Project Contract.</param>
        internal ProjectInfo(ServiceContract1B.ProjectInfo contract) : this()
            {
            // Every contract field is copied one by one. A field added to the contract has to be
            // added here as well, or it will silently stay at its default.
            Active = contract.Active;
            AssetID = contract.AssetID;
            AssetName = contract.AssetName;
            Description = contract.Description;
            // ID is the field the Try methods test against Guid.Empty to tell whether a project
            // was found or chosen.
            ID = contract.ID;
            IndustryID = contract.IndustryID;
            IndustryName = contract.IndustryName;
            Name = contract.Name;
            LastModified = contract.LastModified;
            Number = contract.Number;
            Location = contract.Location;
            Status = contract.Status;
            }
        }

    /// <summary>
    /// COM wrapper to Behavior class.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("16CCF0FD-A236-4413-A09E-ADC61BD89162")]
    [ComVisible(true)]
    public interface IBehavior
        {
        /// <summary>
        /// If true, automatically starts ConnectClient, if it isn't currently running.
        /// </summary>
        [DispId(1)]
        bool AutoStartConnectClient { get; set; }

        /// <summary>
        /// If true, prompts for login if the caller has not yet logged on to ConnectClient.
        /// </summary>
        [DispId(2)]
        bool PromptForLogin { get; set; }

        /// <summary>
        /// The WCF timeout in milliseconds.
        /// </summary>
        [DispId(3)]
        int WcfTimeoutInMilliseconds { get; set; }

        /// <summary>
        /// The login timeout in milliseconds.
        /// </summary>
        [DispId(4)]
        int LoginTimeoutInMilliseconds { get; set; }

        /// <summary>
        /// The UI timeout in milliseconds.
        /// </summary>
        [DispId(5)]
        int UiTimeoutInMilliseconds { get; set; }
        }

    /// <summary>
    /// COM wrapper to Project Information.
    /// </summary>
    [Guid("874C8A91-9016-427A-82FB-676237AF7DCA")]
    [ComVisible(true)]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    public interface IProjectInfo
        {
        /// <summary>
        /// Gets If Project is Active or Not-Active.
        /// </summary>
        [DispId(1)]
        bool Active { get; }

        /// <summary>
        /// Gets the Asset ID of this Project.
        /// </summary>
        [DispId(2)]
        int AssetID { get; }

        /// <summary>
        /// Gets the Asset Name of this Project.
        /// </summary>
        [DispId(3)]
        string AssetName { get; }

        /// <summary>
        /// Gets the Description of this Project.
        /// </summary>
        [DispId(4)]
        string Description { get; }

        /// <summary>
        /// Gets the Unique Identifier of this Project.
        /// </summary>
        [DispId(5)]
        Guid ID { get; }

        /// <summary>
        /// Gets the Industry ID of this Project.
        /// </summary>
        [DispId(6)]
        int IndustryID { get; }

        /// <summary>
        /// Gets the Industry Name of this Project.
        /// </summary>
        [DispId(7)]
        string IndustryName { get; }

        /// <summary>
        /// Gets the Project Name of this Project.
        /// </summary>
        [DispId(8)]
        string Name { get; }

        /// <summary>
        /// Gets the non-guaranteed serial number of this Project. This number might not be unique.
        /// </summary>
        [DispId(9)]
        string Number { get; }

        /// <summary>
        /// Gets the latest date of this Project.
        /// </summary>
        [DispId(10)]
        string LastModified { get; }

        /// <summary>
        /// Gets the Location of this Project.
        /// </summary>
        [DispId(11)]
        string Location { get; }

        /// <summary>
        /// Gets the Status of this Project.
        /// </summary>
        [DispId(12)]
        string Status { get; }
        }

    /// <summary>
    /// COM interface for the Service.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("AE8A55B0-0491-4C8F-A6D8-A8DC8B9E9E22")]
    [ComVisible(true)]
    public interface IService
        {
        /// <summary>
        /// Runs a chooser of Projects for the current ConnectClient user.
        /// </summary>
        /// <param name="productID">The product where this request comes from.</param>
        /// <param name="projectID">The currently selected Project. Has priority over the windowTitle input field.</param>
        /// <param name="parentWindow">The parent window of this chooser.</param>
        /// <param name="culture">The Culture to get the Project Name for.</param>
        /// <param name="windowTitle">Windows Title displayed in the Chooser as default.</param>
        /// <param name="prompt">Prompt is displayed in the Chooser as default.</param>
        /// <param name="behavior">Any behavioral options to use during the call.</param>
        /// <param name="project">An empty GUID in the ID field means the user canceled.</param>
        /// <returns>true if the project was successfully retrieved, false otherwise.</returns>
        [DispId(1)]
        bool RunProjectChooser(int productID, Guid projectID, IntPtr parentWindow, string culture, string windowTitle, string prompt, IBehavior behavior, out IProjectInfo project);

        /// <summary>
        /// Obtains information about a Project.
        /// </summary>
        /// <param name="projectID">The Project we are interested in getting information about.</param>
        /// <param name="culture">The Culture to get the Project Name for.</param>
        /// <param name="behavior">Any behavioral options to use during the call.</param>
        /// <param name="project">An empty GUID in the ID field means the project was not available.</param>
        /// <returns>true if we succeeded in retrieving the project, false otherwise.</returns>
        [DispId(2)]
        bool GetProjectInfo(Guid projectID, string culture, IBehavior behavior, out IProjectInfo project);
    }
}
