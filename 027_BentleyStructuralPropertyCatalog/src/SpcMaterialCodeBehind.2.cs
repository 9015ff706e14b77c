using System.Xml.Serialization;
using Bentley.Structural.PropertyCatalog.Client.ServiceContract;

namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// Represents structual material code behind 
    /// </summary>
    public class SpcMaterialCodeBehind : SCSMaterialCodeBehind
    {
        /// <summary>
        /// Flag indicate if code is dirty.
        /// </summary>
        public bool Dirty
        {
            get
            {
                return _isDirty;
            }

            set
            {
                _isDirty = value;
            }
        }

        /// <summary>
        /// Create a new code behind object
        /// </summary>
        /// <returns></returns>
        static public SpcMaterialCodeBehind CreateNewCodeBehind()
        {
            // The three block keys here are the names CreateCodeBehind looks up; renaming one
            // leaves that method of the generated plug-in empty.
            SpcMaterialCodeBehind retVal = new SpcMaterialCodeBehind();
            // UserDefinedFunctions is pasted at class level after both methods, so it may hold
            // whole members rather than statements.
            retVal.CodeBlocks.Add("UserDefinedFunctions", new SpcMaterialCodeBlock("UserDefinedFunctions"));
            retVal.CodeBlocks.Add("CreateVariablePropertyValues", new SpcMaterialCodeBlock("CreateVariablePropertyValues"));
            retVal.CodeBlocks.Add("CalculateProperties", new SpcMaterialCodeBlock("CalculateProperties"));

            return retVal;
        }
    }
}
