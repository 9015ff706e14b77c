/*
 * Wraps a server's HTTP API in async methods that return deserialized data contracts, raw strings,
 * bytes or file-transfer tuples, and never throw for HTTP or network failures. Each public method
 * first clears last_error, then goes through shared GET, POST, PUT and DELETE helpers on one
 * HttpClient whose base address, Accept header, User-Agent and bearer token are fixed in the
 * constructor. Every failure is logged (when LogExceptions is set) and stored in last_error, which
 * callers read with GetLastError after a null, false, Guid.Empty or Failed result. File transfers
 * build a fresh HttpClient per call that copies the main client's settings and reports progress.
 * JSON bodies may arrive wrapped in a one-key object or unwrapped, and newResponseMessageStyle
 * selects the form, switching to unwrapped once a GET shows it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Handlers;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Text;
using Newtonsoft.Json;
using Garsavia.Central.Client.API.DataContracts;
using log4net;
using System.Text.RegularExpressions;

namespace Garsavia.Central.Client.API
{
    /// <summary>
    /// All calls on one instance share last_error, newResponseMessageStyle and fileTransferError,
    /// so overlapping calls on the same instance can overwrite each other's error state.
    /// </summary>
    class CentralClient : ICentralClient, IDisposable
    {
        /// <summary>
        /// Shared by every instance; it is written to only when LogExceptions is true, while
        /// last_error is recorded either way.
        /// </summary>
        static readonly ILog log = LogManager.GetLogger(typeof(CentralClient));
        static readonly string TextMimeType = "text/plain";
        static readonly string JsonMimeType = "application/json";
        static readonly string BinaryMimeType = "application/binary";
        static readonly string CentralAuthorizeUrl = "/authorize";
        static readonly string CentralIDTokenHeaderKey = "Id-Token";
        static readonly string FeatureUrl = "/feature";
        static readonly string ApiUrl = "/api/v1";
        static readonly string MyRolesUrl = "/my/roles";
        static readonly string MyLicenseLimitsUrl = "/my/licence_within_limits";
        static readonly string MyTermsAndConditionsUrl = "/my/terms_and_conditions";
        static readonly string ProjectDataFileUrl = "/files/project-data-files";
        static readonly string ProjectUpdateUrl = "/admin/projects";
        static readonly string AdminPublishEventUrl = "/admin/publish-events";
        static readonly string ArtifactUrl = "/artifacts";
        
        /// <summary>
        /// Static, so the main HttpClient of every instance sends and receives the same cookies;
        /// the per-call transfer clients are built with their own handlers and do not use this
        /// container.
        /// </summary>
        static CookieContainer cookieJar = new CookieContainer();
        /// <summary>
        /// Sends every JSON and REST request; the transfer helpers copy its BaseAddress,
        /// Authorization and User-Agent. Dispose sets it to null.
        /// </summary>
        private HttpClient request;
        /// <summary>
        /// Null after ClearLastError; set by LogException or HandleErrorResponse, and a later
        /// failure within the same call replaces an earlier one, so the last recorded failure is
        /// what GetLastError reports.
        /// </summary>
        CentralClientError last_error;
        /// <summary>
        /// False means GET bodies are expected wrapped, like {"project": {...}}, and item creation
        /// posts wrapped bodies; true means bodies are the object itself. It starts from the second
        /// constructor and can only change from false to true, inside
        /// GetTypeFromDictResponseWithNewResponseMessageStyleDetection.
        /// </summary>
        bool newResponseMessageStyle;
        /// <summary>
        /// Because each public method clears the error first, the value describes only the most
        /// recent call, and null means that call recorded no failure.
        /// </summary>
        public CentralClientError GetLastError()
        {
            return last_error;
        }
        void ClearLastError()
        {
            last_error = null;
        }

        readonly string AuthenticationKey = "Bearer";

        /// <summary>
        /// Assigned only inside the exception handlers of GetFileAsync and PutFileAsync and not
        /// reset when a transfer starts; its current value is what those methods return as the
        /// message of a Failed tuple.
        /// </summary>
        string fileTransferError = string.Empty;
        /// <summary>
        /// Either empty or a path that begins with exactly one slash; GetEndPoint prefixes it to
        /// every relative URL.
        /// </summary>
        string base_path = "";

        /// <summary>
        /// Only turns log output on or off; failures are still stored in last_error when this is
        /// false.
        /// </summary>
        public bool LogExceptions { get; set; } = true;

        public CentralClient(string uri, string base_path, string token, string userAgent = "")
        {
            if (!string.IsNullOrWhiteSpace(base_path))
            {
                // TrimStart removes every leading slash, so "///v2" becomes "v2" before one slash
                // is added back.
                base_path = base_path.TrimStart('/');
            }

            // Checked again because a value of only slashes is empty after trimming and must leave
            // the field as "".
            if (!string.IsNullOrWhiteSpace(base_path))
            {
                this.base_path = "/" + base_path;
            }

            request = new HttpClient(new HttpClientHandler { CookieContainer = cookieJar })
            {
                // uri must be non-null and an absolute URI, or construction throws; trailing
                // slashes are removed first.
                BaseAddress = new Uri(uri.TrimEnd('/'))
            };
            // Every request on the main client asks for JSON; the file helpers add the binary type
            // on their own clients instead.
            request.DefaultRequestHeaders.Add("Accept", JsonMimeType);
            if (!string.IsNullOrEmpty(userAgent))
            {
                request.DefaultRequestHeaders.Add("User-Agent", userAgent);
            }
            // With no token no Authorization header is set, and the transfer clients then copy a
            // null header and send none.
            if (!String.IsNullOrEmpty(token))
            {
                request.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AuthenticationKey, token);
            }
        }

        /// <summary>
        /// Runs the other constructor first, so URI, headers and base path are set before the
        /// response style is chosen.
        /// </summary>
        public CentralClient(string uri,string base_path,  string token, bool newResponseStyle, string userAgent = "") : this(uri,base_path, token, userAgent)
        {
            newResponseMessageStyle = newResponseStyle;
        }

        /// <summary>
        /// Matched as a substring of the lowercased base address by IsInstanceHosted.
        /// </summary>
        private static readonly string HostedCentralDomain = "hosted-service.example";

        #region OAUTHProxy

        /// <summary>
        /// Returns the id of the token the server issues for the given ID token, or null on any
        /// failure, with the reason in last_error. The header is added to the shared client's
        /// default headers, so it goes out with every later request on this instance, and a second
        /// call adds a further value to the same header instead of replacing it.
        /// </summary>
        public async Task<string> Authorize(string id_token)
        {
            ClearLastError();

            try
            {
                // Throwing here drops into the catch below, so the caller gets null and last_error
                // holds this message with FromException set.
                if(!IsInstanceHosted(request.BaseAddress.AbsoluteUri))
                {
                    throw new Exception("This server is not hosted, ID-Token authorization not currently supported.");
                }

                // An OPTIONS probe that is not 2xx stops the call before the ID token is attached
                // to the client.
                if(!await CheckOptions(nameof(Authorize),CentralAuthorizeUrl).ConfigureAwait(false))
                {
                    throw new Exception("Authorize endpoint not found.");
                }

                request.DefaultRequestHeaders.Add(CentralIDTokenHeaderKey, id_token);

                // The null-conditional yields null when no token object could be read, and the
                // helper has already stored the error.
                return (await GetTypeFromDictResponseWithNewResponseMessageStyleDetection<CentralAuthenticationToken>("GetCentralAuthenticationToken", CentralAuthorizeUrl).ConfigureAwait(false))?.id;
                
            }
            catch (Exception ex)
            {
                LogException(nameof(Authorize), ex);
            }
            return null;
        }

        /// <summary>
        /// A substring test over the whole lowercased URL, so the domain text also matches when it
        /// appears in the path or query.
        /// </summary>
        static bool IsInstanceHosted(string url)
        {
            return url.ToLowerInvariant().Contains(HostedCentralDomain);
        }

        /// <summary>
        /// True only for a 2xx reply to OPTIONS; a transport exception is stored through
        /// LogException under methodName, while a non-success status returns false without touching
        /// last_error.
        /// </summary>
        async Task<bool> CheckOptions(string methodName, string url)
        {
            try
            {
                var response = await request.SendAsync(new HttpRequestMessage(HttpMethod.Options, GetEndPoint(url))).ConfigureAwait(false);
                return response.IsSuccessStatusCode;
            }
            catch (Exception ex)
            {
                LogException(methodName, ex);
            }
            return false;
        }

        /// <summary>
        /// The returned root document supplies the links, such as projects and project_stages, that
        /// GetProjects and GetProjectStages follow, so it is fetched before them.
        /// </summary>
        public async Task<CentralApi> GetApi()
        {
            ClearLastError();
            return await GetTypeFromDictResponseWithNewResponseMessageStyleDetection<CentralApi>(nameof(GetApi), ApiUrl).ConfigureAwait(false);
        }

        public async Task<CentralRoles> GetMyRoles()
        {
            ClearLastError();
            return await GetTypeFromDictResponseWithNewResponseMessageStyleDetection<CentralRoles>(nameof(GetMyRoles), MyRolesUrl).ConfigureAwait(false);
        }

        /// <summary>
        /// False means either outside the limits or a failed call; only GetLastError tells the two
        /// apart.
        /// </summary>
        public async Task<bool> GetMyLicenseWithinLimits()
        {
            ClearLastError();
            return await GetBoolFromDictResponseWithNewResponseMessageStyleDetection(nameof(GetMyLicenseWithinLimits), MyLicenseLimitsUrl).ConfigureAwait(false);
        }

        public async Task<CentralTermsAndConditions> GetMyTermsAndConditions()
        {
            ClearLastError();
            return await GetTypeFromDictResponseWithNewResponseMessageStyleDetection<CentralTermsAndConditions>(nameof(GetMyTermsAndConditions), MyTermsAndConditionsUrl).ConfigureAwait(false);
        }

        string GetEndPoint(string url)
        {
            if (Uri.IsWellFormedUriString(url, UriKind.Absolute))
                return url;

            return base_path + url;
        }

        /// <summary>
        /// Sends a PUT with an empty JSON object and returns true on any 2xx status without reading
        /// the body; otherwise the status and body go to last_error.
        /// </summary>
        public async Task<bool> AcceptMyTermsAndConditions()
        {
            ClearLastError();

            try
            {
                var requestContent = new StringContent("{}", Encoding.UTF8, JsonMimeType);

                var response = await request.PutAsync(GetEndPoint(MyTermsAndConditionsUrl), requestContent).ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                    return true;

                await ReadResponseAsError(nameof(AcceptMyTermsAndConditions), response);
            }
            catch (Exception ex)
            {
                LogException(nameof(AcceptMyTermsAndConditions), ex);
            }

            return false;
        }

        public async Task<CentralFeatures> GetFeatures()
        {
            ClearLastError();
            return await GetTypeFromDictResponseWithNewResponseMessageStyleDetection<CentralFeatures>(nameof(GetFeatures), FeatureUrl).ConfigureAwait(false);
        }
        #endregion
        #region Projects

        /// <summary>
        /// Returns a list of the projects that a user is assigned to.
        /// </summary>
        /// <param name="api"></param>
        /// <returns>An object containing a list of projects, or null if there was a problem.</returns>
        public async Task<CentralProjectList> GetProjects(CentralApi api)
        {
            // api.projects must be non-null: the href is read before the helper's try block, so a
            // null faults the returned task instead of giving null. The same holds for the link
            // arguments of the other methods below.
            ClearLastError();
            return await GetTypeFromDictResponseWithNewResponseMessageStyleDetection<CentralProjectList>(nameof(GetProjects), api.projects.href).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns a list of the project stages.
        /// </summary>
        /// <param name="api"></param>
        /// <returns>An object containing a list of project stages, or null if there was a problem.</returns>
        public async Task<CentralProjectStageList> GetProjectStages(CentralApi api)
        {
            ClearLastError();
            return await GetTypeFromDictResponseWithNewResponseMessageStyleDetection<CentralProjectStageList>(nameof(GetProjectStages), api.project_stages.href).ConfigureAwait(false);
        }

        /// <summary>
        /// Registers a project (or multiple projects) with Central.
        /// </summary>
        /// <param name="projects"></param>
        /// <param name="newProjects">A list of projects to register.</param>
        /// <returns>The object containing the list of registered projects, or null if there was a problem.</returns>
        public async Task<CentralProject> RegisterProject(CentralProjectList projects, CentralRegisterProject newProjects)
        {
            // The response is read unwrapped whatever newResponseMessageStyle says, since the POST
            // helpers do no style detection.
            ClearLastError();
            return await PostTypeFromResponse<CentralProject, CentralRegisterProject>(nameof(RegisterProject), projects.register_field.href, newProjects).ConfigureAwait(false);
        }

        /// <summary>
        /// Updates a single project with Central.
        /// </summary>
        /// <param name="project"></param>
        /// <returns>The updated project, or null if there was a problem.</returns>
        public async Task<CentralProject> UpdateProject(CentralProject project)
        {
            ClearLastError();
            // Builds a relative URL from the id, so id 42 gives "/admin/projects/42", which
            // GetEndPoint later prefixes with the base path; the updated project is read from an
            // unwrapped body.
            return await PutTypeFromResponse<CentralProject, CentralProject>(nameof(UpdateProject), string.Format("{0}/{1}", ProjectUpdateUrl, project.id), project).ConfigureAwait(false);
        }

        /// <summary>
        /// Get all published branches on the project.
        /// </summary>
        /// <param name="project"></param>
        /// <returns>The object containing the list of branches, or null if there was a problem.</returns>
        public async Task<CentralBranchList> GetProjectBranches(CentralProject project)
        {
            ClearLastError();
            return await GetTypeFromDictResponseWithNewResponseMessageStyleDetection<CentralBranchList>(nameof(GetProjectBranches), project.branches.href).ConfigureAwait(false);
        }

        /// <summary>
        /// Publishes a project to Central.
        /// </summary>
        /// <param name="project"></param>
        /// <param name="publish"></param>
        /// <returns>The created publish event object, or null if there was a problem.</returns>
        public async Task<CentralPublishEvent> PublishProject(CentralProject project, CentralPublishRequest publish)
        {
            ClearLastError();
            // Posts to the same publish_events link that GetPublishEvents reads with a GET.
            return await PostTypeFromResponse<CentralPublishEvent, CentralPublishRequest>(nameof(PublishProject), project.publish_events.href, publish).ConfigureAwait(false);
        }

        /// <summary>
        /// Finalises and exits a publish event.
        /// </summary>
        /// <param name="ev"></param>
        public async Task<bool> FinishPublishEvent(CentralPublishEvent ev)
        {
            ClearLastError();
            // PUTs the JSON literal true to the event's own link and returns the boolean in the
            // response body, so a 2xx reply whose body is false returns false with no error
            // recorded.
            return await PutTypeFromResponse(nameof(FinishPublishEvent), ev.self_link.href, true).ConfigureAwait(false);
        }

        /// <summary>
        /// Gets all project publish events.
        /// </summary>
        /// <param name="project"></param>
        /// <returns>The list of publish events for the given project, or null if there is a problem.</returns>
        public async Task<CentralPublishEventSlimList> GetPublishEvents(CentralProject project)
        {
            ClearLastError();
            return await GetTypeFromDictResponseWithNewResponseMessageStyleDetection<CentralPublishEventSlimList>(nameof(GetPublishEvents), project.publish_events.href).ConfigureAwait(false);
        }

        /// <summary>
        /// Gets a single publish event.
        /// </summary>
        /// <param name="publishEvent"></param>
        /// <returns>The full publish event, or null if there is a problem.</returns>
        public async Task<CentralPublishEvent> GetPublishEvent(CentralPublishEventSlim publishEvent)
        {
            ClearLastError();
            return await GetTypeFromDictResponseWithNewResponseMessageStyleDetection<CentralPublishEvent>(nameof(GetPublishEvent), publishEvent.self_link.href).ConfigureAwait(false);
        }

        /// <summary>
        /// Gets the project data files that have yet to be uploaded for the given publish event from the server.
        /// </summary>
        /// <param name="publishEvent"></param>
        /// <param name="hashes"></param>
        public async Task<CentralProjectFilesFingerprintsWithIds> GetMissingProjectDataFiles(CentralPublishEvent publishEvent, CentralProjectFilesFingerprintsWithSizes hashes)
        {
            ClearLastError();
            // Posts the fingerprints with sizes and reads back fingerprints with ids from an
            // unwrapped body; errors are recorded under the label given here.
            return await PostTypeFromResponse<CentralProjectFilesFingerprintsWithIds, CentralProjectFilesFingerprintsWithSizes>("UploadProjectDataFiles", publishEvent.missing_project_data_files.href, hashes).ConfigureAwait(false);
        }
        /// <summary>
        /// Gets the project manifest file from the server. 
        /// </summary>
        /// <param name="publishEvent"></param>
        public async Task<byte[]> GetProjectManifest(CentralPublishEvent publishEvent)
        {
            ClearLastError();
            // Uses a separate client that asks for binary content and buffers the whole body; null
            // on failure.
            return await GetFileFromResponse("GetProjectFile", publishEvent.project_file.href).ConfigureAwait(false);
        }

        /// <summary>
        /// Downloads a project data file from the server.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="file"></param>
        /// <param name="progressHandler"></param>
        public async Task<Tuple<FileTransferStatus, string, byte[]>> DownloadProjectDataFile(int id, FileInfo file, ICentralFileProgressHandler progressHandler)
        {
            ClearLastError();
            // The URL is already resolved here, so id 7 with base path "/v2" gives
            // "/v2/files/project-data-files/7". The file argument only names the file in error
            // messages; the downloaded bytes come back as the third item of the tuple and are not
            // written to it.
            return await GetFileAsync(nameof(DownloadProjectDataFile), $"{GetEndPoint(ProjectDataFileUrl)}/{id}", file, progressHandler).ConfigureAwait(false);
        }
        /// <summary>
        /// Downloads an artifact blob from the server.
        /// </summary>
        /// <param name="url"></param>
        /// <param name="file"></param>
        /// <param name="progressHandler"></param>
        public async Task<Tuple<FileTransferStatus, string, byte[]>> DownloadArtifactBlob(string url,  FileInfo file, ICentralFileProgressHandler progressHandler)
        {
            ClearLastError();
            // The URL is used as given and not passed through GetEndPoint, so a relative URL gets
            // no base path.
            return await GetFileAsync(nameof(DownloadArtifactBlob), url, file, progressHandler).ConfigureAwait(false);
        }

        /// <summary>
        /// Uploads a project data file that has been identified as missing from the server.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="file"></param>
        /// <param name="progressHandler"></param>
        public async Task<Tuple<FileTransferStatus, string, byte[]>> UploadProjectDataFile(int id, FileInfo file, ICentralFileProgressHandler progressHandler)
        {
            ClearLastError();
            // Same URL pattern as the download; the file contents are streamed with a PUT, and the
            // third tuple item is always an empty array.
            return await PutFileAsync(nameof(UploadProjectDataFile), $"{GetEndPoint(ProjectDataFileUrl)}/{id}", file, progressHandler).ConfigureAwait(false);
        }
        
        /// <summary>
        /// Uploads an artifact blob to the server.
        /// </summary>
        /// <param name="url"></param>
        /// <param name="file"></param>
        /// <param name="progressHandler"></param>
        public async Task<Tuple<FileTransferStatus, string, byte[]>> UploadArtifactBlob(string url, FileInfo file, ICentralFileProgressHandler progressHandler)
        {
            ClearLastError();
            // Like UploadProjectDataFile but with the caller's URL unchanged, without the base
            // path.
            return await PutFileAsync(nameof(UploadArtifactBlob), url, file, progressHandler).ConfigureAwait(false);
        }

        public async Task<Tuple<FileTransferStatus, string, byte[]>> UploadProjectFile(string url, FileInfo file, ICentralFileProgressHandler progressHandler)
        {
            ClearLastError();
            // Same transfer as UploadArtifactBlob; the method name passed along is only used to
            // label log entries and errors.
            return await PutFileAsync(nameof(UploadProjectFile), url, file, progressHandler).ConfigureAwait(false);
        }

        /// <summary>
        /// Publishes the given artifact for this publish event.
        /// </summary>
        /// <param name="publishEvent"></param>
        /// <param name="artifact">An artifact JSON string.</param>
        public async Task<string> PublishArtifact(CentralPublishEvent publishEvent, string artifact)
        {
            ClearLastError();
            return await PostTypeFromResponseString(nameof(PublishArtifact), publishEvent.self_link.href + ArtifactUrl, artifact).ConfigureAwait(false);
        }

        public async Task<string> GetArtifact(string artifactUrl)
        {
            ClearLastError();
            // Returns the raw body of a successful GET, or null once any failure has been
            // recorded.
            return await GetStringFromDictResponseWithNewResponseMessageStyleDetection(nameof(GetArtifact), artifactUrl).ConfigureAwait(false);
        }

        /// <summary>
        /// Deletes the publish event matching the event id
        /// </summary>
        /// <param name="eventId"></param>
        public async Task<bool> DeletePublishEvent(int eventId)
        {
            ClearLastError();
            // A relative admin path, so event 3 goes to the base path plus
            // "/admin/publish-events/3".
            return await DeleteResponseAsync(nameof(DeletePublishEvent), $"{AdminPublishEventUrl}/{eventId}").ConfigureAwait(false);
        }

        #endregion
        #region Datastore

        public async Task<CentralItems> GetItems(CentralLink datastore_parent)
        {
            ClearLastError();
            return await GetTypeFromDictResponseWithNewResponseMessageStyleDetection<CentralItems>(nameof(GetItems), datastore_parent.href).ConfigureAwait(false);
        }

        public async Task<CentralItem> CreateItem(CentralLink datastore_parent, CentralNewItem new_item)
        {
            ClearLastError();
            // The flag may already have been switched to true by an earlier GET that found
            // unwrapped bodies.
            if (newResponseMessageStyle)
            {
                return await PostTypeFromResponse<CentralItem, CentralNewItem>(nameof(CreateItem), datastore_parent.href, new_item).ConfigureAwait(false);
            }
            // The old style wraps the new item in a CentralCreateItem envelope and takes the first
            // value of the one-key reply.
            return await PostTypeFromDictResponse<CentralItem, CentralCreateItem>(nameof(CreateItem), datastore_parent.href, new CentralCreateItem { CreateItem = new_item }).ConfigureAwait(false);
        }
        /// <summary>
        /// Does not clear last_error itself; its only caller here, UploadNewItemVersion, has
        /// already done so. It picks the same wrapped or unwrapped body format as CreateItem.
        /// </summary>
        async Task<CentralNewItemVersionLinks> CreateNewItemVersion(CentralItem item, string version_name)
        {
            var V = new CreateItemVersion { name = version_name };

            if (newResponseMessageStyle)
            {
                return await PostTypeFromResponse<CentralNewItemVersionLinks, CreateItemVersion>(nameof(CreateItemVersion), item.links_versions.href, V).ConfigureAwait(false);
            }
            var CV = new CreateItemVersionContent { CreateItemVersion = V };
            return await PostTypeFromDictResponse<CentralNewItemVersionLinks, CreateItemVersionContent>(nameof(CreateItemVersion), item.links_versions.href, CV).ConfigureAwait(false);
        }

        public async Task<CentralItemVersions> GetItemVersions(CentralItem item)
        {
            ClearLastError();
            return await GetTypeFromDictResponseWithNewResponseMessageStyleDetection<CentralItemVersions>(nameof(GetItemVersions), item.links_versions.href).ConfigureAwait(false);
        }

        /// <summary>
        /// Runs three steps in order: create the version record, PUT the file bytes to its upload
        /// link, then POST to its uploaded link. The version is named after the file name without
        /// folders, so "C:\data\report.bin" gives "report.bin". Any failure returns Guid.Empty;
        /// when upload or confirmation fails, the new version is deleted so that no half-made
        /// version remains.
        /// </summary>
        public async Task<Guid> UploadNewItemVersion(CentralItem item, string file_name, ICentralFileProgressHandler progress_handler)
        {
            ClearLastError();
            CentralNewItemVersionLinks new_version_links = await CreateNewItemVersion(item, System.IO.Path.GetFileName(file_name)).ConfigureAwait(false);
            if (new_version_links == null)
                return Guid.Empty;

            if (!await UploadFileAsNewItemVersion(new_version_links, file_name, progress_handler).ConfigureAwait(false))
            {
                try
                {
                    // Only exceptions are handled here; the delete's status code is not checked,
                    // and its failures are logged without replacing the upload error already
                    // stored in last_error.
                    await request.DeleteAsync(GetEndPoint(new_version_links.links_self.href)).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    if (LogExceptions)
                    {
                        log.Error($"CentralClient::{nameof(UploadNewItemVersion)}", ex);
                    }
                }

                return Guid.Empty;
            }
            return new_version_links.uuid;
        }

        private async Task<bool> UploadFileAsNewItemVersion(CentralNewItemVersionLinks new_version_links, string file_name, ICentralFileProgressHandler progress_handler)
        {
            // The uploaded notice is sent only after the bytes were accepted, so the server is
            // never told about a version whose upload failed.
            if (!await UploadFileAsync(new_version_links, file_name, progress_handler).ConfigureAwait(false))
                return false;
            return await PostUploaded(new_version_links).ConfigureAwait(false);
        }

        private async Task<bool> UploadFileAsync(CentralNewItemVersionLinks new_version_links, string file_name, ICentralFileProgressHandler progress_handler)
        {
            try
            {
                // A missing or unreadable file throws inside the try, so it ends as false with the
                // exception in last_error.
                using (FileStream fs = File.OpenRead(file_name))
                {
                    // The no-auth client has no base address and sends no Authorization or
                    // User-Agent, so the upload link must be an absolute URL.
                    var response = await UploadStreamNoAuth(new_version_links.links_upload.href, fs, progress_handler).ConfigureAwait(false);

                    if (response.IsSuccessStatusCode)
                    {
                        return true;
                    }
                    await ReadResponseAsError(nameof(UploadFileAsync), response).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                LogException(nameof(UploadFileAsync), ex);
            }
            return false;
        }

        private async Task<bool> PostUploaded(CentralNewItemVersionLinks new_version_links)
        {
            try
            {
                // The confirmation carries an empty text/plain body; only the status code matters.
                var requestContent = new StringContent("", Encoding.UTF8, TextMimeType);

                var response = await request.PostAsync(GetEndPoint(new_version_links.links_uploaded.href), requestContent).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                {
                    return true;
                }

                await ReadResponseAsError(nameof(PostUploaded), response).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                LogException(nameof(PostUploaded), ex);
            }
            return false;
        }

        public async Task<bool> DeleteItem(CentralItem item)
        {
            ClearLastError();
            return await DeleteLink(item.links_self).ConfigureAwait(false);
        }

        public async Task<bool> DeleteItemVersion(CentralItemVersion item_version)
        {
            ClearLastError();
            return await DeleteLink(item_version.links_self).ConfigureAwait(false);
        }

        /// <summary>
        /// Deletes through the server-supplied self link and returns true on any 2xx status; both
        /// DeleteItem and DeleteItemVersion end here and are recorded under the same label.
        /// </summary>
        private async Task<bool> DeleteLink(CentralLink links_self)
        {
            try
            {
                var response = await request.DeleteAsync(GetEndPoint(links_self.href)).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                    return true;

                await ReadResponseAsError(nameof(DeleteItem), response).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                LogException(nameof(DeleteItem), ex);
            }
            return false;
        }
        #endregion
        #region Deserializing responses
        /// <summary>
        /// Accepts a boolean either wrapped, like {"within": true}, or bare, like true. The lambda
        /// runs only on a 2xx reply, so any error it records carries a success status. Since bool
        /// is never null, GetResponseAsync returns a false from the lambda directly, and the error
        /// stored by HandleErrorResponse stays. It neither reads nor changes
        /// newResponseMessageStyle.
        /// </summary>
        private async Task<bool> GetBoolFromDictResponseWithNewResponseMessageStyleDetection(string methodName, string url)
        {
            return await GetResponseAsync(methodName, url, async response =>
             {
                 var s = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                 try
                 {
                     var dict = JsonConvert.DeserializeObject<Dictionary<string, bool?>>(s);

                     // Dict is null when the body is the literal null; zero or several keys mean
                     // the body is not a one-key wrapper, so it is tried as a bare boolean.
                     if (dict is null || dict.Count() != 1)  //there is more than one object in the dictionary so we might have a new type  
                     {
                         if (TryDeserializeBoolean(s, out bool resultOuter))
                         {
                             return resultOuter;
                         }
                     }
                     else
                     {
                         // A wrapper whose one value is null, like {"within": null}, falls through
                         // to parsing the whole body as a boolean.
                         bool? value = dict.Values.FirstOrDefault();
                         if (value.HasValue)
                         {
                             return value.Value;
                         }

                         if (TryDeserializeBoolean(s, out bool resultInner))
                         {
                             return resultInner;
                         }
                     }

                 }
                 catch (JsonSerializationException) //this can happen if we get back a message type we can't convert
                 {

                     if (TryDeserializeBoolean(s, out bool result))
                     {
                         return result;
                     }
                 }
                 HandleErrorResponse(methodName, response, s);
                 return false;
             }).ConfigureAwait(false);
        }



        /// <summary>
        /// True for the bodies true and false, false for null; JSON of another shape makes the
        /// deserializer throw, and this method does not catch that.
        /// </summary>
        private bool TryDeserializeBoolean(string responseAsString, out bool outValue)
        {
            outValue = false;
            var result = JsonConvert.DeserializeObject<bool?>(responseAsString);
            if (result.HasValue)
            {
                outValue = result.Value;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The lambda is called only for a 2xx response, so it returns the body text as is, even
        /// when empty.
        /// </summary>
        private async Task<string> GetStringFromDictResponseWithNewResponseMessageStyleDetection(string methodName, string url)
        {
            return await GetResponseAsync(methodName, url, async response =>
             {
                 var s = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                 if (response.IsSuccessStatusCode)
                 {
                     return s;
                 }
                 HandleErrorResponse(methodName, response, s);
                 return string.Empty;
             }).ConfigureAwait(false);
        }

        /// <summary>
        /// Detects the body format. Old style, {"project": {...}}: one key with a value that maps
        /// to T, so it is returned. Body {"id": 1, "name": "x"}: the scalars cannot become T,
        /// JsonSerializationException is thrown, the whole body becomes T and the flag switches to
        /// true. A body with exactly one object-valued property is taken as a wrapper, so an
        /// unwrapped T with a single such property is read the wrong way.
        /// </summary>
        private async Task<T> GetTypeFromDictResponseWithNewResponseMessageStyleDetection<T>(string methodName, string url) where T : class
        {
            return await GetResponseAsync(methodName, url, async response =>
             {

                 var s = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                 // Once set, every later GET on this instance skips the wrapper parse; the flag is
                 // never cleared.
                 if (newResponseMessageStyle)
                 {
                     if (TryDeserialize<T>(s, out T result))
                     {
                         return result;
                     }
                 }
                 else
                 {
                     try
                     {
                         var dict = JsonConvert.DeserializeObject<Dictionary<string, T>>(s);
                         // Dict is null when the body is the literal null; zero or several keys
                         // cannot be a wrapper, so the body is tried as T without switching the
                         // flag.
                         if (dict is null || dict.Count() != 1)  //there is more than one object in the dictionary so we might have a new type
                         {
                             if (TryDeserialize<T>(s, out T resultOuter))
                             {
                                 return resultOuter;
                             }
                         }
                         else
                         {
                             T value = dict.Values.FirstOrDefault();
                             if (value != null)
                             {
                                 return value;
                             }
                             if (TryDeserialize<T>(s, out T resultInner))
                             {
                                 // One key with a null value, but the whole body still makes a T,
                                 // so later calls treat bodies as unwrapped.
                                 newResponseMessageStyle = true;
                                 return resultInner;
                             }
                         }
                     }
                     catch (JsonSerializationException) //this can happen if we get back a message type we can't convert
                     {
                         if (TryDeserialize<T>(s, out T result))
                         {
                             newResponseMessageStyle = true;
                             return result;
                         }
                     }
                 }
                 // Reached only on a 2xx reply that could not become T; returning null makes
                 // GetResponseAsync record the same response a second time.
                 HandleErrorResponse(methodName, response, s);
                 return (T)null;
             }).ConfigureAwait(false);
        }
        #endregion
        /// <summary>
        /// Streams a GET on a new client per call. Only the response headers are awaited before
        /// SendAsync returns; the body is then copied into memory, and progressHandler gets the
        /// bytes received so far. The caller's cancellation token stops both stages. Every failure
        /// returns a Failed tuple holding fileTransferError and an empty array, and file is used
        /// only for its name.
        /// </summary>
        private async Task<Tuple<FileTransferStatus, string, byte[]>> GetFileAsync(string methodName, string url, FileInfo file, ICentralFileProgressHandler progressHandler)
        {
            try
            {
                using (ProgressMessageHandler handler = new ProgressMessageHandler())
                {
                    using (HttpClient client = HttpClientFactory.Create(handler))
                    {
                        // The URL is used as passed, so a relative one resolves against this base
                        // address without the base path, and the caller must add the prefix
                        // itself.
                        client.BaseAddress = request.BaseAddress;
                        client.DefaultRequestHeaders.Authorization = request.DefaultRequestHeaders.Authorization;
                        // If no User-Agent was configured, this adds an empty value (without validation: Mono refuses an empty one).
                        client.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", request.DefaultRequestHeaders.UserAgent.ToString());
                        // Six hours covers the wait for headers; the body copy below gets its own
                        // limit of the same length.
                        client.Timeout = TimeSpan.FromHours(6);
                        client.DefaultRequestHeaders.Add("Accept", BinaryMimeType);

                        // progress is reported after the "progress percentage" (not bytes) has changed
                        handler.HttpReceiveProgress += (s, e) =>
                        {
                            progressHandler.ReportProgress(e.BytesTransferred);
                        };

                        System.Net.Http.HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Get, url);
                        using (HttpResponseMessage response = await client.SendAsync(requestMessage, HttpCompletionOption.ResponseHeadersRead, progressHandler.CancellationToken).ConfigureAwait(false))
                        {
                            if (response.IsSuccessStatusCode)
                            {
                                var stream = await response.Content.ReadAsStreamAsync();
                                using (MemoryStream ms = new MemoryStream())
                                {
                                    // HttpClient.Timeout does not cover reading the body once only
                                    // headers were awaited, so a linked token with the same
                                    // timeout guards the copy, and disposing the response on
                                    // cancel aborts a read that is blocked.
                                    using (var cts = System.Threading.CancellationTokenSource.CreateLinkedTokenSource(progressHandler.CancellationToken))
                                    {
                                        cts.CancelAfter(client.Timeout);
                                        using (cts.Token.Register(() => response.Dispose()))
                                        {
                                            // 81920 bytes is the buffer size CopyToAsync uses by
                                            // default.
                                            await stream.CopyToAsync(ms, 81920, cts.Token).ConfigureAwait(false);
                                        }
                                    }
                                    // The whole file stays in memory as one array, so the largest
                                    // file is limited by the memory available.
                                    var result = ms.ToArray();
                                    return Tuple.Create(FileTransferStatus.OK, string.Empty, result);
                                }
                            }
                            // A non-success status stores status and body in last_error, then
                            // leaves the usings and returns Failed with fileTransferError as it
                            // stands.
                            await ReadResponseAsError(methodName, response).ConfigureAwait(false);
                        }
                    }
                }

            }
            catch (WebException ex)
            {
                fileTransferError = $"Problem downloading the file: {file.Name}.";
                LogException(methodName, ex);
            }
            catch (HttpRequestException ex)
            {
                fileTransferError = $"The download was not successful for file: {file.Name}.";
                LogException(methodName, ex);
            }
            catch (System.Threading.Tasks.TaskCanceledException ex) when (ex.InnerException is TimeoutException)
            {
                fileTransferError = $"The download was not successful for file: {file.Name}. The upload timed out";
                LogException(methodName, ex);
            }
            catch (System.Threading.Tasks.TaskCanceledException ex) 
            {
                fileTransferError = $"The download for file : {file.Name} was cancelled";
                LogException(methodName, ex);
            }
            catch (Exception e)
            {
                // Covers cancellation wrapped in another exception type, such as a WebException
                // whose status is RequestCanceled.
                if(CheckCancelled(e))
                {
                    fileTransferError = $"The download for file : {file.Name} was cancelled";
                }
                else
                { 
                    fileTransferError = $"The download for file : {file.Name} failed for an unknown reason";
                }
                LogException(methodName, e);
            }
            return Tuple.Create(FileTransferStatus.Failed, fileTransferError, new byte[0]);
        }

        /// <summary>
        /// True for a TaskCanceledException itself or as the direct inner exception, and for a
        /// WebException with status RequestCanceled, itself or as the direct inner exception.
        /// Deeper nesting is not checked, and an OperationCanceledException that is not a
        /// TaskCanceledException gives false.
        /// </summary>
        private bool CheckCancelled(Exception ex)
        {
            if (ex is System.Threading.Tasks.TaskCanceledException || (ex.InnerException != null && ex.InnerException is System.Threading.Tasks.TaskCanceledException || (ex is System.Net.WebException && (ex as System.Net.WebException).Status == System.Net.WebExceptionStatus.RequestCanceled || (ex.InnerException != null && ex.InnerException is WebException && (ex.InnerException as WebException).Status == WebExceptionStatus.RequestCanceled))))
            {
                return true;
            }
            return false;
        }

        private async Task<byte[]> GetFileFromResponse(string methodName, string url)
        {
            try
            {
                // GetAsync buffers the whole body by default, so it can still be read here after
                // the temporary client was disposed. The URL skips GetEndPoint, so a relative href
                // gets no base path.
                var response = await GetFileAsync(url).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                    return await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);


                await ReadResponseAsError(methodName, response).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                LogException(methodName, ex);
            }
            return null;
        }

        /// <summary>
        /// Gives false when the body deserializes to null, for example the literal null; JSON that
        /// does not fit T throws from the deserializer to the caller.
        /// </summary>
        private bool TryDeserialize<T>(string responseAsString, out T outValue) where T : class
        {
            outValue = null;
            var result = JsonConvert.DeserializeObject<T>(responseAsString);
            if(result != null)
            {
                outValue = result;
                return true;
            }
            return false;
        }

        /// <summary>
        /// True on any 2xx status; otherwise the status and body, or the exception, go to
        /// last_error.
        /// </summary>
        private async Task<bool> DeleteResponseAsync(string methodName, string url)
        {
            try
            {
                var response = await DeleteResponseAsync(url).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                    return true;

                await ReadResponseAsError(methodName, response).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                LogException(methodName, ex);
            }
            return false;
        }

        /// <summary>
        /// Core of every typed GET. A non-success status, or a 2xx whose func result is null,
        /// records the response through ReadResponseAsError; an exception from the request or from
        /// func goes to LogException. Either way default(T) is returned, which is null for classes
        /// and false for bool.
        /// </summary>
        private async Task<T> GetResponseAsync<T>(string methodName, string url, Func<HttpResponseMessage, Task<T>> func)
        {
            try
            {
                var response = await GetResponseAsync(url).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                {
                    var retVal = await func(response).ConfigureAwait(false);
                    if (retVal != null)
                        return retVal;
                }
                await ReadResponseAsError(methodName, response).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                LogException(methodName, ex);
            }
            return default(T);
        }

        /// <summary>
        /// ReadAsAsync picks a formatter from the response content type, so a 2xx reply in a type
        /// it cannot read throws and is caught by PostResponseAsync as an exception.
        /// </summary>
        private async Task<ReturnT> PostTypeFromResponse<ReturnT, MessageT>(string methodName, string url, MessageT message) where ReturnT : class where MessageT : class
        {
            return await PostResponseAsync(methodName, url, message, async response =>
            {
                var r = await response.Content.ReadAsAsync<ReturnT>().ConfigureAwait(false);
                if (r != null)
                    return r;

                await ReadResponseAsError(methodName, response).ConfigureAwait(false);
                return null;
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns the response text as is, without deserializing it.
        /// </summary>
        private async Task<string> PostTypeFromResponseString(string methodName, string url, string jsonMessage)
        {
            return await PostResponseAsync(methodName, url, jsonMessage, async response =>
           {
               var r = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
               if (r != null)
                   return r;

               await ReadResponseAsError(methodName, response).ConfigureAwait(false);
               return null;
           }).ConfigureAwait(false);
        }

        private async Task<ReturnT> PostTypeFromDictResponse<ReturnT, MessageT>(string methodName, string url, MessageT message) where ReturnT : class where MessageT : class
        {

            return await PostResponseAsync(methodName, url, message, async response =>
            {

                // Takes the first value of the one-key wrapper; an empty or null body gives null
                // and an error entry.
                var r = (await response.Content.ReadAsAsync<Dictionary<string, ReturnT>>().ConfigureAwait(false))?.Values.FirstOrDefault();

                if (r != null)
                    return r;
                await ReadResponseAsError(methodName, response).ConfigureAwait(false);
                return null;
            }).ConfigureAwait(false);
        }



        private async Task<ReturnT> PutTypeFromResponse<ReturnT, MessageT>(string methodName, string url, MessageT message) where ReturnT : class where MessageT : class
        {
            return await PutResponseAsync(methodName, url, message, async response =>
            {
                var r = await response.Content.ReadAsAsync<ReturnT>().ConfigureAwait(false);
                if (r != null)
                    return r;
                await ReadResponseAsError(methodName, response).ConfigureAwait(false);
                return null;
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Reached from FinishPublishEvent: the body is sent as the JSON literal true or false, and
        /// the boolean the server returns in the body is passed back as the result.
        /// </summary>
        private async Task<bool> PutTypeFromResponse(string methodName, string url, bool message)
        {
            return await PutResponseAsync(methodName, url, message, async response =>
            {
                return await response.Content.ReadAsAsync<bool>().ConfigureAwait(false);
            }).ConfigureAwait(false);
        }
       
        /// <summary>
        /// The message is serialized to JSON by the request helper; a null from func after a 2xx is
        /// recorded as an error from the same response.
        /// </summary>
        private async Task<ReturnT> PostResponseAsync<ReturnT, MessageT>(string methodName, string url, MessageT message, Func<HttpResponseMessage, Task<ReturnT>> func) where ReturnT : class where MessageT : class
        {
            try
            {
                var response = await PostResponseAsync(url, message).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                {
                    var retVal = await func(response).ConfigureAwait(false);
                    if (retVal != null)
                        return retVal;
                }
                await ReadResponseAsError(methodName, response).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                LogException(methodName, ex);
            }

            return null;
        }

        /// <summary>
        /// Picked over the generic overload when the message is a string, because C# prefers the
        /// non-generic parameter, so the string is sent as the body as is instead of being encoded
        /// as a quoted JSON string.
        /// </summary>
        private async Task<ReturnT> PostResponseAsync<ReturnT>(string methodName, string url, string jsonMessage, Func<HttpResponseMessage, Task<ReturnT>> func) where ReturnT : class
        {
            try
            {
                var response = await PostResponseAsync(url, jsonMessage).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                {
                    var retVal = await func(response).ConfigureAwait(false);
                    if (retVal != null)
                        return retVal;
                }
                await ReadResponseAsError(methodName, response).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                LogException(methodName, ex);
            }

            return null;
        }

        private async Task<ReturnT> PutResponseAsync<ReturnT, MessageT>(string methodName, string url, MessageT message, Func<HttpResponseMessage, Task<ReturnT>> func) where ReturnT : class where MessageT : class
        {
            try
            {
                var response = await PutResponseAsync(url, message).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                {
                    var retVal = await func(response).ConfigureAwait(false);
                    if (retVal != null)
                        return retVal;
                }
                await ReadResponseAsError(methodName, response).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                LogException(methodName, ex);
            }

            return null;
        }

        /// <summary>
        /// A 2xx reply returns func's value directly, so a false from the body is not recorded as
        /// an error.
        /// </summary>
        private async Task<bool> PutResponseAsync(string methodName, string url, bool message, Func<HttpResponseMessage, Task<bool>> func)
        {
            try
            {
                var response = await PutResponseAsync(url, message).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                {
                    return await func(response).ConfigureAwait(false);
                }
                await ReadResponseAsError(methodName, response).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                LogException(methodName, ex);
            }

            return false;
        }

        /// <summary>
        /// PUTs the whole file with progress and returns OK with an empty array on 2xx. Failures
        /// map to the same messages as GetFileAsync with upload wording, and a non-success status
        /// stores status and body in last_error.
        /// </summary>
        private async Task<Tuple<FileTransferStatus, string, byte[]>> PutFileAsync(string methodName, string url, FileInfo file, ICentralFileProgressHandler progressHandler)
        {
            try
            {
                using (FileStream fs = file.OpenRead())
                {
                    var response = await UploadStream(url, fs, progressHandler).ConfigureAwait(false);
                    if (response.IsSuccessStatusCode)
                    {
                        return Tuple.Create(FileTransferStatus.OK, string.Empty, new byte[0]);
                    }
                    await ReadResponseAsError(methodName, response).ConfigureAwait(false);
                }
            }
            catch (WebException ex)
            {
                fileTransferError = $"Problem uploading the file: {file.Name}.";
                LogException(methodName, ex);
            }
            catch (HttpRequestException ex)
            {
                fileTransferError = $"The upload was not successful for file: {file.Name}.";
                LogException(methodName, ex);
            }
            catch (System.Threading.Tasks.TaskCanceledException ex) when(ex.InnerException is TimeoutException)
            {
                fileTransferError = $"The upload was not successful for file: {file.Name}. The upload timed out";
                LogException(methodName, ex);
            }
            catch (TaskCanceledException ex)
            {
                fileTransferError = $"The upload for file : {file.Name} was cancelled";
                LogException(methodName, ex);
            }
            catch (Exception e)
            {
                if (CheckCancelled(e))
                {
                    fileTransferError = $"The upload for file : {file.Name} was cancelled";
                }
                else
                {
                    fileTransferError = $"The upload for file : {file.Name} failed for an unknown reason";
                }
               
                LogException(methodName, e);
            }
            return Tuple.Create(FileTransferStatus.Failed, fileTransferError, new byte[0]);
        }

        /// <summary>
        /// Gives the exception message plus, only for an HttpRequestException, the inner message on
        /// a second line; inner errors there often hold the actual network cause.
        /// </summary>
        private string GetExceptionMessage(Exception exception)
        {
            var builder = new StringBuilder();
            builder.AppendLine(exception.Message);
            if (exception is HttpRequestException requestException && requestException.InnerException != null)
                builder.AppendLine(requestException.InnerException.Message);
            return builder.ToString();
        }

        /// <summary>
        /// Always replaces last_error, whether or not logging is on; HttpStatusCode.Unused stands
        /// in for a status because no response was read.
        /// </summary>
        private void LogException(string methodName, Exception ex)
        {
            if(LogExceptions)
            {
                log.Error($"CentralClient::{methodName}", ex);
            }
            last_error = new CentralClientError() { FromException = true, WasCancelled = CheckCancelled(ex), ErrorReason = GetExceptionMessage(ex), HttpStatusCode = HttpStatusCode.Unused, ErrorResponse = ex.ToString() };
        }

        /// <summary>
        /// Reads the body as text so that HandleErrorResponse can log it and parse it.
        /// </summary>
        private async Task ReadResponseAsError(string methodName, HttpResponseMessage response)
        {
            var responseAsString = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            HandleErrorResponse(methodName, response, responseAsString);
        }

        /// <summary>
        /// A null reason phrase is stored as "Unknown"; the raw body is kept as ErrorResponse next
        /// to the parsed form.
        /// </summary>
        private void HandleErrorResponse(string methodName, HttpResponseMessage response, string responseAsString)
        {
            string reason = response.ReasonPhrase;

            var errorResponse = TryParseCentralClientErrorResponse(responseAsString);

            if (LogExceptions)
            { 
                log.Error($"CentralClient::{methodName} - {response.StatusCode} - {reason} - {responseAsString} ");
            }
            last_error = new CentralClientError() { FromException = false, ErrorReason = reason ?? "Unknown", HttpStatusCode = response.StatusCode, ErrorResponse = responseAsString, Error = errorResponse };
        }

        /// <summary>
        /// A one-key JSON wrapper gives its value, for example {"error": {"message": "..."}}. A
        /// body that is not JSON, such as an HTML page with a title of "502 Bad Gateway", gives a
        /// message of "502 Bad Gateway"; without a title the message is an empty string. JSON of
        /// the wrong shape throws JsonSerializationException, which is not caught here and becomes
        /// the caller's exception in last_error.
        /// </summary>
        private static CentralClientErrorResponse TryParseCentralClientErrorResponse(string errorResponseString)
        {
            CentralClientErrorResponse errorResponse = null;
            try
            {
                errorResponse = JsonConvert.DeserializeObject<Dictionary<string,CentralClientErrorResponse>>(errorResponseString)?.Values.FirstOrDefault();
            }
            catch (JsonReaderException)
            {
                var matchResult = Regex.Match(errorResponseString, @"<title>(.+)</title>", RegexOptions.Singleline);
                var message = matchResult.Groups[1].Value;
                errorResponse = new CentralClientErrorResponse { message = message };
            }

            return errorResponse;
        }

        #region Request Helpers
        /// <summary>
        /// Serializes the message and calls the string overload; overload resolution picks that
        /// non-generic one, so this method does not call itself.
        /// </summary>
        async Task<HttpResponseMessage> PostResponseAsync<T>(string url, T message)
        {
            return await PostResponseAsync(url, JsonConvert.SerializeObject(message));
        }

        async Task<HttpResponseMessage> PostResponseAsync(string url, string jsonMessage)
        {
            var requestContent = new StringContent(jsonMessage, Encoding.UTF8, JsonMimeType);
            return await request.PostAsync(GetEndPoint(url), requestContent).ConfigureAwait(false);
        }

        /// <summary>
        /// A new handler without the shared cookie container and a default timeout; the URL is used
        /// without GetEndPoint.
        /// </summary>
        async Task<HttpResponseMessage> GetFileAsync(string url)
        {
            using (HttpClientHandler handler = new HttpClientHandler())
            {
                using (HttpClient client = HttpClientFactory.Create(handler))
                {
                    client.BaseAddress = request.BaseAddress;
                    client.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", request.DefaultRequestHeaders.UserAgent.ToString());
                    client.DefaultRequestHeaders.Authorization = request.DefaultRequestHeaders.Authorization;
                    client.DefaultRequestHeaders.Add("Accept", BinaryMimeType);
                    return await client.GetAsync(url).ConfigureAwait(false);
                }
            }
        }


        async Task<HttpResponseMessage> GetResponseAsync(string url)
        {
            return await request.GetAsync(GetEndPoint(url)).ConfigureAwait(false);
        }

        /// <summary>
        /// Serializes message to JSON, so a bool becomes the literal true or false.
        /// </summary>
        async Task<HttpResponseMessage> PutResponseAsync<T>(string url, T message)
        {
            var requestContent = new StringContent(JsonConvert.SerializeObject(message), Encoding.UTF8, JsonMimeType);
            return await request.PutAsync(GetEndPoint(url), requestContent).ConfigureAwait(false);
        }

        async Task<HttpResponseMessage> DeleteResponseAsync(string url)
        {
            return await request.DeleteAsync(GetEndPoint(url)).ConfigureAwait(false);
        }

        /// <summary>
        /// The stream belongs to the caller, who closes it after the response arrives.
        /// Content-Range is built from the file length, so a 1000-byte file gets bytes 0-1000/1000.
        /// Progress reports the bytes sent so far, and the request can be cancelled through the
        /// handler's token.
        /// </summary>
        async Task<HttpResponseMessage> UploadStream(string url, FileStream fileStream, ICentralFileProgressHandler progress_handler)
        {
            var requestContent = new StreamContent(fileStream);
            long fileLength = fileStream.Length;
            requestContent.Headers.ContentType = new MediaTypeHeaderValue(BinaryMimeType);
            requestContent.Headers.ContentRange = new ContentRangeHeaderValue(0, fileLength, fileLength);

            using (ProgressMessageHandler handler = new ProgressMessageHandler())
            {
                using (HttpClient client = HttpClientFactory.Create(handler))
                {
                    client.BaseAddress = request.BaseAddress;
                    client.DefaultRequestHeaders.Authorization = request.DefaultRequestHeaders.Authorization;
                    client.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", request.DefaultRequestHeaders.UserAgent.ToString());
                    client.Timeout = TimeSpan.FromHours(6);

                    // progress is reported after the "progress percentage" (not bytes) has changed
                    handler.HttpSendProgress += (s, e) =>
                    {
                        progress_handler.ReportProgress(e.BytesTransferred);
                    };
                    return await client.PutAsync(url, requestContent, progress_handler.CancellationToken).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// This client has no base address and gets no Authorization, User-Agent or Content-Type,
        /// so the URL must be absolute and carry any access it needs itself; the timeout is 24
        /// hours.
        /// </summary>
        async Task<HttpResponseMessage> UploadStreamNoAuth(string url, FileStream fileStream, ICentralFileProgressHandler progress_handler)
        {
            HttpContent requestContent = new StreamContent(fileStream);

            using (ProgressMessageHandler handler = new ProgressMessageHandler())
            {
                using (HttpClient client = HttpClientFactory.Create(handler))
                {
                    client.Timeout = TimeSpan.FromHours(24);

                    // progress is reported after the "progress percentage" (not bytes) has changed
                    handler.HttpSendProgress += (s, e) =>
                    {
                        progress_handler.ReportProgress(e.BytesTransferred);
                    };
                    return await client.PutAsync(url, requestContent, progress_handler.CancellationToken).ConfigureAwait(false);
                }
            }
        }

        #endregion

        #region IDisposable Support
        private bool disposedValue = false;

        /// <summary>
        /// Safe to call more than once because of disposedValue. With disposing false only the
        /// reference is dropped; after disposal request is null, so the instance can no longer send
        /// requests.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if(request != null)
                    {
                        request.Dispose();
                    }
                }
                
                request = null;

                disposedValue = true;
            }
        }
        
        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
        }
        #endregion
    }
}
