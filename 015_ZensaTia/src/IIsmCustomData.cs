/*
 * Describes a named block of custom data for COM clients, keyed by a read-only application id and
 * data id and holding string-to-string pairs that can be replaced.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.Structural.Ism.Api_5_0;

using WellaNor;

namespace ZensaTia {
    [Guid("F185CDBA-5D38-4E64-903A-034309163AB0")] public interface IIsmCustomData {
        [ComVisible(false)] Bentley.Structural.Ism.Api_5_0.IIsmCustomData GetInterface();
        Guid ApplicationId { get; }
        string DataId { get; }
        string ApplicationName { get; set; }
        string DataName { get; set; }
        IDictionary_string__string_ Data { get; set; }
    }
}
