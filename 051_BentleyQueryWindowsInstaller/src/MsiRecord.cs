using System.Linq;
using System.Text;


namespace Bentley.QueryWindowsInstaller
{
    /// <summary>
    /// MsiRecord to represent returned record from a Fetch call of a msi view
    /// </summary>
    public class MsiRecord : MsiHandle
        {
        private const int ERROR_MORE_DATA = 234;
        public MsiRecord (uint recordHandle) : base (recordHandle)
            {
            }

        /// <summary>
        /// Get string value from result record
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        public string GetString (int field)
            {
            // The size is counted in characters both ways. On 234 it comes back as the needed
            // length without the terminating null, so one is added before retrying.
            int size = 255;
            var stringBuffer = new StringBuilder (size);

            int status = MsiInterop.MsiRecordGetString (this.Handle, field, stringBuffer, ref size);
            if (status == ERROR_MORE_DATA)
                {
                stringBuffer.EnsureCapacity (++size);
                status = MsiInterop.MsiRecordGetString (this.Handle, field, stringBuffer, ref size);
                }

            if (status == 0)
                {
                // An empty field gives null, not an empty string.
                return (stringBuffer.Length > 0) ? stringBuffer.ToString() : null;
                }

            return null;
            }

        /// <summary>
        /// Get int value from result record
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        public int GetInteger (int field)
            {
            // A null field returns MSI_NULL_INTEGER (0x80000000), not 0.
            int value = MsiInterop.MsiRecordGetInteger (this.Handle, field);

            return value;
            }
        }
    }
