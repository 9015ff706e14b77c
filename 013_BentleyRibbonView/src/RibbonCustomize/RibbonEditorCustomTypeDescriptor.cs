/*
 * Serves as the base that ribbon editor objects derive from to present themselves to a Telerik
 * property grid. GetProperties reflects over the object's public properties, skips names that
 * start with an underscore, and wraps each one in a RibbonComponentProperty labelled from a
 * PROPERTY_<name> resource string. PropertyDefinitions turns those wrappers into grid rows with
 * editor templates and bindings back to this object, sorting them first when ResortRequired is
 * set. Helper methods read and write the visibility and enable expressions on an item's Source.
 * They treat the always-visible resource string as meaning no expression and raise IsDirty flags
 * only when a value really changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using Bentley.MstnPlatformNET;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Telerik.Windows.Controls.Data.PropertyGrid;

namespace Bentley.RibbonView.RibbonCustomize
{
    /// <summary>
    /// Implementing ICustomTypeDescriptor means that a property grid asking for this object's
    /// properties gets the filtered, wrapped set from GetProperties rather than raw reflection.
    /// </summary>
    public abstract class RibbonEditorCustomTypeDescriptor : ICustomTypeDescriptor
    {
        /// <summary>
        /// This is only stored and exposed through GetIsCustomDefinition and SetIsCustomDefinition,
        /// and nothing else in this class reads it.
        /// </summary>
        private Boolean m_isCustomDefinition;
        /// <summary>
        /// The label and the name key start with the constructor's values; a null or whitespace
        /// value is replaced lazily by GetClassLabel or GetClassNameKey and then cached.
        /// </summary>
        private String m_classLabel;
        private String m_classNameKey;

        public string Owner { get; set; }
        public bool AllPropertiesReadOnly { get; set; }

        // ResortRequired is set to true when a change is made that risks changing the sort order.
        // It is reset to false only after a sort is performed.
        public bool ResortRequired { get; set; }

        public RibbonEditorCustomTypeDescriptor(String classLabel, String classNameKey, String owner, bool isCustomDefinition = false)
        {
            m_classLabel = classLabel;
            m_classNameKey = classNameKey;
            m_isCustomDefinition = isCustomDefinition;
            Owner = owner;
        }

        /// <summary>
        /// A single comparer instance is shared by all descriptors; it holds no state.
        /// </summary>
        static readonly PropertySorterClass PropertySorter = new PropertySorterClass();
        /// <summary>
        /// Orders entries by ascending SortPriority and returns the cast difference, so priorities
        /// 10 and 30 compare as -20 and the entry with 10 comes first.
        /// </summary>
        public class PropertySorterClass : System.Collections.IComparer
        {
            int System.Collections.IComparer.Compare(object x, object y)
            {
                RibbonComponentProperty rbX = x as RibbonComponentProperty;
                RibbonComponentProperty rbY = y as RibbonComponentProperty;
                // ReSharper disable once PossibleNullReferenceException
                return (int)(rbX.SortPriority - rbY.SortPriority);
            }
        }

        /// <summary>
        /// Returns the application-wide list held by RibbonViewApp.Instance on each access.
        /// </summary>
        public System.Collections.Generic.List<String> NamedExpressions
        {
            get { return RibbonViewApp.Instance.NamedExpressions; }
        }

        /// <summary>
        /// Builds a new list of the four supported sync events on every access, so the instance
        /// GetSyncItemEvent returns is not reference-equal to one returned by an earlier call.
        /// </summary>
        public List<SyncItemEvent> SyncItemEvents
        {
            get
            {
                return new List<SyncItemEvent>() { new SyncItemEvent("SystemEvent.ActiveModelChanged"), new SyncItemEvent("SystemEvent.SelectionSetChanged"), new SyncItemEvent("SystemEvent.ActiveViewChanged"), new SyncItemEvent("SessionEvent.PrimitiveToolChanged") };
            }
        }

        public Boolean GetIsCustomDefinition()
        {
            return m_isCustomDefinition;
        }

        public void SetIsCustomDefinition(Boolean value)
        {
            m_isCustomDefinition = value;
        }

        /// <summary>
        /// When no key was supplied, falls back to the last dot-separated segment of the type name
        /// and caches it; for example, a class name A.B.ButtonDescriptor yields ButtonDescriptor.
        /// </summary>
        public virtual String GetClassNameKey()
        {
            if (String.IsNullOrWhiteSpace(m_classNameKey))
            {
                string[] parts = GetClassName().Split(new string[] { "." }, StringSplitOptions.None);
                if (parts.Length > 0)
                {
                    m_classNameKey = parts[parts.Length - 1];
                }
                else
                {
                    m_classNameKey = GetClassName();
                }
            }
            return m_classNameKey;
        }

        /// <summary>
        /// Uses the same derivation as GetClassNameKey but caches it separately, so the label and
        /// the key match unless the constructor supplied one of them.
        /// </summary>
        public virtual String GetClassLabel()
        {
            if (String.IsNullOrWhiteSpace(m_classLabel))
            {
                string[] parts = GetClassName().Split(new string[] { "." }, StringSplitOptions.None);
                if (parts.Length > 0)
                {
                    m_classLabel = parts[parts.Length - 1];
                }
                else
                {
                    m_classLabel = GetClassName();
                }
            }
            return m_classLabel;
        }


        /// <summary>
        /// Only the first show/hide expression is returned. When there is no item, no spec or an
        /// empty expression list, the always-visible resource string is returned instead.
        /// </summary>
        internal string GetVisibilitySpec(ISupportsVisibilitySpec item)
        {
            if (item != null && item.VisibilitySpec != null && item.VisibilitySpec.ShowHideExpressions.Count > 0)
            {
                return item.VisibilitySpec.ShowHideExpressions[0];
            }
            else
            {
                return Properties.Resources.NamedExpression_AlwaysVisible;
            }
        }

        /// <summary>
        /// Checks, in order, the item's own EnableExpression and then the EnableExpression of a
        /// UserKeyinCommand behind its relay command. Returns the always-visible string when
        /// neither of them is non-blank.
        /// </summary>
        internal string GetEnableExpression(object item)
        {
            ISupportsEnableExpression hasEnableExpresion = item as ISupportsEnableExpression;
            if (hasEnableExpresion != null && !String.IsNullOrWhiteSpace(hasEnableExpresion.EnableExpression))
            {
                return hasEnableExpresion.EnableExpression;
            }

            ISupportsMstnRelayCommand hasMstnRelayCommand = item as ISupportsMstnRelayCommand;
            if (hasMstnRelayCommand != null && hasMstnRelayCommand.Command != null)
            {
                // The relay command's inner Command counts only if it is a UserKeyinCommand.
                var mstnCmd = hasMstnRelayCommand.Command.Command as Bentley.MstnPlatformNET.Commands.UserKeyinCommand;
                if (mstnCmd != null && !String.IsNullOrWhiteSpace(mstnCmd.EnableExpression))
                {
                    return mstnCmd.EnableExpression;
                }
            }

            return Properties.Resources.NamedExpression_AlwaysVisible;
        }

        /// <summary>
        /// Compares the key-in command's UISyncEvents string exactly against the EventName of each
        /// of the four SyncItemEvents. Returns null when there is no command, when it is not a
        /// UserKeyinCommand, or when no name matches.
        /// </summary>
        internal SyncItemEvent GetSyncItemEvent(ISupportsMstnRelayCommand item)
        {
            if (item != null && item.Command != null)
            {
                var mstnCmd = item.Command.Command as Bentley.MstnPlatformNET.Commands.UserKeyinCommand;
                if (mstnCmd != null)
                {
                    foreach (SyncItemEvent syncItemEvent in SyncItemEvents)
                    {
                        if (syncItemEvent.EventName.Equals(mstnCmd.UISyncEvents))
                        {
                            return syncItemEvent;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Applies an edited visibility expression to item.Source; a blank expression, or a source
        /// without visibility support, changes nothing. The always-visible string clears an
        /// existing spec and is ignored when none exists. A new or different expression replaces
        /// the spec and adds SystemEvent.ActiveModelChanged to the sync interest list when the
        /// source supports one. Dirty flags are set only on an actual change, and setParentDirty
        /// needs item.Parent to be non-null.
        /// </summary>
        internal void SaveVisibilityChanges(RibbonComponentSpec item, string visibilityExpression, bool setParentDirty = false)
        {
            if (!(item.Source is ISupportsVisibilitySpec))
            {
                return;
            }

            if (String.IsNullOrWhiteSpace(visibilityExpression))
            {
                return;
            }

            ISupportsVisibilitySpec cmd = item.Source as ISupportsVisibilitySpec;

            // With no current expression, only a real expression needs storing, and saving the
            // always-visible string leaves an untouched item clean.
            if (cmd.VisibilitySpec == null || cmd.VisibilitySpec.ShowHideExpressions.Count == 0)
            {
                if (visibilityExpression.Equals(Properties.Resources.NamedExpression_AlwaysVisible))
                {
                    return;
                }
                else
                {
                    cmd.VisibilitySpec = ItemVisibilitySpec.CreateItemVisibilitySpec(visibilityExpression);
                    if (cmd is ISupportsSyncItemEvents)
                    {
                        var syncboi = cmd as ISupportsSyncItemEvents;
                        syncboi.SyncInterestList = UISyncInterestList.CreateFromString("SystemEvent.ActiveModelChanged", syncboi.SyncInterestList);
                    }
                    item.IsDirty = true;
                    if (setParentDirty)
                    {
                        item.Parent.IsDirty = true;
                    }
                    return;
                }
            }
            else
            {
                // Only the first stored expression is compared, which is the same value
                // GetVisibilitySpec shows, so saving the displayed value again does nothing.
                if (visibilityExpression.Equals(cmd.VisibilitySpec.ShowHideExpressions[0]))
                {
                    return;
                }
                else if (visibilityExpression.Equals(Properties.Resources.NamedExpression_AlwaysVisible))
                {
                    // Clearing the spec, instead of storing the always-visible string, makes
                    // GetVisibilitySpec return that string through its fallback.
                    cmd.VisibilitySpec = null;
                }
                else
                {
                    cmd.VisibilitySpec = ItemVisibilitySpec.CreateItemVisibilitySpec(visibilityExpression);

                    if (cmd is ISupportsSyncItemEvents)
                    {
                        var syncboi = cmd as ISupportsSyncItemEvents;
                        syncboi.SyncInterestList = UISyncInterestList.CreateFromString("SystemEvent.ActiveModelChanged", syncboi.SyncInterestList);
                    }
                }

                item.IsDirty = true;
                if (setParentDirty)
                {
                    item.Parent.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Mirrors SaveVisibilityChanges for item.Source's EnableExpression: a blank value on the
        /// source means none, and the always-visible string clears an existing expression.
        /// </summary>
        internal void SaveEnableChanges(RibbonComponentSpec item, string enableExpression, bool setParentDirty = false)
        {
            if (!(item.Source is ISupportsEnableExpression))
            {
                return;
            }

            if (String.IsNullOrWhiteSpace(enableExpression))
            {
                return;
            }

            ISupportsEnableExpression cmd = item.Source as ISupportsEnableExpression;

            // With no current expression, saving the always-visible string does nothing, so an
            // unedited item is not marked dirty.
            if (String.IsNullOrWhiteSpace(cmd.EnableExpression))
            {
                if (enableExpression.Equals(Properties.Resources.NamedExpression_AlwaysVisible))
                {
                    return;
                }
                else
                {
                    cmd.EnableExpression = enableExpression;
                    if (cmd is ISupportsSyncItemEvents)
                    {
                        var syncboi = cmd as ISupportsSyncItemEvents;
                        syncboi.SyncInterestList = UISyncInterestList.CreateFromString("SystemEvent.ActiveModelChanged", syncboi.SyncInterestList);
                    }
                    item.IsDirty = true;
                    if (setParentDirty)
                    {
                        item.Parent.IsDirty = true;
                    }
                    return;
                }
            }
            else
            {
                if (enableExpression.Equals(cmd.EnableExpression))
                {
                    return;
                }
                else if (enableExpression.Equals(Properties.Resources.NamedExpression_AlwaysVisible))
                {
                    // Storing null restores the blank state, which GetEnableExpression turns back
                    // into the always-visible string.
                    cmd.EnableExpression = null;
                }
                else
                {
                    cmd.EnableExpression = enableExpression;

                    if (cmd is ISupportsSyncItemEvents)
                    {
                        var syncboi = cmd as ISupportsSyncItemEvents;
                        syncboi.SyncInterestList = UISyncInterestList.CreateFromString("SystemEvent.ActiveModelChanged", syncboi.SyncInterestList);
                    }
                    else if (cmd is RibbonMenuItemDefinition)
                    {
                        var menuItem = cmd as RibbonMenuItemDefinition;
                        menuItem.SyncInterestList = UISyncInterestList.CreateFromString("SystemEvent.ActiveModelChanged", menuItem.SyncInterestList);
                    }
                }

                item.IsDirty = true;
                if (setParentDirty)
                {
                    item.Parent.IsDirty = true;
                }
            }
        }

        // Determines whether or not the property may be edited via the
        // custom property editor.  If true, the property needs to be
        // wrapped with a RibbonComponentProperty in a PropertyDescriptor
        // collection so that the custom property editor knows how to render it.
        // (It can be read only, such as an image, but still be an editor compatible property.
        // Note: To show up in the property viewer, it needs to be an editor compatible property,
        // be writable (even if read only), and be public.

        public virtual PropertyDescriptorCollection GetProperties()
        {
            var col = new PropertyDescriptorCollection(null);
            var typ = GetType();
            // Passing true makes TypeDescriptor ignore this ICustomTypeDescriptor and reflect on
            // the class directly; otherwise the call would come back into GetProperties and
            // recurse.
            foreach (PropertyDescriptor descriptor in TypeDescriptor.GetProperties(this, true))
            {
                // Properties whose names start with an underscore are kept out of the editor.
                if (descriptor.Name.StartsWith("_")) continue;
                // The display name comes from a resource key built from the property name; for
                // example, Label looks up PROPERTY_Label in the current resource culture.
                string key = String.Format("PROPERTY_{0}", descriptor.Name);
                string value = Properties.Resources.ResourceManager.GetString(key, Properties.Resources.Culture);
                RibbonComponentProperty item =
                    RibbonComponentProperty.Create(descriptor,
                                                   value);
                // A null result from Create leaves that property out of the collection, and
                // therefore out of the grid.
                if (item != null)
                    col.Add(item);
            }
            return col;
        }

        // This is the final step in preparing the items for the custom Property Grid to view.
        // At the end of this, controls are being built
        public virtual PropertyDefinitionCollection PropertyDefinitions
        {
            // Rebuilds the whole definition collection from a fresh GetProperties call on every
            // read. OrderIndex follows enumeration order after the optional sort, so the first row
            // gets 0, the next 1, and so on.
            get
            {
                int index = 0;
                var property_defintions = new PropertyDefinitionCollection();
                var allProps = GetProperties();


                // When properties are changed, the ResortRequired
                // flag is set to true.   On the next rendering of
                // the property sheets, the property descriptions
                // will be resorted according to specifed priority.
                if (ResortRequired)
                    allProps = allProps.Sort(PropertySorter);

                // Note: allProps is a PropertyDescriptorCollection, which is IEnumerable
                foreach (PropertyDescriptor descriptor in allProps)
                {
                    var item = descriptor as RibbonComponentProperty;
                    // Descriptors that are not RibbonComponentProperty get no row.
                    if (item == null) continue;
                    // The wrapper itself is passed as the descriptor of the ItemPropertyInfo, so
                    // the grid sees the property type that RibbonComponentProperty reports.
                    var grid_row = new PropertyDefinition(new System.ComponentModel.ItemPropertyInfo(descriptor.Name, item.PropertyType, item));
                    grid_row.DisplayName = item.DisplayName;
                    grid_row.OrderIndex = index++;
                    grid_row.IsReadOnly = item.IsReadOnly;
                    // For ButtonSize, PanelType, VisibilityExpression, EnableExpression and
                    // SyncItemEvent, a read-only row gets a dedicated read-only template and an
                    // editable row gets its editor template.
                    if (descriptor.Name == "ButtonSize")
                    {
                        if (grid_row.IsReadOnly)
                        {
                            grid_row.EditorTemplate = RibbonOptionsWindow.GetDataTemplate("ButtonSizeReadOnlyTemplate");
                        }
                        else
                        {
                            grid_row.EditorTemplate = RibbonOptionsWindow.GetDataTemplate("ButtonSizeEditorTemplate");
                        }
                    }

                    if (descriptor.Name == "PanelType")
                    {
                        if (grid_row.IsReadOnly)
                        {
                            grid_row.EditorTemplate = RibbonOptionsWindow.GetDataTemplate("PanelTypeReadOnlyTemplate");
                        }
                        else
                        {
                            grid_row.EditorTemplate = RibbonOptionsWindow.GetDataTemplate("PanelTypeEditorTemplate");
                        }
                    }
                    if (descriptor.Name == "VisibilityExpression")
                    {
                        if (grid_row.IsReadOnly)
                        {
                            grid_row.EditorTemplate = RibbonOptionsWindow.GetDataTemplate("ReadOnlyVisibilityExpressionTemplate");
                        }
                        else
                        {
                            grid_row.EditorTemplate = RibbonOptionsWindow.GetDataTemplate("VisibilityExpressionEditorTemplate");
                        }
                    }

                    if (descriptor.Name == "EnableExpression")
                    {
                        if (grid_row.IsReadOnly)
                        {
                            grid_row.EditorTemplate = RibbonOptionsWindow.GetDataTemplate("ReadOnlyEnableExpressionTemplate");
                        }
                        else
                        {
                            grid_row.EditorTemplate = RibbonOptionsWindow.GetDataTemplate("EnableExpressionEditorTemplate");
                        }
                    }

                    if (descriptor.Name == "SyncItemEvent")
                    {
                        if (grid_row.IsReadOnly)
                        {
                            grid_row.EditorTemplate = RibbonOptionsWindow.GetDataTemplate("ReadOnlySyncItemEventTemplate");
                        }
                        else
                        {
                            grid_row.EditorTemplate = RibbonOptionsWindow.GetDataTemplate("SyncItemEventEditorTemplate");
                        }
                    }

                    // For this and the remaining names, only an editable row gets a custom
                    // template, and a read-only row keeps the grid's default editor.
                    if (descriptor.Name == "TaskComboPath")
                    {
                        if (!grid_row.IsReadOnly)
                        {
                            grid_row.EditorTemplate = RibbonOptionsWindow.GetDataTemplate("TaskPathTemplate");
                        }
                    }

                    if (descriptor.Name == "IconName")
                    {
                        if (!grid_row.IsReadOnly)
                        {
                            grid_row.EditorTemplate = RibbonOptionsWindow.GetDataTemplate("IconNameTemplate");
                        }
                    }

                    if (descriptor.Name == "AccessText")
                    {
                        if (!grid_row.IsReadOnly)
                        {
                            grid_row.EditorTemplate = RibbonOptionsWindow.GetDataTemplate("AccessTextTemplate");
                        }
                    }

                    if (descriptor.Name == "DialogLauncherAccessText")
                    {
                        if (!grid_row.IsReadOnly)
                        {
                            grid_row.EditorTemplate = RibbonOptionsWindow.GetDataTemplate("DialogLauncherAccessTextTemplate");
                        }
                    }

                    if (descriptor.Name == "DialogLauncherKeyin")
                    {
                        if (!grid_row.IsReadOnly)
                        {
                            grid_row.EditorTemplate = RibbonOptionsWindow.GetDataTemplate("DialogLauncherKeyinTemplate");
                        }
                    }

                    if (descriptor.Name == "DialogLauncherLabel")
                    {
                        if (!grid_row.IsReadOnly)
                        {
                            grid_row.EditorTemplate = RibbonOptionsWindow.GetDataTemplate("DialogLauncherLabelTemplate");
                        }
                    }

                    if (descriptor.Name == "DialogLauncherDescription")
                    {
                        if (!grid_row.IsReadOnly)
                        {
                            grid_row.EditorTemplate = RibbonOptionsWindow.GetDataTemplate("DialogLauncherDescriptionTemplate");
                        }
                    }

                    if (descriptor.Name == "PopupAccessText")
                    {
                        if (!grid_row.IsReadOnly)
                        {
                            grid_row.EditorTemplate = RibbonOptionsWindow.GetDataTemplate("PopupAccessTextTemplate");
                        }
                    }
                    if (descriptor.Name == "Label")
                    {
                        if (!grid_row.IsReadOnly)
                        {
                            grid_row.EditorTemplate = RibbonOptionsWindow.GetDataTemplate("LabelTemplate");
                        }
                    }

                    // Each row binds by property name to this descriptor object. Read-only rows
                    // use OneWay so the grid never writes back, while editable rows keep the
                    // binding's default mode.
                    Binding b = new Binding(descriptor.Name);
                    b.Source = this;
                    if (grid_row.IsReadOnly)
                    {
                        b.Mode = BindingMode.OneWay;
                    }
                    grid_row.Binding = b;

                    property_defintions.Add(grid_row);
                }

                return property_defintions;
            }
        }

        // ====================================================================
        //                            ICustomTypeDescriptor Implementation  
        // ====================================================================

        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }


        /// <summary>
        /// Passing true takes the name from the class itself rather than through this descriptor;
        /// GetClassNameKey and GetClassLabel split this name.
        /// </summary>
        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }


        /// <summary>
        /// Returns null, so no component name is reported for this object.
        /// </summary>
        public string GetComponentName()
        {
            return null;
        }


        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }


        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }


        /// <summary>
        /// Returns null for every editorBaseType; editing is instead driven by the EditorTemplate
        /// set on each row in PropertyDefinitions.
        /// </summary>
        public object GetEditor(Type editorBaseType)
        {
            return null;
        }


        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }


        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }


        /// <summary>
        /// Sends reads and writes for a wrapped property to its ValueHolder when it has one;
        /// otherwise this object owns the value.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            var prop = pd as RibbonComponentProperty;
            if (prop != null && prop.ValueHolder != null)
            {
                return prop.ValueHolder;
            }
            else
                return this;
        }
        /// <summary>
        /// The attribute filter is ignored, so callers get the same collection as the parameterless
        /// overload returns.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return GetProperties();
        }
    }
}
