using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
{
//=======================================================================================
// Defines the result of attempted expression parsing
// @bsiclass
//=======================================================================================
public class ParseParameterExpressionResult
	{
	ParameterExpression m_parsedExpression;
	StatusDetail m_detail;

	//=======================================================================================
	//! The parse status
	//=======================================================================================
	public ParameterExpressionStatus Status
		{
		// Throws if the result was built without a detail object, because Status reads it through
		// m_detail.
		get { return m_detail.Status; }
		}

	//=======================================================================================
	//! Gets the parsed expression
	//=======================================================================================
	public ParameterExpression ParsedExpression
		{
		get { return m_parsedExpression; }
		}

	//=======================================================================================
	//! Detail about the success or failure of the request
	//=======================================================================================
	public StatusDetail Detail
		{
		get { return m_detail; }
		}

	//=======================================================================================
	//! Returns a Incompatible Type detail object if the status is incompatible types.
	//! Otherwise returns null.
	//=======================================================================================
	public IncompatibleTypeDetail GetIncompatibleTypeDetail()
		{
		// Gives back a typed detail only when the stored object really is that subclass; callers
		// should still compare Status before relying on it.
		return m_detail as IncompatibleTypeDetail;
		}

	//=======================================================================================
	//! Returns a Mismatched Delimiters detail object if the status is mismatches Delimiters.
	//! Otherwise returns null.
	//=======================================================================================
	public MismatchedDelimitersDetail GetMismatchedDelimitersDetail ()
		{
		return m_detail as MismatchedDelimitersDetail;
		}

	//=======================================================================================
	//! Returns a UnkownSymbol detail object if the status is unknown symbol.
	//! Otherwise returns null.
	//=======================================================================================
	public UnknownSymbolDetail GetUnknownSymbolDetail()
		{
		return m_detail as UnknownSymbolDetail;
		}

	// Base class for parse result with no extra detail, the caller determines whether
	// a particular result \ details object is valid by whether the status matches.
	public class StatusDetail
		{
		ParameterExpressionStatus m_status;
		/// <summary>
		/// Position in the input text that the native parser reported for this status.
		/// </summary>
		uint m_inputPos;

		/// <summary>
		/// Copies the fields out of the native detail, so the managed object does not depend on the
		/// native buffer once construction is done.
		/// </summary>
		internal unsafe StatusDetail(Bentley.DgnPlatform.ParseParameterExpressionResult.Detail* native)
			{
			m_status = (ParameterExpressionStatus) native->status;
			m_inputPos = native->inputPos;
			}
	
		public ParameterExpressionStatus Status
			{
			get { return m_status; }
			}

		public uint InputPos
			{
			get { return m_inputPos; }
			}
		}

	// More details for incompatible types.
	public class IncompatibleTypeDetail : StatusDetail
		{
		ParameterType m_expected;
		bool m_numeric;

		/// <summary>
		/// The native derived detail starts with the base Detail layout, which is what allows the
		/// pointer cast to the base constructor.
		/// </summary>
		internal unsafe IncompatibleTypeDetail(Bentley.DgnPlatform.ParseParameterExpressionResult.IncompatibleTypeDetail* native) : base((Bentley.DgnPlatform.ParseParameterExpressionResult.Detail*)native)
			{
			m_expected = (ParameterType) native->expected;
			m_numeric = (native->numeric);
			}

		// The expecting type of parameter.
		public ParameterType ExpectedType
			{
			get { return m_expected; }
			}

		// Whether the expected type is numeric class (int, double), or a specific type.
		public bool ExpectedNumeric
			{
			[return: MarshalAs (UnmanagedType.U1)]
			get { return m_numeric; }
			}
		}

	// More details for mismatched delimiters
	public class MismatchedDelimitersDetail : StatusDetail
		{
		string m_open;
		string m_close;

		internal unsafe MismatchedDelimitersDetail(Bentley.DgnPlatform.ParseParameterExpressionResult.MismatchedDelimitersDetail* native) : base((Bentley.DgnPlatform.ParseParameterExpressionResult.Detail*)native)
			{
			// Copies the native character data into managed strings when the detail is built.
			m_open = new string (native->open);
			m_close = new string (native->close);
			}

		// The opening delimiter that was never closed.
		public string OpeningDelimiter
			{
			get { return m_open; }
			}

		// The mismatcheD closing delimiter.
		public string ClosingDelimiter
			{
			get { return m_close; }
			}
		}

	// More details for unknown symbols
	public class UnknownSymbolDetail : StatusDetail
		{
		string m_symbol;

		internal unsafe UnknownSymbolDetail(Bentley.DgnPlatform.ParseParameterExpressionResult.UnknownSymbolDetail* native) : base((Bentley.DgnPlatform.ParseParameterExpressionResult.Detail*)native)
			{
			m_symbol = new string (native->symbol);
			}

		// The symbol that could not be found.
		public string SymbolName
			{
			get { return m_symbol; }
			}
		}
	}

/********************************************************************************************/
//! Represents a set of parameter values associated to a host model
/********************************************************************************************/
public abstract class ParameterValues : IDisposable
	{
	#region Native based properties

	internal unsafe abstract DgnPlatform.IParameterValues* NativeParameterValues {get;}

	//=======================================================================================
	//! Gets the host model (may be null)
	//=======================================================================================
	public abstract DgnModel HostModel { get; }

	//=======================================================================================
	//! Gets the properties instance for the values
	//=======================================================================================
	public abstract ECObjects.Instance.IECInstance Properties { get; }

	#endregion

	public ParameterValues ()
		{
		}

	#region IDisposable Members

	[HandleProcessCorruptedStateExceptions]
	protected virtual void Dispose ([MarshalAs (UnmanagedType.U1)] bool disposing)
		{
		}

	// implement IDisposable::Dispose()
	public void Dispose ()
		{
		// Standard dispose pattern: release through the virtual overload, then skip finalization
		// because the work is already done.
		Dispose (true);
		GC.SuppressFinalize (this);
		}

	#endregion
	}

/********************************************************************************************/
//! A set of parameters, written to file, which can be applied
/********************************************************************************************/
public partial class ParameterSet : ParameterValues
	{
	#region Native Access

	unsafe DgnPlatform.IParameterSet* m_native;
	unsafe ReleaseMarshaller* m_marshaller;

	internal unsafe DgnPlatform.IParameterSet* Native {get { return m_native; }}
	#endregion

	/// <summary>
	/// Reads and writes go straight to the native set; nothing is cached on the managed side.
	/// </summary>
	public unsafe int SortOrder
		{
		get {return m_native->GetSortOrder();}
		set {m_native->SetSortOrder(value);}
		}

	#region IDisposable Members

	[HandleProcessCorruptedStateExceptions]
	protected override void Dispose ([MarshalAs (UnmanagedType.U1)] bool disposing)
		{
		// The managed path releases managed resources and the finalizer path releases native ones.
		// In both cases the finally block makes sure the base dispose runs, even if the release
		// throws.
		if (disposing)
			{
			try
				{
				// dispose managed resources
				ReleaseManagedResources ();
				}
			finally
				{
				base.Dispose (true);
				}
			}
		else
			{
			try
				{
				// release native data
				ReleaseNativeResources ();
				}
			finally
				{
				base.Dispose (false);
				}
			}
		}

	#endregion
	}

//=======================================================================================
// Defines a single paramater and associated attributes
// @bsiclass
//=======================================================================================
public class ParameterDefinition
	{
	ParameterType m_type;
	bool m_isDomain;
	bool m_isCalculated;
	string m_accessString;
	string m_displayLabel;
	bool m_isHidden;
	bool m_isDefinitionScope;

	public ParameterDefinition()
		{
		
		}

	/// <summary>
	/// Makes a snapshot of the native definition. Later changes to the native object are not seen,
	/// and setters here do not write back to it.
	/// </summary>
	internal unsafe ParameterDefinition (Bentley.DgnPlatform.ParameterDefinition* native)
		{
		m_accessString = new string (native->GetAccessString ());
		m_displayLabel = new string (native->GetDisplayLabel ());
		m_isHidden = native->IsHidden ();
		m_isDefinitionScope = native->IsDefinitionScope ();
		m_isDomain = native->IsDomainParameter ();
		m_isCalculated = native->IsCalculated ();
		m_type = (ParameterType) native->GetType ();
		}

	//=======================================================================================
	//! The accessor of this definition.
	//=======================================================================================
	public string AccessString
		{
		get { return m_accessString; }
		set { m_accessString = value; }
		}
		
	//=======================================================================================
	//! A name to show to users for the parameter. Not guaranteed to be non-null.
	//=======================================================================================
	public string DisplayLabel
		{
		get { return m_displayLabel; }
		set { m_displayLabel = value; }
		}
		
	//=======================================================================================
	//! Indicates whether this parameter should be shown to users.
	//=======================================================================================
	public bool IsHidden
		{
		[return: MarshalAs (UnmanagedType.U1)]
		get { return m_isHidden; }
		[param: MarshalAs (UnmanagedType.U1)]
		set { m_isHidden = value; }
		}
		
	//=======================================================================================
	//! Indicates whether this parameter is owned by the definition scope, or from another local
	//! resource.
	//=======================================================================================
	public bool IsDefinitionScope
		{
		[return: MarshalAs (UnmanagedType.U1)]
		get { return m_isDefinitionScope; }
		[param: MarshalAs (UnmanagedType.U1)]
		set { m_isDefinitionScope = value; }
		}
		
	//=======================================================================================
	//! Indicates whether this parameter belongs to the host using the parameter set.
	//=======================================================================================
	public bool IsDomainParameter
		{
		// There is no setter, so this can only come from the native definition. It is what makes
		// the Type setter ignore new values.
		[return: MarshalAs (UnmanagedType.U1)]
		get { return m_isDomain; }
		}
		
	//=======================================================================================
	//! Indicates whether this parameter is calculated from an expression (read only).
	//=======================================================================================
	public bool IsCalculated
		{
		[return: MarshalAs (UnmanagedType.U1)]
		get { return m_isCalculated; }
		[param: MarshalAs (UnmanagedType.U1)]
		set { m_isCalculated = value; }
		}
		
	//=======================================================================================
	//! Get\Set the type of the parameter.
	// Setting is only valid for a none-calculated definition belonging to the definition
	// scope and a primitive type.
	//=======================================================================================
	public ParameterType Type
		{
		get { return m_type; }
		set
			{
			// The unsigned subtraction folds the range check into one compare: values 1 through 6
			// pass, while 0 wraps to uint.MaxValue and is rejected. For example, 7 - 1 = 6 > 5, so
			// 7 is ignored.
			if (m_isDomain || 
				(((uint) (value) - 1) > 5u))
				return;
	
			// The current type must also be in the range 1 to 6. A definition whose type is
			// outside that range keeps its type, and the assignment is silently dropped.
			ParameterType type = m_type;
			if (((uint) (type) - 1) <= 5u)
				m_type = value;
			}
		}
	};

//=======================================================================================
// Represents a parameter expression. The primary use is to pass the parse results to
// the parameter set functions.
// @bsiclass
//=======================================================================================
public partial class ParameterExpression : IDisposable
	{
	#region Native Access

	unsafe DgnPlatform.IParameterExpression* m_native;
	unsafe ReleaseMarshaller* m_marshaller;

	internal unsafe DgnPlatform.IParameterExpression* Native {get { return m_native; }}
	#endregion
	#region IDisposable Members

	[HandleProcessCorruptedStateExceptions]
	protected virtual void Dispose ([MarshalAs (UnmanagedType.U1)] bool disposing)
		{
		// No base class to chain to here, unlike the other wrappers. The managed and native
		// release paths are mutually exclusive.
		if (disposing)
			{
			// dispose managed resources
			ReleaseManagedResources ();
			}
		else
			{
			// release native data
			ReleaseNativeResources ();
			}
		}

	// implement IDisposable::Dispose()
	//! Releases the underlying memory of this type. This will not touch resources owned by other programs, 
	// such as DgnDocuments and ElementRefs. Generally this is used by Bentley internal programs.
	public void Dispose ()
		{
		Dispose (true);

		// prevent finalizer from calling ~ManagedObject
		GC.SuppressFinalize (this);
		}

	#endregion
	}

//=======================================================================================
//! Parser for parameter expressions using syntax from DwgLib. Expressions follow
//! the MicroStation formula format, but offer some minor alterations.
//=======================================================================================
public class ParameterExpressionParser
	{
	}

/********************************************************************************************/
//! Parameter Definitions, Current Values and Parse Service. This is the typical model for
//! access string based parameter lookup in the Parametric Cell runtime and access string
//! reference handlers.
/********************************************************************************************/
//=======================================================================================
// @bsiclass
//=======================================================================================
public partial class ParameterDefinitions : ActiveParameters
	{
	#region Native Access

	unsafe DgnPlatform.IParameterDefinitions* m_native;
	unsafe ReleaseMarshaller* m_marshaller;

	internal unsafe DgnPlatform.IParameterDefinitions* NativeParameterDefinitions {get { return m_native; }}
	/// <summary>
	/// Treats the definitions pointer as an active-parameters pointer, so the base class can
	/// operate on the same native object.
	/// </summary>
	internal override unsafe DgnPlatform.IActiveParameters* NativeActiveParameters {get { return (DgnPlatform.IActiveParameters*) m_native; }}
	#endregion

	//=======================================================================================
	//! Gets all parameter definitions, includes definitions in host parameters
	//=======================================================================================
	public IList<ParameterDefinition> GetParameterDefinitions ()
		{
		// The false argument selects the overload's default behavior for the full list; the
		// comment above states that host definitions are included.
		return GetParameterDefinitions (false);
		}

	//=======================================================================================
	//! Gets the number of local parameter definitions. May files may contain 0, which makes
	//! them good candidates for parameter set files.
	//=======================================================================================
	public unsafe uint LocalParameterCount
		{
		get { return m_native->GetLocalParameterCount (); }
		}

	public override unsafe ParameterStatus ApplyParameters (ParameterValues values)
		{
		// A null set is rejected before it is dereferenced for its native pointer.
		if (null == values)
			return ParameterStatus.Error;
		return (ParameterStatus) m_native->ApplyParameters (values.NativeParameterValues);
		}

	#region IDisposable Members

	[HandleProcessCorruptedStateExceptions]
	protected override void Dispose ([MarshalAs (UnmanagedType.U1)] bool disposing)
		{
		if (disposing)
			{
			try
				{
				// dispose managed resources
				ReleaseManagedResources ();
				}
			finally
				{
				base.Dispose (true);
				}
			}
		else
			{
			try
				{
				// release native data
				ReleaseNativeResources ();
				}
			finally
				{
				base.Dispose (false);
				}
			}
		}

	#endregion
	}

//=======================================================================================
// Extends the parameter definitions to support functions only applicable to files.
// @bsiclass
//=======================================================================================
public class EditParameterDefinitions : ParameterDefinitions
	{
	internal unsafe EditParameterDefinitions (DgnPlatform.IEditParameterDefinitions* native) : base ((DgnPlatform.IParameterDefinitions*) native) 
		{
		}

	#region Native Access

	/// <summary>
	/// Recovers the edit interface from the pointer stored by the base constructor, which was cast
	/// down from this same interface.
	/// </summary>
	internal unsafe DgnPlatform.IEditParameterDefinitions* Native {get { return (DgnPlatform.IEditParameterDefinitions*) NativeParameterDefinitions; }}

	#endregion

	public unsafe ParameterStatus SetDomainParameters (ECObjects.Instance.IECInstance domainParameters)
		{
		// Null is passed through to native, where it means no domain parameters, instead of being
		// rejected.
		if (null == domainParameters)
			return (ParameterStatus) this.Native->SetDomainParameters (null);

		// Only instances whose enabler is a DgnEC enabler can be converted to a native instance;
		// anything else is turned away.
		DgnEC.DgnECInstanceEnabler enabler = domainParameters.Enabler as DgnEC.DgnECInstanceEnabler;
		if (null == enabler)
			return ParameterStatus.InvalidParameterValues;

		// The holder supplies the native instance only while the using block is open, so the
		// native call must happen inside it.
		using (DgnEC.WipInstanceHolder instHolder = new DgnEC.WipInstanceHolder (enabler, domainParameters))
			{
			return (ParameterStatus) this.Native->SetDomainParameters ((ECN.IECInstance*)instHolder.Instance);
			}
		}

	[return: MarshalAs (UnmanagedType.U1)]
	public unsafe bool Clear ()
		{
		return this.Native->Clear ();
		}

	#region IDisposable Members

	[HandleProcessCorruptedStateExceptions]
	protected override void Dispose ([MarshalAs (UnmanagedType.U1)] bool disposing)
		{
		if (disposing)
			{
			base.Dispose (true);
			}
		else
			{
			base.Dispose (false);
			}
		}

	#endregion
	}

//=======================================================================================
//! A class wrapping dgnComponentDefinition \ Parametric Cell logic. Provides entry points for parametric cell
//! runtime integration.
//! You should always operate on a committed version of file. If you need to make any 
//! modifications to the file as part of the aspect of your operation, pass in an 
//! indication to connect to an editing session or start one as required.
//! examples are SetUpPrimaryAspect. A file passed in should be in a committed state - this
//! method should manage any edits. Other methods, such as GetParameterDefinitions don't 
//! require you to be in an editing session and throw an error if you don't tell it how to
//! start a session. DO NOT Prematurely start a session
//=======================================================================================
public class DgnComponentDefinitionHandler
	{
	#region Native Access

	unsafe DgnPlatform.IDgnComponentDefinitionHandler* m_native;

	internal unsafe DgnComponentDefinitionHandler (DgnPlatform.IDgnComponentDefinitionHandler* native) 
		{
		m_native = native;
		}
	
	internal unsafe DgnPlatform.IDgnComponentDefinitionHandler* Native {get { return m_native; }}

	#endregion

	//=======================================================================================
	//! Gets the definition model associated to this handle. Contains primary
	//! and secondary instances.
	//=======================================================================================
	public unsafe DgnModel Model
		{
		// The managed model is looked up from the native model pointer on every get.
		get { return DgnModel.GetManagedDgnModel (m_native->GetModel ()); }
		}

	//=======================================================================================
	//! Returns a definition model handler from the handler if one exists. Otherwise returns
	//! null.
	//=======================================================================================
	public virtual DgnComponentDefinitionModelHandler DefinitionModelHandler
		{
		get { return null; }
		}
	}

//=======================================================================================
//! A class wrapping dgnComponentDefinition \ Parametric Cell logic. Provides entry points for parametric cell
//! runtime integration.
//! You should always operate on a committed version of file. If you need to make any 
//! modifications to the file as part of the aspect of your operation, pass in an 
//! indication to connect to an editing session or start one as required.
//! examples are SetUpPrimaryAspect. A file passed in should be in a committed state - this
//! method should manage any edits. Other methods, such as GetParameterDefinitions don't 
//! require you to be in an editing session and throw an error if you don't tell it how to
//! start a session. DO NOT Prematurely start a session
//=======================================================================================
public class DgnComponentDefinitionModelHandler : DgnComponentDefinitionHandler
	{
	#region Native Access

	internal unsafe DgnComponentDefinitionModelHandler (DgnPlatform.IDgnComponentDefinitionModelHandler* native) : base ((DgnPlatform.IDgnComponentDefinitionHandler*) native) 
		{
		}

	#endregion

	//=======================================================================================
	//! Gets the given handler's definition model handler.
	//=======================================================================================
	public override DgnComponentDefinitionModelHandler DefinitionModelHandler
		{
		// Being a model handler, this class returns itself; the base class returns null.
		get { return this; }
		}
		
	//=======================================================================================
	//! Removes the given parameter set from its host model. Further files continuing to refer
	//! to the parameter set continue to refer to it, and write it back to their file.
	//!
	//! Operates on an unedited file - start an edit session with this handler's CreateEditSession.
	//=======================================================================================
	public unsafe ParameterStatus DeleteParameterSet (ParameterSet toDelete)
		{
		// Throws if toDelete is null, because its Native pointer is read without a check.
		return (ParameterStatus) ((DgnPlatform.IDgnComponentDefinitionModelHandler*) Native)->DeleteParameterSet (toDelete.Native);
		}
		
	//=======================================================================================
	//! Creates a cell definition of the model in the given target file, either by updating its
	//! definition or making it anew.
	//!
	//! Operates on an unedited target file - start an edit session with the target file's definition
	//! handler.
	//=======================================================================================
	public unsafe ParameterStatus CreateCellDefinition (DgnFile targetFile)
		{
		// Throws if targetFile is null; there is no guard before GetDgnFileP.
		return (ParameterStatus) ((DgnPlatform.IDgnComponentDefinitionModelHandler*) Native)->CreateCellDefinition (targetFile.GetDgnFileP ());
		}
	}
}

