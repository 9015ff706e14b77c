/*
 * Extension methods translate between the client API's model types and the service models imported
 * under the LicensingModels alias, in both directions. Outgoing converters turn client interfaces
 * such as products, client attributes, peek and batch info and proxy settings into service
 * objects. Incoming converters turn service responses, product info, contracts and checkout
 * replies back into client types. Every converter whose input can be null returns null for it and
 * otherwise copies properties one by one. Enum values cross the boundary either by a direct cast
 * or by a scan over the target enum's values, and proxy passwords are encrypted on the way out and
 * decrypted on the way in through Extensions.
 */
using System;
using System.Collections.Generic;
using Bentley.Licensing.Client.API.V1.Interface;
using Bentley.Licensing.Client.API.Utils;
using LicensingModels = Bentley.Licensing.ServiceInterface.V1;

namespace Bentley.Licensing.Client.API.V1
{
    static class ModelExtensions
    {
        public static LicensingModels.Product ConvertProduct(this IProduct fromProduct)
        {
            if (fromProduct == null)
            {
                return null;
            }
            return new LicensingModels.Product { Id = fromProduct.Id, FeatureString = fromProduct.FeatureString, Version = fromProduct.Version, Name = fromProduct.Name };
        }

        /// <summary>
        /// A plain numeric cast, so both ServiceLogLevel enums must keep the same underlying
        /// values; a value with no matching member passes through unchanged instead of failing.
        /// </summary>
        public static LicensingModels.ServiceLogLevel ConvertLogLevel(this ServiceLogLevel fromLogLevel)
        {
            return (LicensingModels.ServiceLogLevel)fromLogLevel;
        }

        public static LicensingModels.ClientAttribute ConvertClientAttribute(this IClientAttribute fromClientAttribute)
        {
            if (fromClientAttribute == null)
            {
                return null;
            }
            return new LicensingModels.ClientAttribute { Key = fromClientAttribute.Key, Value = fromClientAttribute.Value, Metadata = fromClientAttribute.Metadata };
        }

        /// <summary>
        /// Each element goes through ConvertClientAttribute, so a null element becomes a null entry
        /// in the list. An empty array gives an empty list, while a null array gives null.
        /// </summary>
        public static List<LicensingModels.ClientAttribute> ConvertClientAttributes(this IClientAttribute[] fromClientAttributes)
        {
            if (fromClientAttributes == null)
            {
                return null;
            }
            List<LicensingModels.ClientAttribute> returnList = new List<LicensingModels.ClientAttribute>();

            fromClientAttributes.ForEach(ca => returnList.Add(ConvertClientAttribute(ca)));
            return returnList;
        }

        /// <summary>
        /// Same mapping as the array overload, but the collection is first copied with ToList so
        /// the list's ForEach can be used.
        /// </summary>
        public static List<LicensingModels.ClientAttribute> ConvertClientAttributes(this ClientAttributeCollection fromClientAttributes)
        {
            if (fromClientAttributes == null)
            {
                return null;
            }

            List<LicensingModels.ClientAttribute> returnList = new List<LicensingModels.ClientAttribute>();

            fromClientAttributes.ToList().ForEach(ca => returnList.Add(ConvertClientAttribute(ca)));
            return returnList;
        }

