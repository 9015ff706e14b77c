/*
 * Pairs an ID with a function signature and the script code written for it; ToString gives the
 * signature, not the code.
 */
using Bentley.Structural.PropertyCatalog.Client;

namespace Bentley.Structural.PropertyCatalog.Client
{
    // Provides interface to script encapsulation code
    public class SpcCodeBlock
    {
        /// <summary>
        /// The ID is fixed here, while Code stays null until it is set.
        /// </summary>
        public SpcCodeBlock(string strID, string strFunction)
        {
            _strID = strID;
            _functionDefinition = strFunction;
        }

        public string ID
        {
            get { return _strID; }
        }

        public string FunctionDefinition
        {
            get { return _functionDefinition; }
            set { _functionDefinition = value; }
        }

        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }

        public override string ToString()
        {
            return _functionDefinition;
        }

        private string _strID;
        private string _functionDefinition;
        private string _code;
    }
}
