using System;
using System.Diagnostics;
using System.Globalization;
using CultureInfo = System.Globalization.CultureInfo;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.Geometry;
using Bentley.UI.Util;
using PropertyExtendedType=Bentley.ECObjects.UI.ECPropertyPane.PropertyExtendedType;

namespace Bentley.ECObjects.Expressions
{
	/// <summary>
	/// ECEvaluationResult
	/// </summary>
	public class ECEvaluationResult
	{
		/// <summary>
		/// Process-wide switch: when true and a context is attached, display metadata is cached per
		/// property in the context instead of being rebuilt for every evaluation.
		/// </summary>
		internal static bool s_useEnhancements = true;

		private ResultCategory			m_category;					// determines what was returned from evaluation
		private Symbol					m_symbol;					// the symbol (does not have a value in and of itself)
		
		/// <summary>
		/// For enumerations and other formatted properties this is the stored value, which can
		/// differ from m_expressionValue, so writes must go through NativeValue or ExpressionValue,
		/// never this field.
		/// </summary>
		private object					m_nativeValue;				// the value, not to be used directly for setting a value 
																	// instead use Value
		private object					m_expressionValue;

		// set only if the evaluation result is a property value
		private IECPropertyValue		m_propertyValue;			// the PropertyValue of the result
		private IECType					m_expressionECType;
		private bool					m_hasStandardExtendedType;
		private PropertyExtendedType	m_extendedType;
		/// <summary>
		/// Set only for PointMember results; writes to a coordinate are forwarded here because
		/// DPoint3d is a struct and cannot be changed in place.
		/// </summary>
		private ECEvaluationResult		m_pointMemberParent;
		/// <summary>
		/// 0 selects x, 1 selects y, and any other value selects z when reading, but on writes it
		/// matches none of the branches.
		/// </summary>
		private int						m_pointMemberIndex;
		private ECContext				m_expressionContext;

		/// <summary>
		/// Reads the "Standard" member of the property's ExtendType custom attribute, if there is
		/// one. Call this only when m_propertyValue is set. m_extendedType keeps its old value when
		/// the attribute is absent or null, so read it only when m_hasStandardExtendedType is true.
		/// </summary>
		private void CheckStandardExtendedType()
			{
			m_hasStandardExtendedType = false;
			IECInstance instance = m_propertyValue.Property.GetCustomAttributes ("ExtendType");
			if (null == instance) 
				return;
				
			IECPropertyValue value = instance["Standard"];
			if (value.IsNull)
				return;

			// The stored integer is cast to the enum without a range check, so an unknown number
			// becomes an unnamed enum value.
			PropertyExtendedType extType = (PropertyExtendedType) value.IntValue;
			m_extendedType = extType;
			m_hasStandardExtendedType = true;
			}
		
		//-------------------------------------------
		// Called to set the value when setting the 
		// NativeValue, can't set directly as NativeValue
		// and ExpressionValue are different for non-standard
		// enumerations.
		//-------------------------------------------
		private object ConvertFromExpressionType (object value)
			{
			// Literal and point-member results have no property to format, so the expression value
			// is already the native value.
			if (null == m_propertyValue)
				return value;
				
			IECPropertyValueFormatter converter = UI.ECPropertyPane.GetPropertyValueFormatter (m_propertyValue.Property);
			if (null != converter)
				return converter.ConvertFromExpressionType (m_propertyValue, value);

			return value;
			}

