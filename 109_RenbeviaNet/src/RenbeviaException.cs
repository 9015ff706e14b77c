/*
 * Wraps a DSIException as an ADO.NET DbException, keeping its message and native error code and
 * adding the row and column numbers it carries. The two numbers survive serialization through
 * GetObjectData and the serialization constructor. Source reports the loaded driver's type name.
 */
namespace Renbevia.Net
{
    using System;
    using System.Data.Common;
    using System.Runtime.Serialization;
    using System.Security.Permissions;

    using Renbevia.DotNetDSI;

    [Serializable]
    public sealed class RenbeviaException : DbException
    {
        /// <summary>
        /// The native code becomes the DbException error code, which NativeError returns.
        /// </summary>
        internal RenbeviaException(DSIException e)
            : base(e.Message, e.NativeErrorCode)
        {
            this.ColumnNumber = e.ColumnNumber;
            this.RowNumber = e.RowNumber;
        }

        internal RenbeviaException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Reads back the two Int64 values that GetObjectData writes under the same keys.
            this.ColumnNumber = info.GetInt64("ColumnNumber");
            this.RowNumber = info.GetInt64("RowNumber");
        }

        public Int64 ColumnNumber { get; private set; }

        public Int32 NativeError { get { return this.ErrorCode; } }

        public Int64 RowNumber { get; private set; }

        public override String Source
        {
            get
            {
                var driver = RenbeviaConnection.DSIDriver;
                if (driver == null)
                {
                    // Before any connection has loaded the driver, the base Source is used.
                    return base.Source;
                }
                return driver.GetProperty(
                    DriverPropertyKey.DSITypeName) as String;
            }
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException();
            }
            info.AddValue("ColumnNumber", this.ColumnNumber);
            info.AddValue("RowNumber", this.RowNumber);
            base.GetObjectData(info, context);
        }

        public override String ToString()
        {
            // Gives only the code and the message: native error 42 with message "Syntax error"
            // prints "[42] Syntax error".
            return "[" + this.NativeError + "] " + this.Message;
        }
    }
}
