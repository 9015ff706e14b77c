/*
 * Three command handlers. The Is methods test whether an argument is a help or version flag.
 * Calling a handler prints the help, prints the version, or logs the stored text as an error.
 * Every handler returns true when called.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace handler
{
    internal struct HelpHandler: BaseHandler
    {
        [return : MarshalAs (UnmanagedType.U1)]
        public static bool Is(string arg)
        {
            // The comparison is case-sensitive, so "-H" does not match. A null argument compares
            // as less than both flags and gives false.
            return string.Compare(arg, "-h") == 0 || string.Compare(arg, "--help") == 0;
        }

        [SpecialName]
        [return : MarshalAs (UnmanagedType.U1)]
        public bool op_FunctionCall() {
            arg.Help.Show();
            return true;
        }
    }

    public struct VersionHandler : BaseHandler
    {
        [return : MarshalAs (UnmanagedType.U1)]
        public static bool Is(string arg)
        {
            return string.Compare(arg, "-v") == 0 || string.Compare(arg, "--version") == 0;
        }

        [SpecialName]
        [return : MarshalAs (UnmanagedType.U1)]
        public bool op_FunctionCall() 
        {
            System.Console.WriteLine("2.0");
            return true;
        }
    }

    sealed class InvalidHandler : BaseHandler
    {
        private string m_str;

        public InvalidHandler(string str)
        {
            m_str = str;
        }
 
        public string Line
        {
            get
            {
                return m_str;
            }
        }

        [SpecialName]
        [return : MarshalAs (UnmanagedType.U1)]
        public bool op_FunctionCall() 
        {
            // The text given to the constructor is logged exactly as it was passed in.
            icm.Log.Error(m_str);
            return true;
        }
    }
}