		//-------------------------------------------
		// This section is where we distinguish 
		// between booleans, enumerations, standard values
		// and expression types which need to be expressed
		// differently in expressions than as a native value.
		//-------------------------------------------
		private void SetExpressionTypeInformation ()
			{
			// If we've already figured out the information there
			// is nothing left to do
			if (m_expressionValue != null && m_expressionECType != null)
				return;

			// Defaults that hold unless a converter, boolean display, standard values or extended
			// type below replaces them. This method needs m_propertyValue to be non-null.
			m_expressionValue = m_nativeValue;
			m_expressionECType = m_propertyValue.Type;

			PropertyDisplayMetadata metadata;

			// Double-checked lookup: the first TryGetValue avoids the lock on a cache hit. The
			// second, made under the lock, stops two threads from both building metadata for the
			// same property.
			if (s_useEnhancements && m_expressionContext != null)
				{
				if (!m_expressionContext.PropertyDisplayMetadataCache.TryGetValue (m_propertyValue.Property, out metadata))
					{
					lock (m_expressionContext.PropertyDisplayMetadataCache)
						{
						if (!m_expressionContext.PropertyDisplayMetadataCache.TryGetValue (m_propertyValue.Property, out metadata))
							{
							// The metadata is built from this result but stored per property, so
							// every later result for the same property reuses its converter and
							// extended-type choices.
							metadata = new PropertyDisplayMetadata (this);
							m_expressionContext.PropertyDisplayMetadataCache[m_propertyValue.Property] = metadata;
							}
						}
					}
				}
			else
				metadata = new PropertyDisplayMetadata (this);

			IECPropertyValueFormatter converter = metadata.m_expressionTypeConverter;
			if (null != converter)
				{
				m_expressionValue = converter.ConvertToExpressionType (m_propertyValue);
				// The ECType is inferred from the CLR type that the converter returned. Any other
				// type is an error unless the property has a standard extended type, in which case
				// the property's own type from above is kept.
				if (m_expressionValue is string)
					m_expressionECType = ECObjects.StringType;
				else if (m_expressionValue is double)
					m_expressionECType = ECObjects.DoubleType;
				else if (m_expressionValue is DPoint2d)
					m_expressionECType = ECObjects.Point2dType;
				else if (m_expressionValue is DPoint3d)
					m_expressionECType = ECObjects.PointType;
				else if (m_expressionValue is DateTime)
					m_expressionECType = ECObjects.DateTimeType;
				else if (m_expressionValue is int)
					m_expressionECType = ECObjects.IntegerType;
				else if (m_expressionValue is long)
					m_expressionECType = ECObjects.LongType;
				else if (m_expressionValue is bool)
					m_expressionECType = ECObjects.BooleanType;
				else
					{
					if (!metadata.m_hasStandardExtendedType)
						throw new ECExpressionsException.EvaluatorException(ECObjects.GetLocalizedString ("CantHandleConverter"));
					}
				// A converter takes precedence, so boolean display, standard values and extended
				// types are never looked at once a converter exists.
				return;
				}

			IECInstance booleanDisplay = metadata.m_booleanDisplay;
			if (null != booleanDisplay)
				{
				// With UseBooleanInExpressions the expression keeps the raw native value and the
				// property type, so expressions compare against booleans instead of the display
				// strings.
				if (null != m_propertyValue.Property.GetCustomAttributes ("UseBooleanInExpressions"))
					return;

				// Any nonzero stored integer maps to TrueString, and only 0 maps to FalseString.
				m_expressionValue = m_propertyValue.IntValue != 0 ? booleanDisplay["TrueString"].StringValue : booleanDisplay["FalseString"].StringValue;
				m_expressionECType = ECObjects.StringType;
				return;
				}

			// Use standard values if this is not a standard type
			if (!metadata.m_hasStandardExtendedType)
				{
				IECInstance standardValues = m_propertyValue.Property.GetCustomAttributes ("StandardValues");
				if (null != standardValues)
					{
					string result = UI.ECMultiInstancePropertyAdapter.GetDefaultDisplayString (m_propertyValue);
					// If no display string is found, the native value and type are kept.
					if (null != result)
						{
						m_expressionValue = result;
						m_expressionECType = ECObjects.StringType;
						}
					}
				return;
				}

			// otherwise some standard types need to be expressed as strings
			switch (metadata.m_standardExtendedType)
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
					// These types appear in expressions as their display text, so comparisons are
					// made against names rather than stored ids.
					m_expressionValue = UI.ECMultiInstancePropertyAdapter.GetDefaultDisplayString (m_propertyValue);
					m_expressionECType = ECObjects.StringType;
					break;
				
				case PropertyExtendedType.Coordinates:
				case PropertyExtendedType.Distance:
				case PropertyExtendedType.Area:
				case PropertyExtendedType.Volume:
					// Left null, so the ExpressionValue getter runs this method again on every
					// read, and a caller can get null back for these types.
					m_expressionValue = null;
					break;
					
				// Treat Q version of angle as double
				case PropertyExtendedType.Angle:
					break;
				}
			}

