using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Net;

namespace Bentley.Licensing.ServiceInterface.V1
{
    /// <summary>
    /// Core Licensing Interface
    /// </summary>
    [ServiceContract (Namespace= "http://bentley.com/licenseserver/api/V1", CallbackContract = typeof (IAPILicenseCallback))] 
    public interface ILicenseService : IAPIServiceBaseContract
    {
#region Intialize Service 
        /// <summary>
        /// Sets the IMS API credentials for the service.
        /// </summary>
        /// <param name="tokenXml">The XML string containing the authentication token or credentials</param>
        /// <exception cref="FaultException{T}">Throws LicensingFault when credential verification fails</exception>
        /// <remarks>
        /// This operation must be called before using any other service methods that require authentication.
        /// The service uses these credentials to communicate with IMS (Identity Management System).
        /// </remarks>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        void SetCredentials(string tokenXml);
#endregion

#region Check in & Start License 
        /// <summary>
        /// Starts a new license session for the specified product
        /// </summary>
        /// <param name="parentWindowHandle">Handle to the parent window for UI operations</param>
        /// <param name="product">Product information to license</param>
        /// <param name="attributes">Optional client attributes for tracking</param>
        /// <param name="projectId">Project identifier (Guid.Empty for no project)</param>
        /// <param name="processRecord">Process information</param>
        /// <param name="productType">Type of product being licensed</param>
        /// <returns>License response with status, message and usage ID</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        StartLicenseResponse StartLicense(IntPtr parentWindowHandle, Product product, List<ClientAttribute> attributes, Guid projectId, ProcessRecord processRecord, ProductType productType);

        /// <summary>
        /// Only the operation shape is given here. It takes the product id together with the usage
        /// id, so a usage id alone is not enough to find the record, and the returned int is a
        /// status or count whose meaning the service decides.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        int UpdateUsageEndTime(int productId, Guid usageId);


        /// <summary>
        /// Asks whether the product has a license checked out. It takes a whole Product rather than
        /// an id, so the service can match on version and features as well as the product id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        bool IsCheckedOutLicense(Product product);

#endregion

#region Get License Information
        /// <summary>
        /// Sets proxy configuration for web service communication
        /// </summary>
        /// <param name="proxyInfo">Proxy configuration details</param>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        void SetProxyInformation(ProxyInfo proxyInfo);

        /// <summary>
        /// Gets current proxy configuration
        /// </summary>
        /// <returns>Current proxy settings</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        ProxyInfo GetProxyInformation();

        /// <summary>
        /// Checks if the licensing service is running
        /// </summary>
        /// <returns>True if the license service process is active</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        bool IsRunning();

        /// <summary>
        /// Sets the logging level for service operations
        /// </summary>
        /// <param name="level">Logging level to set</param>
        /// <exception cref="InvalidCastException">Thrown when an invalid level value is provided</exception>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        void SetLoggingLevel(ServiceLogLevel level);

        /// <summary>
        /// Logs a comment with the current product ID
        /// </summary>
        /// <param name="comment">Comment text to log</param>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        void LogComment(string comment);

        /// <summary>
        /// Gets list of available products 
        /// </summary>
        /// <returns>List of available products</returns>
        /// <exception cref="InvalidOperationException">Thrown when no credentials are set</exception>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        List<Product> GetAvailableProducts();

        /// <summary>
        /// Gets the products under the current user's SEL umbrella.
        /// Note: SEL and the child products require username and password.
        /// </summary>
        /// <returns>List of child products</returns>
        /// <exception cref="InvalidOperationException">Thrown when no credentials are set</exception>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        List<Product> GetSELChildren();

        
        /// <summary>
        /// Each tuple pairs a product id with a string for one product that can be checked in
        /// together with the given product. The arguments follow CheckInLicense, so an empty
        /// policyJwt should mean the same there, but this contract does not enforce it.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        List<Tuple<int, string>> GetProductsForMultipleCheckIn(int productId, string version, string features, string policyJwt);

        /// <summary>
        /// Uploads a policy file for a user, with signature verification. Will take the file "as is" and put it in the store, without modifying.
        /// </summary>
        /// <param name="policyFileContents">Contents of the policy file</param>
        /// <returns>Count of uploaded policies</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        int UploadPolicyFileAsString(string policyFileContents);

        /// <summary>
        /// Imports a policy file (validating against the CS before saving)
        /// </summary>
        /// <param name="filename">Full path to policy file</param>
        /// <returns>List of productIds that were successfully imported</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        List<int> ImportPolicyFile(string filename);


        /// <summary>
        /// Uploads all of the policy files in a given folder, with signature verification. Will take the files "as are" and put them in the store, without modifying.
        /// </summary>
        /// <param name="folder">Full path to the policy folder</param>
        /// <returns>List of the productIds of the successfully uploaded policy files</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        List<int> ImportPolicyFromFolder(string folder);

        
        /// <summary>
        /// Gets the user's Ims Id
        /// </summary>
        /// <returns>Ims Id as a Guid</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        Guid GetUserId(int processId = 0);

        /// <summary>
        /// Uses the usetLicenseProjectKey table to log the usage of project specific licenses.
        /// Usage Ids can be found in ProductUsageUserLicense table in the StartLicense calls
        /// </summary>
        /// <param name="usageId">The usageId guid specific to this usage.</param>
        /// <param name="projectId">The projectId guid associated with this project.</param>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        ProjectResponse StartProject(Guid usageId, Guid projectId, ProductType productType);

        /// <summary>
        /// Uses the usetLicenseProjectKey table to log the usage of project specific licenses
        /// </summary>
        /// <param name="usageId">The usageId guid specific to this usage.</param>

        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        ProjectResponse StopProject(Guid usageId, ProductType productType);

