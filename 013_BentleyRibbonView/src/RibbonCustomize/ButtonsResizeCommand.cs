/*
 * Provides WPF commands that resize the buttons inside a selected ribbon group in the customize
 * dialog. Each concrete subclass fixes a ButtonResizeType in its constructor. Execute checks that
 * the parameter is an unlocked group and dispatches on that type to SetToSpecificSize or
 * AutoSizeButtons. When any button changed, it marks the group and the parent dialog view model
 * dirty. CanExecute applies the same group test, and WPF's CommandManager decides when that test
 * is run again.
 */
using System;
using System.Windows.Input;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.Models;

namespace Bentley.RibbonView.RibbonCustomize
{
    /// <summary>
    /// All behaviour lives in this base class, and subclasses differ only in the ButtonResizeType
    /// they pass up.
    /// </summary>
    abstract class ButtonsResizeCommand : ICommand
    {
        public OptionsWindowViewModel ParentDialogVm { get; set; }
        /// <summary>
        /// This is chosen once at construction and Execute switches on it; a value outside the four
        /// handled cases changes nothing.
        /// </summary>
        ButtonResizeType m_resizeType;
        public ButtonsResizeCommand(OptionsWindowViewModel parentVm, ButtonResizeType resizeType)
        {
            ParentDialogVm = parentVm;
            m_resizeType = resizeType;
        }

        /// <summary>
        /// Returns true only for a non-null RibbonComponentSpec whose type is Group and whose
        /// contents AddCommand does not report as locked, so any other selection disables the
        /// command.
        /// </summary>
        static bool IsRibbonGroup(object parameter)
        {
            if (parameter == null || !(parameter is RibbonComponentSpec))
                return false;
            
            RibbonComponentSpec selectedItem = parameter as RibbonComponentSpec;

            if (selectedItem.RibbonComponentType != RibbonComponentType.Group || AddCommand.IsTargetContainersContentsLocked(selectedItem))
                return false;

            return true;
        }

        public bool CanExecute(object parameter)
        {
            return IsRibbonGroup(parameter);
        }

        /// <summary>
        /// Because the event forwards to CommandManager.RequerySuggested, WPF re-runs CanExecute on
        /// its own requery cycles, such as after input or focus changes, and this class never
        /// raises the event itself.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// Sets every eligible child to the one size and returns whether any of them actually
        /// changed. Items already at that size are left untouched and are not marked dirty.
        /// Children whose flags include NoReadOnly, or whose source cannot take a button size, are
        /// skipped.
        /// </summary>
        bool SetToSpecificSize(RibbonComponentSpec selectedGroupItem, RibbonButtonSize size)
        {
            bool dirty = false;
            foreach (RibbonComponentSpec item in selectedGroupItem.Items)
            {
                if (!RibbonHelper.CustomizationFlagSet(item.CustomizationFlags, CustomizationProcessingFlags.NoReadOnly))
                {
                    if (item.Source is Bentley.MstnPlatformNET.Ribbon.Models.ISupportsButtonSizeParams)
                    {
                        ISupportsButtonSizeParams source = item.Source as ISupportsButtonSizeParams;
                        if (size != source.Size)
                        {
                            source.Size = size;
                            item.IsDirty = true;
                            dirty = true;
                        }
                    }
                    
                }
            }

            return dirty;
        }