		#region Initialization of Evaluation result
		private void InitializePrimitivePropertyResult ()
			{
			// Array and struct properties have no scalar native value, so both value fields stay
			// null.
			if (!m_propertyValue.IsPrimitive)
				return;

			CheckStandardExtendedType ();
			m_nativeValue = m_propertyValue.NativeValue;
			// can't initialize expression value, as it's only needed in a few cases
			// and determining it is performance intensive.
			// Better to wait until we need it.
			m_expressionValue = null;
			// A null type makes ExpressionECType and ExpressionValue compute the expression form
			// lazily on first use.
			m_expressionECType = null;
			}

		//-------------------------------------------
		// Internal method to initialize the results
		// for a property value. This is shared by
		// all the ECEvaluationResult constructors
		// that take a property value as a parameter.
		//-------------------------------------------
		private void InitializePropertyResult (IECPropertyValue propValue)
			{
			// Category stays at its default for a property that is neither primitive, array nor
			// struct.
			m_propertyValue = propValue;
			if (propValue.IsPrimitive)
				{
				m_category = ResultCategory.PrimitiveProperty;
				InitializePrimitivePropertyResult ();
				return;
				}

			if (propValue.IsArray)
				{
				m_category = ResultCategory.ArrayProperty;
				return;
				}

			if (propValue.IsStruct)
				m_category = ResultCategory.StructProperty;
			}

		private ECEvaluationResult (Symbol symbol)
			{
			m_symbol = symbol;
			// Symbols of other kinds keep the default category and carry no value.
			PropertyValueSymbol propValueSym = symbol as PropertyValueSymbol;
			if (null != propValueSym)
				{
				InitializePropertyResult (propValueSym.PropertyValue);
				return;
				}
			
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
				
			if (symbol is StaticMethodSymbol)
				{
				m_category = ResultCategory.StaticMethod;
				return;
				}
			}

		internal ECEvaluationResult (Symbol symbol, ECInstanceList instanceList)
			{
			m_symbol = symbol;
			// The category is set only for instance-list method symbols. Other symbols leave the
			// category at its default and discard the list.
			if (symbol is InstanceListMethodSymbol)
				{
				m_category = ResultCategory.InstanceMethod;
				m_nativeValue = instanceList;
				}
			}
				
		//-------------------------------------------
		// This function initializes an ECEvaluationResult from
		// a symbol. Value symbols can have values associated
		// with them which are returned directly. The other
		// types of symbols do not have a value. They are declared
		// in the symbol table for a given temporary that is 
		// used in evaluation by the expression tree
		//-------------------------------------------
		internal static ECEvaluationResult GetEvaluationResult (Symbol symbol)
			{
			// A value symbol already holds a result, so it is shared rather than copied. Writes
			// through it change the symbol's value.
			ValueSymbol valueSym = symbol as ValueSymbol;
			if (null != valueSym)
				return valueSym.EvaluationResult;

			return new ECEvaluationResult (symbol);
			}

		//-------------------------------------------
		// This function initializes an ECEvaluationResult for
		// an instance list that results from the evaluation
		// of a function or member function call.
		//-------------------------------------------
		internal static ECEvaluationResult GetEvaluationResult (ECInstanceList instanceList)
       {
			ECEvaluationResult result = new ECEvaluationResult ();			
			result.m_category = ResultCategory.InstanceListValue;
			result.m_nativeValue = instanceList;
			return result;
       }

		private ECEvaluationResult ()
			{
			}

		//-------------------------------------------
		// Used to initialize an evaluation result directly from
		// a property value.
		//-------------------------------------------
		public ECEvaluationResult (IECPropertyValue propertyValue)
			{
			InitializePropertyResult (propertyValue);
			}