        /// <summary>
        /// Force the service client to check the license server and refresh the policies/licenses for this machine.
        /// </summary>
        /// <returns>True if the policy file retrieval is successful</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        bool TryPolicyRefresh();

        /// <summary>
        /// Forcefully purge all the readonly/administrator edelivery policies.
        /// </summary>
        /// <returns>True if the policy file retrieval is successful</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        bool TryPolicyReset(bool ResetAll = false);

        /// <summary>
        /// Maximum number of minutes to log prior to sending the usage logs
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        int MaxLogFileDurationInMinutes();

        /// <summary>
        /// Returns the UsageIds for any of the logged usages that are in progress and have
        /// a LoginDateUTC value more recent than the goBackInMinutes parameter, null if no ids are found, or 
        /// the LoginDateUTC isn't recent.
        /// </summary>
        /// <param name="goBackInMinutes"></param>
        /// <returns>List of UsageIds</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        IEnumerable<Guid> GetActiveUsageIds(int goBackInMinutes);

        /// <summary>
        /// Peek at the entitled products that this server has had user activate. 
        /// On a server installation only a subset of the actual entitled products will be available.
        /// 
        /// This is the service version of GetEntitlements (which does both).
        /// </summary>
        /// <returns>List of Active Product Infos.</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        List<ProductInfo> GetEntitlements(int processId = 0);

        /// <summary>
        /// Get a list of every available product on the current machine.
        /// </summary>
        /// <returns>List containing all of the available products</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        List<ProductInfo> GetAllProducts();

        /// <summary>
        /// The name for productId.
        /// </summary>
        /// <param name="productId"></param>
        /// <returns>A string containing the name.</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        string GetProductName(int productId);

        /// <summary>
        /// A way to call WebServicesClient::GetA2PUrl via a service call. This is mostly for the proxy servers.
        /// </summary>
        /// <param name="relyingParty"></param>
        /// <param name="url"></param>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        string GetA2PUrl(string relyingParty, string url);

        /// <summary>
        /// Returns true if the entitlement for the given productId is found and is configured for not production mode.
        /// </summary>
        /// <param name="productId"></param>
        /// <returns>true if Not Production Mode</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        bool IsConfiguredNonProductionMode(int productId);

        /// <summary>
        /// Sets the product identified by the productId as either production or not production.
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="mode"></param>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        void SetProductMode(int productId, ProductMode mode);
        #endregion

#region Get Licenses
        /// <summary>
        /// Get the license status (licensed, not found, 30 day expired, 60 day expired or forced to simulate production) for the product.
        /// 
        /// Clients should use one of the other license check methods, this one is only for the lower level services.
        /// </summary>
        /// <param name="product">Product with a clientid</param>
        /// <returns>LicenseStatus enum</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        LicenseStatus GetProductLicenseStatus(Product product);
        
        /// <summary>
        /// Get the license status (licensed, not found, 30 day expired, 60 day expired or forced to simulate production) for the product.
        /// 
        /// Clients should use one of the other license check methods, this one is only for the named key (server) service.
        /// </summary>
        /// <param name="product">Product with a clientid</param>
        /// <returns>LicenseStatus enum</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        LicenseStatus GetProductLicenseStatusServerProduct(Product product);

        /// <summary>
        /// Gets the license expiration date for the given product MftId.
        /// </summary>
        /// <param name="productId">id of the product to look at</param>
        /// <param name="version">product version string</param>
        /// <param name="features">the client's feature string</param>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        DateTime GetExpirationDate(int productId, string version, string features);

        /// <summary>
        /// Gets the number of days remaining till product usage is disabled.
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="features">the client's feature string</param>
        /// <returns>The days left, as a negative number if not on an eval</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        int GetDaysUntilDisabled(int productId, string features);

        /// <summary>
        /// Optional parameters: projectId defaults to null and accessKeyName to an empty string.
        /// WCF does not send default values in the contract metadata, so proxy clients may still
        /// have to pass every argument.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        LicenseType GetLicenseType(int productId, string version, string features, Guid? projectId = default, string accessKeyName = "");

        /// <summary>
        /// A simplistic method to return the current culture (e.g. "en-us").
        ///
        /// Clients should just use Thread.CurrentThread.CurrentCulture.
        /// </summary>
        /// <returns>The default culture name based on locale</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        string GetCurrentCulture();

        /// <summary>
        /// Get the organization id based on the first jasper mapping for the client's account.
        /// </summary>
        /// <returns>Organization Guid</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        Guid GetOrganizationId();

        /// <summary>
        /// Get the organization name based of the first jasper mapping for the client's account.
        /// </summary>
        /// <returns>Organization name</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        string GetOrganizationName();

        /// <summary>
        /// Get the current entitlement user's name.
        /// </summary>
        /// <returns>User name</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        string GetCurrentUserName();

        /// <summary>
        /// Get the country domain that the user signed in. This will most likely have some state
        /// as well for NA.
        /// </summary>
        /// <returns>Country Iso Code</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        string GetActivatedCountry();

        /// <summary>
        /// Get list of regions supported that can check out in your current region.
        /// </summary>
        /// <returns>Country Iso Codes of the licenses you can checkout</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        List<string> GetAllValidUsageCountries();

        /// <summary>
        /// Get the feature string associated with the feature level selector level.
        /// </summary>
        /// <param name="productId">id of the product in question</param>
        /// <param name="showGui">bring up the feature level gui selector if the license is valid for multiple levels</param>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        string GetFeatureLevelString(int productId, bool showGui);

