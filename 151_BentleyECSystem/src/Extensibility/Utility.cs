/*
 * Builds an object of a given type by reflection, either with no settings or from the attributes
 * of an XML configuration node. Without a node it uses a public parameterless constructor and
 * falls back to a public parameterless GetInstance method. With a node it picks the first public
 * constructor whose parameter count and names match the node's attributes, and it converts each
 * attribute string to its parameter's type. Each failure is logged or traced and returns null
 * instead of throwing, and GetParameter does the name lookup.
 */
using System;
using System.Xml;
using System.Reflection;
using Bentley.Exceptions;
using System.Globalization;

namespace Bentley.ECSystem.Extensibility
    {
    internal class Utility
        {
        internal const string CONFIG_EXTENSION_ELEMENT = "Extension";
        internal const string CONFIG_ASSEMBLYPATH_ATTRIBUTE = "assemblyPath";
        internal const string CONFIG_SUPPORTINGPATHS_ATTRIBUTE = "supportingPathList";
        internal const string CONFIG_FILE_ATTRIBUTE = "configFile";

        /// <summary>
        /// The private constructor keeps the class from being instantiated, since all its members
        /// are static or constant.
        /// </summary>
        private Utility ()
            {
            }

        internal static object ConstructInstanceOf
            (
            Type type, 
            XmlNode typeConfig
            )
            {
            try
                {
                if (null == typeConfig)
                    {
                    ConstructorInfo defaultConstructor = type.GetConstructor (Type.EmptyTypes);
                    if(null == defaultConstructor)
                        {
                        //  Look for a public parameterless method named GetInstance and if it exists invoke it.
                        MethodInfo instanceProperty = type.GetMethod("GetInstance", Type.EmptyTypes);
                        // When there is neither a parameterless constructor nor GetInstance, the
                        // failure goes to Logger rather than Trace.
                        if (null == instanceProperty)
                            {
                            Logger
                                .Instance
                                .error
                                    (
                                       @"Failed to initialize extension type '" + type.FullName +
                                        @"' because it does not contain a parameterless constructor and does not " +
                                        @"have a configuration element in the config file."
                                    );
                            return null;
                            }
                        return instanceProperty.Invoke(type, null);    
                        }


                    return defaultConstructor.Invoke(null);
                    }
                
                ConstructorInfo[] constructors = type.GetConstructors ();
                foreach (ConstructorInfo constructor in constructors)
                    {
                    ParameterInfo[] paramArray = constructor.GetParameters ();
                    // Only constructors with exactly as many parameters as attributes are tried,
                    // so an element with no attributes selects a parameterless constructor, whose
                    // empty argument array passes the check below.
                    if (paramArray.Length == typeConfig.Attributes.Count)
                        {
                        object[] paramList = new object [typeConfig.Attributes.Count];
                        int i = 0;
                        // Attributes are matched to parameters by name, and each value is stored at
                        // its parameter's position, so attribute order in config does not matter.
                        foreach(XmlAttribute att in typeConfig.Attributes)
                            {
                            ParameterInfo param = GetParameter (att.Name, paramArray);
                            if (null == param)
                                break;
                            // For example, attributes count="3" name="a" with constructor (string
                            // name, int count) place "a" at position 0 and the int 3 at position
                            // 1. Invariant culture makes numeric parsing independent of locale,
                            // and a value that cannot convert throws into the catch below.
                            paramList [param.Position] = Convert.ChangeType (att.Value, param.ParameterType, CultureInfo.InvariantCulture);
                            i++;
                            }

                        // i reaches the array length only when every attribute matched a
                        // parameter; otherwise the loop broke early and the next constructor is
                        // tried.
                        if (i == paramList.Length)
                            return constructor.Invoke (paramList);
                        }
                    }

                string message = 
                    @"Failed to initialize extension type '" + type.FullName +
                    @"' because it does not contain a constructor that matches the parameters found in the configuration file.";
                System.Diagnostics.Trace.WriteLine (message);
                return null;
                }
            catch(Exception e)
                {
                // Exceptions thrown by an invoked constructor arrive wrapped, so the inner
                // exception's message and stack are appended when present.
                string message = 
                    @"Failed to initialize extension type '" + type.FullName +
                    "' because the following error occurred.\n" + e.Message + "\n" + e.StackTrace;
                if (null != e.InnerException)
                    message += "\nInnerException:" + e.InnerException.Message + "\n" + e.InnerException.StackTrace;
                
                System.Diagnostics.Trace.WriteLine (message);
                }
            
            return null;
            }

        /// <summary>
        /// Linear search with case-sensitive ordinal name comparison, returning the first matching
        /// parameter or null.
        /// </summary>
        internal static ParameterInfo GetParameter (string name, ParameterInfo[] paramArray)
            {
            foreach(ParameterInfo param in paramArray)
                {
                if (param.Name == name)
                    return param;
                }
            return null;
            }

        }
    }
