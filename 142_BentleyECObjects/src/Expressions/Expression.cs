using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Reflection;

namespace Bentley.ECObjects.Expressions
    {
    /// <summary>
    /// Symbol scope for expression evaluation: a handler hook, locally added symbols, properties of
    /// the instances in scope, then optionally the outer context.
    /// </summary>
    public class ECContext
        {
        public delegate Symbol FindSymbolHandler (string identifier);

        public event FindSymbolHandler FindSymbol;

        /// <summary>
        /// The lock is static, so all contexts share it when creating their caches; the double
        /// check avoids taking it once the cache exists.
        /// </summary>
        private static object m_propertyDisplayMetadataCacheLock = new object();
        internal IDictionary<Bentley.ECObjects.Schema.IECProperty, ECEvaluationResult.PropertyDisplayMetadata> PropertyDisplayMetadataCache
            {
            get
                {
                if (null == m_propertyDisplayMetadataCache)
                    {
                    lock (m_propertyDisplayMetadataCacheLock)
                        {
                        if (null == m_propertyDisplayMetadataCache)
                            {
                            m_propertyDisplayMetadataCache = new Dictionary<Bentley.ECObjects.Schema.IECProperty, ECEvaluationResult.PropertyDisplayMetadata>();
                            }
                        }
                    }
                return m_propertyDisplayMetadataCache;
                }
            set { m_propertyDisplayMetadataCache = value; }
            }
        


        /// <summary>
        /// Outer context searched by Find when a symbol is not resolved here.
        /// </summary>
        private ECContext m_outer;

        private Bentley.ECObjects.Instance.ECInstanceList m_instanceList;
        internal Bentley.ECObjects.Instance.ECInstanceList InstanceList
            {
            get { return m_instanceList; }
            }

        private HybridDictionary m_dictionary;

        private IDictionary<Bentley.ECObjects.Schema.IECProperty, ECEvaluationResult.PropertyDisplayMetadata> m_propertyDisplayMetadataCache;
        

        /// <summary>
        /// Static initialization of globals.
        /// </summary>
        private static void InitializeGlobals ()
            {
            // initialize if any of them have not been already defined
            if (null != s_globals) return;

            s_globals = new ECContext();
            }


        private static ECContext s_globals;
        
        /// <summary>
        /// Singleton for context holding global symbols.
        /// </summary>
        public static ECContext Globals 
            {
            get
                {
                InitializeGlobals();
                return s_globals;
                }
            }

        /// <summary>
        /// Creates a context with no outer context or instance
        /// </summary>
        public ECContext ()
            {}

        /// <summary>
        /// Creates a context with no instance in scope
        /// </summary>
        /// <param name="outer">The outer context</param>
        public ECContext (ECContext outer)
            {
            m_outer = outer;
            }

        /// <summary>
        /// Creates a context with no outer context
        /// </summary>
        /// <param name="instanceList">Instances defining property symbols</param>
        public ECContext (Bentley.ECObjects.Instance.ECInstanceList instanceList)
            {
            m_instanceList = instanceList;
            }

        /// <summary>
        /// Creates a context with an outer context and an instance in scope
        /// </summary>
        /// <param name="outer">The outer context</param>
        /// <param name="instanceList">Instances defining property symbols</param>
        public ECContext (ECContext outer, Bentley.ECObjects.Instance.ECInstanceList instanceList)
            {
            m_outer = outer;
            m_instanceList = instanceList;
            }

        /// <summary>
        /// Lookup order is handler, local dictionary, instance properties, outer context; the first
        /// match wins, so a handler can shadow any other symbol.
        /// </summary>
        public Symbol Find (string symbolName, bool useOuterIfNecessary, bool allowNullProperty)
            {
            // First check if we have a FindSymbol handler and if we need to pass this on...
            if (null != FindSymbol)
                {
                Symbol symbol = FindSymbol (symbolName);
                if (null != symbol)
                    return symbol;
                }            

            // Then, see if it's defined in this context
            if (null != m_dictionary)
                {
                // The dictionary ignores case, so lookups here match names regardless of case.
                object obj = m_dictionary [symbolName];
                if (null != obj)
                    return obj as Symbol;
                }

            Symbol propertySymbol = null;            
            if (null != m_instanceList)
                {
                // Instances are tried in list order and the first one with the property wins.
                foreach (Bentley.ECObjects.Instance.IECInstance instance in m_instanceList)
                    {
                    try
                        {
                        Bentley.ECObjects.Instance.IECPropertyValue propertyValue = instance.GetPropertyValue (symbolName);
                        if (null != propertyValue)
                            {
                            propertySymbol = new PropertyValueSymbol (symbolName, propertyValue);
                            return propertySymbol;
                            }

                        // When a property is missing but nulls are allowed, a temporary
                        // null-valued symbol is returned so evaluation can go on.
                        if (allowNullProperty && null == propertySymbol)
                            {
                            propertyValue = Node.CreateNullPropertyValue (m_instanceList, symbolName);
                            if (null != propertyValue)
                                {
                                propertySymbol = new PropertyValueSymbol (symbolName, propertyValue) { IsTemporary = true };
                                }
                            }
                        }
                    catch
                        {}
                    }
                if (null != propertySymbol)
                    return propertySymbol;
                }

            if (useOuterIfNecessary && null != Outer)
                {
                // The outer lookup always uses the two-argument form, so null properties are never
                // allowed beyond this context.
                return Outer.Find (symbolName, true);
                }

            return null;
            }

        public Symbol Find (string symbolName, bool useOuterIfNecessary)
            {
            return Find (symbolName, useOuterIfNecessary, false);
            }

        /// <summary>
        /// Adds a symbol in this context.
        /// </summary>
        /// <param name="symbol"></param>
        public void AddSymbol (Symbol symbol)
            {
            if (null == m_dictionary)
                {
                // Created with case-insensitive keys; a symbol added under a name differing only
                // in case replaces the earlier one.
                m_dictionary = new HybridDictionary (true);
                }

            m_dictionary [symbol.Name] = symbol;
            }

        /// <summary>
        /// Remove a symbol from this context
        /// </summary>
        /// <param name="symbolName"></param>
        public void RemoveSymbol (string symbolName)
            {
            if (null != m_dictionary)
                {
                m_dictionary.Remove (symbolName);
                }
            }

        /// <summary>
        /// The outer context.
        /// </summary>
        public ECContext Outer
            {
            get { return m_outer; }
            }
        }


    public class Symbol 
        {
        private string m_name;

        internal Symbol (string name)
            {
            m_name = name;
            }

        public virtual string Name
            {
            get { return m_name; }
            }

        }

    public class InstanceListSymbol : Symbol
        {
        private Bentley.ECObjects.Instance.ECInstanceList m_ecInstanceList;

        public InstanceListSymbol (string name, Bentley.ECObjects.Instance.ECInstanceList instanceList) : base (name)
            {
            m_ecInstanceList = instanceList;
            }

        public virtual Bentley.ECObjects.Instance.ECInstanceList InstanceList
            {
            get { return m_ecInstanceList;}
            }
        }

    public class NamespaceSymbol : Symbol
        {
        private ECContext m_ecNamedContext;
        public NamespaceSymbol (string name, ECContext ecNamedContext) : base (name)
            {
            m_ecNamedContext = ecNamedContext;
            }

        internal virtual ECContext NamedContext
            {
            get { return m_ecNamedContext; }
            }

        }

    public class PropertyValueSymbol : Symbol
        {
        private Bentley.ECObjects.Instance.IECPropertyValue m_ecPropertyValue;
        private bool m_isTemporary;

        public PropertyValueSymbol(string name, Bentley.ECObjects.Instance.IECPropertyValue ecPropertyValue) : base (name)
            {
            m_ecPropertyValue = ecPropertyValue;
            }

        internal virtual Bentley.ECObjects.Instance.IECPropertyValue PropertyValue
            {
            get { return m_ecPropertyValue; }
            }

        internal bool IsTemporary
            {
            get { return m_isTemporary; }
            set { m_isTemporary = value; }
            }
        }

    public class ValueSymbol : Symbol
        {
        private object m_nativeValue;
        private object m_expressionValue;
        private Bentley.ECObjects.Schema.IECType m_expressionType;

        public ValueSymbol (string name, object nativeValue, object expressionValue, Bentley.ECObjects.Schema.IECType expressionType) : base (name)
            {
            m_nativeValue = nativeValue;
            m_expressionValue = expressionValue;
            m_expressionType = expressionType;
            }

        public ValueSymbol (string name, object nativeValue) : base (name)
            {
            // Both values start equal; only the string fallback below makes them differ.
            m_nativeValue = m_expressionValue = nativeValue;
            if (nativeValue is int)
                {
                m_expressionType = ECObjects.IntegerType;
                }
            else if (nativeValue is long)
                {
                m_expressionType = ECObjects.LongType;
                }
            else if (nativeValue is double)
                {
                m_expressionType = ECObjects.DoubleType;
                }
            else if (nativeValue is bool)
                {
                m_expressionType = ECObjects.BooleanType;
                }
            else if (nativeValue is Bentley.Geometry.DPoint2d)
                {
                m_expressionType = ECObjects.Point2dType;
                }
            else if (nativeValue is Bentley.Geometry.DPoint3d)
                {
                m_expressionType = ECObjects.PointType;
                }
            else if (nativeValue is System.DateTime)
                {
                m_expressionType = ECObjects.DateTimeType;
                }
            else // anything else does not yet have a good mapping, so treat it like a string for now.
                {
                m_expressionValue = nativeValue.ToString();
                m_expressionType = ECObjects.StringType;
                }
            }

        internal virtual ECEvaluationResult EvaluationResult
            {
            get
                {
                return new ECEvaluationResult(m_expressionType, m_expressionValue, m_nativeValue);
                }
            }
        }

    public class TypeIdentifier
        {
        private string m_assemblyName;
        private string m_typeName;
        private Type m_type;

        public TypeIdentifier(string assemblyName, string typeName)
            {
            m_assemblyName = assemblyName;
            m_typeName = typeName;
            }

        public TypeIdentifier(Type type)
            {
            m_type = type;
            }

        /// <summary>
        /// The type is resolved once from the assembly name and full type name, then cached.
        /// </summary>
        public Type GetNamedType()
            {
            if (null == m_type)
                {
                // Only exported types are searched, so a non-public type is never found.
                Assembly assembly = AppDomain.CurrentDomain.Load(m_assemblyName);
                Type[] types = assembly.GetExportedTypes();
                foreach (Type type in types)
                    {
                    if (m_typeName.Equals(type.FullName))
                        {
                        m_type = type;
                        break;
                        }
                    }

                if (null == m_type)
                    {
                    throw new ECExpressionsException.EvaluatorException(String.Format(ECObjects.GetLocalizedString("CantFindClass"), m_typeName, m_assemblyName));
                    }
                }
            return m_type;
            }
        }

    public class StaticMethodSymbol : Symbol
        {
        private TypeIdentifier m_typeIdentifier;
        private string m_methodName;
        private MethodInfo m_methodInfo;
        private bool m_failedStringLookup;

        public StaticMethodSymbol(string ecExpressionName, TypeIdentifier typeIdentifier, string implementationMethodName) : base(ecExpressionName)
            {
            m_typeIdentifier = typeIdentifier;
            m_methodName = implementationMethodName;
            }

        /// <summary>
        /// The method found by name alone is cached and reused for all later calls regardless of
        /// arguments.
        /// </summary>
        public MethodInfo GetMethodInfo(object[] arguments)
            {
            if (null != m_methodInfo)
                return m_methodInfo;

            Type type = m_typeIdentifier.GetNamedType();
            // Once the by-name lookup has failed, it is skipped and only the signature lookup is
            // tried.
            if (!m_failedStringLookup)
                {
                try
                    {
                    // Lookup by name alone throws on overloads, which is why the failure falls
                    // through to a lookup by argument types.
                    m_methodInfo = type.GetMethod(m_methodName, BindingFlags.Static | BindingFlags.Public);
                    if (null != m_methodInfo)
                        return m_methodInfo;
                    }
                catch
                    {
                    // looks like the debug version of the Compact Framework Remote Tools will throw an exception
                    // with this code when the method name can't be found instead of returning null as it is documented
                    // to do.
                    }
                }

            m_failedStringLookup = true;

            // Some IL code is smart enough to call methods by params only where possible.
            // To find those methods we need to get their params.  If the arguments list is empty or null, or its
            // call hasn't been generated, then just getting the method by name will find it.

            Type[] argTypes = Type.EmptyTypes;
            // With null or empty arguments the types stay empty and the lookup matches a
            // parameterless method.
            if (null != arguments && 0 < arguments.Length)
                {
                int argCount = arguments.Length;
                argTypes = new Type[argCount];
                for (int iArg = 0; iArg < argCount; ++iArg)
                    {
                    // The type is almost always (at least partially) nullable in these scripts, so default to string.
                    if (null == arguments[iArg])
                        {
                        // A null argument has no runtime type, so string is assumed to build the
                        // signature.
                        argTypes[iArg] = typeof(string);
                        }
                    else
                        {
                        argTypes[iArg] = arguments[iArg].GetType();
                        }
                    }
                }

            // The signature match is not cached, so it is redone on every call with arguments.
            MethodInfo methodInfo = type.GetMethod(m_methodName, BindingFlags.Static | BindingFlags.Public, null, System.Reflection.CallingConventions.Any, argTypes, null);

            if (null == methodInfo)
                {
                throw new ECExpressionsException.EvaluatorException(String.Format(ECObjects.GetLocalizedString("CantFindImpl"), m_methodName));
                }

            return methodInfo;
            }

        public object ExecuteMethod(object[] arguments)
            {
            MethodInfo methodInfo = GetMethodInfo(arguments);
            // Invoked with a null target because only static methods are bound.
            return methodInfo.Invoke(null, arguments);
            }
        }

    /// <summary>
    /// Same lookup and call rules as StaticMethodSymbol, exposed as a distinct symbol kind.
    /// </summary>
    public class InstanceListMethodSymbol : Symbol
        {
        private TypeIdentifier m_typeIdentifier;
        private string m_methodName;
        private MethodInfo m_methodInfo;
        private bool m_failedStringLookup;

        public InstanceListMethodSymbol (string ecExpressionName, TypeIdentifier typeIdentifier, string implementationMethodName) : base(ecExpressionName)
            {
            m_typeIdentifier = typeIdentifier;
            m_methodName = implementationMethodName;
            }

        public MethodInfo GetMethodInfo (object[] arguments)
            {
            if (null != m_methodInfo)
                return m_methodInfo;

            Type type = m_typeIdentifier.GetNamedType ();
            if (!m_failedStringLookup)
                {
                try
                    {
                    m_methodInfo = type.GetMethod(m_methodName, BindingFlags.Static | BindingFlags.Public);
                    if (null != m_methodInfo)
                        return m_methodInfo;
                    }
                catch
                    {
                    // looks like the debug version of the Compact Framework Remote Tools will throw an exception
                    // with this code when the method name can't be found instead of returning null as it is documented
                    // to do.
                    }
                }

            m_failedStringLookup = true;

            // Some IL code is smart enough to call methods by params only where possible.
            // To find those methods we need to get their params.  If the arguments list is empty or null, or its
            // call hasn't been generated, then just getting the method by name will find it.

            Type[] argTypes = Type.EmptyTypes;
            if (null != arguments && 0 < arguments.Length)
                {
                int argCount = arguments.Length;
                argTypes = new Type[argCount];
                for (int iArg = 0; iArg < argCount; ++iArg)
                    {
                    // The type is almost always (at least partially) nullable in these scripts, so default to string.
                    if (null == arguments[iArg])
                        {
                        argTypes[iArg] = typeof (string);
                        }
                    else
                        {
                        argTypes[iArg] = arguments[iArg].GetType();
                        }
                    }
                }

            MethodInfo methodInfo = type.GetMethod(m_methodName, BindingFlags.Static | BindingFlags.Public, null, System.Reflection.CallingConventions.Any, argTypes, null);

            if (null == methodInfo)
                {
                throw new ECExpressionsException.EvaluatorException(String.Format(ECObjects.GetLocalizedString("CantFindImpl"), m_methodName));
                }

            return methodInfo;
            }

        public object ExecuteMethod (object[] arguments)
            {
            MethodInfo methodInfo = GetMethodInfo (arguments);
            return methodInfo.Invoke (null, arguments);
            }
        }

    }
