#region using directives 

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.SqlClient;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Linq;

#endregion

namespace Bentley.Licensing.Common
{
    /// <summary>
    /// Defines extension methods through PS. License service use only.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// Determine if the value is null or the default value of its type.
        /// </summary>
        /// <param name="input">Input value</param>
        /// <returns>True if the value is null or the default value</returns>
        public static bool IsNullOrDefault<T>(this T input)
        {
            // Reference types and nullable values holding no value end here, so the later GetType
            // call never sees null.
            if (input == null)
            {
                return true;
            }

            // The following will handle the cases where the type passed in is a string, Guid, DateTime, etc and it's set to the default value
            if (Object.Equals(input, default(T)))
            {
                // Object.Equals boxes both sides, so a value type equal to its zero value (0,
                // Guid.Empty, DateTime.MinValue) returns true here, as does null for a reference
                // type.
                return true;
            }

            // Get the Type that was made nullable;
            // Will be null if not a nullable type.
            Type nullableType = typeof(T);
            // A Nullable<T> holding a value never equals default(T), which is null, so any filled
            // nullable counts as non-default, even one holding 0.
            if (Nullable.GetUnderlyingType(nullableType) != null)
            {
                // Yes it was; this is not the same as default(T), so return false;
                return false;
            }

            // at this point, we know that T is not a nullable type. Now we check to see if it's a value type; and if it
            // is, we check to see if it differs from the default instance of that value type.
            // if it is not the default value, return false
            Type c = input.GetType();
            // The runtime type is checked here because T may be object or an interface while the
            // boxed value is a struct. For example, T = object holding an int 0 compares against
            // null above, and only this branch finds it equals a new int.
            if (c.IsValueType && c != nullableType)
            {
                // Activator gives the zeroed instance of the runtime type, and Equals then
                // compares it by value.
                var dflt = Activator.CreateInstance(input.GetType());
                return dflt.Equals(input);
            }     

            // fell through all the other scenarios, so it must not be null and is not a default value.
            return false;
        }

        /// <summary>
        /// Format exception details, recursing through inner exceptions. 
        /// </summary>
        /// <param name="exception">Exception to format</param>
        /// <param name="includeStackTrace">True to include the stack trace in the output</param>
        /// <returns>A string representing the formatted exception</returns>
        public static string Format(this Exception exception, bool includeStackTrace = true)
        {
            // A null exception gives an empty string, not an exception.
            return FormatException(exception, null, includeStackTrace);
        }

        /// <summary>
        /// Format exception details, recursing through inner exceptions.
        /// </summary>
        /// <param name="exception">Exception to format</param>
        /// <param name="additionalInfo">Supplementary information for output</param>
        /// <param name="includeStackTrace">True to include the stack trace in the output</param>
        /// <returns>A string representing the formatted exception</returns>
        public static string Format(this Exception exception, NameValueCollection additionalInfo, bool includeStackTrace = true)
        {
            return FormatException(exception, additionalInfo, includeStackTrace);
        }