        /// <summary>
        /// Get the list of feature levels that are supported by the entitlement for this productId and its associated (if any)
        /// FeatureLevelSelector policy document.
        /// </summary>
        /// <param name="productId">productId for the product of interest</param>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        string [] GetFeatureList (int productId);

        /// <summary>
        /// Get the last date that the client will be able to check the product out until.
        /// </summary>
        /// <param name="productId">The to get the last extend date.</param>
        /// <param name="featureString">The level of interest for this product.</param>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        DateTime GetMaxCheckoutDate(int productId, string featureString);

        /// <summary>
        /// Gets all the feature levels that the users entitlements support, in reverse order from date checked out (most recent to the less recent).
        /// The most recent is the item [0].
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="version"></param>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        string[] GetCheckoutFeatureList(int productId, string version);

        /// <summary>
        /// Subscribes programs for service callback.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        void Subscribe();

        /// <summary>
        /// Unsubscribes a program from service callbacks for license check out status.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        void Unsubscribe();



        /// <summary>
        /// Gets the project id for the given usage id.
        /// </summary>
        /// <param name="usageId">The usage id guid</param>
        /// <returns>Returns Nullable<Guid> of the project id in the form of a guid or null if it was not found</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        Guid? GetUsageProjectId(Guid usageId);


        /// <summary>
        /// Gets the product of the usage.
        /// </summary>
        /// <param name="usageId">The usageId guid specific to this usage.</param>
        /// <returns>Returns Nullable<Product> of product defined by the usage's product id.</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        Product GetUsageProduct(Guid usageId);

        /// <summary>
        /// Check out a license for the particular product and it's related products via the (optional) features argument.
        /// There are three modes for checking out:
        ///   
        ///  Entitlement: the client has a base entitlement for a given product and the first checkout for the product doesn't
        ///     need any special features. If the client asks for a feature string, it is ignored.
        ///     
        /// FeatureString: same as entitlement, but a feature string is used. The product's feature strings must support the checkedOutVersion and the 
        ///     features list.
        ///    
        /// cappedPractitioner: For checking out practitioner licenses against a common capped batch for the team. 
        /// </summary>
        /// <param name="productId">product to license</param>
        /// <param name="version">version of the product being checked out.</param>
        /// <param name="features">Feature string supported by the product, null if not being checked out.</param>
        /// <param name="cappedPractitioner">checking against a capped product.</param>
        /// <param name="practitionerId">id for capped batch in checkouts.</param>
        /// <param name="dayCount">The number of days to keep the product license checked out for.</param>
        /// <param name="parentWindowHandle">If non-zero:  A Windows Handle to the top level window where the message box will come up. Should be zero for services running as Local System.</param>
        /// <returns>An integer code from LicenseCheckOutResult</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]

        int CheckOutLicense(int productId, string version, string features, bool cappedPractitioner, Guid practitionerId, uint dayCount, IntPtr? parentWindowHandle = default);

        /// <summary>
        /// Same as CheckOutLicense, but it takes a list of Products and it checks them all out at the same time.
        /// </summary>
        /// <param name="products"></param>
        /// <param name="dayCount">The number of days to keep the product license checked out for.</param>
        /// <returns>An integer code from LicenseCheckOutResult</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        int CheckOutMultipleLicenses(List<Product> products, uint dayCount);

        /// <summary>
        /// This method allows application checkin on behalf of another ACS applications.
        /// </summary>
        /// <param name="productId">The application to check out policy for.</param>
        /// <param name="version">Version of the entitlement policy</param>
        /// <param name="features">The feature level for the application</param>
        /// <param name="cappedPractitioner">Capped practitioner policy to check out.</param>
        /// <param name="practitionerId">The practitioner id for a capped practitioner policy checkout.</param>
        /// <param name="imsId">The end user's IMS id.</param>
        /// <param name="dayCount">The day count checkout is requested for.</param>
        /// <returns>The username as returned by the IMS OIDC response object for entitlement checkouts or null if cappedPractitioner is true.</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        string CheckOutOnBehalfOf(int productId, string version, string features, bool cappedPractitioner, Guid practitionerId, string imsId, uint dayCount);
        
        /// <summary>
        /// Check's a license back into the server. The checkin can be done with a productId (to get most recent version),
        /// a productId and version or can be done with a productId, version and a feature set (removing only a particular feature set).
        /// Version a blank or a putting a string of zero length for checking in all versions of the
        /// product (starting with most recent versions first).
        /// </summary>
        /// <param name="productId">product to check in.</param>
        /// <param name="version">Check in a specific version of the product policy instead of the most recent, or default version policy."</param>
        /// <param name="features">Feature string defining a specific policy with a given feature set.</param>
        /// <param name="policyJwt">Policy file that was returned by the CheckOutLicense call as a piece of Json Web Token knowledge (string). If empty, the first valid policy matching productId/version/features will be checked in.</param>
        /// <returns>An integer code from LicenseCheckOutResult</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        int CheckInLicense(int productId, string version, string features, string policyJwt);

        /// <summary>
        /// Check's a license back into the server just like CheckInLicense(), but will marshall a filename and checkin data (in JWT format) to the server, 
        /// log into the IMS session with checkin information on behalf of a different session and executes ACS checkin process so that client GUI requests to checkin the product
        /// sent from an external process can succeed.
        /// </summary>
        /// <param name="productId">product to check in.</param>
        /// <param name="version">Check in a specific version of the product policy instead of the most recent, or default version policy."</param>
        /// <param name="features">Feature string defining a specific policy with a given feature set.</param>
        /// <param name="policyJwt">Policy file that was returned by the CheckOutLicense call as a piece of Json Web Token knowledge (string).</param>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        void CheckInLicenseLocal(int productId, string version, string features, string policyJwt);