		internal ECEvaluationResult (IECType ecType, object nativeValue)
			{
			m_category = ResultCategory.Value;
			m_expressionECType = ecType;
			// Literal results use the same object as both native and expression value, so no
			// conversion happens in either direction.
			m_nativeValue = m_expressionValue = nativeValue;
			}		

		internal ECEvaluationResult (IECType ecType, object expressionValue, object nativeValue)
			{
			m_category = ResultCategory.Value;
			m_expressionECType = ecType;
			m_nativeValue = nativeValue;
			m_expressionValue = expressionValue;
			}

		//-------------------------------------------
		// This function serves to create a target for
		// a list of values to be put into by some functions
		// during evaluation.
		//-------------------------------------------
		internal static ECEvaluationResult CreateValueResult(object resultValue)
			{
			// Throws NullReferenceException on null input. Only the six listed CLR types are
			// accepted, so an Int16 or float, for example, is rejected.
			Type valueType = resultValue.GetType();
			IECType ecType = null;
			if(valueType == typeof(int))
				ecType = ECObjects.IntegerType;
			else if (valueType == typeof(Int64))
				ecType = ECObjects.LongType;
			else if (valueType == typeof(double))
				ecType = ECObjects.DoubleType;
			else if (valueType == typeof(string))
				ecType = ECObjects.StringType;
			else if (valueType == typeof(bool))
				ecType = ECObjects.BooleanType;
			else if (valueType == typeof(DateTime))
				ecType = ECObjects.DateTimeType;
			else
				throw new ECExpressionsException.EvaluatorException(String.Format (CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("CantHandleType"), valueType.ToString()));

			return new ECEvaluationResult (ecType, resultValue);
			}
		#endregion

		#region Public ECEvaluationResult Properties and helper functions
		//-------------------------------------------
		// Category tells what was returned from evaluation
		//-------------------------------------------
		public ResultCategory Category { get { return m_category; } }
		
		//-------------------------------------------
		// The value is the underlying native value for the value. This is the 
		// value that is stored in, for example, a property in a property value.
		// Therefore, NativeValue should be used to set a value. 
		//-------------------------------------------
		public object NativeValue
			{
			get { return m_nativeValue; }
			set 
				{
				// The coordinate is written into a copy of the parent point, and the whole point
				// is then assigned back through the parent's setter. The cast throws if the value
				// is not a boxed double.
				if (this.Category == ResultCategory.PointMember) 
					{
					ECEvaluationResult parent = m_pointMemberParent;
					double fieldValue = (double) value;
					
					// Do the magic switcheroo since we can't return references to value types (DPoint3d is a struct)
					DPoint3d pnt = (DPoint3d) parent.NativeValue;
					if (m_pointMemberIndex == 0)
						pnt.x = fieldValue;
					else if (m_pointMemberIndex == 1)
						pnt.y = fieldValue;
					else if (m_pointMemberIndex == 2)
						pnt.z = fieldValue;
						
					// The parent's setter may itself be a property write or another error, so any
					// failure surfaces here.
					parent.NativeValue = pnt;
					return;
					}
					
				if (Category == ResultCategory.PrimitiveProperty)
					{
					// The cached expression value is cleared so the next read reconverts from the
					// new native value, which is read back from the property.
					this.m_propertyValue.NativeValue = value;
					this.m_nativeValue = this.m_propertyValue.NativeValue;
					this.m_expressionValue = null;
					return;
					}

				// Literal values, instance lists, namespaces and similar results cannot be
				// assigned to.
				throw new ECExpressionsException.EvaluatorException(ECObjects.GetLocalizedString("CantSetValue"));
				}
			}
			
