using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Connect.Client.CloudLib.Model;
using Bentley.Connect.Cloud.Interface;
using Common.Logging;
using Newtonsoft.Json;

namespace Bentley.Connect.Client.CloudLib.Cloud
{
    /// <summary>
    /// Publishes the user's files to a project through the information sharing service: a POST of the file's details
    /// to "{gateway}/api/v1/PublishedFiles/FileAccess" gives the blob to write (AzureFileAccessV2), the file is
    /// uploaded there among the active transfers, and a POST of PersonalPublishingFileDetails to
    /// "{gateway}/api/v1/PublishedFiles" ("?overwrite=true" to replace one of the same name) publishes it. The user
    /// is told of the outcome through CloudNotificationEvent. A GET of "{gateway}/api/v1/PublishedFiles" lists the
    /// user's published files, each item's fields as name/value pairs.
    /// </summary>
    public class PersonalPublishingConnector : CloudServiceConnector, IPersonalPublishingConnector
    {
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(PersonalPublishingConnector));

        public PersonalPublishingConnector(string gatewayUrl, RequestTokenDelegate tokenRequestFunction, ClientUserAgent userAgent)
            : base(gatewayUrl, tokenRequestFunction, userAgent)
        {
        }

        private string Post(string path, object body)
        {
            string url = BaseURL + path;
            HttpResponseMessage response = GetClient(GetServiceRelyingPartyFromUrl(url))
                .PostAsync(url, new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json")).Result;
            string content = response.Content.ReadAsStringAsync().Result;
            if (response.StatusCode != HttpStatusCode.OK && response.StatusCode != HttpStatusCode.Created)
            {
                string message = null;
                try { message = JsonConvert.DeserializeObject<PersonalPublishingErrorDTO>(content)?.Collection?.Error?.Message; } catch (JsonException) { }
                throw new WSGException((int)response.StatusCode, message ?? string.Format("HTTP Error: {0} - {1}", response.StatusCode, response.ReasonPhrase));
            }
            return content;
        }

        public List<PersonalPublishingFileInfo> GetPublishedFiles()
        {
            var collection = JsonConvert.DeserializeObject<PersonalPublishingFileCollectionDTO>(GetJson(BaseURL + "/api/v1/PublishedFiles"));
            return (collection?.Collection?.Items ?? new PersonalPublishingFileItem[0]).Select(item =>
            {
                var data = (item.Data ?? new PersonalPublishingPropertyDTO[0]).GroupBy(d => d.Name).ToDictionary(g => g.Key, g => g.First().Value);
                Func<string, string> value = name => data.TryGetValue(name, out string v) ? v : null;
                long size;
                DateTime modified;
                return new PersonalPublishingFileInfo
                {
                    Id = value("Id"),
                    Name = value("Name"),
                    Size = long.TryParse(value("Size"), out size) ? size : 0,
                    DateLastModified = DateTime.TryParse(value("DateLastModified"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out modified) ? modified : DateTime.MinValue
                };
            }).ToList();
        }

        /// <summary>
        /// Starts the upload and returns; the publication follows when the upload has ended. A refused start is told
        /// to the user and not thrown.
        /// </summary>
        public void PublishFileAsync(string fileName, string fullPath, string fileDescription, CreateFileFlags flags, Guid projectGuid)
        {
            try
            {
                var details = new FileDetails { LogicalFileName = fileName, Size = new FileInfo(fullPath).Length, DateModified = File.GetLastWriteTimeUtc(fullPath).ToString("o") };
                AzureFileAccessV2 access = JsonConvert.DeserializeObject<AzureFileAccessV2>(Post("/api/v1/PublishedFiles/FileAccess", details));
                var transfer = new AsyncFileTransfer(fullPath, new Uri(access.Uri + access.AccessSignature), null, RepositoryType.PersonalShare);
                transfer.FileTransferComplete += (s, e) =>
                {
                    var result = (System.ComponentModel.AsyncCompletedEventArgs)e;
                    if (result.Error == null && !result.Cancelled)
                        Publish(access.BlobId, fileName, fileDescription, flags, projectGuid);
                    else
                        SendNotificationMessage("Publishing failed", string.Format("{0} could not be published: {1}", fileName, result.Error?.GetBaseException().Message ?? "the upload was cancelled"));
                };
                ActiveFileTransferCollection.GetCollection().AddFileTransfer(transfer);
                transfer.UploadFileToBlobAsync();
            }
            catch (Exception e)
            {
                s_logger.Error("Publishing " + fileName + " could not start", e);
                SendNotificationMessage("Publishing failed", string.Format("{0} could not be published: {1}", fileName, e.GetBaseException().Message));
            }
        }

        private void Publish(Guid blobId, string fileName, string fileDescription, CreateFileFlags flags, Guid projectGuid)
        {
            try
            {
                var file = new PersonalPublishingFileDetails { BlobId = blobId, LogicalFileName = fileName, FileDescription = fileDescription, ProjectGuid = projectGuid };
                Post("/api/v1/PublishedFiles" + (flags.HasFlag(CreateFileFlags.OverwriteIfExists) ? "?overwrite=true" : string.Empty), file);
                SendNotificationMessage("File published", string.Format("{0} has been published.", fileName));
            }
            catch (Exception e)
            {
                s_logger.Error("Publishing " + fileName + " failed", e);
                SendNotificationMessage("Publishing failed", string.Format("{0} could not be published: {1}", fileName, e.GetBaseException().Message));
            }
        }
    }
}
