/*
 * Holds application-specific string-to-string data, tagged with an application name and id and a
 * data name and id. ApplicationId and DataId are read-only, while Data, ApplicationName and
 * DataName can be set. GetInterface is not COM-visible.
 */
namespace ValleDor
{
    using CalteRio;
    using System;
    using System.Runtime.InteropServices;

    [Guid("7A357806-EEAF-43E5-9EE9-21B042EA8148")]
    public interface IIsmCustomData
    {
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmCustomData GetInterface();
        IDictionary_string__string_ Data { get; set; }
        string ApplicationName { get; set; }
        Guid ApplicationId { get; }
        string DataId { get; }
        string DataName { get; set; }
    }
}