		//-------------------------------------------
		// The Value is the exposed value that is seen in expressions.
		// This value is always gotten from NativeValue, but often is different
		// than NativeValue. This is also the value which has to be set when 
		// setting values in expressions.
		//
		// Auto set the NativeValue when we set the ExpressionValue since we convert 
		// from expression type to native.
		//-------------------------------------------
		public object ExpressionValue
			{
			get
				{
				// If we already have an expression value just give that back
				if (null != m_expressionValue)
					return m_expressionValue;

				SetExpressionTypeInformation();
				return m_expressionValue;
				}
			set
				{
				if (this.Category == ResultCategory.PointMember) 
					{
					double fieldValue = (double) value;
					ECEvaluationResult parent = m_pointMemberParent;

					// Do the magic switcheroo since we can't return references to value types (DPoint3d is a struct)
					DPoint3d pnt = (DPoint3d) parent.ExpressionValue;
					if (m_pointMemberIndex == 0)
						pnt.x = fieldValue;
					else if (m_pointMemberIndex == 1)
						pnt.y = fieldValue;
					else if (m_pointMemberIndex == 2)
						pnt.z = fieldValue;
						
					// The point is set in expression form on the parent, which converts it back to
					// native form through its own setter.
					parent.ExpressionValue = pnt;	// fall through to recursively set the parent value which should call NativeValue
					return;
					}
									
				// Converts the value from the displayed form back to the stored form, for example
				// from an enumeration name to its integer, before it is stored.
				value = ConvertFromExpressionType (value);
				this.NativeValue = value;
				}
			}

		//-------------------------------------------
		// This just refers to the instance list in the symbol.
		// For various reasons, the instance list can be null otherwise.
		// For example, if this is the a function instead of an
		// identifier, so it's just a temporary.
		// Note that the InstanceList can be 'changed' while the symbol
		// is a local variable symbol. What that means is that the 
		// instances in the list can be added and removed, and remain,
		// BUT if the instance LIST itself is changed via an assignment
		// we need to change the symbol to reflect the change.
		//-------------------------------------------
		public ECInstanceList InstanceList
			{
			get
				{
				// For these categories the list is carried as the native value instead of in a
				// symbol.
				if (m_category == ResultCategory.InstanceMethod || 
					m_category == ResultCategory.InstanceListValue)
						return m_nativeValue as ECInstanceList;

				InstanceListSymbol symbol = m_symbol as InstanceListSymbol;
				if (null != symbol)
						return symbol.InstanceList;
				return null;
				}
			}

		public string AccessString
			{
			get
				{
				if (null != m_propertyValue)
					return m_propertyValue.AccessString;

				throw new ECExpressionsException.EvaluatorException(ECObjects.GetLocalizedString("NoAccessString"));
				}
			}

		public Symbol Symbol
			{
			get { return m_symbol; }
			}					
			
		public IECPropertyValue PropertyValue
			{
			get { return m_propertyValue; }
			}				
			
		public IECType ExpressionECType
			{
			get 
				{
				// If we are here, the ECType has not been initialized by a value, but
				// it may have an m_propertyValue, in which case we return the type
				// of the property value.
				if (null != m_expressionECType)
					return m_expressionECType;

				// The message here is a literal string, so it is not localized.
				if (null == m_propertyValue)
						throw new ECExpressionsException.EvaluatorException("ECObjects.GetLocalizedString (NoECType)");

				SetExpressionTypeInformation ();
				// Returns the type chosen by SetExpressionTypeInformation, which later calls
				// return from the cache.
				return m_expressionECType;
				}
			}

		public IECType PropertyECType
			{
			get
				{
				// If the result type is a property value, that means that
				// the underlying ECType is the actual type of the ECType
				if (null != m_propertyValue)
					return m_propertyValue.Type;

				// otherwise it doesn't have an underlying property
				return m_expressionECType;				
				}
			}

		public bool HasStandardExtendedType
			{
			get { return m_hasStandardExtendedType; }
			}

		[CLSCompliant(false)]
		public PropertyExtendedType StandardExtendedType
			{
			get { return m_extendedType; }
			}

		//-------------------------------------------
		// This function returns the name of the enabler that
		// provides information about the property associated
		// with the evaluation result.
		//-------------------------------------------
		public string ProviderEnablerName
			{
			get 
				{
				if (null != m_propertyValue)
					{					
					IECNamed enabler = m_propertyValue.Instance.Enabler;
					// The instance is assumed to be non-null, while a missing enabler gives an
					// empty name.
					return(null != enabler ? enabler.Name : "");
					}
				return "";
				}
			}

