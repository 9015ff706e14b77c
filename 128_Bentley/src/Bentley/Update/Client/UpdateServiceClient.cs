/*
 * Asks a remote update service which packages apply to the installed products and turns its JSON
 * answer into ProductUpdateItem entries. The network overload resolves the endpoint through
 * BUDDIClient and builds an UpdateRequest from the installed products and machine details. It
 * posts that request with the formatted security token for up to three attempts and then parses
 * the reply. The file overload sends a local JSON file through the same parser. Parsing filters
 * each returned package, runs separate applicability checks for updates, products and language
 * packs, then de-duplicates by package id and reads each package's command string. The service
 * call and the parser both write status codes and items into one shared UpdateServiceResult that
 * callers inspect.
 */
using Bentley.AppInstall;
using Bentley.Discovery.Buddi.Client;
using Bentley.Engagement.UpdateService.V1.Models;
using Bentley.QueryWindowsInstaller;
using Bentley.SelectServer.Client;
using Bentley.Update.Client.UpdateService.V1;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IdentityModel.Tokens;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Security;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

namespace Bentley.Update.Client
{
    // Inside this namespace the name alone finds the namespace Bentley.QueryWindowsInstaller.
    using QueryWindowsInstaller = Bentley.QueryWindowsInstaller.QueryWindowsInstaller;
    /// <summary>
    /// The class holds no state of its own. Building a request can replace the process-wide default
    /// web proxy, and resolving the endpoint for region 102 adds a process-wide certificate
    /// callback.
    /// </summary>
    internal static class UpdateServiceClient
    {

        /// <summary>
        /// App settings key holding the integer region code; when it is present and numeric, the
        /// endpoint is looked up for that region instead of the default one. It is internal, so
        /// other classes in the assembly can read the same key.
        /// </summary>
        internal static readonly string KEY_BENTLEY_BDDI_REGION = "BUDDI_REGION_CODE";
        /// <summary>
        /// Name under which BUDDIClient.GetUrl looks up the update service endpoint, both with and
        /// without a region.
        /// </summary>
        private static readonly string BUDDI_KEY_UPDATE_URL = "AppUpdateServiceV1Url";
        /// <summary>
        /// Region value for which SetCertificateValidation adds the extra server certificate
        /// callback.
        /// </summary>
        private const int QA_BUDDI_REGION = 102;

        /// <summary>
        /// Builds the service payload: one InstalledProduct per distinct upgrade code, plus machine
        /// details when they can be gathered. Returns null for a null list, and CallUpdateService
        /// then posts without a body.
        /// </summary>
        private static UpdateRequest CreateRequest(ICollection<IProduct> productList, WebProxy webProxy)
        {
            if (null == productList)
            {
                return null;
            }

            if (null != webProxy)
            {
                LoggerManager.GetLogger().Error("GetProductUpdateItems (): Using WebProxy to query for the Updates");
                // WebRequest.DefaultWebProxy is process-wide, so the proxy applies to later
                // requests in the process that use the default proxy, and it stays set after this
                // method returns.
                WebRequest.DefaultWebProxy = webProxy;
            }

            List<InstalledProduct> productLanguages = new List<InstalledProduct>();
            List<string> productUpgradeCodes = new List<string>();
            foreach (IProduct installedProduct in productList)
            {
                // Duplicates are found by an exact, case-sensitive comparison. A code is recorded
                // before the conversion and version checks below, so if the first product with a
                // code is dropped, later products sharing that code are skipped too.
                if(productUpgradeCodes.Contains(installedProduct.GetUpgradeCode()))
                {
                    continue;
                }
                else
                {
                    productUpgradeCodes.Add(installedProduct.GetUpgradeCode());
                }

                // Converts the installer-style upgrade code to the style the service expects; a
                // null result leaves the product out of the request.
                string apiStyleGuid = UpdateServiceUtil.GetDBStyleGuid(installedProduct.GetUpgradeCode());
                if (null == apiStyleGuid)
                {
                    LoggerManager.GetLogger().Error("GetProductUpdateItems (): Cannot cast UpgradeCode of installed product to DB Style {0}", installedProduct.GetUpgradeCode());
                    continue;
                }
                Version installedProductVersion = null;
                // Products whose version cannot be read are left out. Status is always sent as OK,
                // the language as an integer, and the architecture as X64 or X86 from IsWin64.
                if (installedProduct.GetVersion(out installedProductVersion) && null != installedProductVersion)
                {
                    productLanguages.Add(new InstalledProduct(apiStyleGuid, installedProductVersion.ToString(), ProductStatus.OK, Convert.ToInt32(installedProduct.GetLanguage()), installedProduct.IsWin64() ? "X64" : "X86"));
                }
            }

            UpdateRequest result = new UpdateRequest();
            result.InstalledProducts = productLanguages;
            try
            {
                // MachineInfo is attached only after all four values are gathered, so a throw in
                // any LicenseClient call leaves the request without machine details rather than
                // failing it.
                MachineInfo machineInfo = new MachineInfo();
                machineInfo.OSArchitecture = (LicenseClient.GetComputerArchitecture() == Architecture.X64 ? "X64" : "X86");
                machineInfo.OSVersion = LicenseClient.GetOSVersion();
                machineInfo.ComputerSID = LicenseClient.GetComputerSID(LicenseClient.GetComputerName());
                // The LCID of the installed UI culture, for example 1033 for en-US.
                machineInfo.OSLanguage = CultureInfo.InstalledUICulture.LCID;
                result.MachineInfo = machineInfo;
            }
            catch (Exception e)
            {
                LoggerManager.GetLogger().Error("GetProductUpdateItems (): Cannot get the machine info {0}", e.ToString());
            }
            return result;
        }

