using System;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Bentley.MicroStation;
using Xunit;

namespace Bentley.Civil.Export.Tests
{
    /// <summary>The civil DWG export add-in as the CAD host loads it: its Run registers the export adapters.</summary>
    public class DWGExporterAddInTests
    {
        static readonly Assembly s_assembly = typeof(DWGExporterAddIn).Assembly;
        static readonly Type s_module = s_assembly.GetType("AllModuleFunctions", true);

        /// <summary>The adapter block Run registered (read through IL: Mono's reflection gives no value for a pointer field).</summary>
        static IntPtr Adapter(char letter)
        {
            DynamicMethod read = new DynamicMethod("read", typeof(IntPtr), Type.EmptyTypes, s_module, true);
            ILGenerator il = read.GetILGenerator();
            il.Emit(OpCodes.Ldsfld, s_module.GetField("s_adapter" + letter, BindingFlags.Static | BindingFlags.NonPublic));
            il.Emit(OpCodes.Ret);
            return (IntPtr)read.Invoke(null, null);
        }

        [Fact]
        public unsafe void RunRegistersEachAdapterOnceWhoseExtensionSetIsRegisteredOnItsFirstUse()
        {
            Session.Instance.LoadAddIn(s_assembly.Location);
            IntPtr[] adapters = "DEFGHIJKLMNOPQ".Select(Adapter).ToArray();
            Assert.DoesNotContain(IntPtr.Zero, adapters);
            Assert.Equal(14, adapters.Distinct().Count());
            // Registered, not yet used: no extension set is registered before the first export.
            Assert.All(adapters, a => Assert.Equal(0, ((byte*)a)[4]));

            // The surface adapter's first use registers the surface set (with the drawing set) once.
            s_module.GetMethod("EnsureWInitialized", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { adapters[6] });
            Assert.Equal(1, ((byte*)adapters[6])[4]);
            Type manager = s_assembly.GetType("Bentley.Civil.Export.DWGExtensionManager", true);
            object instance = manager.GetProperty("Instance", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null, null);
            ulong registered = (ulong)manager.GetField("m_registered", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(instance);
            Assert.Equal(11, Enumerable.Range(0, 64).Count(i => 0 != (registered & (1UL << i))));
        }
    }
}
