using Bentley.Connect.Client.Service.V2.Model;
using System;

namespace Bentley.Connect.Client.Service.Server.V2
{
    /// <summary>
    /// Model extensions
    /// </summary>
    internal static class ModelExtensions
    {
        /// <summary>
        /// Convert cloud service client's model to service model
        /// </summary>
        /// <param name="info">Info to be converted</param>
        public static AsyncOperationInfo Convert(this CloudLib.AsyncOperationInfo info)
        {
            // Status and Type go through the numeric lookup, so both cloud enums must keep the
            // service enums' numbering.
            return new AsyncOperationInfo
            {
                ErrorCode = info.ErrorCode,
                ErrorData = info.ErrorData,
                Id = info.Id,
                OperationData = info.OperationData,
                Status = ConvertToEnumValue<AsyncOperationStatus>((int)info.Status),
                Type = ConvertToEnumValue<AsyncOperationType>((int)info.Type)
            };
        }

        /// <summary>
        /// Convert int to its enum value
        /// </summary>
        /// <typeparam name="T">Enum type</typeparam>
        /// <param name="fromVal">Value of the enum</param>
        private static T ConvertToEnumValue<T>(int fromVal)
        {
            // If no member of T has the value, default(T) is returned, so an unknown value such as
            // 99 becomes the zero value instead of throwing.
            var toVal = default(T);
            foreach (var val in Enum.GetValues(typeof(T)))
            {
                // Members are matched by numeric value, not name, so a value of 2 maps to
                // whichever member of T is 2.
                if ((int)val == fromVal)
                    toVal = (T)val;
            }
            return toVal;
        }
    }
}