        /// <summary>
        /// Check's a license back into the server just like CheckInLicense(), but will return a JSON string back about the checked in entitlement instead of an int.
        /// </summary>
        /// <param name="productId">product to check in.</param>
        /// <param name="version">Check in a specific version of the product policy instead of the most recent, or default version policy."</param>
        /// <param name="features">Feature string defining a specific policy with a given feature set.</param>
        /// <param name="cappedPractitioner">checking against a capped product</param>
        /// <param name="practitionerId">id for the capped batch in checkouts.</param>
        /// <param name="policyJwt">Policy file that was returned by the CheckOutLicense call as a piece of Json Web Token knowledge (string). If empty, the first valid policy matching productId/version/features will be checked in.</param>
        /// <returns>
        /// A json string with the following contents:
        ///   
        /// Fields will be default things like empty strings or null guids if the checkin product information doesn't exist. Product contracted will be the same as updated but different if the server couldn't get a hold of server at all (though SEL/Client CCO coverage can still find things).
        ///   
        ///    {
        ///        "result": "int as a string"
        ///        "productUpdated": "Topology Engine",
        ///        "productUpdatedId": 15457569,
        ///        "versionUpdated": "18",
        ///        "featuresUpdated": "PrStnd",
        ///       "productContracted": "Bentley OpenGrade",
        ///       "productContractedId": 15217000,
        ///       "versionContracted": "10",
        ///       "featuresContracted": "Professional",
        ///    }  
        /// </returns>
        [OperationContract]  
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        string CheckInLicenseWithFullResult(int productId, string version, string features, bool cappedPractitioner, Guid practitionerId, string policyJwt);

        /// <summary>
        /// Get the entitlement contract info for the current user.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        ContractInfo GetUserContractInformation();


        /// <summary>
        /// Set the feature string to use as the default.
        /// </summary>
        /// <param name="featureString"></param>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        void SetFeatureLevelString(int productId, string featureString);

        /// <summary>
        /// Removes the default feature string associated with the product so it will use max capability.
        /// </summary>
        /// <param name="productId"></param>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        void ClearDefaultFeatureString(int productId);

        /// <summary>
        /// Gets the list of versions for a product that the user is licensed for.
        /// </summary>
        /// <param name="productId">The id of the product.</param>
        /// <returns>The list of version strings.</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        List<string> GetAvailableProductVersions(int productId);

        /// <summary>
        /// Gets the version that the product was last run with for a given productId/featurestring. If the  productId/featurestring's never been run, null will be
        /// returned for the version string.
        /// </summary>
        /// <param name="productId">The id of the product.</param>
        /// <param name="featureString">The desired version of the product.</param>
        /// <param name="imsId">The ims guid, or Guid.Empty if you are ignoring the imsId part of the storage (specifically user specific flyover audit trail).</param>
        /// <returns>version string entry matching the productId/featurestring or null if it wasn't found.</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        string GetLastVersionRun(int productId, string featureString, Guid imsId);

        /// <summary>
        /// Sends the client log files to the configured service endpoint.
        /// </summary>
        /// <returns>True if the files were sent successfully, false otherwise.</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        bool SendLogsNow();

        /// <summary>
        /// Get a list of every license available to the user.
        /// </summary>
        /// <returns>List containing all of the licenses available</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        List<AvailableLicenseItem> GetAllAvailableLicensesList();

        /// <summary>
        /// Stops the usage at the network level
        /// </summary>
        /// <param name="usageId"></param>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        bool StopLicense(Guid usageId);

        /// <summary>
        /// The server (named key) form of StopLicense. A usage begun through the server start
        /// operations should be stopped here, not through StopLicense.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        bool StopServerLicense(Guid usageId);

        /// <summary>
        /// Sets the related product for the use of a menu. In the case of multiple menu applications (collections)
        /// there are multiple applications involved. The menu guid is the license/entitlement to check for during GUI's such
        /// as the feature tracking /etc/. By Automatically marshalling the license guid.
        /// </summary>
        /// <param name="products"></param>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        void SetRelatedProducts(Product[] products);

        /// <summary>
        /// Update the window handle when the product detects the handle has changed due to GUI creation.
        /// This property is not serialized as it's only valid during the client lifetime. If the client's restarted,
        /// the property will be revisited via CreateFormSnapshot. (A check is done to sit if the process (session) is currently alive.
        /// If the handle has gone missing (0) in that case, the property is set to Guid.Empty
        /// </summary>
        /// <param name="parentWindowHandle">client window handle, if any.</param>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        bool UpdateWindowHandle(Guid usageId, IntPtr parentWindowHandle);

        /// <summary>
        /// Creates the Product object from the JWT. The Product.Policy is a ProductAccess instance of the actual policy parsed.
        /// Then returns the product with the policy decoded and embedded.
        /// </summary>
        /// <param name="policyJwtAsString"></param>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        Product ImportReservedPolicy(string policyJwtAsString);

        /// <summary>
        /// Tells the service that a client connection is ready for a usage that has already
        /// started. It carries the same product, process record and product type as StartLicense,
        /// plus the usage and user ids that StartLicense produced.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        void ConnectionClientAvailable(Product product, Guid usageId, Guid userId, ProcessRecord processRecord, ProductType productType);

        /// <summary>
        /// Gets a list of products checked out by the user.
        /// </summary>
        /// <param name="filterForMachine">filters checkouts to only those present on this machine.</param>
        /// <returns>A list of entitlement products and user feature strings that the products are checked out for.</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        List<Checkout> GetCheckouts(bool filterForMachine = true);

        #endregion
#region AccessKey
        /// <summary>
        /// Determines if the user is an admin or not, for doing administrative-level actions to validate against.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        bool IsUserAdmin();