namespace Bentley.DgnPlatformNET.Elements
	{
	/// <summary>
	///  Represent a ParametricCellDefinition, dynamic graphic content and user metadata.
	/// </summary>
	public partial class ParametricCellDefinitionElement : Element
		{
		internal static unsafe Element GetParametricCellDefinitionElement (DgnPlatform.ElementHandle* eh)
			{
			return new ParametricCellDefinitionElement (eh);
			}

		/// <summary>
		/// Deletes unused parametric cell data elements from the given file
		/// </summary>
		/// <param name="dgnfile"></param>
		/// <returns>Returns count of deleted elements.</returns>
		public static unsafe uint DeleteUnusedDefinitions(DgnFile dgnfile)
			{
			var nativeDgnFile = dgnfile.GetDgnFileP();
			// The validate status is computed first and handed to the native delete call as an
			// argument.
			return NativeMethods.Methods.PCDeleteUnusedDefinitions(NativeMethods.Methods.PCValidateDataStatus(), nativeDgnFile);
			}		
		}

	/// <summary>
	/// Represent a ParametricCell instance.
	/// </summary>
	public partial class ParametricCellElement : DisplayableElement
		{
		internal static unsafe Element GetParametricCellElement (DgnPlatform.ElementHandle* eh)
			{
			return new ParametricCellElement (eh);
			}

		/// <summary>
		/// Gets this element as an annotation handler, if possible. 
		/// </summary>
		/// <returns>The element as an annotation handler or null if unsupported.</returns>
		public AnnotationHandler AsAnnotationHandler ()
			{
			return AnnotationHandler.GetAsAnnotationHandler (this);
			}
		}
	}

