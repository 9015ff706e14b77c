/*
 * Holds the named blocks of source text that make up a section's code-behind, keyed by block ID,
 * and pairs each block with the override signature it implements. CreateNewCodeBehind seeds the
 * seven standard blocks. LoadCodeBehind reads an XML file and fills a block's Code from each child
 * element of SCORECODEBEHIND whose name matches a block ID, creating the block if it does not
 * exist yet. Callers then read and replace code through GetCodeBlock and SetCodeBlock, which only
 * touch blocks that already exist; the CreateNewCodeBlock overloads add blocks.
 */
using System;
using System.Collections.Generic;
using Bentley.Structural.PropertyCatalog.Client.ServiceContract;
using System.Xml;

namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// SpcCodeBehind
    /// </summary>
    public class SpcCodeBehind
    {
        #region Framework function
        /// <summary>
        /// Override signatures given to each SpcCodeBlock as its function, paired with the public
        /// block IDs below.
        /// </summary>
        private const string GetErrorCodeSourceFunction              = "public override void GetErrorCodes(string strCulture, string strErrorCodeFile)";
        private const string CreateGeometrySourceFunction            = "public override void CreateGeometry(SpcModel model)";
        private const string CreateInsertionPointsSourceFunction     = "public override void CreateInsertionPoints(SpcModel model, SpcInsertionPointDictionary InsertionPoints)";
        private const string CalculatePropertiesSourceFunction       = "public override void CalculateStructuralSectionProperties(SpcModel model)";
        private const string CalculateDependentPropertiesSourceFunction = "public override void CalculateStructuralSectionDependentProperties(SpcModel model)";
        private const string ValidationSourceFunction                = "public override bool Validate(ref List<string> errorStack)";

        /// <summary>
        /// Block IDs double as the XML element names that LoadCodeBehind matches.
        /// CalculatePropertiesSource is "CalculateStructuralProperties", not the method name in its
        /// signature, so the file element must use that shorter name.
        /// </summary>
        public const string GetErrorCodeSource = "GetErrorCodes";
        public const string CreateGeometrySource                     = "CreateGeometry";
        public const string CreateInsertionPointsSource              = "CreateInsertionPoints";
        public const string CalculatePropertiesSource                = "CalculateStructuralProperties";
        public const string CalculateDependentPropertiesSource       = "CalculateStructuralSectionDependentProperties";
        public const string ValidationSource                         = "Validate";
        /// <summary>
        /// The user-defined block has no override signature and is created with an empty function
        /// string.
        /// </summary>
        public const string UserDefinedFunctionSource                = "UserDefinedFunctions";
        #endregion

        internal bool Dirty;
        /// <summary>
        /// Code blocks
        /// </summary>
        public Dictionary<string, SpcCodeBlock>     CodeBlocks
        {
            get
            {
                return _codeBlocks;
            }
        }
        /// <summary>
        /// Both CreateNewCodeBlock overloads add a block under its own ID.
        /// </summary>
        private Dictionary<string, SpcCodeBlock> _codeBlocks = new Dictionary<string, SpcCodeBlock>();
        /// <summary>
        /// Starts with no blocks; CreateNewCodeBehind is the public way to get an instance that
        /// already has the standard blocks.
        /// </summary>
        internal SpcCodeBehind()
        {
        }
        /// <summary>
        /// Lord code behind
        /// </summary>
        /// <param name="strFilePath">the xml fil path</param>
        internal void LoadCodeBehind(string strFilePath)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // A null resolver keeps XmlDocument from fetching external DTDs or entities that the
            // file refers to.
            xmlDoc.XmlResolver = null;
            // Any exception from loading or parsing is caught and dropped. A missing or malformed
            // file leaves the object with whatever blocks existed or were filled before the
            // failure.
            try
            {
                xmlDoc.Load(strFilePath);

                // Every SCORECODEBEHIND element is visited, not just the first. A block named in
                // more than one of them keeps the text read last.
                XmlNodeList Nodes = xmlDoc.GetElementsByTagName("SCORECODEBEHIND");
                foreach (XmlNode node1 in Nodes)
                {
                    foreach (XmlNode node in node1.ChildNodes)
                    {
                        // Element names that match no block ID are skipped. CreateNewCodeBlock(id,
                        // function) returns an existing block, so loading into an instance from
                        // CreateNewCodeBehind replaces the code of its seeded blocks rather than
                        // adding new ones.
                        switch (node.Name)
                        {
                            case CreateGeometrySource:
                                {
                                    SpcCodeBlock codeBlock = CreateNewCodeBlock(CreateGeometrySource, CreateGeometrySourceFunction);
                                    // InnerText gathers all text under the element, so any markup
                                    // nested inside it is flattened into the code string.
                                    codeBlock.Code = node.InnerText;
                                    break;
                                }
                            case CreateInsertionPointsSource:
                                {
                                    SpcCodeBlock codeBlock = CreateNewCodeBlock(CreateInsertionPointsSource, CreateInsertionPointsSourceFunction);
                                    codeBlock.Code = node.InnerText;
                                    break;
                                }
                            case CalculatePropertiesSource:
                                {
                                    SpcCodeBlock codeBlock = CreateNewCodeBlock(CalculatePropertiesSource, CalculatePropertiesSourceFunction);
                                    codeBlock.Code = node.InnerText;
                                    break;
                                }
                            case CalculateDependentPropertiesSource:
                                {
                                    SpcCodeBlock codeBlock = CreateNewCodeBlock(CalculateDependentPropertiesSource, CalculateDependentPropertiesSourceFunction);
                                    codeBlock.Code = node.InnerText;
                                    break;
                                }
                            case GetErrorCodeSource:
                                {
                                    SpcCodeBlock codeBlock = CreateNewCodeBlock(GetErrorCodeSource, GetErrorCodeSourceFunction);
                                    codeBlock.Code = node.InnerText;
                                    break;
                                }
                            case ValidationSource:
                                {
                                    SpcCodeBlock codeBlock = CreateNewCodeBlock(ValidationSource, ValidationSourceFunction);
                                    codeBlock.Code = node.InnerText;
                                    break;
                                }
                            case UserDefinedFunctionSource:
                                {
                                    SpcCodeBlock codeBlock = CreateNewCodeBlock(UserDefinedFunctionSource, "");
                                    codeBlock.Code = node.InnerText;
                                    break;
                                }
                        }
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Get a code block
        /// </summary>
        /// <param name="blockID">block ID</param>
        /// <returns>the code block</returns>
        public SpcCodeBlock GetCodeBlock(string blockID)
        {
            SpcCodeBlock block             = null;
            // TryGetValue leaves block null when the ID is unknown, so callers get null rather
            // than an exception.
            _codeBlocks.TryGetValue(blockID, out block);
            return block;
        }
        /// <summary>
        /// Set code block value
        /// </summary>
        /// <param name="blockID">block ID</param>
        /// <param name="code">the source code</param>
        /// <returns>true/fase</returns>
        public bool SetCodeBlock(string blockID, string code)
        {
            SpcCodeBlock block             = null;
            // Unlike CreateNewCodeBlock, this never adds a block. An unknown ID leaves the
            // dictionary unchanged and returns false.
            _codeBlocks.TryGetValue(blockID, out block);
            if (block != null)
            {
                block.Code = code;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Add a new code block
        /// </summary>
        /// <param name="function">function to overwrite</param>
        /// <returns>the added code block</returns>
        public SpcCodeBlock CreateNewCodeBlock(string function)
        {
            // A fresh GUID string becomes the ID, so each call adds a distinct block.
            SpcCodeBlock block             = new SpcCodeBlock(Guid.NewGuid().ToString(), function);
            _codeBlocks.Add(block.ID, block);
            return block;
        }
        /// <summary>
        /// Add a new code block
        /// </summary>
        /// <param name="strID">ID of the code block</param>
        /// <param name="function">function to overwrite</param>
        /// <returns>the added code block</returns>
        public SpcCodeBlock CreateNewCodeBlock(string strID, string function)
        {
            SpcCodeBlock block             = null;
            // When the ID is already taken, the existing block is returned untouched and keeps its
            // original function string, even if a different one is passed.
            _codeBlocks.TryGetValue(strID, out block);
            if (block == null)
            {
                block = new SpcCodeBlock(strID, function);
                _codeBlocks.Add(block.ID, block);
            }

            return block;
        }
        /// <summary>
        /// Create a new code behind
        /// </summary>
        /// <returns>the created object</returns>
        public static SpcCodeBehind CreateNewCodeBehind()
        {
            // Seeds the seven standard blocks by ID and signature; their code is set later through
            // LoadCodeBehind or SetCodeBlock.
            SpcCodeBehind codeBehind             = new SpcCodeBehind();
            codeBehind.CreateNewCodeBlock(CreateGeometrySource, CreateGeometrySourceFunction);
            codeBehind.CreateNewCodeBlock(CreateInsertionPointsSource, CreateInsertionPointsSourceFunction);
            codeBehind.CreateNewCodeBlock(CalculatePropertiesSource, CalculatePropertiesSourceFunction);
            codeBehind.CreateNewCodeBlock(CalculateDependentPropertiesSource, CalculateDependentPropertiesSourceFunction);
            codeBehind.CreateNewCodeBlock(GetErrorCodeSource, GetErrorCodeSourceFunction);
            codeBehind.CreateNewCodeBlock(ValidationSource, ValidationSourceFunction);
            codeBehind.CreateNewCodeBlock(UserDefinedFunctionSource, "");
            
            return codeBehind;
        }
    }
}
