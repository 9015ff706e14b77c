using System;
using System.Collections;
using System.IO;
using System.Diagnostics.CodeAnalysis;

namespace Bentley.Cloud.ThickClient.Util.YACLAP
{
    /// <summary>
    /// 
    /// Yet (Another) Command Line Argument Parser
    /// 
    ///		Parses Command Line Arguments in the following format:
    ///			[/ or -][variable][: or White Space][value]
    ///			
    ///			A Valid:
    ///				- Variable must be contiguous (abc not a bc)
    ///				- A begining '/' or '-' followed by a valid variable is assumed an argument to the program.
    ///				- If a value is encountered that is not preceeded by an argument, it is ignored.
    ///				- All variables are case sensitive ( ABc != abc )
    ///				- When creating your ArgParser, you pass it the argument list and a list of allowable delimiters (/,-)
    ///				  and a value signifying what you use to separate your value from your variable (:).
    /// </summary>
    /// <remarks>
    /// 
    ///		Parameters can also be read from a file, using the argument "@file"
    ///		
    /// </remarks>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    public class ArgParser : System.IDisposable
    {

        #region Private Member Data

        /// <summary>Allows you to read a file using "@file" syntax...</summary>
        private const string FILE_SPECIFIER = "@";

        #endregion

        #region Constructors/Destructors

        /// <summary>
        /// Constructs an ArgParser
        /// </summary>
        /// <param name="args">Array of the arguments</param>
        public ArgParser(string[] args)
            : this(args, new char[] { '/', '-' }, ':')
        {
        }

        /// <summary>
        /// Holds one pair per variable. A repeated switch overwrites the earlier value.
        /// </summary>
        private VVPairs _pairs = new VVPairs();

        /// <summary>
        /// Constructs an ArgParser
        /// </summary>
        /// <param name="args">Array of arguments</param>
        /// <param name="argDelimiters">Array of delimiters used to specify an argument to the program</param>
        /// <param name="valueDelimiter">Value that distinguishes the variable from the value</param>
        public ArgParser(string[] args, char[] argDelimiters, char valueDelimiter)
        {
            // An empty array yields no pairs. A null array throws NullReferenceException.
            if (args.Length > 0)
            {
                // Testing adds some overhead, but it is better than processing all of the arguments

                // 1) Parse out all of the arguments [ /foo:bar ] => [ foo:bar ] or [ -foobar ] => [ foobar ]
                ArrayList parameters = new ArrayList();
                foreach (string arg in args)
                {
                    // "@" must be the very first character, as this check does not trim. A path
                    // that does not exist is silently ignored.
                    if (arg.IndexOf(ArgParser.FILE_SPECIFIER) == 0)
                    {
                        String paramFile = arg.Substring(1);
                        if (File.Exists(paramFile))
                        {
                            ParseFile( paramFile, argDelimiters, parameters);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < argDelimiters.Length; ++i)
                        {
                            // Only the first character is compared with each delimiter. Values
                            // without a leading delimiter are dropped.
                            if (arg.Trim().IndexOf(argDelimiters[i].ToString()) == 0)
                            {
                                parameters.Add(arg.Substring(1));
                            }
                        }
                       
                    }
                }
                

                // 2) Parse the Argument into a VariableValue pair.
                //		:
                //		foo:bar => ["foo" : "bar"]
                //		foobar  => ["foobar" : string.empty]
                foreach (String param in parameters)
                {
                    // A bare delimiter such as "/" leaves an empty string, which is skipped.
                    if (param.Length > 0)
                    {
                        int pos = param.IndexOf(valueDelimiter.ToString());
                        string var = String.Empty;
                        string val = String.Empty;
                        // Only the first delimiter splits. "a:b:c" gives variable "a" and value
                        // "b:c". A leading delimiter (pos 0) keeps the whole text as the variable.
                        // "foo:" gives value "".
                        if (pos > 0)
                        {
                            var = param.Substring(0, pos); // foo

                            if ((pos + 1) < param.Length)
                            {
                                val = param.Substring(pos + 1); // bar
                            }
                        }
                        else
                        {
                            var = param;
                        }

                        // Add overwrites the value of an existing variable, so the last occurrence
                        // wins.
                        _pairs.Add(var, val);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Determines if a certain variable was supplied to the program
        /// </summary>
        /// <param name="variable">The variable to check for</param>
        /// <returns>True if the variable was supplied, else false</returns>
        public bool Exists(string variable)
        {
            // Comparison uses ==, so it is ordinal and case-sensitive.
            foreach (VVPair p in _pairs)
            {
                if (p.Variable == variable)
                {
                    return true;
                }
            }
            return false;
        }
        private void ParseFile(
            String fileName, 
            char[] argDelimiters, 
            ArrayList parameters)
        {
            var stream = new StreamReader(fileName);
            String content = stream.ReadToEnd();
            stream.Close();
            String[] lines = content.Split('\n');
            foreach (String line in lines)
            {
                String arg = line.Trim();
                for (int i = 0; i < argDelimiters.Length; ++i)
                {
                        if (arg.IndexOf(argDelimiters[i].ToString()) == 0)
                        {
                            parameters.Add(arg.Substring(1));
                        }
                       
                }
            }
        }

        /// <summary>
        /// Retreives a VariableValue pair by the name of the variable
        /// </summary>
        public VVPair this[string variable]
        {
            get
            {
                // An unknown variable returns an empty pair rather than null. Value reads "" for
                // both "/foo" and an absent switch, so use Exists to tell them apart.
                return _pairs[variable];
            }
        }

        /// <summary>
        /// Retreives a VariableValue pair by its index in the list
        /// </summary>
        public VVPair this[int index]
        {
            get
            {
                return _pairs[index];
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Disposes of the object
        /// </summary>
        public void Dispose()
        {
            // After Dispose, _pairs is null and any further call on this parser throws
            // NullReferenceException.
            _pairs.Dispose();
            _pairs = null;
        }

        #endregion
    }
}
