/*
 * Provides extension methods for date-range checks, a JSON-based byte round trip, mappings from
 * database and entitlement entity types to service-interface types, and list batching.
 * ConvertToByteArray serializes an object to JSON and writes it as a length-prefixed string.
 * ConvertToObject reads that same layout back, so the two methods work as a pair. ConvertContract
 * copies the scalar fields, then maps each product through the ContractEntities overload of
 * ConvertProduct. The mapping methods and ConvertToByteArray return null for a null input.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Bentley.Licensing.Database;
using ContractInfo = Bentley.Licensing.ServiceInterface.V1.ContractInfo;
using ContractProductInfo = Bentley.Licensing.ServiceInterface.V1.ContractProductInfo;
using Bentley.Entitlement.ContractEntities;

namespace Bentley.Licensing.LicenseManagement
{
    /// <summary>
    /// Entitlement System Extensions class
    /// </summary>
    public static class Extensions
    {
        public static bool IsBetween(this DateTime dateToCheck, DateTime lowerBound, DateTime upperBound)
        {
            // The range is half-open: lowerBound is included and upperBound is not, so with bounds
            // 10:00 and 11:00 a time of 10:00 returns true while 11:00 returns false.
            return dateToCheck >= lowerBound && dateToCheck < upperBound;
        }

        public static bool IsBetween(this DateTime? dateToCheck, DateTime lowerBound, DateTime upperBound)
        {
            // Lifted comparisons on a null DateTime? yield false, so a null date is never inside
            // any range.
            return dateToCheck >= lowerBound && dateToCheck < upperBound;
        }

        /// <summary>
        /// Convert object to byt array
        /// </summary>
        /// <param name="obj">input object</param>
        /// <returns>byte array containing object's info</returns>
        public static byte[] ConvertToByteArray(this object obj)
        {
            if (obj == null) { return null; }

            var binObj = JsonConvert.SerializeObject(obj);

            using (var memStream = new MemoryStream())
            {
                using (var binWriter = new BinaryWriter(memStream))
                {
                    // Writes the JSON text as a length-prefixed string, which is the layout
                    // ConvertToObject reads back with ReadString.
                    binWriter.Write(binObj);
                    return memStream.ToArray();
                }
            }
        }

        /// <summary>
        /// Converts byte array to an object of specified type
        /// </summary>
        /// <typeparam name="T">type to convert to</typeparam>
        /// <param name="arrBytes">byte array to convert</param>
        /// <returns>an object</returns>
        public static T ConvertToObject<T>(this byte[] arrBytes)
        {
            using (var memStream = new MemoryStream(arrBytes))
            {
                using (var binReader = new BinaryReader(memStream))
                {
                    // Expects the length-prefixed string layout written by ConvertToByteArray,
                    // then deserializes that JSON text into T.
                    var binObj = binReader.ReadString();
                    var bj = JsonConvert.DeserializeObject<T>(binObj);
                    return bj;
                }
            }
        }

        /// <summary>
        /// Convert type ProductInfo to Product output type
        /// </summary>
        public static Product ConvertProduct(this Bentley.Licensing.Database.ProductInfo fromProduct)
        {
            if (fromProduct == null) { return null; }
            return new Product
            {
                Id = fromProduct.Id,
                FeatureString = fromProduct.FeatureString,
                Version = fromProduct.Version,
                Name = fromProduct.Name
            };
        }

        public static ContractInfo ConvertContract(this Bentley.Entitlement.ContractEntities.ContractInfo fromContract)
        {
            // A null contract maps to null before any field or product list is read.
            if (fromContract == null) { return null; }

            ContractInfo rtnValue = new ContractInfo()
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

            // Each product goes through the ContractEntities overload of ConvertProduct, so a null
            // product is added as a null entry.
            fromContract.Products.ForEach(p => { rtnValue.Products.Add(ConvertProduct(p)); });
            return rtnValue;
        }

        public static ContractProductInfo ConvertProduct(this Bentley.Entitlement.ContractEntities.ProductInfo fromProduct)
        {
            if (fromProduct == null) { return null; }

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

        public static IEnumerable<List<T>> SplitList<T>(this List<T> items, int groupSize)
        {
            // Yields consecutive slices lazily as the caller enumerates; for 5 items and groupSize
            // 2 it produces sizes 2, 2 and 1, and an empty list yields nothing.
            for (int i = 0; i < items.Count; i += groupSize)
            {
                // Math.Min shortens the last slice so GetRange never reads past the end of the
                // list.
                yield return items.GetRange(i, Math.Min(groupSize, items.Count - i));
            }
        }
    }
}