        /// <summary>
        /// Sizes buttons so that a leading run is Large and the rest are Small. The first pass
        /// counts the eligible buttons, and the run length is count % 3, with 0 turned into 3. For
        /// example, 7 buttons give 1 Large and 6 Small, 8 give 2 Large and 6 Small, and 6 give 3
        /// Large and 3 Small. Returns whether any size changed.
        /// </summary>
        bool AutoSizeButtons(RibbonComponentSpec selectedGroupItem)
        {
            bool dirty = false;
            int val, count = 0;
            foreach (RibbonComponentSpec item in selectedGroupItem.Items)
            {
                if (!RibbonHelper.CustomizationFlagSet(item.CustomizationFlags, CustomizationProcessingFlags.NoReadOnly))
                {
                    if (item.Source is Bentley.MstnPlatformNET.Ribbon.Models.ISupportsButtonSizeParams)
                    {
                        count++;
                    }
                }
            }
            val = count;
            if (count < 9)
            {
                val = count;
            }

            val = count % 3;
            if (val == 0)   // multiple of 3, then start with largest = 3
            {
                val = 3;
            }

            // This pass uses the same filter as the counting pass, so val counts down over exactly
            // the counted buttons, in Items order.
            foreach (RibbonComponentSpec item2 in selectedGroupItem.Items)
            {
                if (!RibbonHelper.CustomizationFlagSet(item2.CustomizationFlags, CustomizationProcessingFlags.NoReadOnly))
                {
                    ISupportsButtonSizeParams source = item2.Source as ISupportsButtonSizeParams;
                    if (source != null)
                    {
                        if (val > 0)
                        {
                            if(source.Size != RibbonButtonSize.Large)
                            {
                                source.Size = RibbonButtonSize.Large;
                                item2.IsDirty = true;
                                dirty = true;
                            }
                            val--;
                        }
                        else
                        {
                            if(source.Size != RibbonButtonSize.Small)
                            {
                                source.Size = RibbonButtonSize.Small;
                                item2.IsDirty = true;
                                dirty = true;
                            }
                        }
                    }
                }
            }

            return dirty;
        }

        /// <summary>
        /// Repeats the CanExecute checks because Execute can be invoked without a prior CanExecute
        /// call; an invalid parameter makes it return silently.
        /// </summary>
        public virtual void Execute(object parameter)
        {
            if (parameter == null || !(parameter is RibbonComponentSpec))
                return;

            RibbonComponentSpec selectedItem = parameter as RibbonComponentSpec;

            if (selectedItem.RibbonComponentType != RibbonComponentType.Group || AddCommand.IsTargetContainersContentsLocked(selectedItem))
                return;

            bool ret = false;
            switch (m_resizeType)
            {
                case ButtonResizeType.AllLarge:
                    ret = SetToSpecificSize(selectedItem, RibbonButtonSize.Large);
                    break;
                case ButtonResizeType.AllMedium:
                    ret = SetToSpecificSize(selectedItem, RibbonButtonSize.Medium);
                    break;
                case ButtonResizeType.AllSmall:
                    ret = SetToSpecificSize(selectedItem, RibbonButtonSize.Small);
                    break;
                case ButtonResizeType.Auto:
                    ret = AutoSizeButtons(selectedItem);
                    break;
            }
            // Dirty flags are raised only when a size really changed, so repeating the same
            // command on an already-sized group leaves the dialog clean.
            if (ret)
            {
                selectedItem.IsDirty = true;
                ParentDialogVm.IsDirty = true;
            }
        }
    }
    /// <summary>
    /// Each subclass only binds a resize mode, so four distinct command objects share one
    /// implementation.
    /// </summary>
    class AllButtonsLargeCommand : ButtonsResizeCommand
    {
        public AllButtonsLargeCommand(OptionsWindowViewModel parentVm) : base(parentVm, ButtonResizeType.AllLarge) { }
    }
    class AllButtonsMediumCommand : ButtonsResizeCommand
    {
        public AllButtonsMediumCommand(OptionsWindowViewModel parentVm) : base(parentVm, ButtonResizeType.AllMedium) { }
    }
    class AllButtonsSmallCommand : ButtonsResizeCommand
    {
        public AllButtonsSmallCommand(OptionsWindowViewModel parentVm) : base(parentVm, ButtonResizeType.AllSmall) { }
    }
    class AutoSizeButtonsCommand : ButtonsResizeCommand
    {
        public AutoSizeButtonsCommand(OptionsWindowViewModel parentVm) : base(parentVm, ButtonResizeType.Auto) { }
    }
}
