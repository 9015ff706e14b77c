/*
 * Lifecycle states for an asynchronous operation, with explicit values because COM callers see
 * only the numbers.
 */
using System;
using System.Runtime.InteropServices;

namespace Bentley.Connect.Client.API.V2
{
    [ComVisible(true), Guid("9D150143-7522-4E53-8967-0100B4C96890")]
    public enum AsyncOperationStatus
    {
        Unknown = 0,
        InProgress = 1,
        Complete = 2,
        Error = 3
    }
}