        /// <summary>
        /// Associates a service account with an accountId, countryIso to gain access to named access keys.
        /// </summary>
        /// <param name="imsId"></param>
        /// <param name="accountId"></param>
        /// <param name="countryIso"></param>
        /// <returns>
        /// True if the account was successfully updated on the server.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">Thrown when account/country/imsId is invalid.</exception>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        bool RegisterServer(Guid imsId, int accountId, string countryIso, bool canQueryCrossUlt, string accessKey);

        /// <summary>
        /// Associates the current service account with an access key.
        /// </summary>
        /// <param name="accessKey">The new key to associate with the service account.</param>
        /// <returns>
        /// True if the account was successfully updated on the server.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">Thrown when the accessKey parameter is null, empty, or contains only whitespace.</exception>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        bool SetAccessKey(string accessKey, long ultimateId);

        /// <summary>
        /// Assign a service account a new named access key.
        /// </summary>
        /// <param name="accessKey"></param>
        /// <param name="accessKeyName"></param>
        /// <returns>
        /// Returns true if the account was successfully updated on the server.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">Thrown when the accessKey parameter is null, empty, or contains only whitespace.</exception>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        bool SetNamedAccessKey(string accessKey, string accessKeyName, long ultimateId);

        /// <summary>
        /// Returns the access key associated with the current service's account if there is one.
        /// </summary>
        /// <returns>An empty string if the current service account does not have an associated access key.</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        string GetAccessKey();

        /// <summary>
        /// Checks if the service account has an access key.
        /// </summary>
        /// <returns>True if the account has an associated access key.</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        bool HasValidAccessKey();

        /// <summary>
        /// Removes any access key association with the account.
        /// </summary>
        /// <returns>
        /// Returns the number of rows affected
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        int RemoveAccessKey();

        /// <summary>
        /// Forces a call to the web service to get policy file update for the product. Determines whether a product has a valid policy available and if its valid (decodable, has a signature and has not expired).
        /// This webcall supports catching rebuttal and originating user login and validates against the current user logged in for the user_entitlement policies.
        /// Clients should use one of the other license check methods, this one is only for the lower level services.
        /// </summary>
        /// <param name="product">The product to validate.</param>
        /// <returns>Returns LicenseStatus (Production, Licensed, LockedOut, NotLicensed).</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        LicenseStatus ActivateProduct(Product product);

        /// <summary>
        /// Forces a call to the web service to get policy file update for the product. Determines whether a product has a valid policy available and if its valid (decodable, has a signature and has not expired).
        /// This webcall supports catching rebuttal and originating user login and validates against the current user logged in for the user_entitlement policies.
        /// Clients should use one of the other license check methods, this one is only for the named key (server) service.
        /// </summary>
        /// <param name="product">The product to validate.</param>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        bool ActivateServerProduct(Product product);

        /// <summary>
        /// Starts a product license on the server using the named key licensing path.
        /// </summary>
        /// <param name="product"></param>
        /// <param name="attributes"></param>
        /// <returns>In the StartLicenseResponse.Result field:
        /// -1 :keep service and enable user to login and do backduating
        /// 0: remove service: two possible reasons:
        ///      1)when licenses are not found(or invalid)
        ///      2) better than standard entitlement license is found.
        ///   --if service returns Include entitlement, offer to backdate service licenses to bentley entitlements
        /// 1:start the service usage license.
        ///   - entitlement is first checked
        ///   - if license check fails,
        ///       then usage service is checked-out.
        ///   -- if usage service is not found, we will attempt again.
        ///   -- if local policy file is not found, err
        /// 2:license issue- user will not get to check-out licenses
        ///   -- show that Include serevr key is forcing no login
        ///   -- backdate 
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        StartLicenseResponse StartServerLicense(Product product, List<ClientAttribute> attributes);

        /// <summary>
        /// Starts a product license on the server using the named key licensing path for a user that will log into the built-in OIDC/IMS service.
        /// This is used when the service is invoked on behalf of the user via an external login like when application mstn.exe does SAML authentication
        /// for the user by themselves and then uses the ACS service via MstnSelCheckoutNet.dll for the checkout.
        /// This is a single, direct and stateless way of doing the checkout for the user.
        /// This result of this method is intended for consumption by other clients (such as 3rd party clients to ACS) for knowledge that the checkout was 
        /// successful but in general this service can call ActivateServerSession() right afterwards to complete the server's view of product licensing so
        /// that flyover and other GUI updates as product is used are properly done via session based states held by ACS in this ACS's instance.
        /// </summary>
        /// <param name="product"></param>
        /// <param name="imsId"></param>
        /// <param name="attributes"></param>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        StartLicenseResponse LogServerUsageForUser(Product product, Guid imsId, List<ClientAttribute> attributes, string accessKeyName = "", Guid projectId = default, string username = "", string clientMachineName = "");

        /// <summary>
        /// Updates the ImsId to be the pid that was obtained via OIDC service to the server, passing in a token, which will map back to an IMS object, and calls
        /// the LogServerUsageForUser() with the updated and validate ImsId. In addition, checks that the IMS object for the id matches (this is absolutely needed 
        /// to prevent user from checking out on behalf of anyone, so must compare that userName matches the validated imsId).
        /// </summary>
        /// <param name="product">Product Information</param>
        /// <param name="token">Existing OIDC token</param>
        /// <param name="attributes">Client Attributes</param>
        /// <param name="accessKeyName">Named access key</param>
        /// <param name="projectId">Project id guid</param>
        /// <param name="username">Username</param>
        /// <param name="clientMachineName">Client machine name</param>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        StartLicenseResponse LogServerUsageForUserWithOIDC(Product product, string token, List<ClientAttribute> attributes, string accessKeyName = "", Guid projectId = default, string username = "", string clientMachineName = "");

