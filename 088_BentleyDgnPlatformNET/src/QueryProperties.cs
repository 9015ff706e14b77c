using System.Linq;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Base class for Query Properties processing.
    /// <para>
    /// Derive from this class, overriding the various callback methods for the specific properties you want to
    /// process.
    /// </para>
    /// </summary>
    public abstract class ProcessProperties
    {
        /// <summary>
        /// Callback method for @ref EachLevelArgument
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public abstract void EachLevelCallback (EachLevelArgument argument);

        /// <summary>
        /// Callback method for @ref EachColorArgument
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public abstract void EachColorCallback (EachColorArgument argument);

        /// <summary>
        /// Callback method for @ref EachLineStyleArgument
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public abstract void EachLineStyleCallback (EachLineStyleArgument argument);

        /// <summary>
        /// Callback method for @ref EachFontArgument
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public abstract void EachFontCallback (EachFontArgument argument);

        /// <summary>
        /// Callback method for @ref EachTextStyleArgument
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public abstract void EachTextStyleCallback (EachTextStyleArgument argument);

        /// <summary>
        /// Callback method for @ref EachDimStyleArgument
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public abstract void EachDimStyleCallback (EachDimStyleArgument argument);

        /// <summary>
        /// Callback method for @ref EachMLineStyleArgument
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public abstract void EachMLineStyleCallback (EachMLineStyleArgument argument);

        /// <summary>
        /// Callback method for @ref EachMaterialArgument
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public abstract void EachMaterialCallback (EachMaterialArgument argument);

        /// <summary>
        /// Callback method for @ref EachWeightArgument
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public abstract void EachWeightCallback (EachWeightArgument argument);

        /// <summary>
        /// Callback method for @ref EachElementClassArgument
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public abstract void EachElementClassCallback (EachElementClassArgument argument);

        /// <summary>
        /// Callback method for @ref EachTransparencyArgument
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public abstract void EachTransparencyCallback (EachTransparencyArgument argument);

        /// <summary>
        /// Callback method for @ref EachThicknessArgument
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public abstract void EachThicknessCallback (EachThicknessArgument argument);

        /// <summary>
        /// Callback method for @ref EachDisplayPriorityArgument
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public abstract void EachDisplayPriorityCallback (EachDisplayPriorityArgument argument);

        /// <summary>
        /// Callback method for @ref EachElementTemplateArgument
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public abstract void EachElementTemplateCallback (EachElementTemplateArgument argument);
    }

    /// <summary>
    /// Subclass ProcessProperties for properties query.
    /// </summary>
    public abstract class QueryProperties : ProcessProperties
    {
        /// <summary>
        /// Virtual function called for determine which properties to Query
        /// </summary>
        public virtual ElementProperties QueryPropertiesMask
            {
            // The default asks for every property, so a subclass that only overrides one callback
            // still gets all callbacks invoked; narrow this mask to skip unwanted work.
            get { return ElementProperties.All; }
            }

        /// <summary>
        /// Virtual function called for determine purpose for query
        /// </summary>
        public virtual QueryPropertyPurpose QueryPropertiesPurpose
            {
            // NotSpecified lets the engine pick its own default behavior for the query.
            get { return QueryPropertyPurpose.NotSpecified; }
            }

        /// <summary>
        /// Virtual function called for determine whether to process children of SharedCellElements
        /// </summary>
        public virtual bool WantSharedChildren
            {
            // U1 marshals the bool as a single byte so native code reads true and false correctly;
            // removing it changes the marshalled width.
            [return: MarshalAs (UnmanagedType.U1)]
            get { return false; }
            }

        /// <summary>
        /// Default implementation for virtual method <see cref="EachLevelCallback" />
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public override void EachLevelCallback (EachLevelArgument argument)
            {
            }
     
        /// <summary>
        /// Default implementation for virtual method <see cref="EachColorCallback" />
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public override void EachColorCallback (EachColorArgument argument)
            {
            }
     
        /// <summary>
        /// Default implementation for virtual method <see cref="EachLineStyleCallback" />
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public override void EachLineStyleCallback (EachLineStyleArgument argument)
            {
            }
     
        /// <summary>
        /// Default implementation for virtual method <see cref="EachFontCallback" />
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public override void EachFontCallback (EachFontArgument argument)
            {
            }
     
        /// <summary>
        /// Default implementation for virtual method <see cref="EachTextStyleCallback" />
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public override void EachTextStyleCallback (EachTextStyleArgument argument)
            {
            }
     
        /// <summary>
        /// Default implementation for virtual method <see cref="EachDimStyleCallback" />
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public override void EachDimStyleCallback (EachDimStyleArgument argument)
            {
            }
     
        /// <summary>
        /// Default implementation for virtual method <see cref="EachMLineStyleCallback" />
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public override void EachMLineStyleCallback (EachMLineStyleArgument argument)
            {
            }
     
        /// <summary>
        /// Default implementation for virtual method <see cref="EachMaterialCallback" />
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public override void EachMaterialCallback (EachMaterialArgument argument)
            {
            }
     
        /// <summary>
        /// Default implementation for virtual method <see cref="EachWeightCallback" />
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public override void EachWeightCallback (EachWeightArgument argument)
            {
            }
     
        /// <summary>
        /// Default implementation for virtual method <see cref="EachElementClassCallback" />
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public override void EachElementClassCallback (EachElementClassArgument argument)
            {
            }
     
        /// <summary>
        /// Default implementation for virtual method <see cref="EachTransparencyCallback" />
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public override void EachTransparencyCallback (EachTransparencyArgument argument)
            {
            }
     
        /// <summary>
        /// Default implementation for virtual method <see cref="EachThicknessCallback" />
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public override void EachThicknessCallback (EachThicknessArgument argument)
            {
            }
     
        /// <summary>
        /// Default implementation for virtual method <see cref="EachDisplayPriorityCallback" />
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public override void EachDisplayPriorityCallback (EachDisplayPriorityArgument argument)
            {
            }
     
        /// <summary>
        /// Default implementation for virtual method <see cref="EachElementTemplateCallback" />
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public override void EachElementTemplateCallback (EachElementTemplateArgument argument)
            {
            }
        }

    /// <summary>
    /// Subclass ProcessProperties for properties editing.
    /// </summary>
    public abstract class EditProperties : ProcessProperties
        { 
        /// <summary>
        /// Virtual function called for determine which element properties to edit
        /// </summary>
        public virtual ElementProperties EditPropertiesMask
            {
            // All properties are offered for editing unless a subclass narrows the mask; every
            // callback left at its empty default then leaves its property unchanged.
            get {return ElementProperties.All; }
            }

        /// <summary>
        /// Virtual function called for determine purpose for edit
        /// </summary>
        public virtual EditPropertyPurpose EditPropertiesPurpose
            {
            // Change is the default purpose, so an edit subclass that does not override this is
            // treated as modifying values.
            get { return EditPropertyPurpose.Change; }
            }

        /// <summary>
        /// Virtual function called to determine if size change is allowed as part of the edit process
        /// </summary>
        public virtual bool AllowSizeChange
            {
            // Size changes are permitted by default; return false when the element must keep its
            // stored size during the edit.
            [return: MarshalAs (UnmanagedType.U1)]
            get { return true; }
            }

        /// <summary>
        /// Default implementation for virtual method <see cref="EachLevelCallback" />
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public override void EachLevelCallback (EachLevelArgument argument)
            {
            }
     
        /// <summary>
        /// Default implementation for virtual method <see cref="EachColorCallback" />
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public override void EachColorCallback (EachColorArgument argument)
            {
            }
     
        /// <summary>
        /// Default implementation for virtual method <see cref="EachLineStyleCallback" />
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public override void EachLineStyleCallback (EachLineStyleArgument argument)
            {
            }
     
        /// <summary>
        /// Default implementation for virtual method <see cref="EachFontCallback" />
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public override void EachFontCallback (EachFontArgument argument)
            {
            }
     
        /// <summary>
        /// Default implementation for virtual method <see cref="EachTextStyleCallback" />
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public override void EachTextStyleCallback (EachTextStyleArgument argument)
            {
            }
     
        /// <summary>
        /// Default implementation for virtual method <see cref="EachDimStyleCallback" />
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public override void EachDimStyleCallback (EachDimStyleArgument argument)
            {
            }
     
        /// <summary>
        /// Default implementation for virtual method <see cref="EachMLineStyleCallback" />
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public override void EachMLineStyleCallback (EachMLineStyleArgument argument)
            {
            }
     
        /// <summary>
        /// Default implementation for virtual method <see cref="EachMaterialCallback" />
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public override void EachMaterialCallback (EachMaterialArgument argument)
            {
            }
     
        /// <summary>
        /// Default implementation for virtual method <see cref="EachWeightCallback" />
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public override void EachWeightCallback (EachWeightArgument argument)
            {
            }
     
        /// <summary>
        /// Default implementation for virtual method <see cref="EachElementClassCallback" />
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public override void EachElementClassCallback (EachElementClassArgument argument)
            {
            }
     
        /// <summary>
        /// Default implementation for virtual method <see cref="EachTransparencyCallback" />
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public override void EachTransparencyCallback (EachTransparencyArgument argument)
            {
            }
     
        /// <summary>
        /// Default implementation for virtual method <see cref="EachThicknessCallback" />
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public override void EachThicknessCallback (EachThicknessArgument argument)
            {
            }
     
        /// <summary>
        /// Default implementation for virtual method <see cref="EachDisplayPriorityCallback" />
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public override void EachDisplayPriorityCallback (EachDisplayPriorityArgument argument)
            {
            }
     
        /// <summary>
        /// Default implementation for virtual method <see cref="EachElementTemplateCallback" />
        /// </summary>
        /// <param name="argument">Arguement defining callback</param>
        public override void EachElementTemplateCallback (EachElementTemplateArgument argument)
            {
            }

        /// <summary>
        /// Virtual function <see cref="DgnModelRef" /> to Re-symbolize elements for.
        /// </summary>
        /// <returns>An instance of <see cref="DgnModelRef" />, or null.</returns>
        public virtual DgnModelRef GetDestinationModelRef ()
            {
            // Null means no destination model is given for re-symbolizing elements.
            return null;
            }
        }
    }
