using System;
using System.Collections.Generic;

// The central server's JSON messages as CentralClient reads and writes them (written from its callers; member
// names are the JSON names, lists are named by what their type names say they hold).
namespace Garsavia.Central.Client.API.DataContracts
{
    public enum FileTransferStatus
    {
        OK,
        Failed
    }

    public class CentralLink
    {
        public string href { get; set; }
    }

    public class CentralClientErrorResponse
    {
        public string message { get; set; }
    }

    public class CentralAuthenticationToken
    {
        public string id { get; set; }
    }

    public class CentralApi
    {
        public CentralLink projects { get; set; }
        public CentralLink project_stages { get; set; }
    }

    public class CentralRoles
    {
        public List<string> roles { get; set; }
    }

    public class CentralTermsAndConditions
    {
        public string text { get; set; }
        public bool accepted { get; set; }
    }

    public class CentralFeatures
    {
        public List<string> features { get; set; }
    }

    public class CentralProject
    {
        public int id { get; set; }
        public string name { get; set; }
        public CentralLink branches { get; set; }
        public CentralLink publish_events { get; set; }
    }

    public class CentralProjectList
    {
        public List<CentralProject> projects { get; set; }
        public CentralLink register_field { get; set; }
    }

    public class CentralProjectStageList
    {
        public List<string> project_stages { get; set; }
    }

    public class CentralRegisterProject
    {
        public List<CentralProject> projects { get; set; }
    }

    public class CentralBranchList
    {
        public List<string> branches { get; set; }
    }

    public class CentralPublishRequest
    {
        public string branch { get; set; }
    }

    public class CentralPublishEventSlim
    {
        public int id { get; set; }
        public CentralLink self_link { get; set; }
    }

    public class CentralPublishEventSlimList
    {
        public List<CentralPublishEventSlim> publish_events { get; set; }
    }

    public class CentralPublishEvent : CentralPublishEventSlim
    {
        public CentralLink missing_project_data_files { get; set; }
        public CentralLink project_file { get; set; }
    }

    public class CentralProjectFilesFingerprintsWithSizes
    {
        public Dictionary<string, long> fingerprints { get; set; }
    }

    public class CentralProjectFilesFingerprintsWithIds
    {
        public Dictionary<string, int> fingerprints { get; set; }
    }

    public class CentralItem
    {
        public string name { get; set; }
        public CentralLink links_self { get; set; }
        public CentralLink links_versions { get; set; }
    }

    public class CentralItems
    {
        public List<CentralItem> items { get; set; }
    }

    public class CentralNewItem
    {
        public string name { get; set; }
    }

    public class CentralCreateItem
    {
        public CentralNewItem CreateItem { get; set; }
    }

    public class CreateItemVersion
    {
        public string name { get; set; }
    }

    public class CreateItemVersionContent
    {
        public CreateItemVersion CreateItemVersion { get; set; }
    }

    public class CentralNewItemVersionLinks
    {
        public Guid uuid { get; set; }
        public CentralLink links_self { get; set; }
        public CentralLink links_upload { get; set; }
        public CentralLink links_uploaded { get; set; }
    }

    public class CentralItemVersion
    {
        public string name { get; set; }
        public CentralLink links_self { get; set; }
    }

    public class CentralItemVersions
    {
        public List<CentralItemVersion> versions { get; set; }
    }
}
