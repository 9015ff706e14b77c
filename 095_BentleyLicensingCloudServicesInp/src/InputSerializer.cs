using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Newtonsoft.Json;

namespace Bentley.Licensing.CloudServices.InputSerialization
    {
    /// <summary>
    /// A utility that testers can use to read, write, or delete request and response objects
    /// that are used in the LicensingClient's Azure REST requests.
    /// </summary>
    public static class InputSerializer
        {
        static string s_tempDirPlaceHolder;

        static string s_tempDir
            {
            get
                {
                // Until SetPath is called, files go to the user's temp folder, so separate
                // processes share files only if they resolve the same folder.
                if (s_tempDirPlaceHolder == null)
                    return Path.GetTempPath();
                else
                    return s_tempDirPlaceHolder;
                }
            }

        /// <summary>
        /// Determines the directory where the serialized response and request files will go when it comes
        /// time for serialization (across any process).
        /// </summary>
        /// <param name="pathParts">The parts of the directory path, combined in order.</param>
        public static void SetPath(params string[] pathParts)
            {
            string combinedPath = Path.Combine(pathParts);

            // The folder is created up front so later writes and directory listings do not fail on
            // a missing path.
            if (!Directory.Exists(combinedPath))
                Directory.CreateDirectory(combinedPath);

            s_tempDirPlaceHolder = combinedPath;
            }

        public static void SetResponse (string methodName, object response)
            {
            Write
                (
                FilePath (methodName, "Response"),
                response
                );
            }

        public static void SetRequest(string methodName, object request)
            {
            Write
                (
                FilePath (methodName, "Request"),
                request
                );
            }

        public static string[] GetRequestsMade()
            {
            var listOfRequestsMade = new List<string>();

            foreach (var file in Directory.GetFiles(s_tempDir))
                {
                // Only file names are returned, not full paths, and still with the escaped method
                // name and suffix.
                if (file.EndsWith ("_Request.json"))
                    listOfRequestsMade.Add(Path.GetFileName(file));
                }

            return listOfRequestsMade.ToArray();
            }

        /// <summary>
        /// Quick check as to whether some request was ever made.   It won't check what was
        /// in the request.
        /// </summary>
        public static bool WasRequestMade(string requestName)
            {
            var wasRequestMade = false;
            var requestsMade = GetRequestsMade();

            foreach (var request in requestsMade)
                {
                // This is a substring match on the file name, so a short name such as "Get" also
                // matches "GetUser_Request.json".
                if (request.Contains(requestName))
                    {
                    wasRequestMade = true;
                    break;
                    }
                }

            return wasRequestMade;
            }

        static void Write(string filePath, object contents)
            {
            // Any existing file is removed first because File.OpenWrite does not truncate; a
            // shorter JSON written over a longer one would otherwise leave stale trailing bytes.
            DeleteFile(filePath);

            // this hackish retry approach is needed to avoid the situation where two processes are trying to write
            // to the same file.
            var timeSpentTrying = 0;

            // Each failed attempt adds 100, so this allows up to 11 attempts, roughly 1.1 seconds
            // of sleeping; after that the write is given up silently and no exception reaches the
            // caller.
            while (timeSpentTrying <= 1000)
                {
                try
                    {
                    using (var fileStreamWriter = new StreamWriter(File.OpenWrite(filePath)))
                        {
                        fileStreamWriter.Write (JsonConvert.SerializeObject (contents));
                        }
                    }
                catch (Exception e)
                    {
                    e.ToString();
                    timeSpentTrying += 100;
                    Thread.Sleep(99);
                    continue;
                    }

                break;
                }
            }

        static void DeleteFile (string filePath)
            {
            // this hackish retry approach is needed to avoid the situation where two processes are trying to delete
            // the same file.
            var timeSpentTrying = 0;

            // Same budget as Write: up to 11 attempts. File.Delete does not throw when the file is
            // absent, so a missing file ends the loop on the first pass.
            while (timeSpentTrying <= 1000)
                {
                try
                    {
                    File.Delete(filePath);
                    }
                catch (Exception)
                    {
                    timeSpentTrying += 100;
                    Thread.Sleep(99);
                    continue;
                    }

                break;
                }
            }

        static bool Read<T> (out T readObject, string filePath)
            {
            if (!File.Exists (filePath))
                {
                readObject = default(T);
                return false;
                }

            var timeSpentTrying = 0;

            // Reads retry for up to 600 attempts, about one minute, because another process may
            // still hold the file open for writing. Only IOException is retried; a JSON error
            // propagates to the caller.
            while (timeSpentTrying < 1000 * 60)
                {
                try
                    {
                    var json = File.ReadAllText(filePath);
                    readObject = JsonConvert.DeserializeObject<T>(json);
                    return true;
                    }
                catch (IOException)
                    {
                    timeSpentTrying += 100;
                    Thread.Sleep(99);
                    continue;
                    }
                }

            // Reached only when the file stayed locked for the whole minute; the caller sees
            // false, the same as when no file exists.
            readObject = default(T);
            return false;
            }

        static string FilePath (string methodName, string action)
            {
            // Method names can be route-like strings; separators and braces would create
            // subfolders or awkward file names, so they are spelled out. Example: "users/{id}"
            // becomes "usersslashbracketidbracket".
            methodName = methodName
                .Replace("/", "slash")
                .Replace("\\", "slash")
                .Replace("{", "bracket")
                .Replace("}", "bracket");

            // The "_Request.json" and "_Response.json" suffixes built here are the patterns that
            // GetRequestsMade and the Clear methods match on.
            return Path.Combine(s_tempDir, string.Format("{0}_{1}.json", methodName, action));
            }

        public static bool ReadResponse<T> (out T response, string methodName)
            {
            return Read<T> (out response, FilePath (methodName, "Response"));
            }

        public static bool ReadRequest<T>(out T request, string methodName)
            {
            return Read<T>(out request, FilePath(methodName, "Request"));
            }

        public static void Clear (string methodName)
            {
            // Unlike Write, these deletes are not retried, so a file held by another process makes
            // this throw.
            if (File.Exists(FilePath(methodName, "Request")))
                File.Delete(FilePath(methodName, "Request"));

            if (File.Exists(FilePath(methodName, "Response")))
                File.Delete(FilePath(methodName, "Response"));
            }

        /// <summary>
        /// This clears all serialized requests and responses
        /// </summary>
        public static void ClearAll()
            {
            foreach (var file in Directory.GetFiles (s_tempDir))
                {
                if (file.EndsWith ("_Request.json") || file.EndsWith ("_Response.json"))
                    File.Delete(file);
                }
            }

        /// <summary>
        /// This clears all serialized requests
        /// </summary>
        public static void ClearAllRequests()
            {
            foreach (var file in Directory.GetFiles(s_tempDir))
                {
                if (file.EndsWith("_Request.json"))
                    File.Delete(file);
                }
            }

        /// <summary>
        /// This clears all serialized responses
        /// </summary>
        public static void ClearAllResponses()
            {
            foreach (var file in Directory.GetFiles(s_tempDir))
                {
                if (file.EndsWith("_Response.json"))
                    File.Delete(file);
                }
            }
        }
    }
