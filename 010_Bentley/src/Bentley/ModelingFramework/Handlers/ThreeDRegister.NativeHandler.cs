using System;

namespace Bentley.ModelingFramework.Handlers
{
    public partial class ThreeDRegister
    {
        /// <summary>
        /// Registers the 3D manipulator's drag, delete and edit-action extensions on a native element handler. Those
        /// extensions are native objects of the C++/CLI plumbing (Module1), which stays out of this build, and the
        /// CAD host stand-in has no native handlers to extend: the registration is refused.
        /// </summary>
        public static unsafe void RegisterHandler(Bentley.DgnPlatform.Handler* handler)
        {
            throw new NotSupportedException("Native element handler extensions are not available in the CAD host stand-in.");
        }
    }
}
