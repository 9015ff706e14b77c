/*
 * Implements IProject with a static accessor that returns the stored instance as it stands, and a
 * connection check that Module1 answers from the global project object.
 */
using System;

using Bentley.RCM.Objects;

namespace Bentley.RCM.TDS
{
    public unsafe class Project : IProject
    {
        static Project s_oProject = null;

        public static IProject GetInstance()
        {
            return s_oProject;
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public virtual unsafe System.Boolean IsDBConnected()
        {
            return Module1.HasProjectChanges(Module1.___getGlobalProjectObject());
        }

        public Project()
        {
        }
    }
}
