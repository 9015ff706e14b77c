/*
 * Translates licensing values between the service-interface contract types and the
 * LicenseManagement, Common and UsageLogging types, in both directions where both exist. Enum
 * conversions other than ProductType go through one shared helper that matches members by integer
 * value, so those pairs stay compatible only while their numeric values line up. Object
 * conversions return null for null input and otherwise build a new target object by copying fields
 * one by one. Contract conversion reuses the contract-product conversion for each nested product,
 * and peek-entitlement conversion reuses the license-type enum conversion.
 */
using Bentley.Cloud.ThickClient;
using Bentley.Licensing.ServiceInterface.V1;
using System;
using System.Collections.Generic;

namespace Bentley.Licensing.Service.License
{
    internal static class LicenseExtensions
    {
        /// <summary>
        /// Maps by explicit member names rather than numeric value, so the two ProductType enums
        /// may number their members differently. Any source value without a case here, including
        /// future members, yields LicenseManagement.ProductType.None.
        /// </summary>
        public static LicenseManagement.ProductType ConvertType(this ServiceInterface.V1.ProductType ProductType)
        {
            LicenseManagement.ProductType convertedPolicyValue = LicenseManagement.ProductType.None;

            switch (ProductType)
            {
                case ServiceInterface.V1.ProductType.LocalConnect:
                    convertedPolicyValue = LicenseManagement.ProductType.LocalConnect;
                    break;
                case ServiceInterface.V1.ProductType.ConnectExtension:
                    convertedPolicyValue = LicenseManagement.ProductType.ConnectExtension;
                    break;
                case ServiceInterface.V1.ProductType.Server:
                    convertedPolicyValue = LicenseManagement.ProductType.Server;
                    break;
                default:
                    break;
            }
            return convertedPolicyValue;
        }

        /// <summary>
        /// Goes through ConvertToEnumValue, so a status whose integer value has no counterpart in
        /// the target enum comes back as default(LicenseStatus) rather than failing.
        /// </summary>
        public static LicenseStatus ConvertStatus(this LicenseManagement.LicenseStatus licenseStatus)
        {
            return ConvertToEnumValue<LicenseStatus>((int)licenseStatus);
        }

        public static LicenseType ConvertType(this LicenseManagement.LicenseType licenseType)
        {
            return ConvertToEnumValue<LicenseType>((int)licenseType);
        }

        /// <summary>
        /// Inverse of the overload above; a round trip keeps a value only if both enums define a
        /// member with the same integer value.
        /// </summary>
        public static LicenseManagement.LicenseType ConvertType(this LicenseType licenseType)
        {
            return ConvertToEnumValue<LicenseManagement.LicenseType>((int)licenseType);
        }

        public static ProductMode ConvertMode(this LicenseManagement.ProductMode productMode)
        {
            return ConvertToEnumValue<ProductMode>((int)productMode);
        }

        public static LicenseManagement.ProductMode ConvertMode(this ProductMode productMode)
        {
            return ConvertToEnumValue<LicenseManagement.ProductMode>((int)productMode);
        }

        /// <summary>
        /// Same integer matching as the other overloads, applied between the Common and
        /// service-interface reset modes.
        /// </summary>
        public static FlsResetMode ConvertMode(this Common.FlsResetMode flsResetMode)
        {
            return ConvertToEnumValue<FlsResetMode>((int)flsResetMode);
        }

        public static Common.FlsResetMode ConvertMode(this FlsResetMode flsResetMode)
        {
            return ConvertToEnumValue<Common.FlsResetMode>((int)flsResetMode);
        }

        /// <summary>
        /// Scans every member of T and keeps the last one whose integer value equals fromVal. For
        /// example, fromVal 2 returns whichever member of T is numbered 2, while fromVal 7 with no
        /// such member returns default(T), the zero value. The (int)val unboxing assumes T is an
        /// enum whose underlying type is int.
        /// </summary>
        private static T ConvertToEnumValue<T>(int fromVal)
        {
            T returnVal = default(T);
            // The loop does not stop at the first match, so when several members of T share a
            // value, the one listed last by Enum.GetValues is returned.
            foreach (var val in Enum.GetValues(typeof(T)))
            {
                if ((int)val == fromVal)
                {
                    returnVal = (T)val;
                }
            }
            return returnVal;
        }

        public static Product ConvertProduct(this LicenseManagement.Product fromProduct)
        {
            if (fromProduct == null)
                return null;

            // A null Version stays null instead of being formatted through GetVersionString.
            return new Product
            {
                Id = fromProduct.Id,
                FeatureString = fromProduct.FeatureString,
                Version = (fromProduct.Version == null) ? null : fromProduct.Version.GetVersionString(),
                Name = fromProduct.Name
            };
        }