        /// <summary>
        /// Maps the client's three-state flag to a nullable bool: Unspecified gives null, True
        /// gives true, and False or any other numeric value gives false. The bool? overload further
        /// down is its inverse, so Unspecified, True and False survive a round trip.
        /// </summary>
        private static bool? ConvertOptionalBool(OptionalBool from)
        {
            switch (from)
            {
                case OptionalBool.Unspecified:
                    return null;
                case OptionalBool.True:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// LicenseType is cast directly rather than through ConvertType, so an unmatched value is
        /// passed through as its number instead of falling back to the default member.
        /// </summary>
        public static LicensingModels.PeekEntitlementInfo ConvertPeekEntitlementInfo(this IPeekEntitlementInfo fromPeekInfo)
        {
            if (fromPeekInfo == null)
            {
                return null;
            }
            return new LicensingModels.PeekEntitlementInfo
            {
                ProductId = fromPeekInfo.ProductId,
                Features = fromPeekInfo.Features,
                Version = fromPeekInfo.Version,
                LicenseType = (LicensingModels.LicenseType)fromPeekInfo.LicenseType
            };
        }

        /// <summary>
        /// Every property is assigned as is, with no enum conversion, so LicenseType and
        /// LicenseStatus must already have the service model's types.
        /// </summary>
        public static LicensingModels.BatchLicenseInfo ConvertBatchStartInfo(this IBatchLicenseInfo fromBatchStartInfo)
        {
            if (fromBatchStartInfo == null)
            {
                return null;
            }
            return new LicensingModels.BatchLicenseInfo
            {
                ProductId = fromBatchStartInfo.ProductId,
                Features = fromBatchStartInfo.Features,
                Version = fromBatchStartInfo.Version,
                LicenseType = fromBatchStartInfo.LicenseType,
                LicenseStatus = fromBatchStartInfo.LicenseStatus,
                usageId = fromBatchStartInfo.usageId
            };
        }

        /// <summary>
        /// Turns the service's integer status code into a LicenseStatusCode and copies the message
        /// and usage id. Status is dereferenced without a check, so a response with a null Status
        /// throws NullReferenceException.
        /// </summary>
        public static StartLicenseStatus ToStartLicenseStatus(this LicensingModels.StartLicenseResponse fromResponse)
        {
            if (fromResponse == null)
                return null;
            // Fallback when no member matches; for example, a server code of 999 with no such
            // member in the enum is reported as Ok.
            LicenseStatusCode code = LicenseStatusCode.Ok;

            // Linear scan over all members; if several members share the code, the last one
            // returned by Enum.GetValues wins.
            foreach (LicenseStatusCode statusCode in Enum.GetValues(typeof(LicenseStatusCode)))
            {
                if ((int)statusCode == fromResponse.Status.Code)
                    code = statusCode;
            }

            // A response without a usage id gets Guid.Empty rather than null.
            return new StartLicenseStatus
            {
                Code = code,
                Message = fromResponse.Status.Message,
                UsageId = fromResponse.UsageId ?? Guid.Empty
            };
        }

        /// <summary>
        /// Maps by numeric value, so a service status with no client member becomes
        /// default(LicenseStatusCode), the zero value, not the explicit Ok used by
        /// ToStartLicenseStatus.
        /// </summary>
        public static LicenseStatusCode ConvertStatus(this LicensingModels.LicenseStatus licenseStatus)
        {
            return ConvertToEnumValue<LicenseStatusCode>((int)licenseStatus);
        }

        /// <summary>
        /// Service to client license type, matched by numeric value.
        /// </summary>
        public static LicenseType ConvertType(this LicensingModels.LicenseType licenseType)
        {
            return ConvertToEnumValue<LicenseType>((int)licenseType);
        }

        /// <summary>
        /// Client to service license type, the reverse of the overload above, also matched by
        /// numeric value.
        /// </summary>
        public static LicensingModels.LicenseType ConvertType(this LicenseType licenseType)
        {
            return ConvertToEnumValue<LicensingModels.LicenseType>((int)licenseType);
        }

        /// <summary>
        /// Returns the member of T whose value equals fromVal, or default(T), the zero value, when
        /// none matches. The (int) unboxing needs T to be an enum with an int underlying type; any
        /// other type makes the cast throw InvalidCastException.
        /// </summary>
        private static T ConvertToEnumValue<T>(int fromVal)
        {
            T rtnVal = default(T);

            foreach (object val in Enum.GetValues(typeof(T)))
            {
                if ((int)val == fromVal)
                    rtnVal = (T)val;
            }
            return rtnVal;
        }

        /// <summary>
        /// Same code lookup as ToStartLicenseStatus, with the same Ok fallback and null-Status
        /// precondition, but builds a ProjectStatus from a ProjectResponse.
        /// </summary>
        public static ProjectStatus ToStartProjectStatus(this LicensingModels.ProjectResponse fromResponse)
        {
            if (fromResponse == null)
                return null;
            LicenseStatusCode code = LicenseStatusCode.Ok;

            foreach (LicenseStatusCode statusCode in Enum.GetValues(typeof(LicenseStatusCode)))
            {
                if ((int)statusCode == fromResponse.Status.Code)
                    code = statusCode;
            }

            return new ProjectStatus
            {
                Code = code,
                Message = fromResponse.Status.Message,
                UsageId = fromResponse.UsageId ?? Guid.Empty
            };
        }

        /// <summary>
        /// The four flags go through the OptionalBool to bool? overload, so Unspecified reaches the
        /// service as null.
        /// </summary>
        public static LicensingModels.ProxyInfo ConvertProxyInfo(this IProxyInfo fromProxyInfo)
        {
            if (fromProxyInfo == null)
            {
                return null;
            }
            // Password starts as null so that only an encrypted value, never the plain text, is
            // set on the outgoing object.
            LicensingModels.ProxyInfo return_info = new LicensingModels.ProxyInfo
            {
                UseProxy = ConvertOptionalBool(fromProxyInfo.UseProxy),
                ProxyName = fromProxyInfo.ProxyName,
                NeedsAuthentication = ConvertOptionalBool(fromProxyInfo.NeedsAuthentication),
                Username = fromProxyInfo.Username,
                Password = null,
                UseSystemProxy = ConvertOptionalBool(fromProxyInfo.UseSystemProxy),
                UseDefaultCredentials = ConvertOptionalBool(fromProxyInfo.UseDefaultCredentials)
            };
            // Only null is skipped, so an empty or whitespace password is still encrypted. The
            // incoming converter skips those, so such a password comes back as null after a round
            // trip.
            if (fromProxyInfo.Password != null)
            {
                return_info.Password = Extensions.Encrypt(fromProxyInfo.Password);
            }
            return return_info;
        }

        public static IProxyInfo ConvertProxyInfo(this LicensingModels.ProxyInfo fromProxyInfo)
        {
            if (fromProxyInfo == null)
            {
                return null;
            }
            // UseDefaultCredentials is read back here, as the outgoing converter sets it.
            ProxyInfo return_info = new ProxyInfo();
            // These flags use the bool? to OptionalBool overload, so a null from the service
            // becomes Unspecified.
            return_info.UseProxy = ConvertOptionalBool(fromProxyInfo.UseProxy);
            return_info.UseSystemProxy = ConvertOptionalBool(fromProxyInfo.UseSystemProxy);
            return_info.ProxyName = fromProxyInfo.ProxyName;
            return_info.NeedsAuthentication = ConvertOptionalBool(fromProxyInfo.NeedsAuthentication);
            return_info.Username = fromProxyInfo.Username;
            return_info.Password = null;
            return_info.UseDefaultCredentials = ConvertOptionalBool(fromProxyInfo.UseDefaultCredentials);
            // Decrypts only a non-blank value, which keeps Decrypt from being called on null or
            // whitespace.
            if (!String.IsNullOrWhiteSpace(fromProxyInfo.Password))
            {
                return_info.Password = Extensions.Decrypt(fromProxyInfo.Password);
            }
            return return_info;
        }

        /// <summary>
        /// Inverse of the first ConvertProduct; it copies the same four fields into the client
        /// Product.
        /// </summary>
        public static IProduct ConvertProduct(this LicensingModels.Product fromProduct)
        {
            if (fromProduct == null)
            {
                return null;
            }
            return new Product { Id = fromProduct.Id, FeatureString = fromProduct.FeatureString, Version = fromProduct.Version, Name = fromProduct.Name };
        }

        /// <summary>
        /// Builds a client Product from product info. Status holds the raw numeric value of
        /// LastLicenseStatus and does not go through ConvertStatus.
        /// </summary>
        public static IProduct ConvertProductInfoToProduct(this LicensingModels.ProductInfo fromProductInfo)
        {
            if (fromProductInfo == null) return null;
            return new Product
            {
                Id = fromProductInfo.ProductId,
                FeatureString = fromProductInfo.FeatureString,
                Version = fromProductInfo.ProductVersion,
                Name = fromProductInfo.ProductName,
                Status = (int)fromProductInfo.LastLicenseStatus
            };
        }

        /// <summary>
        /// Builds the full client ProductInfo view. LicenseType and LastLicenseStatus are
        /// converted, and the other properties are copied unchanged.
        /// </summary>
        public static ProductInfo ConvertProductInfo(this LicensingModels.ProductInfo fromProduct)
        {
            if (fromProduct == null)
                return null;
            // The license type arrives as a tuple: Item1 is mapped by value through ConvertType
            // and the Item2 string is kept as is. A null tuple throws here.
            Tuple<LicenseType, string> licenseType = new Tuple<LicenseType, string>(fromProduct.LicenseType.Item1.ConvertType(), fromProduct.LicenseType.Item2);

            return new ProductInfo
            {
                FeatureString = fromProduct.FeatureString,
                Access = fromProduct.Access,
                AllowedOffline = fromProduct.AllowedOffline,
                ExpirationDate = fromProduct.ExpirationDate,
                ImsId = fromProduct.ImsId,
                LastUpdateTime = fromProduct.LastUpdateTime,
                LicenseType = licenseType,
                ProductId = fromProduct.ProductId,
                ProductName = fromProduct.ProductName,
                ProductVersion = fromProduct.ProductVersion,
                Username = fromProduct.Username,
                Reserved = fromProduct.Reserved,
                AlertingStatus = fromProduct.AlertingStatus,
                LastLicenseStatus = new LicenseStatus { Code = fromProduct.LastLicenseStatus.ConvertStatus(), Message = "" },
                OfflineRemaining = fromProduct.OfflineRemaining
            };
        }

        private static OptionalBool ConvertOptionalBool(bool? from)
        {
            if (!from.HasValue)
            {
                return OptionalBool.Unspecified;
            }
            return from.Value ? OptionalBool.True : OptionalBool.False;
        }

        /// <summary>
        /// Copies the contract's scalar fields, then converts its products.
        /// </summary>
        public static ContractInfo ConvertContract(this LicensingModels.ContractInfo fromContract)
        {
            if (fromContract == null) return null;

            var rtnValue = new ContractInfo
            {
                Id = fromContract.Id,
                UltimateSAPId = fromContract.UltimateSAPId,
                UltimateId = fromContract.UltimateId,
                Type = fromContract.Type,
                UltimateName = fromContract.UltimateName,
                UltimateReferenceId = fromContract.UltimateReferenceId,
                HasCSS = fromContract.HasCSS,
                OnHold = fromContract.OnHold,
                SubscriptionEndDate = fromContract.SubscriptionEndDate, 
                DisplayName = fromContract.DisplayName, 
                HoldEndDate = fromContract.HoldEndDate, 
                IsBentley = fromContract.IsBentley, 
                CommercialProgram = fromContract.CommercialProgram, 
                LicensingMode = fromContract.LicensingMode, 
                SalesOU = fromContract.SalesOU, 
                Version = fromContract.Version
            };

            // Each contract product goes through the ContractProductInfo overload of
            // ConvertProduct, so null entries are added to Products as null.
            fromContract.Products.ForEach(p => rtnValue.Products.Add(p.ConvertProduct()));
            return rtnValue;
        }

        /// <summary>
        /// Straight field copy of one contract product line.
        /// </summary>
        public static ContractProductInfo ConvertProduct(this LicensingModels.ContractProductInfo fromProduct)
        {
            if (fromProduct == null) return null;

            return new ContractProductInfo
            {
                FeatureString = fromProduct.FeatureString,
                CountryISO = fromProduct.CountryISO,
                UltimateSAPId = fromProduct.UltimateSAPId,
                Quantity = fromProduct.Quantity,
                SAPId = fromProduct.SAPId,
                Id = fromProduct.Id,
                Name = fromProduct.Name,
                Type = fromProduct.Type,
            };
        }

        /// <summary>
        /// Straight copy, except that the service's PractitionerLicenseId is stored as
        /// PractitionerId.
        /// </summary>
        public static AvailableCheckoutResponse ConvertAvailableCheckoutResponse(this LicensingModels.AvailableCheckoutResponse fromCheckoutResponse)
        {
            if (fromCheckoutResponse == null) return null;

            return new AvailableCheckoutResponse
            {
                ProductID = fromCheckoutResponse.ProductID, 
                FeatureString = fromCheckoutResponse.FeatureString, 
                ProductName = fromCheckoutResponse.ProductName,
                MaxQuantity = fromCheckoutResponse.MaxQuantity, 
                AvailableQuantity = fromCheckoutResponse.AvailableQuantity, 
                CheckoutMaxDate = fromCheckoutResponse.CheckoutMaxDate, 
                PractitionerId = fromCheckoutResponse.PractitionerLicenseId, 
                CappedPractitioner = fromCheckoutResponse.CappedPractitioner
            };
        }
    }
}
