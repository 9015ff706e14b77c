using System;
using System.Reflection;

namespace Bentley.ECObjects.Expressions
    {
    public class MethodSymbol : Symbol
        {
        private TypeIdentifier m_typeIdentifier;
        private string m_methodName;

        private MethodInfo m_methodInfo;
        private bool m_failedStringLookup;

        /// <summary>
        ///     Create a MethodSymbol
        /// </summary>
        /// <remarks>
        ///     If the typeIdentifier is a QualifiedTypeIdentifier, the TypeCatalog
        ///     of the Evaluator must know about the typeName, see
        ///     <see cref="Evaluator.AddTypeCatalog" /> if needed.
        /// </remarks>
        /// <param name="ecExpressionName">The name of the Method Symbol in expression space</param>
        /// <param name="typeIdentifier">The TypeIdentifier for the class the method belongs to</param>
        /// <param name="implementationMethodName">The name of the method in Implementation space</param>
        public MethodSymbol (string ecExpressionName, TypeIdentifier typeIdentifier, string implementationMethodName) : base (ecExpressionName)
            {
            m_typeIdentifier = typeIdentifier;
            m_methodName = implementationMethodName;
            }

        /// <summary>
        ///     Returns the Full name of the Method's type or "" if type identifier is not a QualifiedTypeIdentifier.
        /// </summary>
        public string FullName
            {
            // GetNamedType is called again on return, so it must give the same result on each
            // call.
            get
                {
                Type namedType = m_typeIdentifier.GetNamedType ();

                if (null != namedType)
                    return m_typeIdentifier.GetNamedType ().FullName;

                return "";
                }
            }

        /// <summary>
        ///     Returns the name of the Method's declaring type or "" if type identifier is not a QualifiedTypeIdentifier or the
        ///     Method Type has no Declaring Type.
        /// </summary>
        public string DeclaringTypeName
            {
            get
                {
                Type namedType = m_typeIdentifier.GetNamedType ();

                if (null != namedType && null != namedType.DeclaringType)
                    return m_typeIdentifier.GetNamedType ().DeclaringType.Name;

                return "";
                }
            }

        /// <summary>
        ///     Find the Method's MethodInfo object
        /// </summary>
        /// <param name="arguments">The argument list this methods mathod info >must support</param>
        /// <returns>the method info object for this method symbol</returns>
        public MethodInfo GetMethodInfo (object[] arguments)
            {
            // Only a method found by name alone is cached; it is then returned for every later
            // call regardless of the arguments.
            if (null != m_methodInfo)
                return m_methodInfo;

            Type namedType = m_typeIdentifier.GetNamedType ();

            if (!m_failedStringLookup)
                {
                try
                    {
                    // Looking up by name alone throws AmbiguousMatchException when several public
                    // static overloads share the name; that is caught so the argument types can
                    // pick the overload.
                    m_methodInfo = namedType.GetMethod (m_methodName, BindingFlags.Static | BindingFlags.Public);

                    if (null != m_methodInfo)
                        return m_methodInfo;
                    }
                catch
                    {
                    // strangly there is no interface to bail out w/o throwing if the arguments don't match
                    // so just proceed and we will use the argument to try and match 
                    }
                }

            // Once a name-only lookup has failed, later calls skip it and go straight to the typed
            // lookup, which is never cached, so each call repeats it.
            m_failedStringLookup = true;

            // Null or empty arguments leave types empty, which asks for a method taking no
            // parameters.
            Type[] types = Type.EmptyTypes;

            if (null != arguments)
                {
                if (arguments.Length > 0)
                    {
                    Int32 numArgument = arguments.Length;

                    types = new Type[numArgument];

                    for (Int32 loop = 0; loop < numArgument; loop++)
                        {
                        // A null argument carries no type, so it is matched as a string; an
                        // overload taking another reference type in that slot will not be found
                        // for a null.
                        if (null == arguments[loop])
                            types[loop] = typeof (string);
                        else
                            types[loop] = arguments[loop].GetType ();
                        }
                    }
                }

            // Type matching is by each argument's exact runtime type, so an int passed where the
            // method declares long or object may not match.
            MethodInfo methodInfo = namedType.GetMethod (m_methodName, BindingFlags.Static | BindingFlags.Public, null, CallingConventions.Any, types, null);

            if (null == methodInfo)
                throw new ECExpressionsException.EvaluatorException (String.Format (System.Globalization.CultureInfo.CurrentCulture,
                                                                                    LocalizableStrings.CantFindImpl, m_methodName));

            return methodInfo;
            }

        /// <summary>
        ///     Execute the Method
        /// </summary>
        /// <param name="arguments">The arguments to pass to the method</param>
        /// <returns>The return of the method</returns>
        public object ExecuteMethod (object[] arguments)
            {
            // Invoke passes null as the target, so the bound method must be static, which both
            // lookups require.
            MethodInfo methodInfo = GetMethodInfo (arguments);

            return methodInfo.Invoke (null, arguments);
            }
        }
    }