        public static LicenseManagement.Product ConvertProduct(this Product fromProduct)
        {
            if (fromProduct == null)
                return null;

            // The string version is handed straight to the Cloud.ThickClient.Version constructor;
            // this overload does not check that string for null.
            return new LicenseManagement.Product
            {
                Id = fromProduct.Id,
                FeatureString = fromProduct.FeatureString,
                Version = new Cloud.ThickClient.Version(fromProduct.Version),
                Name = fromProduct.Name
            };
        }

        public static ContractInfo ConvertContract(this LicenseManagement.ContractInfo fromContract)
        {
            if (fromContract == null)
                return null;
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
            // Each nested product is converted with the ContractProductInfo overload below, so a
            // null entry in the source list becomes a null entry in the result.
            fromContract.Products.ForEach(p => rtnValue.Products.Add(ConvertProduct(p)));
            return rtnValue;
        }

        public static ContractProductInfo ConvertProduct(this LicenseManagement.ContractProductInfo fromProduct)
        {
            if (fromProduct == null)
                return null;

            return new ContractProductInfo
            {
                FeatureString = fromProduct.FeatureString,
                CountryISO = fromProduct.CountryISO,
                UltimateSAPId = fromProduct.UltimateSAPId,
                Quantity = fromProduct.Quantity,
                SAPId = fromProduct.SAPId,
                Id = fromProduct.Id,
                Name = fromProduct.Name,
                Type = fromProduct.Type
            };
        }

        public static LicenseManagement.ProxyInfo ConvertProxyInfo(this ServiceInterface.V1.ProxyInfo fromProxyInfo)
        {
            if (fromProxyInfo == null)
                return null;

            return new LicenseManagement.ProxyInfo
            {
                UseProxy = fromProxyInfo.UseProxy,
                UseSystemProxy = fromProxyInfo.UseSystemProxy,
                ProxyName = fromProxyInfo.ProxyName,
                NeedsAuthentication = fromProxyInfo.NeedsAuthentication,
                Username = fromProxyInfo.Username,
                Password = fromProxyInfo.Password
            };
        }

        /// <summary>
        /// This direction also copies UseDefaultCredentials, which the opposite overload above does
        /// not set.
        /// </summary>
        public static ServiceInterface.V1.ProxyInfo ConvertProxyInfo(this LicenseManagement.ProxyInfo fromProxyInfo)
        {
            if (fromProxyInfo == null)
                return null;

            return new ServiceInterface.V1.ProxyInfo
            {
                UseProxy = fromProxyInfo.UseProxy,
                UseSystemProxy = fromProxyInfo.UseSystemProxy,
                ProxyName = fromProxyInfo.ProxyName,
                NeedsAuthentication = fromProxyInfo.NeedsAuthentication,
                Username = fromProxyInfo.Username,
                Password = fromProxyInfo.Password,
                UseDefaultCredentials = fromProxyInfo.UseDefaultCredentials
            };
        }

        public static AvailableCheckoutResponse ConvertAvailableCheckoutResponse(this UsageLogging.ApiContracts.Checkout.AvailableCheckoutResponse fromCheckoutResponse)
        {
            if (fromCheckoutResponse == null)
                return null;

            return new ServiceInterface.V1.AvailableCheckoutResponse
            {
                PractitionerLicenseId = fromCheckoutResponse.PractitionerLicenseId ?? Guid.Empty,
                ProductID = fromCheckoutResponse.ProductID,
                FeatureString = fromCheckoutResponse.FeatureString,
                ProductName = fromCheckoutResponse.ProductName,
                MaxQuantity = fromCheckoutResponse.MaxQuantity,
                AvailableQuantity = fromCheckoutResponse.AvailableQuantity,
                CheckoutMaxDate = fromCheckoutResponse.CheckoutMaxDate,
                CappedPractitioner = fromCheckoutResponse.CappedPractitioner
            };
        }

        public static PeekEntitlementInfo ConvertPeekEntitlementInfo(this LicenseManagement.Utils.PeekEntitlementInfo fromPeekInfo)
        {
            if (fromPeekInfo == null)
                return null;

            return new PeekEntitlementInfo
            {
                ProductId = fromPeekInfo.ProductId,
                Features = fromPeekInfo.Features,
                Version = fromPeekInfo.Version,
                LicenseType = fromPeekInfo.LicenseType.GetValueOrDefault(LicenseManagement.LicenseType.None).ConvertType()
            };
        }

        public static LicenseManagement.Utils.PeekEntitlementInfo ConvertPeekEntitlementInfo(this PeekEntitlementInfo fromPeekInfo)
        {
            if (fromPeekInfo == null)
                return null;

            return new LicenseManagement.Utils.PeekEntitlementInfo
            {
                ProductId = fromPeekInfo.ProductId,
                Features = fromPeekInfo.Features,
                Version = fromPeekInfo.Version,
                LicenseType = fromPeekInfo.LicenseType.ConvertType()
            };
        }
    }
}
