/*
 * Writes diagnostic lines for service calls to ServiceCalls.log under Bentley\Logs in the local
 * application data folder. info and Error hand a message to append, which creates the directory
 * and file when missing and appends one timestamped line. append, info and Error each catch every
 * exception, so a failed write is lost without reaching the caller. Log records one HTTP call as a
 * block of info lines: a separator, the URL, the request body for POST or PUT, the response, and
 * its content when the status is not a success.
 */
using System;
using System.Net.Http;
using Newtonsoft.Json;
using System.Net.Http.Headers;
using System.Net.Configuration;
using System.Web.Script.Serialization;
using Bentley.Connect.Advisor.Entity;
using System.IO;

namespace Bentley.Connect.Advisor.Business
{
    public static class ServiceCallsLogger
    {
        private static string logDirectory = string.Empty;

        public static void info(string message)
        {
            try
            {
                append(message, "INFO");
            }
            catch (Exception)
            {
            }
        }

        public static void Error(string operation, Exception e)
        {
            try
            {
                string errorMessage = string.Format("An exception occurred while trying to {0}. Exception Message:{1}{2}"
                                , operation,
                                Environment.NewLine,
                                e.ToString());
                append(errorMessage, "ERROR");
            }
            catch (Exception)
            {
            }
        }

        public static void append(string message, string level)
        {
            try
            {
                string appdataDirectory = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                logDirectory = appdataDirectory + @"\Bentley\Logs";
                DateTime today = DateTime.Now;
                if (!Directory.Exists(logDirectory))
                {
                    Directory.CreateDirectory(logDirectory);
                }
                string logfilepath = logDirectory + @"\ServiceCalls.log";
                if (!File.Exists(logfilepath))
                {
                    try
                    {
                        // The stream from File.Create is closed at once so the file is not held
                        // open when File.AppendText opens it below.
                        FileStream fs = File.Create(logfilepath);
                        fs.Close();
                    }
                    catch
                    {
                        // The outer catch in this method absorbs this exception, so the entry is
                        // dropped without notice.
                        throw new Exception("Unable to generate log file.");
                    }
                }

                try
                {
                    StreamWriter w = File.AppendText(logfilepath);
                    // Local time from DateTime.Now, day first with a two-digit year and a 24-hour
                    // clock.
                    w.WriteLine(today.ToString("dd/MM/yy HH:mm:ss") + " : " + message);
                    w.Flush();
                    w.Close();
                }
                catch (Exception)
                {
                }
            }
            catch (Exception)
            {
            }
        }

        public static void Log(string callType, string url, HttpResponseMessage response, object request = null)
        {
            info("=================================================================================================================================");
            info("Request Url: " + url);
            // Lower-casing makes the match case-insensitive, so POST or Put also log the request.
            // callType must not be null, as Log has no handler around this check.
            if (callType.ToLower().Equals("post") || callType.ToLower().Equals("put"))
            {
                if (request != null)
                {
                    // Strings are logged as they are; any other object is first turned into JSON
                    // by JavaScriptSerializer.
                    if (request.GetType().Name.ToLower().Equals("string"))
                        info("Request object:" + request.ToString());
                    else
                    {
                        JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
                        string msgInJason = jsonSerializer.Serialize(request);
                        info("Request object:" + msgInJason);
                    }
                }
            }
            info("Response is: " + response.ToString());
            
            if(!response.IsSuccessStatusCode)
            {
                try
                {
                    if (response.Content != null)
                    {
                        // Result blocks until the content has been read; a failure here is logged
                        // through Error rather than escaping Log.
                        String responseString = response.Content.ReadAsStringAsync().Result;
                        info("Response content is: " + responseString);
                    }
                }
                catch (Exception ex)
                {
                    Error("Error while reading content of response", ex);
                }

            }
        }
    }
}