		//-------------------------------------------
		// This function returns the IECClass in an ECClassProvider
		// that provides information about the property associated
		// with the evaluation result. If there is no class provider
		// this information does not exist because we don't know what
		// information provider provided the information about the
		// property.
		//-------------------------------------------
		public IECClass ProviderClassDefinition
			{
			get 
				{
				if (null == m_propertyValue)
					throw new ECExpressionsException.EvaluatorException(ECObjects.GetLocalizedString("ResultNotProp"));

				return m_propertyValue.Instance.ClassDefinition;
				}
			}

		//-------------------------------------------
		// This function returns the name of the class in an ECClassProvider
        // that provides information about the property associated
		// with the evaluation result. If there is no class provider
		// this information does not exist because we don't know what
		// information provider provided the information about the
		// property.
		//-------------------------------------------
		public string ProviderClassDefinitionName
			{
			// Throws the same evaluator exception as ProviderClassDefinition when the result is
			// not a property.
			get { return ProviderClassDefinition.Name; }
			}

		internal ECContext ExpressionContext
			{
			[DebuggerStepThrough]
			get { return m_expressionContext; }
			[DebuggerStepThrough]
			set { m_expressionContext = value; }
			}
		#endregion

		#region Public Value accessors
		//-------------------------------------------
		// DateTimeValue accessor gets the DateTime structure
		// stored in the value without regard to the ECType of the 
		// value.
		//-------------------------------------------
		public DateTime DateTimeValue
      {
      // Reads the expression form, so a converted string is parsed using the current culture.
      get { return Convert.ToDateTime (this.ExpressionValue, CultureInfo.CurrentCulture); }
      }
		
		//-------------------------------------------
		// StringValue accessor gets the string stored in the value
		// without regard to the ECType of the value
		//-------------------------------------------
		public string StringValue
			{
			get 
				{ 
				string stringResult = String.Empty;
				object value = this.ExpressionValue;
				// A native string wins over the expression value, so a string property with a
				// display converter still yields the stored text.
				if (null != m_nativeValue && m_nativeValue.GetType() == typeof(string))
					stringResult = m_nativeValue as string;
				else if (null != value)
					{
					if (value.GetType() == typeof(string))			
						stringResult = value as string;
					else
						stringResult = value.ToString();
					}
				return stringResult;
				}
			}

		//-------------------------------------------
		// IntValue accessor gets the int stored in the value
		// without regard to the ECType of the value
		//
		// Use NativeValue for Enum Types since you don't want the related string
		//-------------------------------------------
		public int IntValue
			{
			// Reads the native value so that an enumeration gives its stored integer rather than
			// its display string.
			get { return Convert.ToInt32 (this.NativeValue, CultureInfo.CurrentCulture); }
			}

		//-------------------------------------------
		// Double value accessor gets the double in the
		// value without regard to the ECType of the value.
		//-------------------------------------------
		public double DoubleValue
			{
			get 
				{
				// Uses the expression form, unlike IntValue and LongValue, so a displayed string
				// must parse as a number in the current culture.
				return Convert.ToDouble (this.ExpressionValue, CultureInfo.CurrentCulture);
				}
			}		

		//-------------------------------------------
		// Long value accessor gets the Int64 from the
		// value without regard to the ECType of the value.
		//-------------------------------------------
		public virtual Int64 LongValue
			{
			get 
				{
				return Convert.ToInt64 (this.NativeValue, CultureInfo.CurrentCulture);
				}
			}

		//-------------------------------------------
		// Boolean value accessor gets the boolean from the
		// value without regard to the ECType of the value.
		//-------------------------------------------
		public virtual bool BooleanValue
			{
			get 
				{
				return Convert.ToBoolean (this.NativeValue, CultureInfo.CurrentCulture);
				}
			}			
		#endregion Public Value Accessors

		public override string ToString()
			{
			// Throws when the expression value is null, for example for Distance or Area
			// properties.
			return this.ExpressionValue.ToString();
			}

