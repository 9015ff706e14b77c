 /*
  * Presents one ribbon or quick access toolbar button as an editable property set and writes the
  * user's edits back to that button. Create reads the label, description, command data, icon,
  * size, expressions and margin from a RibbonComponentSpec into instance properties, and records
  * which optional fields apply through the Allows flags. GetProperties then uses those flags, the
  * static name lists and the customization flags to decide which properties the grid shows and
  * which are read-only. SavePropertyChanges compares each edited value with the button's current
  * value, writes only the differences and marks the item, and sometimes its parent, dirty. Create
  * must run first, because the other two methods read the state it sets.
  */
 using System;
 using System.Collections.Generic;
 using System.ComponentModel;
 using System.Linq;
 using System.Text; 
 using Bentley.MstnPlatformNET;
 using Bentley.MstnPlatformNET.Commands;
 using Bentley.MstnPlatformNET.Ribbon;
 using Bentley.MstnPlatformNET.Ribbon.Models;
 using System.Windows;
using RibbonButtonSize = Bentley.MstnPlatformNET.Ribbon.RibbonButtonSize;
 
 namespace Bentley.RibbonView.RibbonCustomize
     {       
     public class ButtonProperties : RibbonEditorCustomTypeDescriptor
         { 
         /// <summary>
         /// Resource key used by Create to look up the localized class label, and passed to the
         /// base constructor as the class name key.
         /// </summary>
         static string s_classNameKey = "ButtonProperties";
         /// <summary>
         /// Filled on the first call to Create and reused by every later instance.
         /// </summary>
         static string s_classLabel = null;

         #region PropertyNames
         /// <summary>
         /// Sets both which properties may appear at all and the order in which GetProperties lists
         /// them, because the descriptor collection is sorted by this array.
         /// </summary>
         static string [] s_propertyNames =
             {
             "Label",             
             "Description", 
             "Keyin", 
             "CommandName", 
             "IconName",
             "AccessText",
             "PopupAccessText",
             "ButtonSize",
             "ShowLabelOnly",
             "VisibilityExpression",
             "EnableExpression",
             "SyncItemEvent",
             "Margin",
             "Owner"
             };


        /// <summary>
        /// Lists the name of allowable properties hide/read only property controlled by Category File
        /// </summary>
        static List<string> s_allowablePropertyNameList = new List<string> (s_propertyNames);

        /// <summary>
        /// Properties kept read-only unless the item is a custom definition that is not a named
        /// command; GetProperties applies this only when no flag has already forced read-only.
        /// </summary>
        static List<string> s_readOnlyPropertyNameList = new List<string>
            {
            "Label",             
            "Description", 
            "Keyin", 
            "CommandName", 
            "IconName",
            "ShowLabelOnly"
            };
        /// <summary>
        /// Properties left out of the grid entirely when the item is not a custom definition.
        /// </summary>
        static List<string> s_hidePropertyNameList = new List<string> (new string[] {"VisibilityExpression"});

        /// <summary>
        /// Properties that are read-only whenever the category flags do not already force the
        /// button read-only.
        /// </summary>
        static List<string> s_alwaysReadOnlyPropertyNameList = new List<string> (new string[] {"Margin", "Owner"});
        #endregion

        #region Properties
        /// <summary>
        /// Customization flags copied from the item in Create; GetProperties tests them for
        /// whole-button read-only and for the size, label and access text restrictions.
        /// </summary>
        internal CustomizationProcessingFlags Flags { get; set; }
        /// <summary>
        /// When true, the access text fields are hidden and not saved, and the button size is
        /// read-only and not saved.
        /// </summary>
        internal bool IsQATItem { get; set; }
        /// <summary>
        /// Set in Create when the button supports a label-only mode; without it ShowLabelOnly is
        /// not shown.
        /// </summary>
        internal bool AllowsLabelOnly { get; set; }
        /// <summary>
        /// Set only for user keyin commands; it shows Keyin and SyncItemEvent in GetProperties and
        /// turns on the keyin branch of SavePropertyChanges.
        /// </summary>
        internal bool AllowsKeyin { get; set; }
        /// <summary>
        /// Set only for named commands; besides showing CommandName, it makes the secured
        /// properties read-only in GetProperties.
        /// </summary>
        internal bool AllowsCmdName { get; set; }
        /// <summary>
        /// Set whenever Create found an icon to edit, or for any drop-down button; it shows
        /// IconName and turns on the command icon update in SavePropertyChanges.
        /// </summary>
        internal bool AllowsIconName { get; set; }

        public string Label { get; set; }
        public string Description { get; set; }
        public string AccessText { get; set; }
        public string PopupAccessText { get; set; }
        public string VisibilityExpression { get; set; }
        public string EnableExpression { get; set; }
        public SyncItemEvent SyncItemEvent { get; set; }
        /// <summary>
        /// Stored as the text form of a WPF Thickness so the grid can edit it as a string;
        /// SavePropertyChanges parses it back.
        /// </summary>
        public string Margin { get; set; }
        public string Keyin { get; set; }
        public string CommandName { get; set; }
        public string IconName { get; set; }
        public bool ShowLabelOnly { get; set; }
        /// <summary>
        /// Holds one of the shared entries from LocalizableButtonSizes, not a copy, so the grid can
        /// show a localized label next to the platform size value.
        /// </summary>
        public LocalizableRibbonBtnSize ButtonSize { get; set; }
        #endregion

        /// <summary>
        /// Locallizable Button size
        /// </summary>
        static List<LocalizableRibbonBtnSize> s_localizableButtonSizes = null;
        /// <summary>
        /// Built once, on first read, with three entries in the order Large, Medium, Small. Create
        /// searches this list to match the button's size, so a size not in the list leaves
        /// ButtonSize null.
        /// </summary>
        public static List<LocalizableRibbonBtnSize> LocalizableButtonSizes
            {
            get
                {
                if (null == s_localizableButtonSizes) 
                    {
                    s_localizableButtonSizes = new List<LocalizableRibbonBtnSize>(3);
                    s_localizableButtonSizes.Add (new LocalizableRibbonBtnSize () { Label = Bentley.RibbonView.Properties.Resources.LABEL_Large, ButtonSize = Bentley.MstnPlatformNET.Ribbon.RibbonButtonSize.Large});
                    s_localizableButtonSizes.Add (new LocalizableRibbonBtnSize () { Label = Bentley.RibbonView.Properties.Resources.LABEL_Medium, ButtonSize = Bentley.MstnPlatformNET.Ribbon.RibbonButtonSize.Medium });
                    s_localizableButtonSizes.Add (new LocalizableRibbonBtnSize () { Label = Bentley.RibbonView.Properties.Resources.LABEL_Small, ButtonSize = Bentley.MstnPlatformNET.Ribbon.RibbonButtonSize.Small });
                    }
                return s_localizableButtonSizes;
                }
            }

        /// <summary>
        /// Private so instances come only from Create, which fills every field the other members
        /// depend on.
        /// </summary>
        private ButtonProperties (string classLabel, string classNameKey, string ownerName, bool isCustomDefinition) : base (classLabel, classNameKey, ownerName, isCustomDefinition)
            {            
            }
        
        /// <summary>
        /// Reads a ribbon item into a new instance. isQATItem marks the quick access toolbar case,
        /// which hides the access text fields and locks the button size. The source object is
        /// changed in one place: an unset button size is written back as Large.
        /// </summary>
        public static ButtonProperties Create (RibbonComponentSpec item, bool isQATItem)
            {
            if (null == s_classLabel)
                {
                s_classLabel = Bentley.RibbonView.Properties.Resources.ResourceManager.GetString (s_classNameKey, Bentley.RibbonView.Properties.Resources.Culture);
                }
            
            // Takes the owner only when the ribbon item exposes one; any other case counts as no
            // owner.
            IRibbonItemOwner owner = item.RibbonItem is ISupportsRibbonItemOwner &&  (item.RibbonItem as ISupportsRibbonItemOwner).Owner != null ? (item.RibbonItem as ISupportsRibbonItemOwner).Owner : null;
            string ownerName = owner != null ? owner.Name : Bentley.RibbonView.Properties.Resources.LABEL_Unspecified;
            // With no owner, the item is treated as custom only when it is specified by reference;
            // an owned item starts out as custom.
            bool isCustomDefinition = owner == null ? item.IsItemSpecifiedByReference : true;
            // An owned custom item is checked again. If it has no ribbon item, or its reference
            // and definition share an owner, or it is not specified by reference, it stays custom
            // only when its owner is read-only and not a personal dgnlib. For example, an owned
            // item that is not by reference and whose owner is writable ends up not custom.
            if (isCustomDefinition && item.IsCustom && owner != null)
                {
                if (item.RibbonItem == null || item.ReferenceAndDefinitionHasSameOwner() || !item.IsItemSpecifiedByReference)
                    {
                    // Non-Custom Definition
                    isCustomDefinition = owner.IsReadOnly && !owner.IsPersonalDgnlib;
                    }
                }

            // The base constructor is given the negation of the flag computed above.
            ButtonProperties bp = new ButtonProperties (s_classLabel, s_classNameKey, ownerName, !isCustomDefinition); 
            // The label-only value is read only when the ribbon item supports it; otherwise
            // ShowLabelOnly stays false.
            bp.AllowsLabelOnly = item.RibbonItem is IButtonSupportsLabelOnly;
            if (bp.AllowsLabelOnly)
                {
                bp.ShowLabelOnly = (item.RibbonItem as IButtonSupportsLabelOnly).ShowLabelOnly;
                }
            bp.IsQATItem = isQATItem;
            bp.Label = item.Label;
            bp.Flags = item.CustomizationFlags;          
                        
            // -- Settable properties in Category file ----------------------
            // The visible properties are not necessarily all present because they are controlled by flags.  Expressions require special care.
            //******************************************************************************************************************

            if (item.Source is Bentley.UI.WpfComponents.ISupportsAccessText)
               {
               bp.AccessText = (item.Source as Bentley.UI.WpfComponents.ISupportsAccessText).AccessText;
               }
            if (item.Source is ISupportsPopupAccessText)
            {
                bp.PopupAccessText = (item.Source as ISupportsPopupAccessText).PopupAccessText;
            }

            // Kept for reuse: it supplies the fallback description here and the keyin or named
            // command data below.
            ISupportsMstnRelayCommand msc = item.Source as ISupportsMstnRelayCommand;
            if (item.Source is Bentley.UI.WpfComponents.ISupportsDescription)            
                {
                bp.Description = (item.Source as Bentley.UI.WpfComponents.ISupportsDescription).Description;
                // A blank description on the source falls back to the description of its relay
                // command.
                if (string.IsNullOrWhiteSpace (bp.Description) && null != msc && null != msc.Command)
                    {
                    bp.Description = msc.Command.Description;
                    }
                }

            #region  -------------- CommandData ---------------
            // Only one branch applies: user keyin commands expose Keyin, named commands expose
            // CommandName. Either exposes IconName only when the command has a non-blank icon
            // name.
            if (null != msc && null != msc.Command)
                {               
                if (msc.Command.Command is UserKeyinCommand)
                    {               
                    UserKeyinCommand cmd = msc.Command.Command as UserKeyinCommand;
                    bp.AllowsKeyin = true;
                    bp.Keyin = cmd.Keyin;                                      

                    if (!string.IsNullOrWhiteSpace(cmd.IconName))
                        {
                        bp.AllowsIconName = true;
                        bp.IconName = cmd.IconName;
                        }
                    }
                else if (msc.Command.Command is NamedMstnCommand)
                    {
                    bp.AllowsCmdName = true; 
                    NamedMstnCommand  cmd = msc.Command.Command as NamedMstnCommand;
                    bp.CommandName = cmd.CommandId;

                    if (!string.IsNullOrWhiteSpace(cmd.IconName))
                        {
                        bp.AllowsIconName = true;
                        bp.IconName = cmd.IconName;
                        }
                    }
                }
            #endregion

            // An icon on the source's own IconSpec overrides any icon name taken from the command
            // above.
            if (item.Source is ISupportsCommand)
                {
                ISupportsCommand commandBtn = item.Source as ISupportsCommand;                
                if (commandBtn.IconSpec != null && !string.IsNullOrWhiteSpace(commandBtn.IconSpec.IconName))
                    {
                    bp.AllowsIconName = true;
                    bp.IconName = commandBtn.IconSpec.IconName;
                    }
                else if (item.Source is RibbonDropDownButtonDefinition)
                    {
                    RibbonDropDownButtonDefinition dropDownBtn = item.Source as RibbonDropDownButtonDefinition;
                    bp.AllowsIconName = true;                    
                    if (dropDownBtn.IconSpec != null && !string.IsNullOrEmpty (dropDownBtn.IconSpec.IconName))
                        {
                        bp.IconName = dropDownBtn.IconSpec.IconName;
                        }
                    else
                        {
                        bp.IconName = "";
                        }
                    }
                }
            
            if (item.Source is ISupportsButtonSizeParams)
                {
                ISupportsButtonSizeParams bs = item.Source as ISupportsButtonSizeParams;                
                // Writes Large into the source object itself, so the source no longer has an unset
                // size after this call.
                if (!bs.Size.HasValue)
                    {
                    //Default is large when not specified.
                    bs.Size = RibbonButtonSize.Large;        
                    }
                // Matches the platform size to its localized entry; with no match, ButtonSize
                // stays null.
                foreach (LocalizableRibbonBtnSize btnSz in LocalizableButtonSizes)
                    {
                    if (btnSz.ButtonSize == bs.Size)
                        {
                        bp.ButtonSize = btnSz;
                        break;
                        }
                    }
                }    
            
            // Base class helpers turn the source's visibility, enable and sync settings into the
            // editable values.
            bp.VisibilityExpression = bp.GetVisibilitySpec (item.Source as ISupportsVisibilitySpec);
            bp.EnableExpression = bp.GetEnableExpression (item.Source);
            bp.SyncItemEvent = bp.GetSyncItemEvent (item.Source as ISupportsMstnRelayCommand);
             
            // A deleted item makes every property read-only in GetProperties, and
            // SavePropertyChanges then returns false for it.
            bp.AllPropertiesReadOnly = item.IsDeleted;

            // Defaults to a zero margin when the source has no margin support or no margin value,
            // so Margin is never null.
            Thickness margin = new Thickness (0d, 0d, 0d, 0d);
            if (item.Source is ISupportsMargin)
                {
                ISupportsMargin  line = item.Source as ISupportsMargin;
                if (line.Margin != null)
                    margin = line.Margin.Value;
                }
            bp.Margin = margin.ToString (); 
            return bp;
            }

        
        /// <summary>
        /// Update the item based on the current property value.
        /// </summary>
        /// <param name="item"></param>
        public bool SavePropertyChanges (RibbonComponentSpec item)
        {
            //Caution: Since Save Button is enable with changes in any field, 
            //customer can keyin or icon only, label only button, but they can not
            //do both together.
            if (null == item || item.IsDeleted)
                return false;

            IRibbonButton btn = item.Source as IRibbonButton;
            if (null == btn)
                return false;

            ISupportsMstnRelayCommand cmdBtn = null;
            if (item.Source is ISupportsMstnRelayCommand)
                cmdBtn = item.Source as ISupportsMstnRelayCommand;

            if (btn is Bentley.UI.WpfComponents.ISupportsLabel)
               {               
                // When the source label is blank, the command label is compared instead; without a
                // command, the edited label is compared with itself, so nothing changes.
                string origLbl = (item.Source as Bentley.UI.WpfComponents.ISupportsLabel).Label;
                if (string.IsNullOrWhiteSpace(origLbl))
                    {
                    if (null != cmdBtn && null != cmdBtn.Command)
                        origLbl = cmdBtn.Command.Label;
                    else
                        origLbl = Label;
                    }

                Bentley.UI.WpfComponents.ISupportsLabel label = btn as Bentley.UI.WpfComponents.ISupportsLabel;
                if (null != label && !string.IsNullOrWhiteSpace(Label) && !origLbl.Equals(Label))
                    {
                    // A label change updates both the button and the item, and also renames the
                    // item when the button has no owner, so it marks both the definition and the
                    // item dirty.
                    item.Label = label.Label = Label;
                    if (btn.Owner == null)
                        {
                        item.Name = label.Label;
                        }
                    item.DefinitionIsDirty  = true;
                    item.IsDirty = true;
                    }

                }

            if (btn is Bentley.UI.WpfComponents.ISupportsDescription)
                {               
                string origDescr = (item.Source as Bentley.UI.WpfComponents.ISupportsDescription).Description;
                if (string.IsNullOrWhiteSpace(origDescr) && null != cmdBtn && null != cmdBtn.Command)
                    {
                    origDescr = cmdBtn.Command.Description;
                    }

                Bentley.UI.WpfComponents.ISupportsDescription lblDescr = btn as Bentley.UI.WpfComponents.ISupportsDescription;
                if (null != lblDescr)
                    {
                    if (!string.IsNullOrWhiteSpace(Description))
                        {
                        // The original description is the source's own text, or the command's
                        // description when that is blank; the new one is written when it differs
                        // from it.
                        if (string.IsNullOrWhiteSpace(origDescr) || !origDescr.Equals(Description))
                            {
                            lblDescr.Description = Description;
                            item.IsDirty = true;
                            }
                        }
                    }
                }

            #region Command Data
            string origIconName = null;
            if (null != cmdBtn && null != cmdBtn.Command)
                {
                #region keyin
                // Keyin, sync event and enable expression are written only for user keyin commands
                // whose keyin was exposed by Create.
                if (AllowsKeyin &&  cmdBtn.Command.Command is UserKeyinCommand)
                    {               
                    UserKeyinCommand cmd = cmdBtn.Command.Command as UserKeyinCommand;
                    origIconName = cmd.IconName;

                    if (!string.IsNullOrWhiteSpace(Keyin) )
                        {
                        if (string.IsNullOrWhiteSpace(cmd.Keyin) || !cmd.Keyin.Equals(Keyin))
                            {
                            cmd.Keyin = Keyin;                        
                            item.IsDirty = true;
                            }
                        }
                    // SyncItemEvent is stored on the command as its event name.
                    if (null != SyncItemEvent)
                        {
                        if (string.IsNullOrWhiteSpace(cmd.UISyncEvents) || !(cmd.UISyncEvents.Equals(SyncItemEvent.EventName)))
                            {
                            cmd.UISyncEvents = SyncItemEvent.EventName;
                            item.IsDirty = true;
                            }
                        }

                    // Three cases are handled. If the command has no expression, a new value is
                    // stored unless it is blank or the always-visible name. If the command has one
                    // and the new value is blank or always-visible, it is cleared. If both are set
                    // and differ, the new one replaces it. For example, a command with expression
                    // A and an edited value of always-visible ends up with null.
                    if (string.IsNullOrWhiteSpace(cmd.EnableExpression))
                        {
                        // Not saved, just internal state
                        if (!string.IsNullOrWhiteSpace (EnableExpression) && !EnableExpression.Equals (Bentley.RibbonView.Properties.Resources.NamedExpression_AlwaysVisible))
                            {
                            cmd.EnableExpression = EnableExpression;
                            item.IsDirty = true;
                            }
                        }
                    else if (string.IsNullOrWhiteSpace (EnableExpression) || EnableExpression.Equals (Bentley.RibbonView.Properties.Resources.NamedExpression_AlwaysVisible))
                        {
                        // found in command, but no longer used.
                        cmd.EnableExpression = null;
                        item.IsDirty = true;
                        }
                     else if (!EnableExpression.Equals (cmd.EnableExpression))
                        {
                        // In displayed, not the same as originally found in command/
                        cmd.EnableExpression = EnableExpression;
                        item.IsDirty = true;
                        }
                    }
                #endregion

                #region Named command key
                else if (cmdBtn.Command.Command is NamedMstnCommand)
                    {
                    // For named commands only the command id is updated; the command's icon name
                    // is kept as the original for the icon comparison below.
                    NamedMstnCommand cmd = cmdBtn.Command.Command as NamedMstnCommand;
                    origIconName = cmd.IconName;
                    if (!string.IsNullOrWhiteSpace(CommandName))
                        {
                        if (string.IsNullOrWhiteSpace(cmd.CommandId) || !cmd.CommandId.Equals(CommandName))
                            {
                            cmd.CommandId = CommandName;
                            item.IsDirty = true;
                            }
                        }
                    }
                #endregion

                #region Icon Name
                // The icon on the source's IconSpec, when present, overrides the command's icon
                // name as the original; a different non-blank IconName is then written to the
                // command.
                if (AllowsIconName && null != cmdBtn.Command && null != cmdBtn.Command.Command && item.Source is ISupportsCommand)
                    {
                    ISupportsCommand commandBtn = item.Source as ISupportsCommand;
                    if (commandBtn.IconSpec != null && !string.IsNullOrWhiteSpace(commandBtn.IconSpec.IconName))
                        {
                        origIconName = commandBtn.IconSpec.IconName;
                        }
                    if (!string.IsNullOrWhiteSpace(IconName))
                        {
                        if (string.IsNullOrWhiteSpace(origIconName) || !origIconName.Equals(IconName))
                            {
                            cmdBtn.Command.Command.IconName = IconName;                        
                            item.IsDirty = true;
                            }
                        }
                    }
                #endregion
                }
            #endregion

            #region Icon Name section 2
            // Drop-down buttons keep their icon on their own IconSpec, so the original is reset
            // and read again from that spec.
            if (item.Source is RibbonDropDownButtonDefinition)
                {
                RibbonDropDownButtonDefinition dropDownBtn = item.Source as RibbonDropDownButtonDefinition;                
                origIconName = null;
                if (dropDownBtn.IconSpec != null && !string.IsNullOrWhiteSpace(dropDownBtn.IconSpec.IconName))
                    {
                    origIconName = dropDownBtn.IconSpec.IconName;
                    }
                if (!string.IsNullOrWhiteSpace(IconName))
                    {

                    if (string.IsNullOrWhiteSpace(origIconName) || !origIconName.Equals(IconName))
                        {                                                                      
                        // The name Blank removes the icon spec, leaving the drop-down without an
                        // icon; any other name creates a new specification.
                        if (IconName.Equals("Blank"))
                            {
                            // do Nothing...remove icon spec for no icon
                            dropDownBtn.IconSpec = null;
                            }
                        else
                            {
                            dropDownBtn.IconSpec = new IconSpecification(IconName);
                            }
                        item.IsDirty = true;
                        }
                    }
                }
            #endregion

            if (btn is IButtonSupportsLabelOnly)
                {
                IButtonSupportsLabelOnly  labelonlybtn = btn as IButtonSupportsLabelOnly;
                // Switching label-only mode changes the definition, so both dirty flags are set.
                if (labelonlybtn.ShowLabelOnly != ShowLabelOnly)
                    {
                    labelonlybtn.ShowLabelOnly = ShowLabelOnly;
                    item.DefinitionIsDirty = true;
                    item.IsDirty = true;
                    }

                }

            // Hide special properties when displaying in context menu
            if (!IsQATItem)
                {
                // Access text and button size are saved only outside the quick access toolbar,
                // matching the fields GetProperties hides or locks there. These changes also mark
                // the parent dirty.
                if (!string.IsNullOrWhiteSpace(AccessText))
                    {
                    if (btn.AccessText == null || !btn.AccessText.Equals(AccessText))
                        {
                        btn.AccessText = AccessText;
                        item.IsDirty = true;
                        item.Parent.IsDirty = true;
                        }
                    }
                if (!string.IsNullOrWhiteSpace(PopupAccessText))
                    {
                    if (btn.PopupAccessText == null || !btn.PopupAccessText.Equals(PopupAccessText))
                        {
                        btn.PopupAccessText = PopupAccessText;
                        item.IsDirty = true;
                        item.Parent.IsDirty = true;
                        }
                    }

                // The size is written only when a size was chosen, it is not None, and it differs
                // from the button's current size.
                if (null != ButtonSize && ButtonSize.ButtonSize != Bentley.MstnPlatformNET.Ribbon.RibbonButtonSize.None &&
                   !((null != btn.Size && btn.Size.HasValue) &&  ButtonSize.ButtonSize == btn.Size))
                    {
                    btn.Size = ButtonSize.ButtonSize;
                    item.IsDirty = true;
                    item.Parent.IsDirty = true;
                    } 
                }

            // Visibility and enable expressions are saved through base class helpers after the
            // per-field updates above.
            SaveVisibilityChanges (item, VisibilityExpression, true);
            SaveEnableChanges (item, EnableExpression, true);
                 
            if (null != btn && btn is ISupportsMargin)
                {
                // newThickness holds the button's current margin and oldThickness holds the edited
                // value parsed from Margin, despite the names.
                Thickness oldThickness = new Thickness (0.0, 0.0, 0.0, 0.0);
                Thickness newThickness = new Thickness (0.0, 0.0, 0.0, 0.0);

                if (! (btn as ISupportsMargin).Margin.Equals (null))
                    newThickness = (btn as ISupportsMargin).Margin.Value;

                ThicknessConverter converter = new ThicknessConverter ();
                try
                    {
                    // A string that does not parse leaves the zero thickness, so a button with a
                    // nonzero margin would then be given a zero margin.
                    oldThickness = (Thickness)converter.ConvertFromInvariantString (Margin);
                    }
                catch  // don't worry about a bad string used from the text control
                    {}

                // The parsed edit is written only when it differs from the button's current
                // margin.
                if (!newThickness.Equals (oldThickness))
                    {
                    (btn as ISupportsMargin).Margin = oldThickness;                
                    item.IsDirty = true;
                    }
                }
            return item.IsDirty;
            }
            
        #region Problem Code
        /// <summary>
        /// Builds the grid's property list. Properties are filtered by the allowed names and the
        /// item's state, then given localized display names and a read-only setting. With true as
        /// the second argument, TypeDescriptor.GetProperties ignores this custom descriptor and
        /// reflects the real properties, so this override does not call itself.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties () 
            {                         
            Type descriptorType = this.GetType ();
            PropertyDescriptorCollection returnProperties = new PropertyDescriptorCollection (null);
              
            string propDisplayName;
            bool readOnly;
            foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties (this, true).Sort (s_propertyNames))
                {
                 // Any property not named in s_propertyNames is dropped, including those inherited
                 // from the base class.
                 if (!s_allowablePropertyNameList.Contains(pd.Name))      // Control which properties are displayed.
                   continue;
                   
                if (s_hidePropertyNameList.Contains (pd.Name) && !GetIsCustomDefinition ())
                    continue; 

                // The custom type descriptors in this module effectively wrap the target class and propery name.  When a define editor
                // is active, it may return any property name that the developer wants.  Detect if a customized editor is to be used and hide the property.
                // Any customized editors using this strategy must register it as a usable property name in the "s_allowablePropertyNameList"
                // to avoid this test.
                if (pd.Name.Equals("EnableExpression") && !GetIsCustomDefinition ())
                    {                            
                    continue; 
                    }

                // The sync event is shown only for custom definitions whose command is a user
                // keyin.
                if (pd.Name.Equals("SyncItemEvent") && (!GetIsCustomDefinition () || !AllowsKeyin))
                    continue;

                if (pd.Name.Equals("ShowLabelOnly") && !AllowsLabelOnly)
                    continue;

                // Special names that are not included in secure properties
                if ((pd.Name.Equals("PopupAccessText") || pd.Name.Equals("AccessText")) && this.IsQATItem)
                    continue;
                                                                        
                if (pd.Name.Equals("Keyin") && !AllowsKeyin)                
                    continue;                

                if (pd.Name.Equals("CommandName") && !AllowsCmdName)               
                    continue;

                if (pd.Name.Equals("IconName") && !AllowsIconName)               
                    continue;

                // The display name comes from the resource named PROPERTY_ followed by the
                // property name, for example PROPERTY_Keyin.
                string propName = string.Format ("PROPERTY_{0}", pd.Name);
                propDisplayName = Bentley.RibbonView.Properties.Resources.ResourceManager.GetString (propName, Bentley.RibbonView.Properties.Resources.Culture);                
                
                // The read-only checks run in order of precedence: a deleted item first, then the
                // whole-button read-only flag, then the secured and always read-only lists, then
                // per-field flags.
                readOnly = AllPropertiesReadOnly;

                if (!readOnly)
                    {
                    // -- Category Flags set to read only
                    if (RibbonHelper.CustomizationFlagSet (this.Flags, CustomizationProcessingFlags.ButtonPropertyReadOnly))
                        {
                        readOnly = true;
                        }
                    else
                        {
                        // -- Secured Properties (as defined in Category file)
                        if (s_readOnlyPropertyNameList.Contains (pd.Name))
                            {
                            // Only allow change for items defined from a reference entry.
                            readOnly = !GetIsCustomDefinition () || this.AllowsCmdName;
                            }
                        else if (s_alwaysReadOnlyPropertyNameList.Contains (pd.Name))
                            readOnly = true;

                        // Button Sizes not allowed when used in QAT
                        if (!readOnly)
                            {
                            // Per-field flags are checked only when the property is still
                            // editable; the button size is also locked in the quick access
                            // toolbar.
                            if (pd.Name.Equals ("ButtonSize"))
                                {
                                if (RibbonHelper.CustomizationFlagSet (this.Flags, CustomizationProcessingFlags.HideButtonSize) || IsQATItem)
                                    readOnly = true;
                                }
                            else if (pd.Name.Equals ("Label"))
                                {
                                if (RibbonHelper.CustomizationFlagSet (this.Flags, CustomizationProcessingFlags.HideLabelProperty))
                                    readOnly = true;
                                }
                            else if (pd.Name.Equals ("AccessText"))
                                {
                                if (RibbonHelper.CustomizationFlagSet (this.Flags, CustomizationProcessingFlags.HideAccessText))
                                    readOnly = true;
                                }
                            else if (pd.Name.Equals("PopupAccessText"))
                            {
                                if (RibbonHelper.CustomizationFlagSet(this.Flags, CustomizationProcessingFlags.HideAccessText))
                                    readOnly = true;
                            }

                        }
                        }
                    }

                // A null result from Create is skipped, so the property is left out of the grid.
                RibbonComponentProperty prop = RibbonComponentProperty.Create (pd, propDisplayName, readOnly);
                if (null != prop)
                    returnProperties.Add ((PropertyDescriptor)prop);
                }
            return returnProperties;
            }
        #endregion
        }
     }
