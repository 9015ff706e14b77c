/*
 * Kinds of asynchronous operation: two file-transfer variants, plus Unknown at zero, which is what
 * an unset field of this type holds.
 */
using System;
using System.Runtime.InteropServices;

namespace Bentley.Connect.Client.API.V2
{
    [ComVisible(true), Guid("FE64D98E-10B1-4CAD-B7AE-BDA71FFA2ABD")]
    public enum AsyncOperationType
    {
        Unknown = 0,

        FileTransfer_PersonalShare = 1,

        FileTransfer_ProjectShare = 2
    }
}
