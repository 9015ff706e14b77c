using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;


using Bentley.Geometry;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.UI;
using PropertyExtendedType = Bentley.ECObjects.UI.ECPropertyPane.PropertyExtendedType;

namespace Bentley.ECObjects.Expressions
    {
    /// <summary>
    /// An evaluation result represents the result of evalutating an ECExpression against or in an
    /// ECContext. It may be a value of any ECType.  Or it may be a value accessor such as a property
    /// of an IEC#Instance.  In this case, both the value for use in expressions and the actual native value
    /// of the property are available.
    /// </summary>
    public class ECEvaluationResult
        {

        // Enhanced result features, including extended and display types for values  and properties.
        internal static bool s_useEnhancements = true;

        /// <summary>
        /// Caches, per property, which display conversion applies. It holds at most one of these: a
        /// formatter, a BooleanDisplay attribute, or a standard extended type. The constructor
        /// stops at the first one it finds, so the order of its checks matches
        /// SetExpressionTypeInformation.
        /// </summary>
        internal class PropertyDisplayMetadata
            {
            internal IECPropertyValueFormatter m_expressionTypeConverter = null;  // provides value conversion for display and expression usage
            internal IECInstance m_booleanDisplay = null;              // boolean display string
            internal bool m_hasStandardExtendedType = false;            // if NOT using formatter and boolean display, these are the basic data
            internal PropertyExtendedType m_standardExtendedType;

            internal PropertyDisplayMetadata (ECEvaluationResult result)
                {
                // Without a property value there is nothing to key the cache on, so every field
                // keeps its default.
                if (null == result.m_propertyValue)
                    return;             // primitive display metadata only applies to ECProperty's, otherwise we can't cache properly.
                    
                m_expressionTypeConverter = Bentley.ECObjects.UI.ECPropertyPane.GetPropertyValueFormatter (result.m_propertyValue.Property);
                // This reads the result's flag, so CheckStandardExtendedType must have run on the
                // result before the metadata is built. InitializePrimitivePropertyResult does
                // this.
                m_hasStandardExtendedType = result.HasStandardExtendedType;

                if (null != m_expressionTypeConverter)
                    return;
                    
                m_booleanDisplay = result.m_propertyValue.Property.GetCustomAttributes ("BooleanDisplay");
        
                if (null != m_booleanDisplay)
                    return;
                    
                m_standardExtendedType = result.StandardExtendedType;
                }
            }

        ResultCategory m_category = ResultCategory.Unknown;
        Symbol m_symbol;
        object m_nativeValue;
        IECProperty m_firstNullProperty;

        object m_expressionValue;                   
        bool m_propertyValueIsTemporary = false;
        IECPropertyValue m_propertyValue;           

        IECType m_expressionECType = null;          // Necessary because geometry conversions for expression types lose the IECType info.
        bool m_hasStandardExtendedType = false;
        PropertyExtendedType m_extendedType;

        ECEvaluationResult m_pointMemberParent = null;
        int m_pointMemberIndex = -1;
        ECContext m_expressionContext = null;

        ECExpressionsException m_exception = null;

        /// <summary>
        /// Reads the Standard value of the ExtendType custom attribute and casts it to
        /// PropertyExtendedType. A missing attribute or a null Standard value leaves the flag
        /// false, and leaves m_extendedType at its last value.
        /// </summary>
        void CheckStandardExtendedType()
            {
            m_hasStandardExtendedType = false;
            
            if (null == m_propertyValue)
                return;

            IECInstance extendedInstance = m_propertyValue.Property.GetCustomAttributes ("ExtendType");
            
            if (null == extendedInstance)
                return;

            IECPropertyValue extendedValue = extendedInstance.GetPropertyValue ("Standard");
            
            if (null == extendedValue || extendedValue.IsNull)
                return;
                
            PropertyExtendedType extendedType = (PropertyExtendedType) extendedValue.IntValue;
            m_extendedType = extendedType;
            m_hasStandardExtendedType = true;
            }

        object ConvertFromExpressionType (object value)
            {
            if (null == m_propertyValue)
                return value;

            IECPropertyValueFormatter formatter = Bentley.ECObjects.UI.ECPropertyPane.GetPropertyValueFormatter (m_propertyValue.Property);

            if (null == formatter)
                return value;

            return formatter.ConvertFromExpressionType (m_propertyValue, value);
            }

        /// <summary>
        /// Fills m_expressionValue and m_expressionECType lazily from the property value. It
        /// returns early if both are already set, or if there is no property behind the result. The
        /// order of the checks sets the precedence: a formatter first, then BooleanDisplay, then
        /// deprecated StandardValues, and finally the standard extended types.
        /// </summary>
        void SetExpressionTypeInformation ()
            {
            if (null != m_expressionValue && null != m_expressionECType)
                return;

            if (null == m_propertyValue)
                return;

            // The defaults are the stored value and the schema type. Each branch below overrides
            // one or both, and branches that return early keep these defaults.
            m_expressionValue = m_nativeValue;
            m_expressionECType = m_propertyValue.Type;

            // First we check if properties have metadata for display and expression conversions.
            PropertyDisplayMetadata propertyAccessorMetadata;
            
            // Metadata is cached per IECProperty in the context. The check, lock, and check-again
            // pattern builds each entry once even when several threads evaluate against the same
            // context. The unlocked first lookup keeps the common cache hit cheap.
            if (s_useEnhancements && null != m_expressionContext)
                {
                // We have no guarantee that the consuming context has a constant property to value accessor object.
                // So we have to insure this caching is thread safe.
                if (!m_expressionContext.PropertyDisplayMetadataCache.TryGetValue(m_propertyValue.Property, out propertyAccessorMetadata))
                    {
                    lock (m_expressionContext.PropertyDisplayMetadataCache)
                        {
                        if (!m_expressionContext.PropertyDisplayMetadataCache.TryGetValue(m_propertyValue.Property, out propertyAccessorMetadata))
                            {
                            propertyAccessorMetadata = new PropertyDisplayMetadata (this);
                            m_expressionContext.PropertyDisplayMetadataCache[m_propertyValue.Property] = propertyAccessorMetadata;
                            }
                        }
                    }
                }
            else
                propertyAccessorMetadata = new PropertyDisplayMetadata (this);

            IECPropertyValueFormatter typeConverter = propertyAccessorMetadata.m_expressionTypeConverter;
            if (null != typeConverter)
                {
                m_expressionValue = typeConverter.ConvertToExpressionType (m_propertyValue);
                
                // The CLR type of the converted value decides the expression ECType. If the
                // formatter returns a type outside this list, the code throws unless the property
                // has a standard extended type. In that case the converted value is kept with the
                // schema type set above.
                if (m_expressionValue is string)
                    {
                    m_expressionECType = ECObjects.StringType;
                    return;
                    }

                if (m_expressionValue is double)
                    {
                    m_expressionECType = ECObjects.DoubleType;
                    return;
                    }

                if (m_expressionValue is DPoint2d)
                    {
                    m_expressionECType = ECObjects.Point2dType;
                    return;
                    }

                if (m_expressionValue is DPoint3d)
                    {
                    m_expressionECType = ECObjects.PointType;
                    return;
                    }

                if (m_expressionValue is DateTime)
                    {
                    m_expressionECType = ECObjects.DateTimeType;
                    return;
                    }

                if (m_expressionValue is int)
                    {
                    m_expressionECType = ECObjects.IntegerType;
                    return;
                    }

                if (m_expressionValue is long)
                    {
                    m_expressionECType = ECObjects.LongType;
                    return;
                    }

                if (m_expressionValue is bool)
                    {
                    m_expressionECType = ECObjects.BooleanType;
                    return;
                    }

                // If we didn't handle the conversion, and we're not a standard extended type, we throw.
                if (!propertyAccessorMetadata.m_hasStandardExtendedType)
                    {
                    // If we couldn't convert, we throw here to let the consuming app know (entirely their fault).
                    throw new ECExpressionsException.EvaluatorException (ECObjects.GetLocalizedString("CantHandleConverter"));
                    }

                return;
                }

            // Check if booleanDisplay should be converted into a string.
            IECInstance booleanDisplay = propertyAccessorMetadata.m_booleanDisplay;
            if (null != booleanDisplay)
                {
                // With UseBooleanInExpressions present, the property stays a plain value in
                // formulas even though it shows display strings. For example, a stored 1 stays 1
                // instead of becoming the TrueString.
                if (null != m_propertyValue.Property.GetCustomAttributes ("UseBooleanInExpressions"))
                    return;

                // Any nonzero stored integer maps to the TrueString, and zero maps to the
                // FalseString.
                m_expressionValue = (0 != m_propertyValue.IntValue) ? booleanDisplay["TrueString"].StringValue : booleanDisplay["FalseString"].StringValue;
                m_expressionECType = ECObjects.StringType;
                return;
                }

            // If we're not using the newer extended types, try to convert the depcricated ones.
            if (!propertyAccessorMetadata.m_hasStandardExtendedType)
                {
                // Check if standard values should be converted into a string.
                IECInstance standardValues = m_propertyValue.Property.GetCustomAttributes ("StandardValues");
                if (null != standardValues)
                    {
                    string displayString = ECMultiInstancePropertyAdapter.GetDefaultDisplayString (m_propertyValue);

                    // If no display string is available, the raw native value and schema type are
                    // kept.
                    if (null != displayString)
                        {
                        m_expressionValue = displayString;
                        m_expressionECType = ECObjects.StringType;
                        }
                    }

                return;
                }

            // Check if standard types should be converted into a string.
            switch (propertyAccessorMetadata.m_standardExtendedType)
                {
                case PropertyExtendedType.ElementType:
                case PropertyExtendedType.Level:
                case PropertyExtendedType.Color:
                case PropertyExtendedType.Weight:
                case PropertyExtendedType.Style:
                case PropertyExtendedType.ElementClass:
                case PropertyExtendedType.ElementTemplate:
                case PropertyExtendedType.Transparency:
                case PropertyExtendedType.DetailSymbolTemplate:
                        {
                        m_expressionValue = ECMultiInstancePropertyAdapter.GetDefaultDisplayString (m_propertyValue);
                        m_expressionECType = ECObjects.StringType;
                        break;
                        }

                case PropertyExtendedType.Coordinates:
                case PropertyExtendedType.Distance:
                case PropertyExtendedType.Area:
                case PropertyExtendedType.Volume:
                        {
                        // For these measurement types the expression value is left null on
                        // purpose. Every read of ExpressionValue repeats the conversion and still
                        // gets null.
                        m_expressionValue = null;
                        break;
                        }

                // Otherwise, the extended type is used as is (no conversion).
                default:
                        break;
                }
            }

        /// <summary>
        /// Resets the cached values for a primitive property. The expression value and type are
        /// cleared so the next read converts them again from the current native value.
        /// Non-primitive properties are left untouched.
        /// </summary>
        void InitializePrimitivePropertyResult()
            {
            if (!m_propertyValue.IsPrimitive)
                return;

            // Get metadata and conversions to and from primitive types.
            CheckStandardExtendedType ();
            
            if (m_propertyValue.IsNull)
                m_nativeValue = null;
            else
                m_nativeValue = m_propertyValue.NativeValue;
            m_expressionValue = null;
            m_expressionECType = null;
            }

        /// <summary>
        ///	Returns an evaluation result with node information for error handling and a property value to populate the symbols ECTypes.
        /// </summary>
        internal static ECEvaluationResult CreateNullResult (IECValueContainer container, IECProperty nullProperty, Node node, EvaluationOptions options)
            {
            if (!options.AllowNull)
                return node.HandleException (ECObjects.GetLocalizedString("InvalidUseOfNull"), options);

            var propertyValue = nullProperty.CreateValue(container);
            // The created value is marked temporary. The NativeValue setter then writes through
            // the instance when a value is assigned to it.
            return CreatePropertyResult (propertyValue, true);
            }

        /// <summary>
        ///	Returns an evaluation result with node information for error handling.
        /// </summary>
        internal static ECEvaluationResult CreateNullResult (Node node, EvaluationOptions options)
            {
            if (!options.AllowNull)
                return node.HandleException (ECObjects.GetLocalizedString("InvalidUseOfNull"), options);

            var res = new ECEvaluationResult ();
            res.InitializeNullResult (null);
            return res;
            }
        
        /// <summary>
        ///	Initalizes the null result.  If a property value is passed in, it is used for symbol ECTypes.
        /// </summary>
        void InitializeNullResult (IECPropertyValue nullPropertyValue)
            {
            // The category is set before InitializePrimitivePropertyResult runs. The property
            // value is still kept for its type, and m_firstNullProperty starts the chain that
            // PropagateFirstNullProperty follows.
            m_category = ResultCategory.Null;
            m_propertyValue = nullPropertyValue;      // Used only for ECType information.
            
            if (null != nullPropertyValue)
                {
                InitializePrimitivePropertyResult ();
                m_firstNullProperty = nullPropertyValue.Property;
                }
            }

        /// <summary>
        /// If the result represents a null value this property provides the first ECProperty encountered in the sequence which yielded this null.
        /// </summary>
        public IECProperty FirstNullProperty { get {return m_firstNullProperty; } }

        /// <summary>
        /// Called by operators to track the first null encountered in the RPN evaluation.
        /// </summary>
        internal void PropagateFirstNullProperty (ECEvaluationResult left, ECEvaluationResult right)
            {
            // The left operand wins. The right operand's null property is used only when the left
            // one had none, and neither being set leaves this result unchanged.
            if (null != left.m_firstNullProperty)
                {
                m_firstNullProperty = left.m_firstNullProperty;
                return;
                }

            if (null != right.m_firstNullProperty)
                m_firstNullProperty = right.m_firstNullProperty;
            }


        /// <summary>
        /// Symbols of any other kind leave the category Unknown.
        /// </summary>
        private ECEvaluationResult (Symbol symbol)
            {
            m_symbol = symbol;

            if (symbol is InstanceListSymbol)
                {
                m_category = ResultCategory.InstanceListSymbol;
                return;
                }

            if (symbol is NamespaceSymbol)
                {
                m_category = ResultCategory.Namespace;
                return;
                }

            if (symbol is StaticMethodSymbol || symbol is MethodSymbol)
                m_category = ResultCategory.StaticMethod;
            }

        /// <summary>
        /// Catchable exception constructor.
        /// </summary>
        internal ECEvaluationResult (ECExpressionsException exception)
            {
            m_exception = exception;
            m_category = ResultCategory.Exception;
            }

        internal ECExpressionsException EvaluationException
            {
            get {return m_exception; }
            }


        /// <summary>
        /// This constructor is for instance list methods.
        /// </summary>
        internal ECEvaluationResult(Symbol symbol, ECInstanceList instanceList)
            {
            m_symbol = symbol;

            // For other symbol kinds the list is dropped and the category stays Unknown.
            if (symbol is InstanceListMethodSymbol)
                {
                m_category = ResultCategory.InstanceMethod;
                m_nativeValue = instanceList;
                }
            }

        /// <summary>
        /// This method returns an evaluation result for a symbol that can be evaluated.
        /// If the symbol is a value, returns its evaluation result.  Otherwise the result
        /// will be either a namespace, e-x type, or a method.
        /// </summary>
        internal static ECEvaluationResult GetEvaluationResult(Symbol symbol, Node node, EvaluationOptions options)
            {
            ValueSymbol valueSymbol = symbol as ValueSymbol;
            if (null != valueSymbol)
                return valueSymbol.EvaluationResult;

            PropertyValueSymbol propertyValueSymbol = symbol as PropertyValueSymbol;
            if (null != propertyValueSymbol)
                return CreatePropertyResult (propertyValueSymbol.PropertyValue, node, options, propertyValueSymbol.IsTemporary); 	// Pass temporary flag to capture this in results (when result is null this matters).
                
            return new ECEvaluationResult(symbol);
            }

        internal static ECEvaluationResult GetEvaluationResult(ECInstanceList instanceList)
            {
            var result = new ECEvaluationResult();
            result.m_category = ResultCategory.InstanceListValue;
            result.m_nativeValue = instanceList;

            return result;
            }

        /// <summary>
        /// This constructor is only for creating an empty instance that will be populated by an individual factory method.
        /// </summary>
        ECEvaluationResult()
            { 
            }

        /// <summary>
        /// Returns the category of a property value result.
        /// </summary>
        internal ResultCategory GetPropertyCategory ()
            {
            if (null == m_propertyValue)
                return ResultCategory.Unknown;

            if (m_propertyValue.IsPrimitive)
                return ResultCategory.PrimitiveProperty;

            if (m_propertyValue.IsArray)
                return ResultCategory.ArrayProperty;

            if (m_propertyValue.IsStruct)
                return ResultCategory.StructProperty;

            return ResultCategory.Unknown;
            }

        /// <summary>
        /// This constructor takes a property value and creates a value accessor result
        /// </summary>
        public ECEvaluationResult(IECPropertyValue propertyValue)
            {
            m_propertyValue = propertyValue;

            // A null property value becomes a Null-category result but still holds the property,
            // so it can be assigned and typed.
            if (propertyValue.IsNull)
                {
                InitializeNullResult (propertyValue);
                return;
                }

            if (propertyValue.IsPrimitive)
                {
                m_category = ResultCategory.PrimitiveProperty;
                InitializePrimitivePropertyResult();
                return;
                }

            if (propertyValue.IsArray)
                {
                m_category = ResultCategory.ArrayProperty;
                return;
                }

            if (propertyValue.IsStruct)
                m_category = ResultCategory.StructProperty;
            }

        internal static ECEvaluationResult CreatePropertyResult (IECPropertyValue propertyValue, bool isTemporary)
            {
            var result = new ECEvaluationResult(propertyValue);
            result.m_propertyValueIsTemporary = isTemporary;

            return result;
            }
            
        internal static ECEvaluationResult CreatePropertyResult (IECPropertyValue propertyValue, Node node, EvaluationOptions options, bool isTemporary)
            {
            // A null property is rejected here only when the options forbid nulls. Otherwise it
            // becomes a Null result.
            if (propertyValue.IsNull && !options.AllowNull)
                return node.HandleException (ECObjects.GetLocalizedString("InvalidUseOfNull"), options);

            return CreatePropertyResult (propertyValue, isTemporary);
            }

        /// <summary>
        /// This constructor takes a native value and an ECType and creates a value result
        /// </summary>
        internal ECEvaluationResult (IECType ecType, object nativeValue)
            {
            m_category = ResultCategory.Value;
            m_expressionECType = ecType;
            m_nativeValue = m_expressionValue = nativeValue;
            }

        internal ECEvaluationResult(IECType ecType, object expressionValue, object nativeValue)
            {
            m_category = ResultCategory.Value;
            m_expressionECType = ecType;
            m_nativeValue = nativeValue;
            m_expressionValue = expressionValue;
            }

        internal static ECEvaluationResult CreateValueResult (object resultValue)
            {
            // Matching is on the exact runtime type, so other numeric types such as float, short
            // or decimal throw. A null resultValue throws NullReferenceException here.
            Type valueType = resultValue.GetType();
            IECType ecType = null;

            if      (valueType == typeof(int))      ecType = ECObjects.IntegerType;
            else if (valueType == typeof(long))      ecType = ECObjects.LongType;
            else if (valueType == typeof(double))   ecType = ECObjects.DoubleType;
            else if (valueType == typeof(string))   ecType = ECObjects.StringType;
            else if (valueType == typeof(bool))     ecType = ECObjects.BooleanType;
            else if (valueType == typeof(DateTime)) ecType = ECObjects.DateTimeType;
            else if (valueType == typeof(DPoint3d))  ecType = ECObjects.PointType;
            else if (valueType == typeof(DPoint2d))  ecType = ECObjects.Point2dType;
            else
                throw new ECExpressionsException.EvaluatorException(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("CantHandleType"), valueType.ToString()));

            return new ECEvaluationResult (ecType, resultValue);
            }

        /// <summary>
        /// IsNull indicates that the expression result is null extends the .NET concept of null to
        /// the ECObjects system. ECObjects regards a value as null if it represents an unset value.
        /// </summary>
        public bool IsNull
            {
            get { return m_category == ResultCategory.Null; }
            }

        /// <summary>
        /// IsException indicates that the expression result is an exception that was thrown and caught.
        /// It will also have a non-null EvaluationException property if this is true.
        /// </summary>
        public bool IsException
            {
            get { return m_category == ResultCategory.Exception; }
            }

        /// <summary>
        /// This property returns the category of the expression result.
        /// </summary>
        public ResultCategory Category
            {
            get { return m_category; }
            }

        /// <summary>
        /// If the evaluation result is a property, array element or struct member accessor,
        /// This property returns the value of the NativeValue property of the IECPropertyValue.
        /// </summary>
        public object NativeValue
            {
            // Returns the stored native value, which can differ from ExpressionValue when a
            // formatter or display conversion applies.
            get { return m_nativeValue; }
            set
                {
                // A point member writes through its parent. It copies the parent's point, changes
                // one coordinate and assigns the whole point back. The DPoint3d from the cast is a
                // copy, so changing it alone would leave the parent unchanged.
                if (m_category == ResultCategory.PointMember)
                    {
                    ECEvaluationResult pointResult = m_pointMemberParent;
                    // The value must be a boxed double. An int or another boxed type makes this
                    // cast throw InvalidCastException.
                    double coord = (double) value;
                    DPoint3d point = (DPoint3d) pointResult.NativeValue;

                    // Index 0, 1 and 2 select x, y and z. Any other index leaves the point
                    // unchanged, but it is still written back to the parent.
                    if (m_pointMemberIndex == 0)
                        point.x = coord;
                    else if (m_pointMemberIndex == 1)
                        point.y = coord;
                    else if (m_pointMemberIndex == 2)
                        point.z = coord;

                    pointResult.NativeValue = point;
                    return;
                    }

                // After a primitive property is written, the native value is read back and the
                // cached expression value is cleared. The next ExpressionValue read then converts
                // from the new stored value rather than returning the stale one.
                if (m_category == ResultCategory.PrimitiveProperty)
                    {
                    m_propertyValue.NativeValue = value;
                    m_nativeValue = m_propertyValue.IsNull ? null : m_propertyValue.NativeValue;
                    m_expressionValue = null;
                    return;
                    }

                // A null result that still carries a primitive property can be assigned, which
                // turns it into a live property result. A null result with no property, or with an
                // array or struct property, ignores the assignment without throwing.
                if (m_category == ResultCategory.Null)
                    {
                    ResultCategory propertyCategory = GetPropertyCategory();

                    if (propertyCategory == ResultCategory.PrimitiveProperty)
                        {
                        // If this was a temporary property, we need to create a real one.  Otherwise we discard the value.
                        // This allows us to write things like this.ElementID = 1000; properly.
                        if (m_propertyValueIsTemporary)
                            {
                            m_propertyValue.Instance[m_propertyValue.AccessString].NativeValue = value;    // Promote to 'real' value.
                            m_propertyValueIsTemporary = false;
                            }
                        else
                            m_propertyValue.NativeValue = value;
                            
                        // Re-initializing reads the freshly stored native value and clears the
                        // expression cache, so later reads reflect the assignment.
                        m_category = ResultCategory.PrimitiveProperty;
                        InitializePrimitivePropertyResult();
                        return;
                        }
                    }
                else
                    {
                    throw new ECExpressionsException.EvaluatorException (ECObjects.GetLocalizedString("CantSetValue"));
                    }
                }
            }

        /// <summary>
        /// Reports whether the expression value, if non-null, has the specified type.
        /// </summary>
        internal bool ExpressionValueMatchesType (Type nativeType)
            {
            object val = this.ExpressionValue;
            // This compares the value's runtime type with the given type.
            return null != val && nativeType == val.GetType ();
            }

        /// <summary>
        /// If the evaluation result is a property, array element or struct member accessor,
        /// this property evaluates the ECInstance's value for this property and returns
        /// result such as a bool as a bool.
        /// </summary>
        public object ExpressionValue
            {
            get
                {
                // A null cached value also triggers the lazy conversion. Results whose expression
                // value really is null, such as the Coordinates, Distance, Area and Volume
                // extended types, therefore run the conversion on every read. The metadata cache
                // limits the cost of repeating it.
                if (null != m_expressionValue)
                    return m_expressionValue;

                SetExpressionTypeInformation ();

                return m_expressionValue;
                }
            set
                {
                // This mirrors the NativeValue setter for point members, except that it works on
                // the parent's expression-form point. The parent's ExpressionValue setter then
                // converts the point back to stored form.
                if (m_category == ResultCategory.PointMember)
                    {
                    double coord = (double) value;
                    ECEvaluationResult pointResult = m_pointMemberParent;
                    DPoint3d point = (DPoint3d) pointResult.ExpressionValue;

                    if (m_pointMemberIndex == 0)
                        point.x = coord;
                    else if (m_pointMemberIndex == 1)
                        point.y = coord;
                    else if (m_pointMemberIndex == 2)
                        point.z = coord;

                    pointResult.ExpressionValue = point;
                    return;
                    }


                // The assigned value is in expression form, so it is converted back through the
                // property's formatter before it is stored. Without a property or a formatter the
                // value passes through unchanged.
                value = ConvertFromExpressionType (value);
                NativeValue = value;        // And record it.
                }
            }

        public ECInstanceList InstanceList
            {
            get
                {
                if (m_category == ResultCategory.InstanceMethod || m_category == ResultCategory.InstanceListValue)
                    return m_nativeValue as ECInstanceList;

                var instanceListSymbol = m_symbol as InstanceListSymbol;
                if (null != instanceListSymbol)
                    return instanceListSymbol.InstanceList;
                    
                return null;
                 
                }
            }
        
        /// <summary>
        /// This property returns the access string of the property, array element or struct member.
        /// </summary>
        public string AccessString
            {
            get
                {
                if (null != m_propertyValue)
                    return m_propertyValue.AccessString;

                throw new ECExpressionsException.EvaluatorException (ECObjects.GetLocalizedString("NoAccessString"));
                }
            }

        /// <summary>
        /// This method returns the evaluation result's underlying symbol
        /// </summary>
        public Symbol Symbol
            {
            get { return m_symbol; }
            }

        /// <summary>
        /// This method returns the evaluation result's underlying IECPropertyValue
        /// </summary>
        public IECPropertyValue PropertyValue
            {
            get { return m_propertyValue; }
            }

        public bool PropertyValueIsTemporary
            {
            get { return m_propertyValueIsTemporary; }
            }

        /// <summary>
        /// This property reports the ECType of the result, for both types of results.
        /// For ValueNode values, this is the ECType given to the value.
        /// For ECProperty types, this is the type as declared in the ECSchema.
        /// </summary>
        public IECType ExpressionECType
            {
            get
                {
                if (null != m_expressionECType)
                    return m_expressionECType;

                // A result without a property and without a type cannot answer, so it throws.
                if (null == m_propertyValue)
                    throw new ECExpressionsException.EvaluatorException("ECObjects.GetLocalizedString (NoECType)");

                SetExpressionTypeInformation ();

                // Returns the type chosen by the conversion, which later calls return from the
                // cache.
                return m_expressionECType;
                }
            }
        
        /// <summary>
        /// This property reports the ECType of the result, for both types of results.
        /// For ValueNode values, this is the ECType given to the value.
        /// For ECProperty types, this is the type as declared in the ECSchema.
        /// </summary>
        public IECType PropertyECType
            {
            get
                {
                if (null != m_propertyValue)
                    return m_propertyValue.Type;

                return m_expressionECType;  // Return what is there without modification in this case.
                }
            }

        /// <summary>
        /// This property reports whether the result has a standard extended type.
        /// </summary>
        public bool HasStandardExtendedType {get {return m_hasStandardExtendedType; } }

        /// <summary>
        /// This property encodes the standard extended type of the result
        /// </summary>
        [CLSCompliant(false)]
        public PropertyExtendedType StandardExtendedType {get {return m_extendedType; } }

        /// <summary>
        /// This name gives the provider as the ECEnabler or ClassLayout with which the ECValuesCollection was created.
        /// This can be used to determine whether an ECValuesCollection has a schema difference.
        /// </summary>
        public string ProviderEnablerName
            {
            get
                {
                if (null == m_propertyValue)
                    return "";

                // An instance without an enabler reports an empty name, the same as a result with
                // no property.
                var providerName = m_propertyValue.Instance.Enabler;
                
                if (null != providerName)
                    return providerName.Name;
                    
                return "";
                }
            }

        /// <summary>
        /// This class definition may actually a class definition depending on the provider.  Users should check the Kind property of the IECClass.
        /// </summary>
        public IECClass ProviderClassDefinition
            {
            get
                {
                if (null == m_propertyValue)
                    throw new ECExpressionsException.EvaluatorException(ECObjects.GetLocalizedString("ResultNotProp"));

                return m_propertyValue.Instance.ClassDefinition;
                }
            }


        public string ProviderClassDefinitionName
            {
            get
                {
                return ProviderClassDefinition.Name;
                }
            }

        internal ECContext ExpressionContext
            {
            [DebuggerStepThrough]
            get { return m_expressionContext; }
            [DebuggerStepThrough]
            set { m_expressionContext = value; }
            }

        public DateTime DateTimeValue
            {
            get { return Convert.ToDateTime (this.ExpressionValue, CultureInfo.CurrentCulture) ; }
            }

        public string StringValue
            {
            get
                {
                string strVal = String.Empty;
                object exprVal = this.ExpressionValue;

                // A stored string takes priority over the converted expression value. A native
                // string is returned even when a formatter produced a different display form.
                if (null != m_nativeValue && typeof (string) == m_nativeValue.GetType ())
                    strVal = m_nativeValue as string;
                else if (null != exprVal)
                    {
                    if (typeof (string) == exprVal.GetType ())
                        strVal = exprVal as string;
                    else
                        strVal = exprVal.ToString ();
                    }
                
                
                return strVal;
                }
            }

        public int IntValue
            {
            // IntValue, LongValue and BooleanValue read the stored value. DoubleValue,
            // DateTimeValue and StringValue read the expression form, so for a formatted property
            // the two groups can disagree.
            get { return Convert.ToInt32 (this.NativeValue, CultureInfo.CurrentCulture); }
            }

        public double DoubleValue
            {
            get { return Convert.ToDouble (this.ExpressionValue, CultureInfo.CurrentCulture); }
            }

        public virtual long LongValue
            {
            get { return Convert.ToInt64 (this.NativeValue, CultureInfo.CurrentCulture); }
            }

        public virtual bool BooleanValue
            {
            get { return Convert.ToBoolean (this.NativeValue, CultureInfo.CurrentCulture); }
            }

        public override string ToString()
            {
            if (null == this.ExpressionValue)
                return string.Empty;
            
            return this.ExpressionValue.ToString ();
            }


        /// <summary>
        /// Requires the parent's native and expression values both to be boxed DPoint3d. A 2d
        /// point, or a null parent value, makes these casts throw.
        /// </summary>
        private void IntializePointMemberAccessor (ECEvaluationResult pointResult, int member)
            {
            DPoint3d nativePoint = (DPoint3d) pointResult.NativeValue;
            DPoint3d exprPoint = (DPoint3d) pointResult.ExpressionValue;
            m_category = ResultCategory.PointMember;
            double nativeVal, exprVal;

            // Member 0 selects x and 1 selects y. Every other value, including a negative one,
            // reads z, although the setters only write 0 to 2.
            if (0 == member)
                {
                nativeVal = nativePoint.x;
                exprVal = exprPoint.x;
                }
            else if (1 == member)
                {
                nativeVal = nativePoint.y;
                exprVal = exprPoint.y;
                }
            else
                {
                nativeVal = nativePoint.z;
                exprVal = exprPoint.z;
                }
                
            m_nativeValue = nativeVal;
            m_expressionValue = exprVal;
            m_pointMemberParent = pointResult;
            m_pointMemberIndex = member;
            m_expressionECType = ECObjects.DoubleType;

            // A coordinate component is a single length, so a member of a Coordinates point is
            // tagged as a Distance.
            if (pointResult.HasStandardExtendedType && pointResult.StandardExtendedType == PropertyExtendedType.Coordinates)
                {
                m_hasStandardExtendedType = true;
                m_extendedType = PropertyExtendedType.Distance;
                }
            }


        public static ECEvaluationResult GetPointMemberAccessor (ECEvaluationResult pointResult, int member)
            {
            var result = new ECEvaluationResult ();
            result.IntializePointMemberAccessor (pointResult, member);
            return result;
            }

        internal ECEvaluationResult PointMemberParent
            {
            get
                {
                // These accessors are valid only on point-member results and throw on every other
                // category.
                if (ResultCategory.PointMember != this.Category)
                    throw new ECExpressionsException.EvaluatorException (ECObjects.GetLocalizedString("NotInPoint"));

                return m_pointMemberParent;
                }
            }

        internal int PointMemberIndex
            {
            get
                {
                if (ResultCategory.PointMember != this.Category)
                    throw new ECExpressionsException.EvaluatorException (ECObjects.GetLocalizedString("NotInPoint"));

                return m_pointMemberIndex;
                }
            }

        }
    }
