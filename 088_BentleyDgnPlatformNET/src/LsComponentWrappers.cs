using System;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.Exceptions;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
{
public partial class LsComponentsEnumerator : System.Collections.Generic.IEnumerator<LsComponent>
	{
unsafe private ReleaseMarshaller* m_marshaller;

object m_container;

unsafe private Bentley.DgnPlatform.LsComponentsEnumerator* m_components;

/// <summary>
/// Advances the native enumerator. The field m_components is shared with the collection that
/// created this enumerator.
/// </summary>
public virtual unsafe bool MoveNext()
    {
    return Module1.bfq(m_components) ;
    }

/// <summary>
/// Clears the byte at offset 8 of the native enumerator so the next MoveNext starts again from the
/// first component.
/// </summary>
public virtual unsafe void Reset()
    {
    *((sbyte*)m_components + 8) = (sbyte)0;
    }

object System.Collections.IEnumerator.Current
    {
    get { return GetMember(); }
    }

public virtual LsComponent Current
    {
    get
        { return  GetMember(); }
    }

/// <summary>
/// Dispose(true) then SuppressFinalize, so the finalizer never releases native references a second
/// time.
/// </summary>
public void Dispose()
    {
    Dispose(true);
    GC.SuppressFinalize(this);
    }
}

public partial class LsComponentsCollection : System.Collections.Generic.IEnumerable<LsComponent> , System.IDisposable
	{
	
object m_container;


unsafe private ReleaseMarshaller* m_marshaller;

unsafe private Bentley.DgnPlatform.LsComponentsEnumerator* m_components;

					unsafe internal Bentley.DgnPlatform.LsComponentsEnumerator* GetCollection ()
					            { return m_components;}

public virtual System.Collections.IEnumerator RawGetEnumerator()
    {
    return this.GetEnumerator ();
    }

System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
    {
    return this.RawGetEnumerator();
    }

/// <summary>
/// Each call creates a separate enumerator over the same native component pointer and container.
/// </summary>
public virtual unsafe System.Collections.Generic.IEnumerator<LsComponent> GetEnumerator()
    {
    return new LsComponentsEnumerator(this.m_components, this.m_container) ;
    }

public void Dispose ()
    {
    Dispose (true);
    GC.SuppressFinalize(this);
    }
						}   // LsComponentsCollection

public partial class LsComponent : System.IDisposable
	{
		unsafe private ReleaseMarshaller* m_marshaller;
				
		/// <summary>
		/// Holds a reference to the owning managed object, which keeps the owner alive while this
		/// component is in use.
		/// </summary>
		object m_container;



	unsafe protected Bentley.DgnPlatform.LsComponent* m_native;

		unsafe internal Bentley.DgnPlatform.LsComponent* GetNativeP()
		{
			return m_native;
		}

		/// <summary>
		/// Native release goes through the marshaller. Without a marshaller, nothing is released.
		/// </summary>
		unsafe private void UnInitialize()
							{
				ReleaseMarshaller* rm = this.m_marshaller;
				if (null == rm)
					return;

                Module1.bfo(this.m_marshaller, (IRefCounted*)this.m_native) ;
				return;
                }

        public unsafe LsResourceType ResourceType
		    {                                    
            get { return(LsResourceType) Module1.cbx(this.m_native) ;}
            }

		public unsafe System.UInt64 Id
		    {                                    
            get { return Module1.ffi(this.m_native) ;}
            }

		public unsafe LsElementType ElementType
		    {                                    
            get { return(LsElementType) Module1.ffh(this.m_native) ;}
            }

		public unsafe LsLocationType LocationType
		    {                                    
            get { return(LsLocationType) Module1.ffg(this.m_native) ;}
            }

		public unsafe DgnFile GetDgnFile()
		    {
		    return WrapperHelper.ConvertLstDgnFileToManaged(Module1.fff(this.m_native));
		    }

		public unsafe uint GetRscFileHandle()
		    {
		    return Module1.ffd(this.m_native);
		    }
			
		/// <summary>
		/// When finalized, only the unmanaged reference is dropped. Managed objects may already
		/// have been collected and must not be touched.
		/// </summary>
		protected virtual void Dispose (bool disposing)
			{			
			if (disposing)
				{
				InstanceDispose();
				}                
			else           
				{
				// If we're being finalized by the garbage collector, don't dispose/free managed resources
				// Just free unmanaged resources.
				UnInitialize();
				}
			}

		public void Dispose()
		    {
		    Dispose (true);
            GC.SuppressFinalize (this);
		    }
				}   // LsComponent

public partial class LsSymbolGraphicsCreator : System.IDisposable
	{
unsafe private Bentley.DgnPlatform.LsSymbolGraphicsCreator* m_native;

unsafe private ReleaseMarshaller* m_marshaller;




						/// <summary>
						/// Unlike LsComponent, this does not check for a null marshaller before
						/// releasing.
						/// </summary>
						unsafe private void UnInitialize()
							{
                Module1.bfo(this.m_marshaller, (IRefCounted*)this.m_native) ;
				return;
                }

		protected virtual void Dispose (bool disposing)
			{			
			if (disposing)
				{
				InstanceDispose();
				}                
			else           
				{
				// If we're being finalized by the garbage collector, don't dispose/free managed resources
				// Just free unmanaged resources.
				UnInitialize();
				}
			}

		public void Dispose()
		    {
		    Dispose (true);
            GC.SuppressFinalize (this);
		    }
				}   // LsSymbolGraphicsCreator

public partial class LsSymbolComponent : LsComponent
	{
private unsafe Bentley.DgnPlatform.LsSymbolComponent* m_peer;

		unsafe internal Bentley.DgnPlatform.LsSymbolComponent* GetNativeR()
		{
			return m_peer;
		}

public unsafe bool IsV7
    {
    get { return Module1.fes(this.m_peer) ;}
    }

public unsafe double StoredUnitScale
    {
    get { return Module1.fer(this.m_peer) ;}
    set { Module1.feq(this.m_peer, value) ;}
    }

public unsafe double UnitScale
    {
    get { return Module1.fep(this.m_peer) ;}
    }

public unsafe bool IsNoScale
    {
    get { return Module1.feo(this.m_peer) ;}
    set { Module1.fen(this.m_peer, value) ;}
    }

public unsafe bool Is3d
    {
    get { return Module1.fem(this.m_peer) ;}
    }
						}   // LsSymbolComponent

	/// <summary>
	/// A symbol reference
/// </summary>
public class LsSymbolReference
	{
unsafe private Bentley.DgnPlatform.LsSymbolReference* m_native;

/// <summary>
/// Keeps the point component alive, since this reference's native pointer belongs to it.
/// </summary>
LsPointComponent m_container;




public unsafe Bentley.DgnPlatform.LsSymbolReference* GetNativeP()
    {
    return this.m_native;
    }

unsafe internal LsSymbolReference(Bentley.DgnPlatform.LsSymbolReference* peer, LsPointComponent container)
    {
    this.m_native = peer;
    this.m_container = container;
    }

/// <summary>
        /// Gets or sets a value that specifies if symbols are to be partial. Indicates whether the application should not display a partial stroke at the end of a line where the symbol might otherwise be cut off (False), or should let it be cut off (True).
        /// </summary>
public unsafe bool NoPartial
    {
    get { return Module1.fea(this.m_native) ;}
    set { Module1.fdz(this.m_native, value) ;}
    }

/// <summary>
        /// Gets or sets a value that specifies if symbols are to be partial. Indicates whether to cut off (True) or not (False) a symbol at a clipping boundary.
        /// </summary>
public unsafe bool ClipPartial
    {
    get { return Module1.fdy(this.m_native) ;}
    set { Module1.fdx(this.m_native, value) ;}
    }

/// <summary>
        /// Gets or sets a value that indicates whether the symbol may be stretched (True) or not (False) across several segments. If True, the symbol is not broken into several strokes and partial strokes are truncated.
        /// </summary>
public unsafe bool Stretchable
    {
    get { return Module1.fdw(this.m_native) ;}
    set { Module1.fdv(this.m_native, value) ;}
    }

/// <summary>
        /// Gets or sets a value that specifies if the XY symbols are to be projected along Z. Indicates whether to project (True) or not (False) the XY symbols along the Z axis, if the line has a Z gradient.
        /// </summary>
public unsafe bool Project
    {
    get { return Module1.fdu(this.m_native) ;}
    set { Module1.fdt(this.m_native, value) ;}
    }

/// <summary>
        /// Gets or sets a value that indicates whether each symbol is to use the line string's color (True) or the element color (False).
        /// </summary>
public unsafe bool UseColor
    {
    get { return Module1.fds(this.m_native) ;}
    set { Module1.fdr(this.m_native, value) ;}
    }

/// <summary>
        /// Gets or sets a value that indicates whether each symbol is to use the line string's width (True) or the element width (False).
        /// </summary>
public unsafe bool UseWeight
    {
    get { return Module1.fdq(this.m_native) ;}
    set { Module1.fdp(this.m_native, value) ;}
    }

/// <summary>
        /// Gets or sets a value that specifies how the symbols are to be justified within each symbol interval.
        /// </summary>
public unsafe LsSymbolReference.StrokeJustification Justification
    {
    get { return(LsSymbolReference.StrokeJustification) Module1.fdo(this.m_native) ;}
    set { Module1.fdn(this.m_native, (Bentley.DgnPlatform.LsSymbolReference.StrokeJustification)value) ;}
    }

/// <summary>
        /// Gets or sets the X offset of the symbol from the origin of the strokes.
        /// </summary>
public unsafe double XOffset
    {
    get { return Module1.fdm(this.m_native) ;}
    set { Module1.fdl(this.m_native, value) ;}
    }

/// <summary>
        /// Gets or sets the Y offset of the symbol from the origin of the strokes.
        /// </summary>
public unsafe double YOffset
    {
    get { return Module1.fdk(this.m_native) ;}
    set { Module1.fdj(this.m_native, value) ;}
    }

/// <summary>
        /// Gets or sets the angle of the symbol.
        /// The UORs are measured CCW and in radians.
        /// </summary>
public unsafe double Angle
    {
    get { return Module1.fdi(this.m_native) ;}
    set { Module1.fdh(this.m_native, value) ;}
    }

/// <summary>
        /// Gets or sets the offset in assigned stroke patten of the symbol.
        /// </summary>
public unsafe int StrokeNumber
    {
    get { return Module1.fdg(this.m_native) ;}
    set { Module1.fdf(this.m_native, value) ;}
    }

public unsafe LsSymbolReference.RotationMode GetRotationMode()
    {
    return(LsSymbolReference.RotationMode) Module1.fde(this.m_native) ;
    }

public unsafe void SetRotationMode(LsSymbolReference.RotationMode value)
    {
    Module1.fdd(this.m_native, (Bentley.DgnPlatform.LsSymbolReference.RotationMode)value) ;
    }

public unsafe LsSymbolReference.VertexMask GetVertexMask()
    {
    return(LsSymbolReference.VertexMask) Module1.fdc(this.m_native) ;
    }

public unsafe void SetVertexMask(LsSymbolReference.VertexMask value)
    {
    Module1.fdb(this.m_native, (Bentley.DgnPlatform.LsSymbolReference.VertexMask)value) ;
    }

/// <summary>
        /// Gets the symbol component.
        /// </summary>
public unsafe LsSymbolComponent GetSymbolComponent()
    {
    // The new symbol-component wrapper receives this reference as its container, so this reference
    // stays alive while the wrapper does.
    return WrapperHelper.ConvertLsSymbolComponentToManaged(Module1.fda(this.m_native), this);
    }

public unsafe void SetSymbolComponent (LsSymbolComponent symbolComponent)
    {
    // A null symbol raises an exception before any native call, so a null peer is never passed.
    StatusHandler.VerifyNotNull(symbolComponent, "symbol");
    Module1.fcz(this.m_native, symbolComponent.GetNativeR());
        // Keeps symbolComponent reachable until the native setter returns, so its native peer is
        // not released mid-call.
        GC.KeepAlive (symbolComponent);

    }

			/// <summary>
			/// Values mirror the native RotationMode and are cast directly, so renumbering breaks
			/// the mapping.
			/// </summary>
			public enum RotationMode : int
				{
				Adjusted = 2, 
				Absolute = 1, 
				Relative = 0, 
				}

			public enum StrokeJustification : int
				{
				End = 2, 
				None = 0, 
				Origin = 1, 
				Center = 3, 
				}

			/// <summary>
			/// Any equals 28, which is Each (16), LineEnd (8) and LineOrigin (4) combined. Test
			/// single bits with HasFlag or a mask.
			/// </summary>
			[System.Flags]
			public enum VertexMask : int
				{
				None = 0, 
				Any = 28, 
				Each = 16, 
				LineEnd = 8, 
				LineOrigin = 4, 
				}
								}   // LsSymbolReference

public partial class LsCompoundComponent : LsComponent
	{
private unsafe Bentley.DgnPlatform.LsCompoundComponent* m_peer;



public unsafe uint GetNumberComponents()
    {
    return Module1.fcy(this.m_peer) ;
    }

/// <summary>
/// Each returned wrapper gets this compound as its container, so the compound outlives its
/// children.
/// </summary>
public unsafe LsComponent GetComponent(uint index)
    {
    return WrapperHelper.ConvertLsComponentToManaged(Module1.fcx(this.m_peer, index), this);
    }

public unsafe double GetOffsetToComponent(uint index)
    {
    return Module1.fcv(this.m_peer, index) ;
    }

/// <summary>
/// A non-success native status is turned into an exception by HandleStatus. KeepAlive keeps the
/// added component alive through the native call.
/// </summary>
public unsafe void AppendComponent(LsComponent component, double offset)
    {
    StatusHandler.VerifyNotNull(component, "component");
    var nativeComponent = component.GetNativeP();
    StatusHandler.HandleStatus(Module1.fcw(this.m_peer, nativeComponent, offset));
        GC.KeepAlive (component);

    }
						}   // LsCompoundComponent
} // end namespace