        /// <summary>
        /// Updates the ImsId to be the pid that was obtained via SAML service to the server, passing in a token, which will map back to an IMS object, and calls
        /// the LogServerUsageForUser() with the updated and validate ImsId. In addition, checks that the IMS object for the id matches (this is absolutely needed 
        /// to prevent user from checking out on behalf of anyone, so must compare that userName matches the validated imsId).
        /// </summary>
        /// <param name="product">Product Information</param>
        /// <param name="token">Existing SAML token</param>
        /// <param name="attributes">Client Attributes</param>
        /// <param name="accessKeyName">Named access key</param>
        /// <param name="projectId">Project id guid</param>
        /// <param name="username">Username</param>
        /// <param name="clientMachineName">Client machine name</param>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        StartLicenseResponse LogServerUsageForUserWithSAML(Product product, string token, List<ClientAttribute> attributes, string accessKeyName = "", Guid projectId = default, string username = "", string clientMachineName = "");

        /// <summary>
        /// Does the LogServerUsageForUser() but does the conversion of the username/machine/platform mapping for the user via a database lookup
        /// to a parent username such that entitlements granted based on a parent account.
        /// </summary>
        /// <param name="product">Product Information</param>
        /// <param name="username"></param>
        /// <param name="clientMachineName"></param>
        /// <param name="attributes"></param>
        /// <param name="accessKeyName"></param>
        /// <param name="projectId"></param>
        /// <returns>In StartLicenseResponse.Result:
        /// -1: keep service and enable user to login and do backdating
        /// 0: remove service ;
        ///     two possible reasons:
        ///   1)when licenses are not found(or invalid)
        ///   2) better than standard entitlement license is found.
        /// 1:start the service usage license
        ///       -if service returns Include entitlement, offer to backdate service licenses to bentley entitlements
        /// 2:license issue- user will not get to check-out licenses
        ///   -- show that Include serevr key is forcing no login
        ///   -- backdate
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        StartLicenseResponse LogServerUsageForUserWithAlias(Product product, string username, string clientMachineName, List<ClientAttribute> attributes, string accessKeyName = "", Guid projectId = default);

        /// <summary>
        /// Checks for a license on the server using the named key licensing paths for the specified product and user.
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="version"></param>
        /// <param name="features"></param>
        /// <param name="imsId"></param>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        LicenseStatus CheckServerLicenseForUser(int productId, string version, string features, Guid imsId);
        
        /// <summary>
        /// Checks for a license on the server using the named key licensing paths for the specified product and user checked out for namedKeyImsId with key name accessKeyName.
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="version"></param>
        /// <param name="features"></param>
        /// <param name="imsId"></param>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        LicenseStatus NamedKeyCheckServerLicenseForUser(string accessKeyName, int productId, string version, string features, Guid imsId, Guid projectId);

        /// <summary>
        /// Activates the user client session for the products on the server, essentially starting up a new session in the server such that GUI callbacks begin to occur just like they do for a normal entitlement client.
        /// </summary>
        /// <param name="product"></param>
        /// <param name="imsId"></param>
        /// <param name="attributes"></param>
        /// <param name="accessKeyName"></param>
        /// <param name="projectId"></param>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        StartLicenseResponse ActivateClientSideSession(Product product, Guid imsId, List<ClientAttribute> attributes, string accessKeyName = "", Guid projectId = default);

        /// <summary>
        /// Returns the value of CSProductSelService::StartServerlLicense as this services IsServerModeEnabled() is used to check if
        /// server is currently running with named keys, cloud or is disabled and running in simple/standard entitlement mode.
        /// </summary>
        /// <returns>
        /// True or false if the service is running in server mode (named key)
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        bool IsServerModeEnabled();
#endregion

        /// <summary>
        /// Ends every usage linked to one OS process id. This lets usage be closed for a process
        /// that has exited without calling StopLicense.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        bool StopUsageForProcess(int processId);

        /// <summary>
        /// Returns the checkouts that can be taken without the cloud path. The result type differs
        /// from GetAllAvailableLicensesList, so the two lists cannot be swapped.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        List<AvailableCheckoutResponse> GetAllAvailableNonCloud();

        /// <summary>
        /// Takes the file contents as a string, not a path like ImportPolicyFile, so the caller
        /// reads the file. It returns the products the imported checkout holds.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        List<Product> ImportPolicyReturnCheckouts(string checkoutFileContents);

        /// <summary>
        /// Uses the same item type as GetAllAvailableLicensesList, so callers can show evaluation
        /// entries in the same way.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        List<AvailableLicenseItem> GetEvals();

        /// <summary>
        /// The return is a string, not a status code, so success or failure is read from its
        /// contents.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        string SendExampleCcUsage();

        /// <summary>
        /// A peek: it returns the license type the product would get without starting a usage.
        /// processId defaults to 0, the same convention GetUserId and GetEntitlements use.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        LicenseType PeekEntitlement(int productId, string version, string features, int processId = 0);

        /// <summary>
        /// The named key form of PeekEntitlement. The parameter name accessketname is part of the
        /// contract; renaming it changes the wire name callers bind to.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        LicenseType PeekEntitlementServer(int productId, string version, string features, string accessketname, int processId = 0);

        /// <summary>
        /// Batch form of PeekEntitlement. Each input entry comes back with its result in a list, so
        /// one call replaces a round trip per product.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        List<PeekEntitlementInfo> PeekEntitlementBatch(PeekEntitlementInfo[] peekEntitlements, int processId = 0);

