/*
 * Supplies the ribbon's task group, task tab, two backstage pages and eight attribute picker
 * drop-down buttons. It does this in the three steps the base provider exposes for each kind of
 * item: register definitions, turn a definition into a view model, then turn that view model into
 * a Telerik control. Each step dispatches on the item's name string, so a name such as
 * "LevelPicker" or "Mstn.Backstage.Open" must be spelled identically in the Register method and in
 * both Create methods, or that item yields null. The task tab carries the context's root workflow
 * from the view model step to the control step in the view model's extended data, under
 * TASKTAB_RootWorkflow. Several controls take shared state from RibbonViewApp.Instance and size
 * themselves from ImageHelper.UseMediumSizeForMode when they are created.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Bentley.RibbonView.Properties;
using Bentley.RibbonView.ViewModels;
using Bentley.RibbonView.Views;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;
using Bentley.UI.Behaviors;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;


namespace Bentley.RibbonView
    {
    /// <summary>
    /// Provides the ribbon group, tab, backstage and drop down button definitions and creates their view models and controls.
    /// </summary>
    public class RibbonComponentProvider : BaseRibbonComponentProvider
        {
        /// <summary>
        /// ExtendedData key for group tab workflows
        /// </summary>
        public const string TASKTAB_RootWorkflow = @"RootWorkflow";

        /// <summary>Gets the unique key identifying this provider.</summary>
#pragma warning disable SA1401 // Fields must be private
        public override string ProviderKey { get; } = "Bentley.RibbonView.RibbonComponentProvider";
#pragma warning restore SA1401 // Fields must be private

        /// <summary>
        /// Registers the group definitions.
        /// </summary>
        /// <returns>System.Collections.Generic.IList<Bentley.MstnPlatformNET.Ribbon.Models.RibbonGroupDefinition>.</returns>
        public override IList<RibbonGroupDefinition> RegisterGroupDefinitions()
            {
            // CreateGroupViewModelFromDefinition only recognises the name "Mstn.Tasks.Group", so a
            // group registered here under any other name gets no view model from this provider.
            List<RibbonGroupDefinition> groupDefinitionList = new List<RibbonGroupDefinition>();

            TaskComboGroupDefinition taskComboDef = new TaskComboGroupDefinition();
            groupDefinitionList.Add(taskComboDef);

            return groupDefinitionList;
            }

        /// <summary>Creates the group view model from definition.</summary>
        /// <param name="groupDef">The group definition.</param>
        /// <param name="context">The context.</param>
        /// <returns>IRibbonItemViewModel.</returns>
        public override IRibbonItemViewModel CreateGroupViewModelFromDefinition(RibbonGroupDefinition groupDef, ViewModelContext context)
            {
            // The switch compares the exact, case-sensitive name; every other name returns null,
            // so no group view model is built here for it.
            switch (groupDef.Name)
                {
                case "Mstn.Tasks.Group": return TaskComboGroupViewModel.CreateGroupViewModelFromDefinition(groupDef, context);
                default: return null;
                }
            }

        /// <summary>Creates the Rad Ribbon group from the view model.</summary>
        /// <param name="itemVm">The view model.</param>
        /// <returns>RadRibbonGroup.</returns>
        public override RadRibbonGroup CreateGroupFromViewModel(IRibbonItemViewModel itemVm)
            {
            // The type test guards the cast below: only a TaskComboGroupViewModel becomes a
            // TaskComboGroup control, and any other view model gives null.
            if (itemVm is TaskComboGroupViewModel)
                {
                // The same view model is passed to the constructor and set as DataContext, so the
                // control's code and its bindings see one instance.
                RadRibbonGroup group = new TaskComboGroup(itemVm as TaskComboGroupViewModel) { DataContext = itemVm };

                // The helper applies the view model's general ribbon-group properties after the
                // type-specific construction above.
                RibbonComponentHelper.SetRadRibbonGroupPropertiesFromVM(group, itemVm);

                return group;
                }

            return null;
            }

        /// <summary>
        /// Registers the backstage item definitions.
        /// </summary>
        /// <returns>System.Collections.Generic.IList<Bentley.MstnPlatformNET.Ribbon.Models.BackstageItemDefinition>.</returns>
        public override IList<BackstageItemDefinition> RegisterBackstageItemDefinitions()
            {
            // create new file and file open commands in the Backstage
            return new List<BackstageItemDefinition>
                {
                new BackstageItemDefinition("Mstn.Backstage.Open", Resources.Open_Label, Resources.Open_Label),
                new BackstageItemDefinition("Mstn.Backstage.New", Resources.New_Label, Resources.New_Label),
                };
            }

        /// <summary>Registers the drop down button definitions.</summary>
        /// <returns>System.Collections.Generic.IList<Bentley.MstnPlatformNET.Ribbon.Models.RibbonDropDownButtonDefinition>.</returns>
        public override IList<RibbonDropDownButtonDefinition> RegisterDropDownButtonDefinitions()
            {
            // Every picker is defined the same way: a name that is also the dispatch key in both
            // Create methods, a label resource, a tooltip resource, a Large size and the Hidden
            // customization flag. Large is only the definition's value; the Create...FromData
            // factories set ButtonSize.Medium on the controls they build.
            var dropDownButtonDefinitionList = new List<RibbonDropDownButtonDefinition>();


            // The level picker's tooltip resource is reused as the StringFormat of its screen-tip
            // binding in CreateLevelPickerFromData, where the active level's display name fills
            // it.
            var levelsDef = new RibbonDropDownButtonDefinition("LevelPicker", Resources.LevelPicker_Label, Resources.LevelPicker_ToolTipFormat, RibbonButtonSize.Large)
                {
                CustomizationFlags = Bentley.MstnPlatformNET.Ribbon.Models.CustomizationProcessingFlags.Hidden
                };

            dropDownButtonDefinitionList.Add(levelsDef);


            // TemplatePicker_ToolTipFormat is used again in CreateElementTemplatePickerFromData,
            // both for the live screen tip and for its preformatted fallback text.
            var templatesDef = new RibbonDropDownButtonDefinition("ElementTemplatePicker", Resources.TemplatePicker_Label, Resources.TemplatePicker_ToolTipFormat, RibbonButtonSize.Large)
                {
                CustomizationFlags = Bentley.MstnPlatformNET.Ribbon.Models.CustomizationProcessingFlags.Hidden
                };

            dropDownButtonDefinitionList.Add(templatesDef);


            // The color picker's control requires a RibbonColorPickerViewModel, so this name must
            // map to that type in CreateDropDownButtonViewModelFromDefinition.
            var colorsDef = new RibbonDropDownButtonDefinition("ColorPicker", Resources.ColorPicker_Label, Resources.ColorPicker_ToolTipFormat, RibbonButtonSize.Large)
                {
                CustomizationFlags = Bentley.MstnPlatformNET.Ribbon.Models.CustomizationProcessingFlags.Hidden
                };

            dropDownButtonDefinitionList.Add(colorsDef);


            // LineStylePicker_ToolTipFormat reappears as the StringFormat bound to the button's
            // own Text in CreateLineStylePickerFromData.
            var lineStylesDef = new RibbonDropDownButtonDefinition("LineStylePicker", Resources.LineStylePicker_Label, Resources.LineStylePicker_ToolTipFormat, RibbonButtonSize.Large)
                {
                CustomizationFlags = Bentley.MstnPlatformNET.Ribbon.Models.CustomizationProcessingFlags.Hidden
                };

            dropDownButtonDefinitionList.Add(lineStylesDef);


            // LineWeightPicker_ToolTipFormat is likewise bound to the button's Text in
            // CreateLineWeightPickerFromData.
            var lineWeightsDef = new RibbonDropDownButtonDefinition("LineWeightPicker", Resources.LineWeightPicker_Label, Resources.LineWeightPicker_ToolTipFormat, RibbonButtonSize.Large)
                {
                CustomizationFlags = Bentley.MstnPlatformNET.Ribbon.Models.CustomizationProcessingFlags.Hidden
                };

            dropDownButtonDefinitionList.Add(lineWeightsDef);


            // The transparency, priority and element class controls show fixed icons and set up no
            // screen-tip binding, so their tooltip resource is used only in these definitions.
            var transparenciesDef = new RibbonDropDownButtonDefinition("TransparencyPicker", Resources.TransparencyPicker_Label, Resources.TransparencyPicker_ToolTipFormat, RibbonButtonSize.Large)
                {
                CustomizationFlags = Bentley.MstnPlatformNET.Ribbon.Models.CustomizationProcessingFlags.Hidden
                };

            dropDownButtonDefinitionList.Add(transparenciesDef);

            // Unlike the other pickers, the priority picker passes a Description resource as its
            // third argument rather than a ToolTipFormat.
            var priorityDef = new RibbonDropDownButtonDefinition("PriorityPicker", Resources.PriorityPicker_Label, Resources.PriorityPicker_Description, RibbonButtonSize.Large)
                {
                CustomizationFlags = Bentley.MstnPlatformNET.Ribbon.Models.CustomizationProcessingFlags.Hidden
                };

            dropDownButtonDefinitionList.Add(priorityDef);

            // The order of this list differs from the dispatch order in the Create methods, which
            // match by name alone.
            var elementClassDef = new RibbonDropDownButtonDefinition("ElementClassPicker", Resources.ElementClassPicker_Label, Resources.ElementClassPicker_ToolTipFormat, RibbonButtonSize.Large)
                {
                CustomizationFlags = Bentley.MstnPlatformNET.Ribbon.Models.CustomizationProcessingFlags.Hidden
                };

            dropDownButtonDefinitionList.Add(elementClassDef);

            // The list holds eight definitions, one for each name matched in
            // CreateDropDownButtonViewModelFromDefinition and CreateDropDownButtonFromViewModel.
            return dropDownButtonDefinitionList;
            }

        /// <summary>Creates the backstage item view model from definition.</summary>
        /// <param name="def">The definition.</param>
        /// <param name="context">The context.</param>
        /// <returns>IRibbonItemViewModel.</returns>
        public override IRibbonItemViewModel CreateBackstageItemViewModelFromDefinition(BackstageItemDefinition def, ViewModelContext context)
            {
            // Open and New build identical BackstageItemViewModel instances here. They only
            // diverge in CreateBackstageItemFromViewModel, which picks the recent-files page or
            // the new-file page by the same name. Equals here is an ordinal, case-sensitive
            // comparison.
            if (def.Name.Equals("Mstn.Backstage.Open"))
                {
                var viewModel = new BackstageItemViewModel(def.Name);
                // This fills the new view model from the definition; the page builders later read
                // Label, IsDefault and AccessText from this view model.
                RibbonViewModelHelper.CopyPropertiesFromDefinition(viewModel, def);
                return viewModel;
                }

            if (def.Name.Equals("Mstn.Backstage.New"))
                {
                var viewModel = new BackstageItemViewModel(def.Name);
                RibbonViewModelHelper.CopyPropertiesFromDefinition(viewModel, def);
                return viewModel;
                }

            // Any other backstage name gets no view model from this provider.
            return null;
            }

        /// <summary>create a Rad Ribbon Backstage Item for showing recent files list</summary>
        /// <param name="vm">ViewModel to compose RadRibbonBackStageItem.</param>
        /// <returns>The RadRibbonBackstage Item</returns>
        private RadRibbonBackstageItem CreateRecentFilesBackStageMenuItem(BackstageItemViewModel vm)
            {

            // Header and the default flag are read straight from vm, so the view model must not be
            // null when this runs.
            var backstageMenuItem = new RadRibbonBackstageItem { Header = vm.Label, IsDefault = vm.IsDefault };

            // The tooltip text is set through the TextBehavior attached property rather than
            // through ToolTip.
            backstageMenuItem.SetValue(TextBehavior.TextProperty, Resources.ToolTip_ShowRecentFiles);

            // A key-tip access text is registered only when the view model's value is not blank,
            // so a null, empty or whitespace AccessText leaves the item without one.
            if (!string.IsNullOrWhiteSpace(vm.AccessText))
                KeyTipService.SetAccessText(backstageMenuItem, vm.AccessText);

            // The page body is a ContentControl that renders
            // RibbonViewApp.Instance.RecentViewModel through the "RecentFilesTemplate" data
            // template from RibbonUserControl. The content is the app-wide instance, so every item
            // built here shows the same recent-files state.
            var control = new System.Windows.Controls.ContentControl { ContentTemplate = Views.RibbonUserControl.GetDataTemplate("RecentFilesTemplate"), Content = RibbonViewApp.Instance.RecentViewModel };
            backstageMenuItem.Content = control;
            return backstageMenuItem;
            }

        /// <summary>
        /// Mirrors CreateRecentFilesBackStageMenuItem and differs only in the tooltip resource, the
        /// "NewFileTemplate" template key and the content, which is
        /// RibbonViewApp.Instance.NewFileViewModel.
        /// </summary>
        private RadRibbonBackstageItem CreateNewBackStageMenuItem(BackstageItemViewModel vm)
            {

            var backstageMenuItem = new RadRibbonBackstageItem { Header = vm.Label, IsDefault = vm.IsDefault };

            backstageMenuItem.SetValue(TextBehavior.TextProperty, Resources.ToolTip_NewFile);

            if (!string.IsNullOrWhiteSpace(vm.AccessText))
                KeyTipService.SetAccessText(backstageMenuItem, vm.AccessText);

            // The template key string must match the data template name that
            // RibbonUserControl.GetDataTemplate looks up, or the page will not use that template.
            var control = new System.Windows.Controls.ContentControl { ContentTemplate = Views.RibbonUserControl.GetDataTemplate("NewFileTemplate"), Content = RibbonViewApp.Instance.NewFileViewModel };
            backstageMenuItem.Content = control;
            return backstageMenuItem;
            }

        /// <summary>
        /// Creates the backstage item from view model.
        /// </summary>
        /// <param name="itemVm">The item vm.</param>
        /// <returns>RadRibbonBackstageItem.</returns>
        public override RadRibbonBackstageItem CreateBackstageItemFromViewModel(IRibbonItemViewModel itemVm)
            {
            // The name decides which page is built. The view model is cast with as, so it is
            // expected to be the BackstageItemViewModel that
            // CreateBackstageItemViewModelFromDefinition made for the same name.
            if (itemVm.Name.Equals("Mstn.Backstage.Open"))
                {
                var vm = itemVm as BackstageItemViewModel;
                return CreateRecentFilesBackStageMenuItem(vm);
                }

            if (itemVm.Name.Equals("Mstn.Backstage.New"))
                {

                var vm = itemVm as BackstageItemViewModel;
                return CreateNewBackStageMenuItem(vm);
                }
            // Names other than Open and New produce no backstage control here.
            return null;
            }

        /// <summary>Creates the drop down button view model from definition.</summary>
        /// <param name="def">The definition.</param>
        /// <param name="context">The context.</param>
        /// <returns>IRibbonItemViewModel.</returns>
        public override IRibbonItemViewModel CreateDropDownButtonViewModelFromDefinition(RibbonDropDownButtonDefinition def, ViewModelContext context)
            {

            // Names are tested in turn with case-sensitive Equals, and the first match returns.
            // Each picker's static CreateFromDefinition builds its own view model type; for
            // example, "ColorPicker" yields the RibbonColorPickerViewModel that
            // CreateColorPickerFromData later requires. An unmatched name falls through to null.
            if (def.Name.Equals("ColorPicker")) return RibbonColorPickerViewModel.CreateFromDefinition(def);
            if (def.Name.Equals("ElementTemplatePicker")) return ElementTemplatePickerViewModel.CreateFromDefinition(def);
            if (def.Name.Equals("LevelPicker")) return DgnLevelsViewModel.CreateFromDefinition(def);
            if (def.Name.Equals("LineStylePicker")) return RibbonLineStylesViewModel.CreateFromDefinition(def);
            if (def.Name.Equals("LineWeightPicker")) return RibbonLineWeightsViewModel.CreateFromDefinition(def);
            if (def.Name.Equals("TransparencyPicker")) return RibbonTransparencyViewModel.CreateFromDefinition(def);
            if (def.Name.Equals("PriorityPicker")) return RibbonPriorityViewModel.CreateFromDefinition(def);
            if (def.Name.Equals("ElementClassPicker")) return RibbonElementClassViewModel.CreateFromDefinition(def);


            return null;
            }

        /// <summary>Creates the element template picker from data.</summary>
        /// <param name="itemVM">The item vm.</param>
        /// <returns>RadRibbonDropDownButton.</returns>
        private RadRibbonDropDownButton CreateElementTemplatePickerFromData(IRibbonItemViewModel itemVM)
            {

            // A null view model gives null at once, before any control is created.
            if (itemVM == null) return null;

            RadRibbonDropDownButton button = new ElementTemplateRadRibbonDropDownButton();
            if (button == null) return null;

            // The view model becomes DataContext before the helper copies its properties. The
            // fixed settings below then override anything the helper set for text, size, name or
            // width.
            button.DataContext = itemVM;
            RibbonComponentHelper.SetRadRibbonDropDownButtonPropertiesFromVM(button, itemVM);

            // Text is cleared and the size, name and width are set by hand. Width and MinWidth are
            // both 140, so the button keeps a fixed 140-unit width.
            button.Text = string.Empty;
            button.Size = ButtonSize.Medium;
            button.Name = "Template";
            button.Width = 140;
            button.MinWidth = 140;
            button.HorizontalContentAlignment = HorizontalAlignment.Stretch;

            // In medium-size mode, auto sizing is turned off and the height is pinned to 30 with
            // centred content; otherwise IsAutoSize keeps its default.
            if (ImageHelper.UseMediumSizeForMode)
                {
                button.IsAutoSize = false;
                button.Height = 30;
                button.VerticalContentAlignment = VerticalAlignment.Center;
                }

            // The screen tip follows the view model's ActiveTemplatePath through StringFormat.
            // When the path cannot be resolved (FallbackValue) or yields null (TargetNullValue),
            // the text is the same format filled with LABEL_None. That text is formatted here up
            // front, so both cases read like a normal tip with "none" as the template.
            var binding = new System.Windows.Data.Binding()
                {
                Source = itemVM,
                Path = new PropertyPath("ActiveTemplatePath"),
                FallbackValue = string.Format(Resources.TemplatePicker_ToolTipFormat, Resources.LABEL_None),
                TargetNullValue = string.Format(Resources.TemplatePicker_ToolTipFormat, Resources.LABEL_None),
                StringFormat = Resources.TemplatePicker_ToolTipFormat
                };

            // ScreenTip.DescriptionProperty is a Telerik attached property, so this binding drives
            // the button's screen-tip description and not its Text.
            button.SetBinding(ScreenTip.DescriptionProperty, binding);

            return button;
            }

        /// <summary>
        /// Creates the level picker from data.
        /// </summary>
        /// <param name="buttonVm">The button vm.</param>
        /// <returns>RadRibbonDropDownButton.</returns>
        private RadRibbonDropDownButton CreateLevelPickerFromData(IRibbonItemViewModel buttonVm)
            {
            // Built like the template picker but named "LevelPicker" and 174 wide; the helper runs
            // before the fixed settings, so those settings take precedence.
            RadRibbonDropDownButton button = new LevelRadRibbonDropDownButton();
            if (button == null) return null;

            button.DataContext = buttonVm;
            RibbonComponentHelper.SetRadRibbonDropDownButtonPropertiesFromVM(button, buttonVm);

            button.Text = string.Empty;
            button.Size = ButtonSize.Medium;
            button.Name = "LevelPicker";
            button.Width = 174;
            button.MinWidth = 174;
            button.HorizontalContentAlignment = HorizontalAlignment.Stretch;

            // The same medium-mode rule as the template picker applies: auto sizing off, height
            // 30, content centred.
            if (ImageHelper.UseMediumSizeForMode)
                {
                button.IsAutoSize = false;
                button.Height = 30;
                button.VerticalContentAlignment = VerticalAlignment.Center;
                }

            // The screen tip formats the two-step path ActiveLevel.DisplayName into
            // LevelPicker_ToolTipFormat. No fallback or null text is set, unlike the template
            // picker.
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding()
                {
                Source = buttonVm,
                Path = new PropertyPath("ActiveLevel.DisplayName"),
                StringFormat = Resources.LevelPicker_ToolTipFormat
                };
            button.SetBinding(ScreenTip.DescriptionProperty, binding);

            return button;
            }

        /// <summary>
        /// Creates the color picker from data.
        /// </summary>
        /// <param name="itemVm">The item vm.</param>
        /// <returns>RadRibbonDropDownButton.</returns>
        private RadRibbonDropDownButton CreateColorPickerFromData(IRibbonItemViewModel itemVm)
            {
            // The color button is constructed with a typed view model, so anything that is not a
            // RibbonColorPickerViewModel, null included, returns null.
            var vm = itemVm as RibbonColorPickerViewModel;
            if (vm == null)
                return null;

            RadRibbonDropDownButton button = new ColorRadRibbonDropDownButton(vm);
            if (button == null)
                return null;

            button.DataContext = vm;
            // This uses the RadDropDownButton variant of the helper rather than the
            // RadRibbonDropDownButton one the other pickers use. Text is not cleared and no screen
            // tip is bound.
            RibbonComponentHelper.SetRadDropDownButtonPropertiesFromVM(button, vm);

            button.Name = "ColorPicker";
            button.Width = 72;
            button.MinWidth = 72;
            button.HorizontalContentAlignment = HorizontalAlignment.Stretch;

            button.Size = ButtonSize.Medium;
            // Auto sizing is the inverse of medium mode: on normally, off when
            // UseMediumSizeForMode is true, and no fixed height is set here.
            button.IsAutoSize = !ImageHelper.UseMediumSizeForMode;

            return button;
            }

        /// <summary>Creates the line style picker from data.</summary>
        /// <param name="itemVm">The item vm.</param>
        /// <returns>RadRibbonDropDownButton.</returns>
        private RadRibbonDropDownButton CreateLineStylePickerFromData(IRibbonItemViewModel itemVm)
            {
            // This button is given no Name, unlike the template, level and color pickers.
            RadRibbonDropDownButton button = new LineStyleRadRibbonDropDownButton();
            if (button == null)
                return null;

            button.DataContext = itemVm;
            RibbonComponentHelper.SetRadRibbonDropDownButtonPropertiesFromVM(button, itemVm);

            button.Width = 72;
            button.MinWidth = 72;
            button.HorizontalContentAlignment = HorizontalAlignment.Stretch;

            button.Size = ButtonSize.Medium;
            button.IsAutoSize = !ImageHelper.UseMediumSizeForMode;

            // The screen tip binds to the button itself, not to the view model, so whatever text
            // LineStyleRadRibbonDropDownButton shows is fed into LineStylePicker_ToolTipFormat and
            // updates with it.
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding()
                {
                Source = button,
                Path = new PropertyPath("Text"),
                StringFormat = Resources.LineStylePicker_ToolTipFormat
                };
            button.SetBinding(ScreenTip.DescriptionProperty, binding);

            return button;
            }

        /// <summary>
        /// Creates the line weight picker from data.
        /// </summary>
        /// <param name="itemVm">The item vm.</param>
        /// <returns>RadRibbonDropDownButton.</returns>
        private RadRibbonDropDownButton CreateLineWeightPickerFromData(IRibbonItemViewModel itemVm)
            {
            // A width of 62 matches the priority, transparency and element class pickers.
            RadRibbonDropDownButton button = new LineWeightRadRibbonDropDownButton();
            if (button == null)
                return null;

            button.DataContext = itemVm;
            RibbonComponentHelper.SetRadRibbonDropDownButtonPropertiesFromVM(button, itemVm);

            button.Width = 62;
            button.MinWidth = 62;
            button.HorizontalContentAlignment = HorizontalAlignment.Stretch;

            button.Size = ButtonSize.Medium;
            // Only the line weight picker sets CollapseToSmall to Never, so it does not collapse
            // to the small size when the ribbon shrinks.
            button.CollapseToSmall = CollapseThreshold.Never;
            button.IsAutoSize = !ImageHelper.UseMediumSizeForMode;

            // Same self-binding as the line style picker: the button's own Text fills
            // LineWeightPicker_ToolTipFormat.
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding()
                {
                Source = button,
                Path = new PropertyPath("Text"),
                StringFormat = Resources.LineWeightPicker_ToolTipFormat
                };
            button.SetBinding(ScreenTip.DescriptionProperty, binding);

            return button;
            }

        /// <summary>
        /// Creates the priority picker from data.
        /// </summary>
        /// <param name="itemVm">The item vm.</param>
        /// <returns>RadRibbonDropDownButton.</returns>
        private RadRibbonDropDownButton CreatePriorityPickerFromData(IRibbonItemViewModel itemVm)
            {
            // The priority, transparency and element class factories share this shape: 62 wide,
            // medium size, auto sizing off in medium mode, and fixed icons in place of a bound
            // screen tip.
            RadRibbonDropDownButton button = new PriorityRadRibbonDropDownButton();
            if (button == null)
                return null;

            button.DataContext = itemVm;
            RibbonComponentHelper.SetRadRibbonDropDownButtonPropertiesFromVM(button, itemVm);

            button.Size = ButtonSize.Medium;
            button.MinWidth = 62;
            button.Width = 62;
            button.HorizontalContentAlignment = HorizontalAlignment.Stretch;
            button.IsAutoSize = !ImageHelper.UseMediumSizeForMode;

            // The small icon is requested at ImageHelper.SmallSizeForMode and the large one at
            // GetIconImageSource's default size, both under the key "Priority".
            button.SmallImage = ImageHelper.GetIconImageSource("Priority", ImageHelper.SmallSizeForMode);
            button.LargeImage = ImageHelper.GetIconImageSource("Priority");

            return button;
            }

        /// <summary>
        /// Creates the transparency picker from data.
        /// </summary>
        /// <param name="itemVm">The item vm.</param>
        /// <returns>RadRibbonDropDownButton.</returns>
        private RadRibbonDropDownButton CreateTransparencyPickerFromData(IRibbonItemViewModel itemVm)
            {
            RadRibbonDropDownButton button = new TransparencyRadRibbonDropDownButton();
            if (button == null)
                return null;

            button.DataContext = itemVm;
            RibbonComponentHelper.SetRadRibbonDropDownButtonPropertiesFromVM(button, itemVm);

            button.Size = ButtonSize.Medium;
            button.MinWidth = 62;
            button.Width = 62;
            button.HorizontalContentAlignment = HorizontalAlignment.Stretch;
            button.IsAutoSize = !ImageHelper.UseMediumSizeForMode;

            // Same icon pair as the priority picker, under the key "Transparency".
            button.SmallImage = ImageHelper.GetIconImageSource("Transparency", ImageHelper.SmallSizeForMode);
            button.LargeImage = ImageHelper.GetIconImageSource("Transparency");

            return button;
            }

        /// <summary>
        /// Creates the element class picker from data.
        /// </summary>
        /// <param name="itemVm">The item vm.</param>
        /// <returns>RadRibbonDropDownButton.</returns>
        private RadRibbonDropDownButton CreateElementClassPickerFromData(IRibbonItemViewModel itemVm)
            {
            RadRibbonDropDownButton button = new ElementClassRadRibbonDropDownButton();
            if (button == null)
                return null;

            button.DataContext = itemVm;
            RibbonComponentHelper.SetRadRibbonDropDownButtonPropertiesFromVM(button, itemVm);

            button.Size = ButtonSize.Medium;
            button.MinWidth = 62;
            button.Width = 62;
            button.HorizontalContentAlignment = HorizontalAlignment.Stretch;
            button.IsAutoSize = !ImageHelper.UseMediumSizeForMode;

            // The key "ElementClass" is used for both the small and the large image.
            button.SmallImage = ImageHelper.GetIconImageSource("ElementClass", ImageHelper.SmallSizeForMode);
            button.LargeImage = ImageHelper.GetIconImageSource("ElementClass");

            return button;
            }

        /// <summary>Creates the drop down button from view model.</summary>
        /// <param name="item">The item view model.</param>
        /// <returns>Telerik.Windows.Controls.RadDropDownButton.</returns>
        public override RadDropDownButton CreateDropDownButtonFromViewModel(IRibbonItemViewModel item)
            {
            // Dispatch here uses == on strings, which compares ordinally like the Equals calls
            // above. Each name maps to its own private factory, an unknown name returns null, and
            // the names must match those in RegisterDropDownButtonDefinitions.
            if (item.Name == "ElementTemplatePicker")
                return CreateElementTemplatePickerFromData(item);

            if (item.Name == "LevelPicker")
                return CreateLevelPickerFromData(item);

            if (item.Name == "LineStylePicker")
                return CreateLineStylePickerFromData(item);

            if (item.Name == "LineWeightPicker")
                return CreateLineWeightPickerFromData(item);

            if (item.Name == "TransparencyPicker")
                return CreateTransparencyPickerFromData(item);

            if (item.Name == "PriorityPicker")
                return CreatePriorityPickerFromData(item);

            // The color picker is tested late, but the order does not change the result because
            // every name is distinct.
            if (item.Name == "ColorPicker")
                return CreateColorPickerFromData(item);

            if (item.Name == "ElementClassPicker")
                return CreateElementClassPickerFromData(item);

            return null;
            }

        /// <summary>Registers the tab definitions.</summary>
        /// <returns>System.Collections.Generic.List<Bentley.MstnPlatformNET.Ribbon.Models.RibbonTabDefinition>.</returns>
        public override IList<RibbonTabDefinition> RegisterTabDefinitions()
            {
            // Exactly one tab is registered, the root task tab.
            var tabDefinitionList = new List<RibbonTabDefinition>();


            // Hidden and NotCustomizable are combined with a bitwise or, so the tab definition
            // carries both flags.
            var rootTasksDef = new RibbonTabDefinition("Mstn.System.DgnlibTasks") { CustomizationFlags = Bentley.MstnPlatformNET.Ribbon.Models.CustomizationProcessingFlags.Hidden | Bentley.MstnPlatformNET.Ribbon.Models.CustomizationProcessingFlags.NotCustomizable };

            // The visibility spec is created before the id is added, since FeatureAspectIds
            // belongs to that spec.
            rootTasksDef.VisibilitySpec = new ItemVisibilitySpec();
            // A single feature aspect id is attached to the tab's visibility spec.
            rootTasksDef.VisibilitySpec.FeatureAspectIds.Add(-1598362443);
            rootTasksDef.Label = Resources.InitialTaskTab_Label;
            tabDefinitionList.Add(rootTasksDef);


            return tabDefinitionList;
            }

        /// <summary>Creates the tab view model from definition.</summary>
        /// <param name="def">The definition.</param>
        /// <param name="context">The context.</param>
        /// <returns>IRibbonItemViewModel.</returns>
        public override IRibbonItemViewModel CreateTabViewModelFromDefinition(RibbonTabDefinition def, ViewModelContext context)
            {
            // Builds the task tree view model and stores context.RootWorkflow under
            // TASKTAB_RootWorkflow. The control step later receives only the view model and must
            // read the workflow back from its extended data.
            if (def.Name.Equals("Mstn.System.DgnlibTasks"))
                {
                TaskTreeViewModel vm = TaskTreeViewModel.CreateFromDefinition(def);
                vm.AddExtendedData(TASKTAB_RootWorkflow, context.RootWorkflow);
                return vm;
                }

            // Other tab names return null from this provider.
            return null;
            }

        /// <summary>Creates a Rad Ribbon tab from the view model.</summary>
        /// <param name="tabVM">The view model.</param>
        /// <returns>Telerik.Windows.Controls.RadRibbonTab.</returns>
        public override RadRibbonTab CreateTabFromViewModel(IRibbonItemViewModel tabVM)
            {
            // Only the "Mstn.System.DgnlibTasks" case builds a tab; that name must agree with
            // RegisterTabDefinitions and CreateTabViewModelFromDefinition.
            string tabName = tabVM.Name;
            switch (tabName)
                {
                case "Mstn.System.DgnlibTasks":

                    // The view model must be a RibbonTabViewModel, otherwise no tab is made.
                    var mstnVm = tabVM as RibbonTabViewModel;
                    if (mstnVm == null)
                        return null;

                    // rootWf stays null when the key is absent or the stored object is not a
                    // WorkflowViewModel, and CreateTaskTab is then called with null.
                    WorkflowViewModel rootWf = null;
                    object wfobj;
                    if (mstnVm.TryGetExtendedData(out wfobj, TASKTAB_RootWorkflow))
                        rootWf = wfobj as WorkflowViewModel;

                    return TaskRibbonTab.CreateTaskTab(mstnVm, rootWf);

                default:
                    return null;
                }
            }
        }
    }
