/*
 * Creates native singletons with an allocate-then-construct pattern that frees the block if
 * construction throws. It also maps CLR types to the external variable type enumeration and
 * inspects add-in assemblies for references, processor architecture and version. Native matrix
 * data is reached through IntPtr handles that may be reallocated in place. The static flag qt, set
 * by InitializeFpuExceptionControl, decides whether FPU exception scopes save and restore
 * anything, so it must be set before scopes are constructed for them to take effect.
 */
using System;
using System.IO;
using System.Reflection;

internal partial class Module1
{
    internal static unsafe void InitializeThreadObjectPool()
    {
        // If @new yields null, construction is skipped and rb ends up null.
        p.ThreadObjectPool* memory = (p.ThreadObjectPool*)@new(80ul);
        p.ThreadObjectPool* pool = null;
        bool constructed = false;
        try
        {
            if (memory != null)
            {
                pool = blz(memory);
            }
            // Set even when memory was null, so the finally block frees the block only when blz
            // threw.
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(memory, 80ul);
            }
        }
        rb = pool;
    }

    internal static unsafe void PerformBlockingGC_()
    {
        PerformBlockingGC(bhu());
    }

    internal static unsafe void CreateAssembly_()
    {
        bhu();
        // Each call subscribes aji to AssemblyResolve again, so repeated calls add duplicate
        // handlers.
        AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(aji);
    }

    internal static unsafe WrappedMatrixCache* GetWrappedMatrixCache()
    {
        // The cache is built once and kept in qy. If allocation returned null, qy stays null and
        // the next call tries again.
        if (qy == null)
        {
            WrappedMatrixCache* memory = (WrappedMatrixCache*)@new(128ul);
            WrappedMatrixCache* cache = null;
            bool constructed = false;
            try
            {
                if (memory != null)
                {
                    cache = ajm(memory);
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete(memory, 128ul);
                }
            }
            // Registers the new cache, which is null if allocation failed, before it is published
            // in qy.
            bly(blx(), (polymorphic.HandledObject*)cache);
            qy = cache;
        }
        return qy;
    }

    internal static unsafe void ReleaseHandledObject(polymorphic.HandledObject* handledObject)
    {
        bos((polymorphic.Object*)handledObject);
    }

    /// <summary>
    /// The order of checks matters: IsEnum comes before the uint and int checks, so an enum with an
    /// int underlying type maps to Enum. Any type not listed, for example float, maps to Unknown.
    /// </summary>
    internal static ixtador.external.Variable.Type GetVariableType(Type pType)
    {
        if (pType.Equals(typeof(double)))
        {
            return ixtador.external.Variable.Type.Double;
        }
        if (pType.Equals(typeof(bool)))
        {
            return ixtador.external.Variable.Type.Bool;
        }
        if (pType.IsEnum)
        {
            return ixtador.external.Variable.Type.Enum;
        }
        if (pType.Equals(typeof(void)))
        {
            return ixtador.external.Variable.Type.Void;
        }
        if (pType.Equals(typeof(uint)))
        {
            return ixtador.external.Variable.Type.UInt;
        }
        if (pType.Equals(typeof(int)))
        {
            return ixtador.external.Variable.Type.Int;
        }
        if (pType.Equals(typeof(string)))
        {
            return ixtador.external.Variable.Type.String;
        }
        if (pType.Equals(typeof(Ixtador.Matrix)))
        {
            return ixtador.external.Variable.Type.Matrix;
        }
        if (pType.Equals(typeof(Ixtador.PlasticStateSet)))
        {
            return ixtador.external.Variable.Type.PlasticStateSet;
        }
        return ixtador.external.Variable.Type.Unknown;
    }

    internal static BindingFlags GetInstancePublicBindingFlags()
    {
        return BindingFlags.Instance | BindingFlags.Public;
    }

    /// <summary>
    /// The first int of the scope is zeroed, then overwritten with boy()'s result only when qt is
    /// set. DestructFpuExceptionScope hands that same stored value to box under the same flag.
    /// </summary>
    internal static unsafe ixtador.external.ScopedManagedFPUExceptionDisable* ConstructFpuExceptionScope(ixtador.external.ScopedManagedFPUExceptionDisable* scope)
    {
        *(int*)scope = 0;
        if (qt)
        {
            *(int*)scope = (int)boy();
        }
        return scope;
    }

    internal static unsafe void DestructFpuExceptionScope(ixtador.external.ScopedManagedFPUExceptionDisable* scope)
    {
        if (qt)
        {
            box((uint)(*(int*)scope));
        }
    }

    internal static bool QueryFpuExceptionControl()
    {
        return bor();
    }

    internal static void InitializeFpuExceptionControl()
    {
        qt = QueryFpuExceptionControl();
    }

    internal static unsafe Assembly LoadReflectionOnlyAssembly(std.bj* wsAddInPath)
    {
        return Assembly.ReflectionOnlyLoadFrom(as_String(wsAddInPath));
    }

    internal static AssemblyName FindReferencedAssemblyName(string sFind, Assembly asmHandle)
    {
        // Returns the first matching reference or null. A trailing ".dll" is stripped first, so a
        // reference named "Foo.dll" matches "Foo". The == comparison is ordinal and
        // case-sensitive.
        foreach (AssemblyName reference in asmHandle.GetReferencedAssemblies())
        {
            string name = reference.Name;
            if (name.EndsWith(".dll"))
            {
                name = Path.GetFileNameWithoutExtension(name);
            }
            if (name == sFind)
            {
                return reference;
            }
        }
        return null;
    }

    internal static AssemblyName GetFirstReferencedAssemblyName(Assembly asmAddIn)
    {
        return FindReferencedAssemblyName("", asmAddIn);
    }

    internal static bool HasReferencedAssembly(Assembly asmAddIn)
    {
        return FindReferencedAssemblyName("", asmAddIn) != null;
    }

    internal static bool IsAssemblyArchitectureCompatible(AssemblyName asmName)
    {
        // None and MSIL are always accepted. X86 and the 64-bit architectures defer to boq and bop
        // respectively, and anything else, such as Arm, is rejected.
        switch (asmName.ProcessorArchitecture)
        {
            case ProcessorArchitecture.None:
            case ProcessorArchitecture.MSIL:
                return true;
            case ProcessorArchitecture.X86:
                return boq();
            case ProcessorArchitecture.IA64:
            case ProcessorArchitecture.Amd64:
                return bop();
            default:
                return false;
        }
    }

    internal static unsafe ixtador.version.cp* SetVersionFromAssemblyName(ixtador.version.cp* version, AssemblyName asmName)
    {
        bmo(version);
        Version assemblyVersion = asmName.Version;
        // Components go through an unchecked cast to ushort, so an unspecified Build or Revision
        // (-1 in System.Version) is stored as 65535.
        bmm(version, (ushort)assemblyVersion.Major);
        bml(version, (ushort)assemblyVersion.Minor);
        bmj(version, (ushort)assemblyVersion.Build);
        bmk(version, (ushort)assemblyVersion.Revision);
        return version;
    }

    internal static unsafe ixtador.version.cp* GetExecutingAssemblyVersion(ixtador.version.cp* version)
    {
        // If no reference matches, name is null and reading asmName.Version inside
        // SetVersionFromAssemblyName throws NullReferenceException.
        AssemblyName name = FindReferencedAssemblyName("", Assembly.GetExecutingAssembly());
        SetVersionFromAssemblyName(version, name);
        return version;
    }

    internal static int GetStateParameterCount(MemberInfo obj, bool bTrace)
    {
        // Inherited attributes are ignored, and only the first StateParametersAttribute is read. A
        // member without one makes this method throw.
        object[] attributes = obj.GetCustomAttributes(typeof(Ixtador.StateParametersAttribute), false);
        if (attributes.Length == 0)
        {
            throw new NullReferenceException("Missing attribute");
        }
        int count = ((Ixtador.StateParametersAttribute)attributes[0]).Count;
        if (bTrace)
        {
            Console.Write(" State Parameters '{0}' ", (object)count);
        }
        return count;
    }

    internal static unsafe double UnboxDouble(df* gcr)
    {
        return (double)aoz(gcr);
    }

    internal static unsafe int UnboxInt(df* gcr)
    {
        return (int)aoz(gcr);
    }

    internal static unsafe std.NativeGrid* CreateParamTypeList(uint[] @params)
    {
        // The list is sized to the element count, and each element is converted and stored at its
        // own index. An empty array yields an empty list.
        std.NativeGrid* list = bpm((uint)@params.GetLength(0));
        for (uint index = 0u; index < as_unsigned(@params.GetLength(0)); index++)
        {
            bpn(list, index, as_DataParamType(@params[(int)index]));
        }
        return list;
    }

    /// <summary>
    /// Null arguments hash as 0. For example, hashes 1 and 2 give (1 + 217) * 31 + 2 = 6760, and
    /// two nulls give 6727. Large hashes wrap around in an unchecked context.
    /// </summary>
    internal static int CombineHashCodes<T, U>(T t, U u)
    {
        object first = t;
        object second = u;
        int firstHash = first != null ? first.GetHashCode() : 0;
        int secondHash = second != null ? second.GetHashCode() : 0;
        return (firstHash + 217) * 31 + secondHash;
    }

    internal static unsafe void EnsureMatrixSize(ref IntPtr mem, int nFlags, int nRow, int nCol)
    {
        ixtador.mngsrv.impl.MatrixData* matrix = (ixtador.mngsrv.impl.MatrixData*)mem.ToPointer();
        // Reallocation happens only when there is no matrix or either dimension differs from the
        // request, and only if bqx permits it for nFlags. Otherwise the call throws and the
        // caller's handle is left unchanged.
        if (matrix == null || brb(matrix) != nRow || brc(matrix) != nCol)
        {
            if (!bqx(nFlags))
            {
                throw new InvalidOperationException("Matrix not allowed to reallocate calling argument");
            }
            matrix = brg(matrix, nRow, nCol);
            // Writes the possibly moved matrix back through the ref parameter, so the caller's
            // handle stays current.
            mem = new IntPtr(matrix);
        }
    }

    internal static unsafe double* GetMatrixElementPointer(ref IntPtr mem, int i, int j)
    {
        ixtador.mngsrv.impl.MatrixData* matrix = (ixtador.mngsrv.impl.MatrixData*)mem.ToPointer();
        // A null matrix, i at or beyond the row count, or j at or beyond the column count throws
        // ArgumentOutOfRangeException instead of returning a pointer.
        if (matrix != null && i < brb(matrix) && j < brc(matrix))
        {
            return brd(matrix, i, j);
        }
        throw new ArgumentOutOfRangeException();
    }

    internal static void InitializeGlobalFromDefault()
    {
        age = agg;
    }

    internal static void CollectAndWaitForFinalizers()
    {
        // WaitForPendingFinalizers blocks until the finalizers queued by this collection have run,
        // so objects they release are freed before the call returns.
        GC.Collect();
        GC.WaitForPendingFinalizers();
    }

    internal static unsafe void PerformBlockingGC(ixtador.mngsrv.impl.GCManager* manager)
    {
        // Runs a full collection and waits for finalizers without reading manager.
        CollectAndWaitForFinalizers();
    }
}
