using System;
using System.Globalization;
using System.Reflection;

namespace Bentley.ECObjects.Expressions
    {
    /// <summary>
    /// A symbol that represents a .NET method
    /// </summary>
    public class MethodSymbol : Symbol
        {
        private TypeIdentifier                  m_typeIdentifier;
        private string                          m_methodName;
        /// <summary>
        /// Cached only when the name-only lookup succeeds. Overload resolution by argument types is
        /// redone on every call because the argument types can differ from call to call.
        /// </summary>
        private MethodInfo                      m_methodInfo;
        /// <summary>
        /// Once the name-only lookup has failed, later calls skip it and go straight to resolution
        /// by argument types.
        /// </summary>
        private bool                            m_failedStringLookup;


        /// <summary>
        /// Construct a symbol
        /// </summary>
        /// <param name="ecExpressionName">The name of the symbol (the method name in ECSQL)</param>
        /// <param name="typeIdentifier">A TypeIdentifier that identifies the type that contains this implemenation method.</param>
        /// <param name="implementationMethodName">Name of the strin to use to access the method.</param>
        public MethodSymbol (string ecExpressionName, TypeIdentifier typeIdentifier, string implementationMethodName)
            : base (ecExpressionName)
            {
            m_typeIdentifier = typeIdentifier;
            m_methodName = implementationMethodName;
            }


        /// <summary>
        /// Returns the MethodInfo for the method which will be invoked for this instance.
        /// </summary>
        /// <param name="arguments">The array of arguments that will be supplied to the MethodInfo.Invoke () method, or null.</param>
        /// <returns>the MethodInfo</returns>
        public MethodInfo GetMethodInfo (object[] arguments)
            {
            if (null != m_methodInfo)
                return m_methodInfo;

            Type t = m_typeIdentifier.GetNamedType();

            if (!m_failedStringLookup)
                {
                // A name-only GetMethod throws AmbiguousMatchException when the name is
                // overloaded. That exception is swallowed here so resolution can continue by
                // argument types.
                try
                    {
                    m_methodInfo = t.GetMethod (m_methodName, BindingFlags.Public | BindingFlags.Static);
                    if (null != m_methodInfo)
                        return m_methodInfo;
                    }
                catch { }
                }

            m_failedStringLookup = true;

            Type[] argTypes = Type.EmptyTypes;
            if (null != arguments && arguments.Length > 0)
                {
                int cArgs = arguments.Length;

                argTypes = new Type[cArgs];
                for (int i = 0; i < cArgs; i++)
                    {
                    // A null argument has no runtime type, so it is matched as a string parameter.
                    if (null == arguments[i])
                        argTypes[i] = typeof (string);
                    else
                        argTypes[i] = arguments[i].GetType ();
                    }
                }

            // Only public static methods are considered, so Invoke can pass a null target.
            MethodInfo methodInfo = t.GetMethod (m_methodName, BindingFlags.Public | BindingFlags.Static, null, CallingConventions.Any, argTypes, null);

            if (null == methodInfo)
               {
                // Thrown on every call that fails. No failure result is cached.
                throw new ECExpressionsException.EvaluatorException (string.Format (CultureInfo.CurrentCulture, LocalizableStrings.CantFindImpl, m_methodName));
               }

            return methodInfo;
            }


        /// <summary>
        /// Invokes the method associated with this symbol.
        /// </summary>
        /// <param name="arguments">The array of arguments given to the method, or null.</param>
        /// <returns>The result value of the method, or null</returns>
        public object ExecuteMethod (object[] arguments)
            {
            MethodInfo methodInfo = GetMethodInfo (arguments);

            // The target is null because every resolved method is static.
            return methodInfo.Invoke (null, arguments);
            }
        };


    /// <summary>
    /// A symbol that implements .PropertyValue () applicable to IECInstance.
    /// </summary>
    public class PropertyValueMethodSymbol : MethodSymbol
        {
        /// <summary>
        /// Construct a symbol
        /// </summary>
        /// <param name="ecExpressionName">The name of the symbol (the method name in ECSQL)</param>
        /// <param name="typeIdentifier">A TypeIdentifier that identifies the type that contains this implemenation method.</param>
        /// <param name="implementationMethodName">Name of the strin to use to access the method.</param>
        public PropertyValueMethodSymbol (string ecExpressionName, TypeIdentifier typeIdentifier, string implementationMethodName)
            : base (ecExpressionName, typeIdentifier, implementationMethodName)
            {            
            }       
        }


    /// <summary>
    /// Represents static method whose first argument will always be the ECPresentationContext.
    /// </summary>
    public class StaticMethodWithContextSymbol : MethodSymbol
        {
        /// <summary>
        /// Construct a symbol
        /// </summary>
        public StaticMethodWithContextSymbol (string ecExpressionName, TypeIdentifier typeIdentifier, string implementationMethodName)
            : base(ecExpressionName, typeIdentifier, implementationMethodName)
            {
            }
        };
    }