        /// <summary>
        /// Batch form of PeekEntitlementServer. One access key name applies to every entry in the
        /// batch.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        List<PeekEntitlementInfo> PeekEntitlementServerBatch(PeekEntitlementInfo[] peekEntitlements, string accessKeyName, int processId = 0);

        /// <summary>
        /// Returns System.Net.WebProxy across the service boundary, so the proxy type must
        /// serialize for WCF; anything that does not serialize does not reach the client.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        WebProxy GetSystemProxy();

        /// <summary>
        /// Reports the HTTP status from a test through the given proxy settings, without applying
        /// them. Use SetProxyInformation to keep them.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        HttpStatusCode TestProxy(ProxyInfo proxyInfo);

        /// <summary>
        /// Starts a server heartbeat for one usage. clientApiId identifies the client API instance,
        /// separate from the usage id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        bool StartServerHeartbeat(Guid clientApiId, Guid usageId);

        /// <summary>
        /// The count of server products whose install was recorded through
        /// TrackServerProductInstall and TrackServerProductUninstall.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        int InstalledServerProductCount();

        /// <summary>
        /// Records that the server product with this id is installed. It works with
        /// TrackServerProductUninstall to keep InstalledServerProductCount current.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        bool TrackServerProductInstall(int ID);

        /// <summary>
        /// The opposite of TrackServerProductInstall for the same id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        bool TrackServerProductUninstall(int ID);

        /// <summary>
        /// Lets callers skip operations that show dialogs, such as FeatureLevelAccessDeniedDialog,
        /// when the service session cannot show a GUI.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        bool DoesServiceSessionSupportGui();

        /// <summary>
        /// Refreshes the cache that the Buddi region's machine and user lookups come from. It
        /// returns whether the refresh worked.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        bool RefreshBuddiCache();

        /// <summary>
        /// Returns products whose entitlements are granted by feature string, with their contract
        /// details.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        List<ContractProductInfo> GetFeatureStringProductsEntitlements();

        /// <summary>
        /// Shows a dialog owned by the given window handle. This makes sense only when
        /// DoesServiceSessionSupportGui is true.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        void FeatureLevelAccessDeniedDialog(IntPtr parentWindowHandle);

        /// <summary>
        /// Shows a prompt for an access key and returns what was entered, in the same string form
        /// SetAccessKey accepts.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        string ShowAccessKeyNeededPrompt();

        /// <summary>
        /// A value tuple: the reset mode plus an int setting for it, the same pair that
        /// SetFeatureLevelSelectorResetMode writes. WCF must be able to serialize the tuple type to
        /// return it.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        (FlsResetMode, int) GetFeatureLevelSelectorResetMode();

        /// <summary>
        /// Writes the mode and value pair that GetFeatureLevelSelectorResetMode reads back.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        void SetFeatureLevelSelectorResetMode(FlsResetMode flsResetMode, int value);

        /// <summary>
        /// Sets the lock flag that GetFeatureLevelSelectorResetModeLockedStatus reports.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        void SetLockFeatureLevelSelectorResetMode(bool lockVal);

        /// <summary>
        /// The second item is typed object, so its runtime type must be known to the data contract
        /// serializer or the reply will not serialize.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        (FlsResetMode, object) GetDefaultFeatureStringResetSetting(int productId);

        /// <summary>
        /// Removes the stored reset mode, the opposite of SetFeatureLevelSelectorResetMode.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        void ClearFeatureLevelSelectorResetMode();

        /// <summary>
        /// Reads the flag that SetLockFeatureLevelSelectorResetMode writes.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        bool GetFeatureLevelSelectorResetModeLockedStatus();

        /// <summary>
        /// Removes the default feature string for every product at once; ClearDefaultFeatureString
        /// removes it for only one product.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        void DeleteAllDefaultFeatureStrings();

#region Buddi
        /// <summary>
        /// Gets the name of the local machine.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        string GetMachineName();

        /// <summary>
        /// Gets the User SID for the user passed in. If no user is passed in, then it
        /// takes the thread user who is calling this method.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        string GetUserSID(string userName = null);

        /// <summary>
        /// Gets the machine SID for the machine name passed in. If no machine name
        /// is passed in, then it uses the current machine's name.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        string GetMachineSID(string machineName = null);

        /// <summary>
        /// Gets the running username in DOMAIN\login name or just plain login name format.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        string GetUserName();
#endregion
        
        /// <summary>
        /// Lets callers tell whether the host is a Windows terminal server, where several user
        /// sessions share one machine.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        bool IsRunningWindowsTerminalServer();

        /// <summary>
        /// Gets the Ims id associated with the accestKeyName entity.
        /// </summary>
        /// <param name="accessKeyName">value of the named access key</param>
        /// <returns>Guid null</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        Guid GetNamedAccessKeyIMS(string accessKeyName);

        /// <summary>
        /// Gets the entitlement policy as an FlexPolicyRes (for cloud service API contracts).
        /// </summary>
        /// <returns>FlexPolicyRes as an object from ProductSelection.Data, on failure just pass back null.</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        object GetStoredPolicy(Guid imsId, int productId, string featureString, bool searchCheckedOut = false, Guid projectId = default, string accessKeyName = "");

        /// <summary>
        /// Gets the path of the ProductSelection database.
        /// </summary>
        /// <returns>The path</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        string GetDatabasePath();
#region Log Usage
        /// <summary>
        /// Has the same parameters as StartLicense. Both take a projectId, so the separate name,
        /// not the arguments, chooses the project start path.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        StartLicenseResponse StartLicenseForProject(IntPtr parentWindowHandle, Product product, List<ClientAttribute> attributes, Guid projectId, ProcessRecord processRecord, ProductType productType);

