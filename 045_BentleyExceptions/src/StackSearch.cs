using System.Diagnostics;
using System.Reflection;

namespace Bentley.Exceptions
{
    /// <summary>
    /// Walks the stack from frame 0 upward and finds the frame where the stack has moved into a
    /// different module a given number of times.
    /// </summary>
    internal class StackSearch
    {
        /// <summary>
        /// Return the frame.  Also returned is the offset integer to that frame's location on the stack.  Zero means that the top of the stack is the 
        /// correct frame to use.
        /// </summary>
        internal static int GetStackFrameForNthCallingAssembly(int numberOfCallingAssembliesToClimbUpInTheStack, StackTrace stackTraceToSearch, out StackFrame foundStackFrame)
        {
            int originalSTSize = stackTraceToSearch.FrameCount;
            foundStackFrame = null;

            // The count is clamped to 0..FrameCount. A negative count acts as zero, and a count
            // that is too large falls through to the end-of-stack result.
            if (numberOfCallingAssembliesToClimbUpInTheStack < 0)
                numberOfCallingAssembliesToClimbUpInTheStack = 0;

            if (numberOfCallingAssembliesToClimbUpInTheStack > originalSTSize)
                numberOfCallingAssembliesToClimbUpInTheStack = originalSTSize;

            if (numberOfCallingAssembliesToClimbUpInTheStack == 0)
            {
                // Caller wants the first one on the stack.  
                foundStackFrame = stackTraceToSearch.GetFrame(0);
                return 0;
            }

            int assembliesWeveLookedUpIn = 0;
            StackFrame lastStackFrame = null;
            string lastModuleName = null;

            // The last frame is never examined. Changes are counted between neighbouring frames by
            // Module.Name, so A,B,A counts as two. Example: modules A,A,B,B,C,D with a count of 2
            // return 4, the first C frame.
            for (var i = 0; i < originalSTSize - 1; i++)
            {
                StackFrame currentStackFrame = stackTraceToSearch.GetFrame(i);
                lastStackFrame = currentStackFrame;

                if (i == 0)
                {
                    lastModuleName = currentStackFrame.GetMethod().Module.Name;
                    continue;
                }

                // Look to see if the assembly is changing.  Leave this method when we are changing 
                // assemblies for the number that we want.
                string currentModuleName = currentStackFrame.GetMethod().Module.Name;
                if (currentModuleName != lastModuleName)
                {
                    assembliesWeveLookedUpIn++;
                    if (assembliesWeveLookedUpIn == numberOfCallingAssembliesToClimbUpInTheStack)
                    {
                        foundStackFrame = currentStackFrame;
                        return i;
                    }
                }

                lastModuleName = currentModuleName;

            }

            // We may have shot past the end of the stack.  In this case our frame is the last frame in the stack trace above.
            foundStackFrame = lastStackFrame;
            // Reached when the stack holds fewer module changes than were asked for.
            return originalSTSize - 1;
        }

    }   // End of the StackSearch class
}