		#region Member accessor helpers
		//-------------------------------------------
		// This internal initializer of an EvaluationResult takes a parent
		// pointResult which must be a native DPoint3d value that references
		// into the DPoint3d pointResult. This allows this structure to be used
		// to then set the value of the particular member field.
		//
		// This is somewhat tricky, because after it is done, we no longer 
		// originate from a property or EC reference, which would normally be necessary
		// to get a value. In this case we wind up in what is called a 'value'
		// EvaluationResult, which basically means we have no actual value, but
		// rather an invalid structure and no ECInstance value on which to base this.
		// To handle this case, the m_pointMemberParent value is set to point to the
		// parent EvaluationResult so when we set a value we would use the 
		// m_pointMemberParent and set it there and then have the parent be set with
		// the newly constructed point.
		//-------------------------------------------
		private void IntializePointMemberAccessor (ECEvaluationResult pointResult, int member)
			{
			// The parent must hold a DPoint3d in both native and expression form, otherwise the
			// casts throw InvalidCastException.
			DPoint3d nativePoint = (DPoint3d) pointResult.NativeValue;
			DPoint3d expression  = (DPoint3d) pointResult.ExpressionValue;

			m_category = ResultCategory.PointMember;
			
			double nativeValue;
			double expressionValue;
			
			// Any index other than 0 or 1 reads z, for example member 5 reads z here.
			if (member == 0)
				{
				nativeValue		= nativePoint.x;
				expressionValue	= expression.x;
				}
			else if (member == 1)
				{
				nativeValue		= nativePoint.y;
				expressionValue	= expression.y;
				}
			else 
				{
				nativeValue		= nativePoint.z;
				expressionValue	= expression.z;
				}

			m_nativeValue		= nativeValue;
			m_expressionValue	= expressionValue;
			m_pointMemberParent = pointResult;
			m_pointMemberIndex  = member;
			m_expressionECType	= ECObjects.DoubleType;
			
			// Add distance to properties
			if (pointResult.HasStandardExtendedType && pointResult.StandardExtendedType == PropertyExtendedType.Coordinates)
				{
				m_hasStandardExtendedType = true;
				m_extendedType = PropertyExtendedType.Distance;
				}
			}

		//-------------------------------------------
		// public function to get a member of a point and wrap it in
		// a new EvaluationResult
		//-------------------------------------------
		public static ECEvaluationResult GetPointMemberAccessor (ECEvaluationResult pointResult, int member)
			{
			ECEvaluationResult result = new ECEvaluationResult ();
			result.IntializePointMemberAccessor (pointResult, member);
			return result;
			}

		internal ECEvaluationResult PointMemberParent
			{
			get
				{
				if (Category != ResultCategory.PointMember)
					throw new ECExpressionsException.EvaluatorException(ECObjects.GetLocalizedString ("NotInPoint"));
				return m_pointMemberParent;
				}
			}
			
		internal int PointMemberIndex
			{
			get
				{
				if (Category != ResultCategory.PointMember)
					throw new ECExpressionsException.EvaluatorException(ECObjects.GetLocalizedString ("NotInPoint"));
				return m_pointMemberIndex;
				}
			}	
		#endregion
	
		internal class PropertyDisplayMetadata
			{
#pragma warning disable 649
			internal IECPropertyValueFormatter m_expressionTypeConverter;
			internal IECInstance m_booleanDisplay;
			internal bool m_hasStandardExtendedType;
			internal PropertyExtendedType m_standardExtendedType;
#pragma warning restore 649
			internal PropertyDisplayMetadata (ECEvaluationResult result)
				{
				m_expressionTypeConverter = UI.ECPropertyPane.GetPropertyValueFormatter (result.m_propertyValue.Property);
				m_hasStandardExtendedType = result.HasStandardExtendedType;
				
				// Only the first source that applies is recorded: a converter, then
				// BooleanDisplay, then the extended type. This matches the order used in
				// SetExpressionTypeInformation.
				if (null != m_expressionTypeConverter)
					return;

				m_booleanDisplay = result.m_propertyValue.Property.GetCustomAttributes ("BooleanDisplay");
				if (null != m_booleanDisplay)
					return;

				m_standardExtendedType = result.StandardExtendedType;
				}

			}
		}
	}