        /// <summary>
        /// Get the concatenated messages from an exception and all its nested messages.
        /// </summary>
        /// <returns>a string containing all the messages concatenated</returns>
        public static string MessageDeep(this Exception exception)
        {
            StringBuilder builder = new StringBuilder();
            bool newAppend = false;
            // Walks only the InnerException chain and ignores AggregateException siblings. A null
            // exception returns an empty string.
            for (Exception ex = exception; ex != null; ex = ex.InnerException)
            {
                // Line breaks go between messages only, so two nested exceptions give
                // "outer\ninner" with no trailing newline.
                if (newAppend)
                {
                    builder.AppendLine();
                }
                newAppend = true;
                builder.Append(ex.Message);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Format exception details, recursing through inner exceptions.
        /// </summary>
        /// <param name="exception">Exception to format</param>
        /// <param name="additionalInfo">Supplementary info for output</param>
        /// <param name="includeStackTrace">True to include the stack trace in the output</param>
        /// <returns>A string representing the formatted exception</returns>
        private static string FormatException(Exception exception, NameValueCollection additionalInfo, bool includeStackTrace)
        {
            StringBuilder eventInfoBuilder = new StringBuilder(1024);

            if (exception != null)
            {
                try
                {
                    // The caller's collection, when given, has the process details added to it and
                    // so is changed by this call.
                    if (additionalInfo == null)
                    {
                        additionalInfo = new NameValueCollection();
                    }

                    // Process details are added after any caller entries, and NameValueCollection
                    // keeps insertion order, so caller keys print first. A caller key with the
                    // same name as a process key is joined to it with a comma, not replaced.
                    CollectAdditionalInfo(additionalInfo);

                    eventInfoBuilder.AppendFormat("{0} Exception Summary:{1}======================================", AppDomain.CurrentDomain.SetupInformation.ApplicationName, Environment.NewLine);
                    foreach (string key in additionalInfo.Cast<string>())
                    {
                        eventInfoBuilder.AppendFormat("{0}{1}: {2}", Environment.NewLine, key, additionalInfo.Get(key));
                    }

                    Exception currException = exception;
                    // The outermost exception is printed as "Exception Information" and every
                    // InnerException after it as "Inner Exception".
                    do
                    {
                        ProcessException(currException, eventInfoBuilder, includeStackTrace, currException != exception);
                        currException = currException.InnerException;
                    }
                    while (currException != null);
                }
                catch (Exception ex)
                {
                    eventInfoBuilder.AppendLine();
                    eventInfoBuilder.AppendLine("======================================");
                    eventInfoBuilder.AppendLine("EXCEPTION UNABLE TO FORMAT!!!");
                    eventInfoBuilder.AppendLine(ex.Message);
                    eventInfoBuilder.AppendLine("--------------------------------------");
                    eventInfoBuilder.AppendLine("Original Message:");
                    eventInfoBuilder.AppendLine(exception.Message);
                    eventInfoBuilder.Append("======================================");
                }
            }

            return eventInfoBuilder.ToString();
        }

        /// <summary>
        /// Retrieve the Assembly and AppDomain details to supplement error message
        /// </summary>
        /// <param name="additionalInfo">NameValueCollection object</param>
        private static void CollectAdditionalInfo(NameValueCollection additionalInfo)
        {
            // GetEntryAssembly is null when called from unmanaged hosts, so the calling assembly
            // is used there instead.
            Assembly entryAssembly = Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly();

            // Invariant culture keeps the timestamp layout the same on every machine locale.
            additionalInfo.Add("UTC Timestamp", DateTime.UtcNow.ToString("MM/dd/yyyy HH:mm:ss.fff", CultureInfo.InvariantCulture));
            additionalInfo.Add("Machine Name", Environment.MachineName);
            additionalInfo.Add("Assembly Full Name", entryAssembly.FullName);
            additionalInfo.Add("Assembly Version", entryAssembly.GetName().Version.ToString());
            additionalInfo.Add("App Domain Name", AppDomain.CurrentDomain.FriendlyName);
            additionalInfo.Add("Application Base Path", AppDomain.CurrentDomain.SetupInformation.ApplicationBase);
            additionalInfo.Add("Windows Identity", string.Format("{0}\\{1}", Environment.UserDomainName, Environment.UserName));
        }

        /// <summary>
        /// Process exception into StringBuilder
        /// </summary>
        /// <param name="ex">Exception</param>
        /// <param name="eventInfoBuilder">StringBuilder</param>
        /// <param name="recursive">True to continue 'recursion'</param>
        private static void ProcessException(Exception ex, StringBuilder eventInfoBuilder, bool includeStackTrace, bool recursive)
        {
            // The recursive flag sets the header text and, in ProcessExceptionDetails, stops the
            // Errors and Exceptions collections being expanded again for nested entries.
            eventInfoBuilder.AppendFormat("{0}{0}{1} Details:{0}======================================", Environment.NewLine, recursive ? "Inner Exception" : "Exception Information");
            eventInfoBuilder.AppendFormat("{0}Exception Type: {1}", Environment.NewLine, ex.GetType().FullName);
            eventInfoBuilder.AppendFormat("{0}Message: {1}", Environment.NewLine, ex.Message);

            ProcessExceptionDetails(ex, eventInfoBuilder, includeStackTrace, recursive);

            // Exceptions that were never thrown have a null StackTrace, and the section is left
            // out for them.
            if (includeStackTrace && (ex.StackTrace != null))
            {
                eventInfoBuilder.AppendFormat("{0}{0}Stack Trace Information Details {0}======================================", Environment.NewLine);
                eventInfoBuilder.AppendFormat("{1}{0}", ex.StackTrace, Environment.NewLine);
            }
        }

        /// <summary>
        /// Process exception details using reflection
        /// </summary>
        /// <param name="currException">Exception</param>
        /// <param name="eventInfoBuilder">StringBuilder</param>
        /// <param name="recursive">True to continue 'recursion'</param>
        private static void ProcessExceptionDetails(Exception currException, StringBuilder eventInfoBuilder, bool includeStackTrace, bool recursive)
        {
            // Sort key "0_Name" for scalar properties and "1_Name" for ICollection properties, so
            // plain values print first, each group sorted by name.
            IOrderedEnumerable<PropertyInfo> orderedPropInfos = currException.GetType().GetProperties().OrderBy(p => string.Format("{0}_{1}", Convert.ToByte(typeof(ICollection).IsAssignableFrom(p.PropertyType)), p.Name));

            var exceptions = new List<Exception>();

            foreach (PropertyInfo propInfo in orderedPropInfos)
            {
                // Only the top-level exception has its error collections expanded. Nested ones
                // fall to the last branch only when the name is not one of these three, so at
                // nested depth these three are skipped entirely.
                if (!recursive && propInfo.Name == "Errors")            // SqlException.Errors
                {
                    object errors = GetPropertyValue(currException, propInfo);
                    if (errors != null)
                    {
                        var errorCollection = errors as System.Collections.ICollection;
                        if (errorCollection != null && errorCollection.Count > 0)
                        {
                            // Check for a collection of Exceptions
                            Exception[] exer = errorCollection.OfType<Exception>().ToArray();
                            if (exer.Any())
                            {
                                exceptions.AddRange(exer);
                            }
                            else
                            {
                                // Check for a collection of SqlErrors
                                SqlError[] sqlErrors = errorCollection.OfType<SqlError>().ToArray();
                                if (sqlErrors.Any())
                                {
                                    ProcessSqlErrorCollection(sqlErrors, eventInfoBuilder);
                                }
                            }
                        }
                    }
                }
                else if (!recursive && propInfo.Name == "Exceptions")   // ReflectionTypeLoadException.Exceptions
                {
                    object errors = GetPropertyValue(currException, propInfo);
                    if (errors != null)
                    {
                        var errorCollection = errors as ArrayList;
                        if (errorCollection != null && errorCollection.Count > 0)
                        {
                            // Check for a collection of Exceptions
                            exceptions.AddRange(errorCollection.Cast<Object>().Where(error => error is Exception).Select(error => error as Exception));
                        }
                    }
                }
                else if (!recursive && propInfo.Name == "LoaderExceptions")   // ReflectionTypeLoadException.LoaderExceptions
                {
                    object errors = GetPropertyValue(currException, propInfo);
                    if (errors != null)
                    {
                        var errorCollection = errors as Exception[];
                        if (errorCollection != null && errorCollection.Length > 0)
                        {
                            // Check for a collection of Exceptions
                            exceptions.AddRange(errorCollection.Cast<Object>().Where(error => error is Exception).Select(error => error as Exception));
                        }
                    }
                }
                else if (propInfo.Name != "InnerException" &&       // already processed by Format/FormatException methods
                    propInfo.Name != "StackTrace" &&                // already processed by Format/FormatException methods
                    propInfo.Name != "Message")                     // already processed by Format/FormatException methods
                {
                    ProcessAdditionalInfo(propInfo, currException, eventInfoBuilder);
                }
            }

            if (exceptions.Count > 0)       // Recursively process exceptions contained in an ExceptionInfoPropertyInfo.Errors/ReflectionTypeLoadException.Exceptions/ReflectionTypeLoadException.LoaderExceptions collection
            {
                // Null entries and self-references are skipped, so an exception listing itself
                // does not loop forever.
                foreach (Exception ex in exceptions.Where(ex => (ex != null) && (ex != currException)))
                {
                    ProcessException(ex, eventInfoBuilder, includeStackTrace, true);
                }
            }
        }

        /// <summary>
        /// Process non-exception details
        /// </summary>
        /// <param name="propInfo">PropertyInfo object</param>
        /// <param name="currException">Exception object</param>
        /// <param name="stringBuilder">StringBuilder object</param>
        private static void ProcessAdditionalInfo(PropertyInfo propInfo, Exception currException, StringBuilder stringBuilder)
        {
            // Never throws: a getter failure comes back as a text value holding the reason.
            object value = GetPropertyValue(currException, propInfo);

            // When AdditionalInformation or Data is null, empty or of another type, nothing is
            // printed for that property.
            if (propInfo.Name == "AdditionalInformation")
            {
                if (value != null)
                {
                    var additionalInfo = value as NameValueCollection;
                    if ((additionalInfo != null) && (additionalInfo.Count > 0))
                    {
                        stringBuilder.AppendFormat("{0}Additional Information:", Environment.NewLine);

                        for (int i = 0; i < additionalInfo.Count; i++)
                        {
                            // The indexer joins multiple values for one key with commas.
                            stringBuilder.AppendFormat("{0}--> {1}: {2}", Environment.NewLine, additionalInfo.GetKey(i), additionalInfo[i]);
                        }

                        return;
                    }
                }
            }
            else if (propInfo.Name == "Data")
            {
                // Return Any Custom Values Stored in the Data Collection
                if (value != null)
                {
                    var additionalInfo = value as IDictionary;
                    if ((additionalInfo != null) && (additionalInfo.Count > 0))
                    {
                        stringBuilder.AppendFormat("{0}Additional Data:", Environment.NewLine);

                        var keyEnumerator = additionalInfo.GetEnumerator();
                        while (keyEnumerator.MoveNext())
                        {
                            stringBuilder.AppendFormat("{2}--> {0}: {1}", keyEnumerator.Key, keyEnumerator.Value, Environment.NewLine);
                        }

                        return;
                    }
                }
            }
            else if (propInfo.Name == "Error")      // SqlException.Error
            {
                // Printed through ShowObjectValues, which expands nested objects property by
                // property instead of relying on ToString.
                ShowObjectValues(stringBuilder, value, propInfo, "");
                return;
            }
            else
            {
                // Any other public property prints as "Friendly Name: value", using ToString on
                // the value, with null printing empty.
                stringBuilder.AppendFormat("{2}{0}: {1}", GetFriendlyPropertyName(propInfo.Name), value, Environment.NewLine);
            }
        }

        /// <summary>
        /// Shows (well not literally phyically shows, but appends to stringBuilder) the values of given objects properties. For
        /// some reason we were having issues with accessing the properties of SqlError objects, so this method was developed in
        /// an attempt to discern what the issue is with that particular object. Rather than using a StuctLayout method of viewing the
        /// properties we elected to iterate over the object properties and use recursion if any of the properties values themselves
        /// were an object. This made it possible to output all the intimate properties of the object.
        /// </summary>
        /// <param name="obj">the object to show the values of</param>
        /// <param name="objPropInfo">the PropertyInfo of the property on the parent; this is used in other calls to the method for the recursive logic.</param>
        /// <param name="indent">the appended value to the StringBuilder that is included at the beginning of every string to display; this is used to handle the indentation of
        /// the show values text</param>
        private static void ShowObjectValues(StringBuilder sb, object obj, PropertyInfo objPropInfo, string indent = "")
        {
            // obj must not be null, because GetType is called on it without a check.
            sb.AppendFormat("{0}{1}{2}: {3}", Environment.NewLine,
                                              indent,
                                              GetFriendlyPropertyName(objPropInfo.Name),
                                              obj.GetType().FullName);

            var propInfoCollection = obj.GetType().GetProperties();
            foreach (var propInfo in propInfoCollection)
            {
                // Unlike GetPropertyValue, this call is not wrapped, so a throwing getter or an
                // indexed property ends the whole format in the catch of FormatException.
                var propValue = propInfo.GetValue(obj);
                // A ToString equal to the type name means ToString was not overridden, so the
                // object is expanded one tab deeper. Values that override ToString print as they
                // are.
                if ((propValue != null) && (propValue.ToString() == propValue.GetType().FullName))
                {
                    ShowObjectValues(sb, propValue, propInfo, indent + "\t");
                }
                else
                {
                    sb.AppendFormat("{0}\t{1}{2}: {3}", Environment.NewLine, 
                                                      indent, 
                                                      GetFriendlyPropertyName(propInfo.Name), 
                                                      propValue);
                }
            }
        }

        /// <summary>
        /// Process SqlError Collection
        /// </summary>
        /// <param name="sqlErrors">Queryable collection of SqlError objects</param>
        /// <param name="stringBuilder">StringBuilder object</param>
        private static void ProcessSqlErrorCollection(IEnumerable<SqlError> sqlErrors, StringBuilder stringBuilder)
        {
            stringBuilder.AppendFormat("{0}{1}:", Environment.NewLine, "Errors");

            foreach (SqlError sqlError in sqlErrors)
            {
                // Example output: --> Code 547 "msg" (line 3, procedure "p")
                stringBuilder.AppendFormat("{0}--> Code {1} \"{2}\" (line {3}", Environment.NewLine, sqlError.Number, sqlError.Message, sqlError.LineNumber);

                if (!string.IsNullOrEmpty(sqlError.Procedure))
                {
                    stringBuilder.AppendFormat(", procedure \"{0}\"", sqlError.Procedure);
                }

                stringBuilder.Append(")");
            }
        }

        /// <summary>
        /// Convert Camel-Case property name to friendly name
        /// </summary>
        /// <param name="originalName">Property name</param>
        /// <returns>Friendly name</returns>
        private static string GetFriendlyPropertyName(string originalName)
        {
            // Inserts a space at each lower-to-upper boundary. For example "HResult" stays as it
            // is and "TargetSite" becomes "Target Site", because only a lowercase letter followed
            // by an uppercase one matches.
            System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(@"(?<lc>[a-z])(?<uc>[A-Z])", System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.Singleline);
            return r.Replace(originalName, match => string.Concat(match.Groups["lc"], " ", match.Groups["uc"]));
        }

        /// <summary>
        /// Returns the value of a given property
        /// </summary>
        /// <param name="obj">Object</param>
        /// <param name="propInfo">PropertyInfo object</param>
        /// <returns>Object that represents the property value</returns>
        private static object GetPropertyValue(object obj, PropertyInfo propInfo)
        {
            object value;

            if ((obj != null) && (propInfo != null))
            {
                try
                {
                    value = propInfo.GetValue(obj, null);
                }
                catch (Exception ex)
                {
                    value = string.Format("Could not retrieve the property value. Reason: {0}", ex.Message);
                }
            }
            else
            {
                // Null arguments give the text "<NULL>", so callers always get a non-null value
                // here.
                return "<NULL>";
            }

            return value;
        }
    }
}