        /// <summary>
        /// Turns the security token into the string placed in the Authorization header. A
        /// GenericXmlSecurityToken gives its raw XML; any other token is serialized by the default
        /// handler collection and Base64-encoded as UTF-8. Returns null for a null token or when
        /// formatting throws; the caller runs it again on each retry attempt.
        /// </summary>
        private static string GetSecurityToken(SecurityToken securityToken)
        {
            string tokenStr = null;
            if (null != securityToken)
            {
                try
                {
                    if (securityToken is GenericXmlSecurityToken)
                    {
                        // Reading OuterXml through a StringReader yields the same text unchanged;
                        // this branch applies no encoding.
                        tokenStr = new StringReader((securityToken as GenericXmlSecurityToken).TokenXml.OuterXml).ReadToEnd();
                        LoggerManager.GetLogger().Error("GetProductUpdateItems (): Formatting to token type: 1");
                    }
                    else
                    {
                        var builder = new StringBuilder();
                        var writer = XmlWriter.Create(builder);
                        SecurityTokenHandlerCollection.CreateDefaultSecurityTokenHandlerCollection().WriteToken(writer, securityToken);
                        // Flush is needed before reading the builder, because the writer may still
                        // hold buffered output.
                        writer.Flush();
                        var tokenXml = builder.ToString();
                        tokenStr = Convert.ToBase64String(Encoding.UTF8.GetBytes(tokenXml));
                        LoggerManager.GetLogger().Error("GetProductUpdateItems (): Formatting to token type: 2");
                    }
                }
                catch (Exception e)
                {
                    LoggerManager.GetLogger().Error("GetProductUpdateItems (): Cannot format security token {0}", e.ToString());
                }
            }
            return tokenStr;
        }

