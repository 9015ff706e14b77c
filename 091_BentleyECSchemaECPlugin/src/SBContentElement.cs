/*
 * Bundles a selected browser node's key, its parent's key and the element behind it into one
 * object for the dataset mapper.
 */
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Presentation;
using Bentley.EC.Presentation.Content;
using Bentley.EC.Presentation.View;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;

namespace Bentley.ECSchema.ECPlugin
    {
    /// <summary>
    /// Internal class for passing information about the Selected Element in the Content Browser.
    /// </summary>
    /// <stageDeclaration>Stage4</stageDeclaration>
    internal class SBContentElement
        {
        public ECTypedKey NodeKey;

        /// <summary>
        /// For property nodes, the mapper parses this key's instance id into the class and schema
        /// names.
        /// </summary>
        public ECTypedKey ParentNodeKey;

        /// <summary>
        /// Untyped; the mapper casts it to a class, property or schema according to the node key's
        /// class name.
        /// </summary>
        public object Element;


        public SBContentElement
            (
            ECTypedKey nodeKey, 
            ECTypedKey parentNodeKey, 
            object element
            ) 
            { 
            this.NodeKey        = nodeKey;
            this.ParentNodeKey  = parentNodeKey;
            this.Element        = element; 
            }
        }
    }
