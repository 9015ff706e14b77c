using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace Bentley.QueryWindowsInstaller
    {
    /// <summary>
    /// Declarations of msi.dll functions. Buffer sizes are counted in characters and, on output,
    /// exclude the terminating null. Common return codes are 0 for success, 234 when the buffer is
    /// too small (the needed size is written back), and 259 when an enumeration has no more items.
    /// </summary>
    class MsiInterop
        {
        #region API Declarations

        // Enumerates through products that are clients of the specified component.
        [DllImport ("msi.dll", CharSet = CharSet.Unicode, SetLastError = false)]
        internal static extern uint MsiEnumClients (string productCode, uint index, StringBuilder productBuffer);

        /// <summary>
        /// Returns an install state rather than an error code, which is why it is signed: negative
        /// values mark unknown or invalid states.
        /// </summary>
        [DllImport ("msi.dll", CharSet = CharSet.Unicode, SetLastError = false)]
        internal static extern int MsiGetComponentPath (string productCode, string componentCode, StringBuilder pathBuffer, ref uint size);

        /// <summary>
        /// Returns product information for published products.
        /// To retrieve information about locally advertised products, you must use MsiGetProductInfoEx and specify the security context.
        /// </summary>
        /// <param name="productCode"></param>
        /// <param name="propertyName"></param>
        /// <param name="valueBuffer"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        [DllImport ("msi.dll", CharSet = CharSet.Unicode, SetLastError = false)]
        internal static extern uint MsiGetProductInfo (string productCode, string propertyName, StringBuilder valueBuffer, ref uint size);

        // Enumerates the patches for a product
        [DllImport ("msi.dll", CharSet = CharSet.Unicode, SetLastError = false)]
        internal static extern uint MsiEnumPatches (string productCode, uint index, StringBuilder patchBuffer, StringBuilder transformsBuffer, ref uint size);

        /// <summary>
        /// To enumerate, raise dwIndex from 0 until 259 is returned. szPatchCode and
        /// szTargetProductCode need room for a 38-character braced GUID plus the terminating null.
        /// </summary>
        [DllImport ("msi.dll", CharSet = CharSet.Unicode, SetLastError = false)]
        internal static extern uint MsiEnumPatchesEx(string productCode,
                                                    string userSid,
                                                    uint dwContext,
                                                    uint dwFilter,
                                                    uint dwIndex,
                                                      StringBuilder szPatchCode,
                                                      StringBuilder szTargetProductCode,
                                                      out uint pdwTargetProductContext,
                                                      StringBuilder szTargetUserSid,
                                                      ref uint pcchTargetUserSid);

           /// <summary>
           /// Reads patch information without naming a product; the LocalPackage property gives the
           /// path of the cached .msp file.
           /// </summary>
           [DllImport ("msi.dll", CharSet = CharSet.Unicode, SetLastError = false)]
        internal static extern uint MsiGetPatchInfo (string patchGuid, string attribute, StringBuilder lpValueBuf, ref uint pcchValueBuf);

           /// <summary>
           /// Unlike MsiGetPatchInfo, this is scoped to one product and one install context. The
           /// State property returns "1" when the patch is applied to that product.
           /// </summary>
           [DllImport ("msi.dll", CharSet = CharSet.Unicode, SetLastError = false)]
        internal static extern uint MsiGetPatchInfoEx (string patchGuid,
                                               string productCode,
                                               string useSid,
                                               uint dwContext,
                                               string propertyName,
                                               StringBuilder lpValue,
                                               ref uint pcchValue);

        /// <summary>
        /// Returns 0 on success. Every handle opened through these functions must be closed with
        /// it.
        /// </summary>
        [DllImport ("msi.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
        internal static extern int MsiCloseHandle (uint msiHandle);

        /// <summary>
        /// Install state of the product - probbaly returning value is either
        /// INSTALLSTATE_ABSENT (2) or INSTALLSTATE_DEFAULT (5). <see cref="http://msdn.microsoft.com/en-us/library/aa372903(v=vs.85).aspx#isiufc"/>
        /// </summary>
        /// <param name="productCode"></param>
        /// <returns></returns>
        [DllImport ("msi.dll", CharSet = CharSet.Unicode, SetLastError = false)]
        internal static extern int MsiQueryProductState (string productCode);

        #region MSI database interaction

        /// <summary>
        /// Open a .msi file and get an MSI handle that could be used to open view, insert, update etc.
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="opeMode"></param>
        /// <param name="msiHandle"></param>
        /// <returns></returns>
        [DllImport("msi.dll", EntryPoint = "MsiOpenDatabaseW", ExactSpelling = true, CharSet = CharSet.Unicode)]
        internal static extern int MsiOpenDatabase(string filePath, IntPtr opeMode, out uint msiHandle);

        /// <summary>
        /// Open a view handle from msi database handle with given SQL string
        /// </summary>
        /// <param name="msiHandle"></param>
        /// <param name="query"></param>
        /// <param name="viewHandle"></param>
        /// <returns></returns>
        [DllImport("msi.dll", EntryPoint = "MsiDatabaseOpenViewW", ExactSpelling = true, CharSet = CharSet.Unicode)]
        internal static extern int MsiDatabaseOpenView(uint msiHandle, string query, out uint viewHandle);

        /// <summary>
        /// Execute SQL query with view handle. Use 0 for the recordHandle parameter
        /// </summary>
        /// <param name="viewHandle"></param>
        /// <param name="recordHandle"></param>
        /// <returns></returns>
        [DllImport("msi.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
        internal static extern int MsiViewExecute(uint viewHandle, uint recordHandle);

        /// <summary>
        /// Fetch execution result from view handle once execution is successful. This API has to be called in a loop to retrieve all the records
        /// </summary>
        /// <param name="viewHandle"></param>
        /// <param name="recordHandle"></param>
        /// <returns></returns>
        [DllImport("msi.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
        internal static extern int MsiViewFetch(uint viewHandle, out uint recordHandle);

        /// <summary>
        /// Get integer value from result record of Fetch call, for given field number. Starts from 1
        /// </summary>
        /// <param name="recordHandle"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        [DllImport("msi.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
        internal static extern int MsiRecordGetInteger(uint recordHandle, int field);

        /// <summary>
        /// Get String value from result record of Fetch call, for given field number. Starts from 1
        /// </summary>
        /// <param name="recordHandle"></param>
        /// <param name="field"></param>
        /// <param name="stringBuffer"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        [DllImport("msi.dll", EntryPoint = "MsiRecordGetStringW", ExactSpelling = true, CharSet = CharSet.Unicode)]
        internal static extern int MsiRecordGetString(uint recordHandle, int field, StringBuilder stringBuffer, ref int size);
        #endregion

        /// <summary>
        /// lpProductBuf must hold 39 characters, a braced GUID plus the terminating null. Call with
        /// iProductIndex rising from 0 until 259 is returned.
        /// </summary>
        [DllImport ("msi.dll", CharSet = CharSet.Unicode, SetLastError = false)]
        internal static extern uint MsiEnumRelatedProducts (string upgradeCode, uint dwReserved, uint iProductIndex, StringBuilder lpProductBuf);

        /// <summary>
        /// Runs a full install and does not return until it ends. The command line is a list of
        /// property assignments such as "REBOOT=ReallySuppress".
        /// </summary>
        [DllImport ("msi.dll", CharSet = CharSet.Unicode, SetLastError = false)]
        internal static extern uint MsiInstallProduct (string pacjagePath, string commandLine);
        #endregion
        }
    }
