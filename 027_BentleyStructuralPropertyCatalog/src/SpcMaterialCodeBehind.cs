/*
 * Holds a material's script code blocks keyed by block ID, and reads them from an XML code-behind
 * file. Each block pairs a fixed function signature with the code text written for it. Loading
 * looks for the two known element names under SCORECODEBEHIND elements and creates or reuses the
 * block with that ID, so a repeated element overwrites the earlier code. New code-behinds start
 * with only the CreateVariablePropertyValues block, and SetCodeBlock changes code only in blocks
 * that already exist.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Bentley.Structural.PropertyCatalog.Client
{
    // Provides interface to script encapsulation code
    public class SpcMaterialCodeBlock
    {

        /// <summary>
        /// This has the same shape as SpcCodeBlock: the ID is fixed at construction and Code is
        /// null until set.
        /// </summary>
        public SpcMaterialCodeBlock(string strID, string strFunction)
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

    public class SpcMaterialCodeBehind
    {

        // CreateVariablePropertyValues reserved codeblock variables for user to use
        // obj = the model object
        private const string CreateVariablePropertyValuesFunction = @"public virtual void GetVariablePropertyValues(string strPropID, SpcMaterial material, object obj)";

        private const string CalculatePropertiesFunction = "public virtual void CalculateProperties()";


        /// <summary>
        /// These names serve both as the XML element names LoadCodeBehind matches and as the IDs of
        /// the blocks it creates.
        /// </summary>
        public const string CreateVariablePropertyValues = "CreateVariablePropertyValues";
        public const string CalculateProperties = "CalculateProperties";


        public Dictionary<string, SpcMaterialCodeBlock> CodeBlocks
        {
            get { return _codeBlocks; }
        }

        internal bool Dirty;


        internal SpcMaterialCodeBehind()
        {
        }

        internal void LoadCodeBehind(string strFilePath)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, external references in the document, such as DTDs, are not fetched
            // during Load.
            doc.XmlResolver = null;

            // Any load or parse failure is swallowed, keeping whatever blocks were made before it,
            // so a missing file leaves the code-behind unchanged.
            try
            {
                doc.Load(strFilePath);
                XmlNodeList nodes = doc.GetElementsByTagName("SCORECODEBEHIND");
                foreach (XmlNode code in nodes)
                {
                    foreach (XmlNode node in code.ChildNodes)
                    {
                        // The comparison is case-sensitive and ordinal, and any other child
                        // element is ignored.
                        if (node.Name.Equals(CreateVariablePropertyValues))
                        {
                            SpcMaterialCodeBlock block = CreateNewCodeBlock(CreateVariablePropertyValues, CreateVariablePropertyValuesFunction);
                            // Trimming drops the whitespace around the element's text before it
                            // becomes the block's code.
                            block.Code = node.InnerText.Trim();
                        }
                        else if (node.Name.Equals(CalculateProperties))
                        {
                            SpcMaterialCodeBlock block = CreateNewCodeBlock(CalculateProperties, CalculatePropertiesFunction);
                            block.Code = node.InnerText.Trim();
                        }
                    }
                }
            }
            catch
            {
                // There may be no codebehind for this section or something corrupt
            }
        }

        public SpcMaterialCodeBlock GetCodeBlock(string blockID)
        {
            SpcMaterialCodeBlock codeBlock = null;

            _codeBlocks.TryGetValue(blockID, out codeBlock);
            return codeBlock;
        }

        /// <summary>
        /// When no block has this ID, this returns false and creates nothing.
        /// </summary>
        public bool SetCodeBlock(string blockID, string code)
        {
            SpcMaterialCodeBlock codeBlock = null;

            _codeBlocks.TryGetValue(blockID, out codeBlock);

            if (codeBlock != null)
            {
                codeBlock.Code = code;
                return true;
            }

            return false;
        }

        /// <summary>
        /// A fresh GUID string becomes the ID, so each call adds a new block.
        /// </summary>
        public SpcMaterialCodeBlock CreateNewCodeBlock(string function)
        {

            SpcMaterialCodeBlock block = new SpcMaterialCodeBlock(Guid.NewGuid().ToString(), function);
            _codeBlocks.Add(block.ID, block);
            return block;
        }

        /// <summary>
        /// When the ID already exists, the existing block is returned unchanged and keeps its own
        /// function definition, even if a different one is passed.
        /// </summary>
        public SpcMaterialCodeBlock CreateNewCodeBlock(string strID, string function)
        {
            SpcMaterialCodeBlock block = null;
            _codeBlocks.TryGetValue(strID, out block);
            if (block == null)
            {
                block = new SpcMaterialCodeBlock(strID, function);
                _codeBlocks.Add(block.ID, block);
            }

            return block;
        }

        /// <summary>
        /// Only the CreateVariablePropertyValues block is seeded; a CalculateProperties block
        /// appears only after loading or an explicit create.
        /// </summary>
        public static SpcMaterialCodeBehind CreateNewCodeBehind()
        {
            SpcMaterialCodeBehind behind = new SpcMaterialCodeBehind();
            behind.CreateNewCodeBlock(CreateVariablePropertyValues, CreateVariablePropertyValuesFunction);
            return behind;
        }

        // Dictionary of Key = block ID, Val = SpcMaterialCodeBlock
        private Dictionary<string, SpcMaterialCodeBlock> _codeBlocks = new Dictionary<string, SpcMaterialCodeBlock>();
    }

}
