using System;
using System.Drawing;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence;
using Bentley.Exceptions;

namespace Bentley.EC.Controls 
{
    /// <summary>
    /// Represents a node in the <see cref="ItemTypeSelectorUserControl"/>
    /// </summary>
    public class ItemTypeSelectorDisplayItem : GroupDisplayItem
    {
        /// <summary>
        /// Constructor. Initializes an instance of ItemTypeSelectorDisplayItem.
        /// </summary>
        /// <param name="ecSchema">ECSchema to be represented by this node.</param>
        /// <param name="image">Image to be used for the node.</param>
        public ItemTypeSelectorDisplayItem(IECSchema ecSchema, Image image)
            : base(ecSchema == null ? "ECSCHEMA" : ecSchema.DisplayLabel, image, ecSchema)
        {
            // The base call substitutes a placeholder label, so a null schema reaches this check
            // and throws ArgumentNullException here.
            if (ecSchema == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecSchema"));
            }

            string effectiveToolTip = ecSchema.DisplayLabel;
            if (!string.IsNullOrEmpty(ecSchema.Description))
            {
                // Example: label "Doors" with description "Door types" gives the tooltip "Doors
                // (Door types)" followed by a newline.
                effectiveToolTip += " (" + ecSchema.Description + ")\n";
            }

            this.Text = ecSchema.DisplayLabel;
            this.IsGroup = true;
            // Libraries with clashing labels are told apart by their full name.
            this.ConflictDisplayText = ecSchema.FullName;
            this.ToolTip = effectiveToolTip;
            this.Image = image;
        }


        /// <summary>
        /// Constructor. Initializes an instance of ItemTypeSelectorDisplayItem.
        /// </summary>
        /// <param name="ecClass">ECClass to be represented by this node.</param>
        /// <param name="image">Image to be used for the node.</param>
        public ItemTypeSelectorDisplayItem(IECClass ecClass, Image image)
            : base(ecClass == null ? "ECCLASS" : ecClass.DisplayLabel, image, ecClass)
        {
            if (ecClass == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecClass"));
            }

            IECSchema ecSchema = ecClass.Schema;

            string effectiveToolTip = ecClass.DisplayLabel;
            if (!string.IsNullOrEmpty(ecClass.Description))
            {
                effectiveToolTip += " (" + ecClass.Description + ")";
            }

            // Example: class "Door" in library "Doors" gives the conflict text "Door (Doors)".
            string conflictDisplayText = ecClass.DisplayLabel;


            if (ecSchema != null)
            {
                // The tooltip gets a second line made of the localized library prefix, the library
                // label and its description.
                effectiveToolTip += "\n" + LocalizedStrings.ItemSelector_ToolTip_SchemaName + ecSchema.DisplayLabel;

                if (!string.IsNullOrEmpty(ecSchema.Description))
                {
                    effectiveToolTip += " (" + ecSchema.Description + ")";
                }

                conflictDisplayText += " (" + ecSchema.DisplayLabel + ")";
            }

            this.Text = ecClass.DisplayLabel;
            this.IsGroup = false;
            this.ConflictDisplayText = conflictDisplayText;
            this.ToolTip = effectiveToolTip;
            this.Image = image;
        }

        /// <summary>
        /// Gets the item type.
        /// </summary>
        public IECClass ItemType
        {
            get
            {
                return this.Tag as IECClass;
            }
        }

        /// <summary>
        /// Gets the item type library.
        /// </summary>
        public IECSchema ItemTypeLibrary
        {
            get
            {
                return this.Tag as IECSchema;
            }
        }

        /// <summary>
        /// Gets whether this display item represents an item type.
        /// </summary>
        public bool IsItemTypeDisplayItem
        {
            get
            {
                return this.Tag is ECClass;
            }
        }

        /// <summary>
        /// Gets whether this display item represents an item type library.
        /// </summary>
        public bool IsItemTypeLibraryDisplayItem
        {
            get
            {
                return this.Tag is IECSchema;
            }
        }
    }
}
