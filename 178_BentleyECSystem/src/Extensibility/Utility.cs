/*
 * Creates instances of extension types through reflection, optionally guided by an XML
 * configuration element whose attributes name constructor parameters. Without an element it calls
 * a public parameterless constructor, or failing that a public parameterless GetInstance method.
 * With an element it tries public constructors whose parameters match the attributes by name,
 * using GetParameter for the lookup. Failures are logged and return null instead of throwing.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Xml;
using Bentley.Exceptions;

namespace Bentley.ECSystem.Extensibility
    {
    internal class Utility
        {
        internal const string CONFIG_EXTENSION_ELEMENT = "Extension";
        internal const string CONFIG_SUPPORTINGPATHS_ATTRIBUTE = "supportingPathList";
        internal const string CONFIG_ASSEMBLYPATH_ATTRIBUTE = "assemblyPath";

        /// <summary>
        /// The private constructor stops instances; the class is used only through its static
        /// members.
        /// </summary>
        private Utility ()
            {
            }

        internal static object ConstructInstanceOf (Type type, XmlNode typeConfig)
            {
            try
                {
                // if no configuration node there is no need to jump through hoops
                if (null == typeConfig)
                    {
                    var constructorInfo = type.GetConstructor (Type.EmptyTypes);
                    if (null == constructorInfo)
                        {
                        var singletonFactoryMethod = type.GetMethod ("GetInstance", Type.EmptyTypes);

                        if (null == singletonFactoryMethod)
                            {
                            Logger.Instance.error ("Failed to initialize extension type '" + type.FullName + "' because it does not contain a parameterless constructor and does not have a configuration element in the config file.");
                            return null;
                            }

                        return singletonFactoryMethod.Invoke (type, null);
                        }
                    return constructorInfo.Invoke (null);
                    }

                foreach (var constructorInfo in type.GetConstructors ())
                    {
                    var paramArray = constructorInfo.GetParameters ();
                    // Only constructors with one parameter per attribute are tried; an element
                    // with attributes a and b skips a one-parameter constructor.
                    if (paramArray.Length != typeConfig.Attributes.Count)
                        continue;

                    var args = new object[typeConfig.Attributes.Count];
                    var j = 0;

                    foreach (XmlAttribute param in typeConfig.Attributes)
                        {
                        var parameter = GetParameter (param.Name, paramArray);
                        // An attribute with no same-named parameter leaves j short of args.Length,
                        // so this constructor is skipped and the next one is tried.
                        if (null == parameter)
                            break;

                        // Each argument goes to its parameter's position, whatever the attribute
                        // order. The values are converted with the invariant culture, and a failed
                        // conversion goes to the catch and returns null.
                        args[parameter.Position] = Convert.ChangeType (param.Value, parameter.ParameterType, CultureInfo.InvariantCulture);
                        j++;
                        }

                    // j counts placed arguments, so equality means every slot is filled. For
                    // example, b="2" a="1" against a constructor (int a, string b) gives args {1,
                    // "2"}. The first full match in GetConstructors order is used.
                    if (j == args.Length)
                        return constructorInfo.Invoke (args);
                    }

                var errMsg = "Failed to initialize extension type <" + type.FullName + "> because it does not contain a constructor that matches the parameters found in the configuration file.";
                Trace.WriteLine (errMsg);
                return null;
                }
            catch (Exception e)
                {
                var errMsg = "Failed to initialize extension type <" + type.FullName + "> because the following error occurred.\n" + e.Message + "\n" + e.StackTrace;
                // Invoke wraps exceptions thrown by the constructor in an outer exception, so the
                // inner message and stack carry the real cause.
                if (e.InnerException != null)
                    errMsg += "\nInnerException:" + e.InnerException.Message + "\n" + e.InnerException.StackTrace;

                Trace.WriteLine (errMsg);
                }
            return null;
            }

        /// <summary>
        /// Linear, case-sensitive search by exact parameter name; returns null when no parameter
        /// has that name.
        /// </summary>
        private static ParameterInfo GetParameter (string name, ParameterInfo[] paramArray)
            {
            foreach (var param in paramArray)
                {
                if (param.Name == name)
                    return param;
                }

            return null;
            }
        }
    }