        /// <summary>
        /// accessKey defaults to null. The other arguments match RegisterServer, with the named
        /// key's name added in front.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        bool CreateNamedAccessKey(string accessKeyName, Guid imsId, int accountId, string countryIso, bool canQueryCrossUlt, string accessKey = null);

        /// <summary>
        /// StartLicenseForProject with a named access key added as the first argument.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        StartLicenseResponse StartApplicationForProject(string accessKeyName, IntPtr parentWindowHandle, Product product, List<ClientAttribute> attributes, Guid projectId, ProcessRecord processRecord, ProductType productType);


        /// <summary>
        /// The non-project form of StartApplicationForProject; it still takes a projectId.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        StartLicenseResponse StartApplication(string accessKeyName, IntPtr parentWindowHandle, Product product, List<ClientAttribute> attributes, Guid projectId, ProcessRecord processRecord, ProductType productType);

        #endregion
        /// <summary>
        /// Ends the product for this id under the license simulator. It is keyed by product id, not
        /// usage id, so every usage of that product is affected.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        void LicenseSimulatorShutdownProduct(int productId);


        /// <summary>
        /// Check if the host server has custom proxies set.
        /// </summary>
        /// <returns>true if system has custom proxies set</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        bool HasCustomProxy();

        /// <summary>
        /// Whether or not the proxy in use uses the default Credentials from the login. 
        /// HasCustomProxy() => UsesDefaultCredentials() -> On failure send false.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        bool ProxyUsesDefaultCredentials();

        /// <summary>
        /// Based on where license is installed (program files or appdata), set product mode to production/test mode
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="version"></param>
        /// <param name="features"></param>
        /// <param name="dllpath"></param>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        LicenseType GetLicenseTypeWithPath(int productId, string version, string features, string dllpath, Guid projectId = default, string accessKeyName = "");

        /// <summary>
        /// Checkouts a product based only on where the select.dll is installed (via the dllpath).
        /// </summary>
        /// <param name="parentWindowHandle"></param>
        /// <param name="product"></param>
        /// <param name="attributes"></param>
        /// <param name="projectId"></param>
        /// <param name="processRecord"></param>
        /// <param name="productType"></param>
        /// <param name="dllpath"></param>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        StartLicenseResponse StartLicenseWithPath(IntPtr parentWindowHandle, Product product, List<ClientAttribute> attributes, Guid projectId, ProcessRecord processRecord, ProductType productType, string dllpath);

        /// <summary>
        /// Logs details of the client API session, including machine name, product name, user name.
        /// </summary>
        /// <param name="message"></param>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        System.Boolean LogOnBehalfOfServiceClientAPI(string message);

        /// <summary>
        /// Deletes the stored alert history, which cannot be undone through this contract.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        void DeleteAlertingHistory();

        /// <summary>
        /// Returns the product ids recorded through AddToRecentlyCheckedIn and not yet removed
        /// through RemoveFromRecentlyCheckedIn.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        List<int> GetRecentlyCheckedIn();

        /// <summary>
        /// Adds to the list that GetRecentlyCheckedIn returns.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        void AddToRecentlyCheckedIn(int productId);

        /// <summary>
        /// Removes from the list that GetRecentlyCheckedIn returns.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        void RemoveFromRecentlyCheckedIn(int productId);

        /// <summary>
        /// Gets the list of products that have usage logged against them.
        /// </summary>
        /// <returns>The list of ProductIds</returns>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        List<int> GetRecentlyUsed();

        /// <summary>
        /// Hides one product and feature string pair. The key is the pair, so other feature levels
        /// of the same product stay visible.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        void AddToHiddenEntitlements(int productId, string featureString);

        /// <summary>
        /// The extra space in typeof (LicensingFault) has no effect; the fault contract is the same
        /// as on the other operations.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof (LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        bool IsNamedKeySystemProcess();

        /// <summary>
        /// Sets the session from an OIDC token and returns whether that worked, the session form of
        /// LogServerUsageForUserWithOIDC.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        bool SetOIDC(string token);

        /// <summary>
        /// The SAML counterpart of SetOIDC.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        bool SetSAML(string token);

        /// <summary>
        /// An empty machineName is the default. These are local checkouts, so this differs from
        /// CheckInLicense, which works through the server.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        void CheckInAllLocalLicenses(int productId, string features, string machineName = "");

        /// <summary>
        /// Clears the IMS credentials set through SetCredentials; operations that need
        /// authentication then need SetCredentials again.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        void ClearIMSCredentials();

        /// <summary>
        /// Has no OperationContract, so WCF does not expose it. Only code that holds the service
        /// object can call it.
        /// </summary>
        void Run();

        /// <summary>
        /// Not an operation either; it is reachable only in-process, alongside Run.
        /// </summary>
        void RequestStop();
        /// <summary>
        /// Records use of a named feature for the usage started by this process id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        bool FeatureTrack(string featureName, int processId);

        /// <summary>
        /// Batch form of StartLicenseWithPath. Each entry in the array gets its own result, and one
        /// set of attributes, project, process record and dll path is shared by all entries.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        List<BatchLicenseInfo> BatchStartLicense(IntPtr parentWindowHandle, BatchLicenseInfo[] products, List<ClientAttribute> attributes, Guid projectId, ProcessRecord processRecord, ProductType productType, string dllpath);

        /// <summary>
        /// No OperationContract, so it is in-process only. ClearIMSCredentials is the remote way to
        /// drop credentials.
        /// </summary>
        void ClearCachedTokens();
        /// <summary>
        /// Checks whether a checkout exists for the product. It sits beside IsCheckedOutLicense
        /// with the same signature; the shown contract does not say how they differ.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicensingFault), Action = "http://bentley.com/licenseserver/api/V1/fault")]
        bool HasCheckout(Product product);
    }
}
