// Stand-in for the slope-design host's factory: it hands out the types of the host's engine
// implementation (namespace ixtador.mngsrv.impl) by short name, and delegates to their static
// methods, so that a library such as Ixtador reaches the engine without referencing it.
using System;

namespace Ixtador
{
    public static class Factory
    {
        private const string ImplNamespace = "ixtador.mngsrv.impl.";

        // The implementation type of that short name, from the assemblies the host has loaded.
        public static Type GetType(string name)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(ImplNamespace + name, false);
                if (type != null)
                    return type;
            }
            throw new TypeLoadException("The host has no implementation type " + ImplNamespace + name + " loaded.");
        }

        // A delegate of type T to the public static method of that name.
        public static T CreateDelegate<T>(Type type, string method) where T : class
        {
            return (T)(object)Delegate.CreateDelegate(typeof(T), type, method);
        }
    }
}