namespace Bentley.DgnPlatformNET.DgnEC
	{
	internal class FileInstanceLocator : DgnECNativeInstanceLocator
		{
		DgnFile m_dgnFile;

		internal override DgnFile DgnFile
			{
			get { return m_dgnFile; }
			}
		}

	internal class ModelInstanceLocator : DgnECNativeInstanceLocator
		{
		DgnModelRef m_modelRef;

		internal override DgnModelRef ModelRef
			{
			get { return m_modelRef; }
			}

		internal override DgnFile DgnFile
			{
			// Derived on every call from the model ref, and throws if the model ref is null.
			get { return m_modelRef.GetDgnFile (); }
			}
		}

	internal partial class ElementInstanceLocator : DgnECNativeInstanceLocator
		{
		Elements.Element m_element;
		uint m_localId;
		DgnModelRef m_modelRef;

		internal override Elements.Element Element
			{
			get { return m_element; }
			}

		internal override uint LocalId
			{
			get { return m_localId; }
			}

		internal override DgnFile DgnFile
			{
			// The file comes from the element's model and not from m_modelRef, so the two can
			// point at different references.
			get { return m_element.DgnModel.GetDgnFile (); }
			}

		internal override DgnModelRef ModelRef
			{
			get { return m_modelRef; }
			}
		}

	internal partial class StructInstanceLocator : DgnECNativeInstanceLocator
		{
		DgnECNativeInstanceLocator	m_baseLocator;
		string						m_accessString;
		uint						m_arrayIndex;

		DgnNativeBackedECDInstance m_parentInstance;

		/// <summary>
		/// Struct instances have no identity of their own; element, model and file all come from
		/// the base locator.
		/// </summary>
		internal override uint LocalId
			{
			get { return m_baseLocator.LocalId; }
			}

		internal override Elements.Element Element
			{
			get { return m_baseLocator.Element; }
			}

		internal override DgnModelRef ModelRef
			{
			get { return m_baseLocator.ModelRef; }
			}

		internal override DgnFile DgnFile
			{
			get { return m_baseLocator.DgnFile; }
			}

		internal override string AccessString
			{
			get { return m_accessString; }
			}

		internal override uint ArrayIndex
			{
			get { return m_arrayIndex; }
			}

		internal override DgnNativeBackedECDInstance ParentInstance
			{
			get { return m_parentInstance; }
			}

		internal override string FullAccessor
			{
			// Builds the form "accessor[index]"; for example, "Points" with index 2 gives
			// "Points[2]". The invariant culture keeps the digits the same whatever the locale.
			get { return String.Format (CultureInfo.InvariantCulture, "{0}[{1}]", m_accessString.Substring (0, m_accessString.Length), m_arrayIndex); }
			}

		public static StructInstanceLocator Create (DgnNativeBackedECDInstance parent, string accessor, uint arrayIndex)
			{
			return new StructInstanceLocator (accessor, arrayIndex, parent);
			}
		}
	
	[DefaultMemberAttribute ("Item")]
	internal unsafe class ElementECDInstance : DgnNativeBackedECDInstance, IDgnECInstance
		{
		public ElementECDInstance (ECObjects.Schema.IECClass ecClass, DgnPlatform.DgnECInstance* nativeInstance, DgnECNativeInstanceLocator locator) : 
			base (ecClass, nativeInstance, locator) { }

		public override uint LocalId
			{
			get { return Locator.LocalId; }
			}

		public override Elements.Element Element
			{
			get { return Locator.Element; }
			}
		}

	internal partial class DgnECDTransformation : IDgnECDTransformation
		{
		ECObjects.Instance.PrimitiveType m_type;
		ECObjects.Instance.PrimitiveType Type
			{
			get { return m_type; }
			}

		object m_value;
		object Value
			{
			get { return m_value; }
			set { m_value = value; }
			}
		}

	internal partial class AddArrayElementsTransformation : IDgnECDTransformation
		{
		uint m_count;
		internal uint Count
			{
			get { return m_count; }
			set { m_count = value; }
			}
		}

	internal partial class RemoveArrayElementTransformation : IDgnECDTransformation
		{
		uint m_arrayIndex;
		internal uint ArrayIndex
			{
			get { return m_arrayIndex; }
			set { m_arrayIndex = value; }
			}
		}

	internal partial class InsertArrayElementTransformation : IDgnECDTransformation
		{
		uint m_arrayIndex;
		internal uint ArrayIndex
			{
			get { return m_arrayIndex; }
			set { m_arrayIndex = value; }
			}
		}
	}