        /// <summary>
        /// Deserializes the service JSON into UpdateResponse and appends accepted packages to
        /// result.ProductUpdateItems. A non-zero Status is copied to ServiceErrorCode and no items
        /// are added; an empty input only logs.
        /// </summary>
        private static void ParseProductUpdateItems(string updateServiceStrResult, ICollection<IProduct> productList, UpdateServiceResult result, ISettings settings)
        {
            // Now parse result       
            if (false == String.IsNullOrEmpty(updateServiceStrResult))
            {                
                UpdateResponse updateServiceResult = null;
                // The list is created before deserializing, so a non-empty but unparsable response
                // leaves an empty list rather than null.
                result.ProductUpdateItems = new List<ProductUpdateItem>();
                try
                {
                    updateServiceResult = JsonConvert.DeserializeObject<UpdateResponse>(updateServiceStrResult);
                }
                catch (Exception e)
                {
                    LoggerManager.GetLogger().Error(string.Format("GetProductUpdateItems (): Parsing the response failed with error {0}.\nResponse: {1}", e.ToString(), updateServiceStrResult));
                }

                if (null == updateServiceResult)
                {
                    LoggerManager.GetLogger().Error(string.Format("GetProductUpdateItems (): Response=null"));
                    return;
                }

                // A Status other than 0 counts as a service error and is mapped directly onto
                // HttpStatusCode, for example 401 becomes Unauthorized. Status 0 with a null
                // Updates list leaves the list empty.
                if (0 != updateServiceResult.Status)
                {
                    try
                    {
                        result.ServiceErrorCode = (HttpStatusCode)updateServiceResult.Status;
                    }
                    catch (Exception e)
                    {
                        LoggerManager.GetLogger().Error("GetProductUpdateItems (): Cannot cast value {0} to HttpStatusCode. Error={1}", updateServiceResult.Status, Utils.PrintAllExceptions(e));
                    }
                    return;
                }else if(null != updateServiceResult.Updates)
                {
                    foreach (UpdatePackage responseItem in updateServiceResult.Updates)
                    {
                        // Packages without a file hash are dropped, so every accepted item carries
                        // a hash.
                        if(String.IsNullOrEmpty(responseItem.FileHash))
                        {
                            LoggerManager.GetLogger().Error("GetProductUpdateItems (): PackageId={0}, DeliverableName={1}. The package do not contain FileHash. Hence, this package will not be displayed for installation.", responseItem.PackageID, responseItem.DeliverableName);
                            continue;
                        }
                        Version version = null;
                        try
                        {
                            // The Version constructor rejects strings with fewer than two or more
                            // than four numeric parts, and such packages are skipped.
                            version = new Version(responseItem.VersionString);
                        }
                        catch (Exception e)
                        {
                            LoggerManager.GetLogger().Error("GetProductUpdateItems (): Cannot covert provided Version string to Version class object. {0}", e.ToString());
                            continue;
                        }

                        // Converts the service-style upgrade code back to installer style so it
                        // can be compared with installed products; a failed conversion drops the
                        // package.
                        string installerUpgradeCode = UpdateServiceUtil.GetInstallerStyleGuid(responseItem.UpgradeCode);
                        if (null == installerUpgradeCode)
                        {
                            LoggerManager.GetLogger().Error("GetProductUpdateItems ({0}): Cannot convert response UpgradeCode to installer UpgradeCode={1}; ProductVersion={2}", responseItem.PackageID, responseItem.UpgradeCode, responseItem.VersionString);
                            continue;
                        }

                        // Language defaults to 1033 and keeps that value when conversion throws,
                        // for example for a negative number.
                        UInt32 languageCode = 1033;
                        try
                        {
                            languageCode = Convert.ToUInt32(responseItem.Language);
                        }
                        catch (Exception e)
                        {
                            LoggerManager.GetLogger().Info("GetProductUpdateItems ({0}): Invalid language type is provided PackageId={0}, UpgradeCode={1}, Language={2}, using 0, {3}", responseItem.PackageID, responseItem.UpgradeCode, responseItem.Language, e.ToString());
                        }

                        // Priority sets the starting category; an unknown priority maps to NA and
                        // drops the package. PackageType is resolved the same way just below.
                        UpdateCategory category = UpdateServiceUtil.GetUpdateCategory(responseItem.Priority);
                        if (category == UpdateCategory.NA)
                        {
                            LoggerManager.GetLogger().Error("GetProductUpdateItems(): Cannot find Update Category for {0} : {1}", responseItem.DeliverableName, (responseItem.Priority != null) ? responseItem.Priority : "null");                            
                            continue;
                        }

                        UpdatePackageType packageType = UpdateServiceUtil.GetPackageType(responseItem.PackageType);
                        if (packageType == UpdatePackageType.NA)
                        {
                            LoggerManager.GetLogger().Error("GetProductUpdateItems(): Cannot find PackageType for {0} : {1}", responseItem.DeliverableName, (responseItem.PackageType != null) ? responseItem.PackageType : "null");
                            continue;
                        }

                        // For products, an installed product whose upgrade code starts with the
                        // package's installer-style code, ignoring case, turns the category into
                        // RECOMMENDED_UPDATE. GetProductUpdateCategory may later move it back
                        // based on architecture.
                        if (packageType == UpdatePackageType.PRODUCT)
                        {
                            // Check if the product is already installed or not.
                            bool installedProduct = false;
                            foreach (IProduct installedProductItem in productList)
                            {
                                if (installedProductItem.GetUpgradeCode().StartsWith(installerUpgradeCode, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    installedProduct = true;
                                    break;
                                }
                            }

                            // If the product is already installed, set the product Category to Update
                            if (installedProduct)
                            {
                                category = UpdateCategory.RECOMMENDED_UPDATE;
                            }
                        }
                        // Supported
                        if (packageType != UpdatePackageType.PRODUCT && packageType != UpdatePackageType.UPDATE && packageType != UpdatePackageType.LANGUAGEPACK)
                        {
                            LoggerManager.GetLogger().Error("GetProductUpdateItems(): Not supported package type PackageType for {0} : {1}", responseItem.DeliverableName, (responseItem.PackageType != null) ? responseItem.PackageType : "null");
                            continue;
                        }

                        // The item is built before the applicability checks, so each branch only
                        // adjusts its category. The per-package setting comes from settings keyed
                        // by the package id string, and the file name is taken from the URI.
                        ProductUpdateItem item = new ProductUpdateItem(responseItem.PackageID.ToString(), responseItem.UpgradeCode, responseItem.DeliverableName, responseItem.VersionString, true, responseItem.DeliverableUpdateDescription, UpdateServiceUtil.GetFormattedDate(responseItem.ReleaseDate), MachineState.NONE, category, responseItem.URI, Utils.GetFileNameFromUrl(responseItem.URI), responseItem.FileHash, responseItem.HelpPage, settings.GetPackageSetting(responseItem.PackageID.ToString()));
                        if (packageType == UpdatePackageType.UPDATE)
                        {                           
                            // Updates need an installed base product and a passing version rule in
                            // IsUpdateApplicable; the item keeps the category derived from
                            // priority.
                            if (!IsUpdateApplicable(responseItem, version, installerUpgradeCode, languageCode, productList))
                            {
                                LoggerManager.GetLogger().Info("GetProductUpdateItems ({0}): Update is not applicable. UpgradeName={1} UpgradeCode={2}; Version={3}", responseItem.PackageID, responseItem.DeliverableName, responseItem.UpgradeCode, responseItem.VersionString);
                                continue;
                            }
                            AddUpdateItem(result.ProductUpdateItems, responseItem, item);
                        }
                        else if (packageType == UpdatePackageType.PRODUCT)
                        {
                            if (!IsProductApplicable(responseItem, version, installerUpgradeCode, languageCode, productList))
                            {
                                LoggerManager.GetLogger().Info("GetProductUpdateItems ({0}): Product is not applicable. UpgradeName={1} ProductName={2}; Version={3}", responseItem.PackageID, responseItem.DeliverableName, responseItem.UpgradeCode, responseItem.VersionString);
                                continue;
                            }
                            LoggerManager.GetLogger().Info("GetProductUpdateItems ({0}): Adding this Update\\Product. UpgradeCode={1}; ProductVersion={2}", responseItem.PackageID, responseItem.UpgradeCode, responseItem.VersionString);                            
                            // The category is recomputed from the matching installed product and
                            // the package architecture before the item is added.
                            item.Category = GetProductUpdateCategory(productList, responseItem, category);                      
                            AddUpdateItem(result.ProductUpdateItems, responseItem, item);
                        }
                        else if (packageType == UpdatePackageType.LANGUAGEPACK)
                        {
                            // A language pack names its target by TargetUpgradeCode,
                            // TargetProductVersion and TargetProductType. All three must be
                            // present, and the upgrade code is converted to installer style first.
                            string upgradeCode = UpdateServiceUtil.GetInstallerStyleGuid(responseItem.TargetUpgradeCode);
                            string targetProductVersion = responseItem.TargetProductVersion;
                            string targetType = responseItem.TargetProductType;
                            if (string.IsNullOrEmpty(upgradeCode) || string.IsNullOrEmpty(targetProductVersion) || string.IsNullOrEmpty(targetType))
                            {
                                LoggerManager.GetLogger().Info("GetProductUpdateItems ({0}): Empty of null value of TargetUpgradeCode or TargetProductVersion or TargetProductType for Language Pack {1}", responseItem.PackageID, responseItem.DeliverableName);
                                continue;
                            }
                            if (!IsLangPackApplicable(upgradeCode, targetProductVersion, responseItem.VersionString, responseItem.Language, targetType, productList))
                            {
                                LoggerManager.GetLogger().Info("GetProductUpdateItems ({0}): Language Pack is not applicable {1}", responseItem.PackageID, responseItem.DeliverableName);
                                continue;
                            }
                            // Accepted language packs are always listed as RECOMMENDED_PRODUCT,
                            // whatever their priority gave.
                            item.Category = UpdateCategory.RECOMMENDED_PRODUCT;
                            AddUpdateItem(result.ProductUpdateItems, responseItem, item);
                        }
                    }                    
                }                
            }
            else
            {
                LoggerManager.GetLogger().Error("GetProductUpdateItems (): No response was obtained from Update Service.");
            }
        }

        /// <summary>
        /// Provides ProductUpdateItem() list, containing item corresponding to product and updates
        /// </summary>
        /// <param name="productList"></param>
        /// <param name="securityToken"></param>
        /// <param name="webProxy"></param>
        /// <returns></returns>
        public static UpdateServiceResult GetProductUpdateItems(ICollection<IProduct> productList, SecurityToken securityToken, WebProxy webProxy, ISettings settings)
        {
            UpdateServiceResult result = new UpdateServiceResult();
            // The method stops here only when both the endpoint and the local-response app setting
            // are empty. A configured local response lets it go on with an empty URL.
            string url = GetBUDDIURL();
            if (string.IsNullOrEmpty(url) && string.IsNullOrEmpty(ConfigurationManager.AppSettings[Utils.APPSETTINGS_KEY_LOCAL_RESPONSE]))
            {
                LoggerManager.GetLogger().Error("GetProductUpdateItems (): No Endpoint is found for the Updates");
                return result;
            }
            // The request object is built once and reused for every attempt, while the token
            // string is formatted again on each attempt.
            var jsonObj = CreateRequest(productList, webProxy);            

            string responseTxt = null;
            int retryCount = 0;
            // Makes up to three attempts and stops early when a non-empty body arrives or
            // ForceCloseSession is set. A non-empty body ends the loop even when its status code
            // is an error.
            while (retryCount < 3)
            {
                responseTxt = CallUpdateService(url, GetSecurityToken(securityToken), jsonObj, result);
                if (false == string.IsNullOrEmpty(responseTxt) || UpdateClientModel.Model.ForceCloseSession)                
                {
                    break;
                }
                retryCount++;
                LoggerManager.GetLogger().Error(String.Format("GetProductUpdateItems (): Failed to get Update in Attempt {0}. Retry after wait for 30 seconds.", retryCount));                
                // Between attempts the code polls 30 times at 100 ms, about three seconds, and
                // returns early if ForceCloseSession becomes set. The wait also runs after the
                // third failed attempt, before the loop ends.
                Task task = Task.Factory.StartNew(() =>
                {
                    for (int i = 0; i < 30; i++)
                    {
                        if (UpdateClientModel.Model.ForceCloseSession)
                        {
                            return;
                        }
                        Thread.Sleep(TimeSpan.FromMilliseconds(100));
                    }
                });
                task.Wait();
            }

            // A code still at its default 0 was never set, so it is normalized to OK; the check
            // below then rejects only codes that were actually recorded.
            if (Convert.ToInt32(result.ServiceConnectionErrorCode) == 0)
            {
                result.ServiceConnectionErrorCode = System.Net.HttpStatusCode.OK;
            }

            if (Convert.ToInt32(result.ServiceErrorCode) == 0)
            {
                result.ServiceErrorCode = System.Net.HttpStatusCode.OK;
            }

            // Any non-OK code ends the call with no items, for example a 401 status from the
            // service, or a nonzero HResult stored as the connection code after an exception.
            if (result.ServiceConnectionErrorCode != System.Net.HttpStatusCode.OK || result.ServiceErrorCode != System.Net.HttpStatusCode.OK)
            {
                LoggerManager.GetLogger().Error("GetProductUpdateItems (): User is not authorized to receive Updates");
                return result;
            }

            // An empty body with both codes OK means no attempt returned content, for example
            // after a force close or an empty 200 reply; NoContent marks that case for the caller.
            if (String.IsNullOrEmpty(responseTxt))
            {
                LoggerManager.GetLogger().Error("GetProductUpdateItems (): No response from Update Service");
                result.ServiceErrorCode = HttpStatusCode.NoContent;
                return result;
            }

            ParseProductUpdateItems(responseTxt, productList, result, settings);           
            return result;
        }

        /// <summary>
        /// Function to read local json data and provide items for install
        /// </summary>
        /// <param name="productList"></param>
        /// <param name="responseTextFile"></param>
        /// <returns></returns>
        public static UpdateServiceResult GetProductUpdateItems(ICollection<IProduct> productList, string responseTextFile, ISettings settings)
        {
            // Returns a fresh result with no items when the path is empty or the file is missing.
            // Unlike the network overload, this one leaves the status codes at their default
            // values.
            UpdateServiceResult result = new UpdateServiceResult();
            try
            {
                if(string.IsNullOrEmpty(responseTextFile))
                {
                    return result;
                }

                if(false == File.Exists(responseTextFile))
                {
                    return result;
                }
                // Reads the whole file and passes it to the same parser as a service reply. Any
                // read or parse exception is logged at Debug, and the partly filled result is
                // returned.
                using (var fileReader = File.OpenText(responseTextFile))
                {
                    ParseProductUpdateItems(fileReader.ReadToEnd(), productList, result, settings);
                }                
            }
            catch (Exception e)
            {
                LoggerManager.GetLogger().Debug("CallUpdateService (): Cannot read local JSON file {0}", e.ToString());
            }
            return result;
        }

        /// <summary>
        /// Offers a language pack only if all of these hold: an installed base product of the given
        /// type exists in language 1033, its first three version fields equal the target version's,
        /// its language differs from the pack's, and no child has both the pack's language and its
        /// exact version.
        /// </summary>
        private static bool IsLangPackApplicable(string upgradeCode, string targetVersion, string langPackVersion, int language, string typeStr, ICollection<IProduct> productList)
        {
            TargetType langTargetType = UpdateServiceUtil.GetTargetType(typeStr);
            if (langTargetType == TargetType.NA)
            {
                LoggerManager.GetLogger().Error("IsLangPackApplicable (): Cannot find the type for TargetUpgradeCode={0}. Type={1}", upgradeCode, typeStr);
                return false;
            }
            // The base product is always looked up in language 1033, so the pack's own language
            // plays no part in finding it.
            IProduct baseProduct = GetBaseProduct(productList, upgradeCode, 1033, langTargetType);
            if (null == baseProduct)
            {
                LoggerManager.GetLogger().Error("IsLangPackApplicable (): Cannot find the Product with TargetUpgradeCode={0}. Type={1}", upgradeCode, typeStr);
                return false;
            }

            Version lpVersion = null;
            try
            {
                lpVersion = new Version(langPackVersion);
            }
            catch(Exception e)
            {
                LoggerManager.GetLogger().Error("IsLangPackApplicable (): Cannot cast LangPack Version to a Version Object. Error {0}", e.ToString());
                return false;
            }

            Version version = null;
            if (false == baseProduct.GetVersion(out version))
            {
                LoggerManager.GetLogger().Error("IsLangPackApplicable (): Cannot find the Version with TargetUpgradeCode={0}. Type={1}", upgradeCode, typeStr);
                return false;
            }
            if (null == version)
            {
                LoggerManager.GetLogger().Error("IsLangPackApplicable (): Version is null with TargetUpgradeCode={0}. Type={1}", upgradeCode, typeStr);
                return false;
            }

            Version baseTargetVersion = null;
            try
            {
                baseTargetVersion = new Version(targetVersion);
            }
            catch(Exception e)
            {
                LoggerManager.GetLogger().Error("IsLangPackApplicable (): TargetVersion is not in good version format TargetUpgradeCode={0}. TargetVersion={1}, Error={2}", upgradeCode, targetVersion, Utils.PrintAllExceptions(e));
                return false;
            }

            // The base was found with language 1033, so this rejects a pack whose language is also
            // 1033.
            if (baseProduct.GetLanguage() == language)
            {
                LoggerManager.GetLogger().Error("IsLangPackApplicable (): Language pack is already installed TargetUpgradeCode={0}. Type={1}", upgradeCode, typeStr);
                return false;
            }
            
            // Match 3 version string at max
            if (GetThreeFieldVersion(version) != GetThreeFieldVersion(baseTargetVersion))
            {
                LoggerManager.GetLogger().Error("IsLangPackApplicable (): Language pack cannot be applied, as, first three version field did not match TargetUpgradeCode={0}. TargetVersion={1}, CurrentVersion={2}", upgradeCode, targetVersion, version);
                return false;
            }

            // A child blocks the pack only when it has the same language and an equal four-part
            // version; the same language with another version does not. Children whose version
            // cannot be read are skipped.
            IEnumerable<IProduct> children = baseProduct.GetChildren();
            if (null != children)
            {
                foreach (IProduct child in children)
                {
                    Version childVersion = null;
                    if (false == child.GetVersion(out childVersion))
                    {
                        LoggerManager.GetLogger().Error("IsLangPackApplicable (): Child package do not have the version {0}", child.GetName());
                        continue;
                    }
                    
                    if (child.GetLanguage() == language && childVersion == lpVersion)
                    {
                        LoggerManager.GetLogger().Error("IsLangPackApplicable (): Language Pack is already installed. Name={0}, Version", child.GetName(), lpVersion.ToString());
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Picks the final category for a product package by comparing it with an installed product
        /// whose upgrade code equals the package's installer-style code, ignoring case. This is an
        /// exact match, unlike the prefix match used elsewhere. With no such product, or if the
        /// lookup throws, the result is RECOMMENDED_PRODUCT.
        /// </summary>
        private static UpdateCategory GetProductUpdateCategory(ICollection<IProduct> installedProducts, UpdatePackage responseItem, UpdateCategory updateCategory)
        {
            IProduct installedProduct = null;
            try
            {
                installedProduct = installedProducts.FirstOrDefault(p => p.GetUpgradeCode().ToUpper() == UpdateServiceUtil.GetInstallerStyleGuid(responseItem.UpgradeCode).ToUpper());
            }
            catch(Exception e)
            {
                LoggerManager.GetLogger().Info("GetProductUpdateItems (): Cannot find product older version is already installed. PackageId={0}, ProductName={1}. Excetion={2}", responseItem.PackageID.ToString(), responseItem.DeliverableName, e.ToString());
            }
            if (null == installedProduct)
            {
                LoggerManager.GetLogger().Info("GetProductUpdateItems (): No older version is found. PackageId={0}, ProductName={1}. UpgradeCode={2}, Version={3}", responseItem.PackageID.ToString(), responseItem.DeliverableName, responseItem.UpgradeCode, responseItem.VersionString);
                updateCategory = UpdateCategory.RECOMMENDED_PRODUCT;
                return updateCategory;
            }

            // If the old version is already installed; merge the Recommended Updates with Recommended Product
            // Provide Recommended Update section only for the version which is not installed. Mean, if 64-bit versoin is installed; show only 32-bit
            if (updateCategory == UpdateCategory.RECOMMENDED_PRODUCT)
            {
                // Matching bitness moves RECOMMENDED_PRODUCT to RECOMMENDED_UPDATE. For example, a
                // 64-bit installed product and PackageArchitecture X64 give true == true. A null
                // architecture counts as not X64.
                if (installedProduct.IsWin64() == (responseItem.PackageArchitecture ?? string.Empty).EndsWith("X64", StringComparison.InvariantCultureIgnoreCase))
                {
                    updateCategory = UpdateCategory.RECOMMENDED_UPDATE;
                    LoggerManager.GetLogger().Info("GetProductUpdateItems (): Older version is already installed, hence, moving the product to recommended Update. PackageId={0}, ProductName={1}", responseItem.PackageID.ToString(), responseItem.DeliverableName);
                }
                else
                {
                    LoggerManager.GetLogger().Info("GetProductUpdateItems (): Older version of Package Architecture do not match with new version of Package Architecture. PackageId={0}, ProductName={1}, OldPackageArchitectureIsWinx64={2}, NewPackageArchitecture={3}", responseItem.PackageID.ToString(), responseItem.DeliverableName, installedProduct.IsWin64(), responseItem.PackageArchitecture);
                }
            }
            else if(updateCategory == UpdateCategory.RECOMMENDED_UPDATE)
            {
                // A bitness mismatch moves RECOMMENDED_UPDATE to RECOMMENDED_PRODUCT, for example
                // a 32-bit installed product with an X64 package. Other categories are returned
                // unchanged.
                if (installedProduct.IsWin64() != (responseItem.PackageArchitecture ?? string.Empty).EndsWith("X64", StringComparison.InvariantCultureIgnoreCase))
                {
                    updateCategory = UpdateCategory.RECOMMENDED_PRODUCT;
                    LoggerManager.GetLogger().Info("GetProductUpdateItems (): Older.1 version is not already installed, hence, moving the product to recommended Product. PackageId={0}, ProductName={1}", responseItem.PackageID.ToString(), responseItem.DeliverableName);
                }
                else
                {
                    LoggerManager.GetLogger().Info("GetProductUpdateItems (): Older.1 version of Package Architecture match with new version of Package Architecture. PackageId={0}, ProductName={1}, OldPackageArchitectureIsWinx64={2}, NewPackageArchitecture={3}", responseItem.PackageID.ToString(), responseItem.DeliverableName, installedProduct.IsWin64(), responseItem.PackageArchitecture);
                }
            }
            return updateCategory;
        }

        /// <summary>
        /// Adds the item only if no item with the same PackageId is already in the list, so the
        /// first occurrence in the response wins. The package commands are read into the item just
        /// before it is added.
        /// </summary>
        private static void AddUpdateItem(List<ProductUpdateItem> productUpdateItems, UpdatePackage responseItem, ProductUpdateItem productItem)
        {
            ProductUpdateItem containingItem = null;
            try
            {
                containingItem = productUpdateItems.Find(p => p.PackageId == productItem.PackageId);
            }
            catch
            {
                LoggerManager.GetLogger().Info("UpdateClient::GetProductUpdateItems (): The package {0} is not already added, hence, adding to the list", productItem.PackageId);
            }
            if (null != containingItem)
            {
                LoggerManager.GetLogger().Error("UpdateClient::GetProductUpdateItems (): The package {0} is already added, hence, adding to the list", productItem.PackageId);
                return;
            }
            productUpdateItems.Add(AddPackageCommands(productItem, responseItem.PackageCommands));
        }

        private static bool IsProductApplicable(UpdatePackage responseItem, Version version, string installerUpgradeCode, uint languageCode, ICollection<IProduct> productList)
        {
            foreach (IProduct product in productList)
            {
                Version installedVersion = null;
                // First check for product itself
                if (product.GetUpgradeCode().StartsWith(installerUpgradeCode, StringComparison.InvariantCultureIgnoreCase) && product.GetLanguage() == languageCode && product.GetVersion(out installedVersion))
                {
                    if (installedVersion > version)
                    {
                        LoggerManager.GetLogger().Info("IsProductApplicable (): Version is already update UpgradeCode={0}, InstalledVersion={1}, Responseversion={2}", responseItem.UpgradeCode, installedVersion.ToString(), responseItem.VersionString);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the first installed product whose upgrade code starts with the given code,
        /// ignoring case, and whose language and product type both match; otherwise null. List
        /// order decides between several matches.
        /// </summary>
        private static IProduct GetBaseProduct(ICollection<IProduct> productList, string upgradeCode, uint languageCode, TargetType targetType)
        {
            foreach (IProduct installedProduct in productList)
            {
                if (installedProduct.GetUpgradeCode().StartsWith(upgradeCode, StringComparison.InvariantCultureIgnoreCase) && installedProduct.GetLanguage() == languageCode && targetType == installedProduct.GetProductType())
                {
                    return installedProduct;
                }
            }
            return null;
        }

        /// <summary>
        /// Accepts an update only when its base product is installed in the update's language,
        /// Windows Installer does not report the update as installed, and its classification's
        /// version rule passes. An unconvertible TargetUpgradeCode or an unreadable base version
        /// returns false.
        /// </summary>
        private static bool IsUpdateApplicable(UpdatePackage responseItem, Version version, string installerUpgradeCode, uint languageCode, ICollection<IProduct> productList)
        {
            // Find the base product
            TargetType baseProducType = UpdateServiceUtil.GetTargetType(responseItem.TargetProductType);
            string baseInstallerUpgradeCode = UpdateServiceUtil.GetInstallerStyleGuid(responseItem.TargetUpgradeCode);
            if (null == baseInstallerUpgradeCode)
            {
                return false;
            }
            IProduct baseInstalledProduct = GetBaseProduct(productList, baseInstallerUpgradeCode, languageCode, baseProducType);
            if (null == baseInstalledProduct)
            {
                LoggerManager.GetLogger().Debug("IsUpdateApplicable (): No base product found for TargetUpgradeCode={0}, Language={1}, TargetType={2}", baseInstallerUpgradeCode, languageCode, baseProducType.ToString());
                return false;
            }
            LoggerManager.GetLogger().Debug("IsUpdateApplicable (): Found base product Name={0}, UpgradeCode={1}", baseInstalledProduct.GetName(), baseInstalledProduct.GetUpgradeCode());

            // An empty classification is treated as a security update, which selects the direct
            // version comparison below.
            Classfication updateClassification = Classfication.CLASSIFICATION_SECURITY_UPDATE;
            if (false == String.IsNullOrEmpty(responseItem.Classification))
            {
                LoggerManager.GetLogger().Info("UpdateClient::IsValidUpdate ({0}): UpdateName={1}, ClassificationString={2}, ClassificationProvided={3}", responseItem.PackageID, responseItem.DeliverableName, responseItem.Classification, responseItem.Classification);
                updateClassification = Patch.GetClassificationFromString(responseItem.Classification);
                LoggerManager.GetLogger().Info("UpdateClient::IsValidUpdate ({0}): UpdateName={1}, ClassificationString={2}, ClassificationDetected={3}", responseItem.PackageID, responseItem.DeliverableName, responseItem.Classification, updateClassification.ToString());
            }

            // Check if the update is already installed -->
            bool UpdateInstalled = QueryWindowsInstaller.IsUpdateInstalled(installerUpgradeCode, version, languageCode, updateClassification, baseProducType);
            // The installed check uses the update's own upgrade code, version and language
            // together with the classification and the base product type.
            if (UpdateInstalled)
            {
                LoggerManager.GetLogger().Info("UpdateClient::IsValidUpdate ({0}): Skipping this Update is already installed. UpgradeCode={1}; ProductVersion={2}", responseItem.PackageID, responseItem.UpgradeCode, responseItem.VersionString);
                return false;
            }

            Version installedVersion = null;
            if (false == baseInstalledProduct.GetVersion(out installedVersion))
            {
                return false;
            }
            Version targetProductVersion = null;
            // An unparsable TargetProductVersion is only logged and stays null. That matters only
            // outside the three classifications listed below, where null means false.
            try
            {
                targetProductVersion = new Version(responseItem.TargetProductVersion);
            }
            catch(Exception e)
            {
                LoggerManager.GetLogger().Info("UpdateClient::IsValidUpdate ({0}): Cannot cast TargetProductVersion. UpgradeCode={1}; TargetProductVersion={2}, {3}", responseItem.PackageID, responseItem.UpgradeCode, responseItem.TargetProductVersion, e.ToString());
            }

            if (updateClassification == Classfication.CLASSIFICATION_SECURITY_UPDATE || updateClassification == Classfication.CLASSIFICATION_UPDATE || updateClassification == Classfication.CLASSIFICATION_CRITICALUPDATE)
            {
                if (installedVersion < version)
                {
                    return true;
                }
                return false;
            }
            else
            {
                if (null != targetProductVersion)
                {
                    if (GetThreeFieldVersion(installedVersion) == GetThreeFieldVersion(targetProductVersion))
                    {
                        return true;
                    }
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Callers compare the results with ==, which compares Version values field by field, so
        /// only major, minor and build decide.
        /// </summary>
        private static Version GetThreeFieldVersion(Version inVersion)
        {
            // The revision field is forced to 0. A Version with only two fields has Build -1,
            // which is treated as 0 because the constructor rejects negative values.
            return new Version(inVersion.Major, inVersion.Minor, Math.Max(inVersion.Build, 0), 0);
        }

        /// <summary>
        /// Splits one name=value command into a pair, trimming whitespace and then surrounding
        /// double quotes from each side. Input without exactly one '=' yields two empty strings.
        /// Example: ' "SilentArgument" = "/qn" ' gives (SilentArgument, /qn), while 'A=B=C' gives
        /// empty strings.
        /// </summary>
        private static Tuple<string, string> GetNameValue(string commandStr)
        {
            Tuple<string, string> nameValue = new Tuple<string, string>(string.Empty, string.Empty);
            if (string.IsNullOrEmpty(commandStr))
            {
                return nameValue;
            }
            commandStr = commandStr.Trim();
            if (string.IsNullOrEmpty(commandStr))
            {
                return nameValue;
            }
            string[] arrSeparators = commandStr.Split(new char[] { '=' });
            if (arrSeparators.Length != 2)
            {
                return nameValue;
            }
            string name = arrSeparators[0].Trim();
            string value = arrSeparators[1].Trim();
            string newName = name.Trim(new char[] { '"' });
            return new Tuple<string, string>(newName, value.Trim(new char[] { '"' }));
        }

        /// <summary>
        /// Reads the semicolon-separated PackageCommands string into the item and returns the same
        /// item. SILENTARGUMENT and LOGFORMATTEDARGUMENT, matched without case, fill their own
        /// properties, and a later entry replaces an earlier one. Any other pair is appended to
        /// CommandLineArgs as its trimmed original text, quotes included. Entries lacking a name or
        /// value are dropped. Example: 'SilentArgument=/qn;REBOOT=ReallySuppress' sets
        /// SilentParameter to /qn and adds REBOOT=ReallySuppress.
        /// </summary>
        private static ProductUpdateItem AddPackageCommands(ProductUpdateItem productUpdateItem, string packageCommands)
        {
            if (string.IsNullOrEmpty(packageCommands))
            {
                return productUpdateItem;
            }
            string[] commands = packageCommands.Split(new char[] { ';' });
            if (commands == null || commands.Length == 0)
            {
                return productUpdateItem;
            }
            foreach (string item in commands)
            {
                Tuple<string, string> nameValue = GetNameValue(item);
                if (!string.IsNullOrEmpty(nameValue.Item1) && !string.IsNullOrEmpty(nameValue.Item2))
                {
                    if (nameValue.Item1.ToUpper() == "SILENTARGUMENT")
                        productUpdateItem.SilentParameter = nameValue.Item2;
                    else if (nameValue.Item1.ToUpper() == "LOGFORMATTEDARGUMENT")
                        productUpdateItem.FormattedLogParameter = nameValue.Item2;
                    else
                        productUpdateItem.CommandLineArgs.Add(item.Trim());
                }
            }
            return productUpdateItem;
        }

        /// <summary>
        /// Reads the region code from app settings. Returns false with urlRegion 0 when the setting
        /// is missing, empty or not an int, and the default endpoint lookup is then used.
        /// </summary>
        private static bool GetUpdateServiceRegion(out int urlRegion)
        {
            urlRegion = 0;
            string regionStr = ConfigurationManager.AppSettings[KEY_BENTLEY_BDDI_REGION];
            if(String.IsNullOrEmpty(regionStr))
            {
                return false;
            }

            try
            {
                urlRegion = Convert.ToInt32(regionStr);
                return true;
            }
            catch(Exception e)
            {
                LoggerManager.GetLogger().Error("UpdateService::GetBUDDIURL () Cannot cast  {0} to int for BUDDI URL region. Excetion={1}", regionStr, e.ToString());
            }
            return false;
        }

        /// <summary>
        /// For region 102 only, adds a handler to the process-wide ServicePointManager callback;
        /// the handler accepts a server certificate only when there were no SSL policy errors. The
        /// += appends another handler each time the endpoint is resolved for that region, and each
        /// handler stays for the rest of the process.
        /// </summary>
        private static void SetCertificateValidation(int urlRegion)
        {
            if(QA_BUDDI_REGION == urlRegion)
            {
                ServicePointManager.ServerCertificateValidationCallback += (sender, cert, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;
            }            
        }

        /// <summary>
        /// Resolves the update service endpoint through BUDDIClient, using the region-specific
        /// lookup when a valid region is configured and adding the certificate handler after it.
        /// Any exception yields an empty string, which the caller treats as no endpoint unless a
        /// local response is configured.
        /// </summary>
        private static string GetBUDDIURL()
        {
            string approverUrl = string.Empty;
            try
            {
                using (BUDDIClient buddiClient = new BUDDIClient())
                {
                    int urlRegion = 0;

                    if(GetUpdateServiceRegion(out urlRegion))
                    {
                        approverUrl = buddiClient.GetUrl(BUDDI_KEY_UPDATE_URL, urlRegion);
                        SetCertificateValidation(urlRegion);
                    }
                    else
                    {
                        approverUrl = buddiClient.GetUrl(BUDDI_KEY_UPDATE_URL);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerManager.GetLogger().Error("UpdateService::GetBUDDIURL () Cannot get BUDDI URL Update Service. Exception={0}", ex.ToString());
            }
            return approverUrl;
        }

        /// <summary>
        /// Posts the JSON request once and returns the response body, recording status codes on
        /// serviceResult. Returns an empty string when anything throws, which the caller's retry
        /// loop counts as a failed attempt.
        /// </summary>
        private static string CallUpdateService(string url, string token,  object apiObject, UpdateServiceResult serviceResult)
        {
            string responseTxt = string.Empty;
            try
            {
                // Creates and disposes a new handler and client per attempt. Responses may be gzip
                // or deflate compressed, at most two redirects are followed, the buffered body is
                // limited to 1 MB, and the call times out after 30 seconds.
                using (var requestHanlder = new WebRequestHandler() { AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate, PreAuthenticate = true, AllowAutoRedirect = true, MaxAutomaticRedirections = 2 })
                {                 
                    using (var client = new HttpClient(requestHanlder)
                    {
                        BaseAddress = new Uri(url),
                        MaxResponseContentBufferSize = 1048576,
                        Timeout = TimeSpan.FromSeconds(30),
                    })
                    {
                        client.DefaultRequestHeaders.Add("Keep-Alive", "false");
                        // The token goes in the Authorization header under the scheme Token; when
                        // it is null, the header carries the scheme alone.
                        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Token", token);                        
                        client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                        StringContent content = null;
                        if (null != apiObject)
                        {
                            // Encoding.Default is the system ANSI code page on .NET Framework. A
                            // body is built only when a request object exists; otherwise the post
                            // has no content.
                            content = new StringContent(JsonConvert.SerializeObject(apiObject), Encoding.Default, "application/json");                            
                        }

                        // Blocking on Result wraps failures such as timeouts in an
                        // AggregateException, which reaches the general catch below. The status
                        // code is recorded and the body read whatever the status, so an error
                        // reply with a body still ends the retry loop.
                        var httpResponse = client.PostAsync("", content).Result;
                        serviceResult.ServiceErrorCode = httpResponse.StatusCode;
                        responseTxt = httpResponse.Content.ReadAsStringAsync().Result;                        
                    }                    
                }
            }
            catch (ProtocolException pe)
            {
                // A ProtocolException marks the connection as OK and stores its HResult as the
                // service error code instead.
                serviceResult.ServiceConnectionErrorCode = HttpStatusCode.OK;
                LoggerManager.GetLogger().Error("CallUpdateService (): Cannot connect to internet, as proxy authentication is required {0}", Utils.PrintAllExceptions(pe));

                try
                {
                    serviceResult.ServiceErrorCode = (HttpStatusCode)pe.HResult;
                }
                catch (Exception e)
                {
                    LoggerManager.GetLogger().Error("CallUpdateService (): cannot cast error code {0} to HttpStatusCode. Error {1}", pe.HResult, Utils.PrintAllExceptions(e));
                    serviceResult.ServiceErrorCode = HttpStatusCode.Unauthorized;
                }
            }
            catch (Exception ex)
            {
                // Any other exception marks the service as OK and stores its HResult as the
                // connection code. A nonzero HResult makes the caller stop with no items once the
                // retries end.
                serviceResult.ServiceErrorCode = HttpStatusCode.OK;
                try
                {
                    serviceResult.ServiceConnectionErrorCode = (HttpStatusCode)ex.HResult;
                }
                catch(Exception e)
                {
                    LoggerManager.GetLogger().Error("CallUpdateService (): cannot cast error code {0} to HttpStatusCode. Error {1}", ex.HResult, Utils.PrintAllExceptions(e));
                    serviceResult.ServiceErrorCode = HttpStatusCode.RequestTimeout;
                }
                LoggerManager.GetLogger().Error("CallUpdateService (): Failed with error {0}", ex.ToString());
            }

            return responseTxt;
        }
    }
}
