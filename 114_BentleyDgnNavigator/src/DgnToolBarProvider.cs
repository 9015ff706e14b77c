/*
 * Builds toolbars as lists of command items for two kinds of callers, and later changes those
 * items in place. GetToolBars reads the caller's extended parameters to choose between two
 * toolbars. The first is a viewport toolbar with navigation, a rotate dropdown, zoom, view
 * history, measure, print, markup and save, plus items from other toolbar providers. The second is
 * a three-button toolbar for highlighting, zooming and isolating items. Each toolbar is built once
 * per session and stored in the session under "DgnViewportToolbar" or "DgnECBToolbar". The static
 * helpers find items in those stored arrays by command id and change their visibility, enabled
 * state, label or image, so GetToolBars must run for a session before they have any effect. Static
 * flags shared by all instances decide which optional buttons are created.
 */
using System;
using Bentley.Collections;
using Bentley.ECSystem.Session;
using System.Reflection;
using System.Resources;
using Bentley.EC.AbstractUI;
using System.Drawing;
using Bentley.ECSystem.Repository;
using Bentley.Exceptions;
using Bentley.UI.Attributes;
using Bentley.ECSystem.Extensibility;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.DgnPlatformNET.DgnEC;

namespace Bentley.DgnNavigator
    {
    #region DgnToolBarProvider class
    /// <summary>
    /// Implements support for viewport tool bar.
    /// This class is loaded at application startup by the ECExtensionloader, and implements the following interfaces:
    /// 
    /// Bentley.EC.AbstractUI.IECToolBarProvider
    /// Bentley.ECObjects.IECNamed
    /// 
    /// </summary>
    [ECExtension]
    public partial class DgnToolBarProvider : IECToolBarProvider, IECNamed
        {
        #region Constant Declarations
        /// <summary>
        /// Image ids do two jobs: they are the resource names loaded with GetObject in
        /// GetParametersWithImage, and they are the keys under which the resulting bitmap is stored
        /// in an item's parameters.
        /// </summary>
        internal static string IMAGE_ID_ZOOMITEMS = "ZoomItems";
        internal static string IMAGE_ID_ISOLATEITEMS = "IsolateItems";
        internal static string IMAGE_ID_HIGHLIGHTITEMS = "HighlightItems";

        private static string IMAGE_ID_SELECT = "Select";
        private static string IMAGE_ID_WALK = "Walk";
        private static string IMAGE_ID_FLY = "Fly";
        private static string IMAGE_ID_ZOOM = "Zoom";
        private static string IMAGE_ID_FIT = "Fit";
        private static string IMAGE_ID_WINDOWAREA = "WindowArea";
        private static string IMAGE_ID_PAN = "Pan";
        private static string IMAGE_ID_VIEWNEXT = "ViewNext";
        private static string IMAGE_ID_VIEWPREVIOUS = "ViewPrevious";
        private static string IMAGE_ID_MEASURE = "Measure";
        private static string IMAGE_ID_PRINT = "Print";

        private static string IMAGE_ID_CREATEMARKUP = "ShowMarkup";
        private static string IMAGE_ID_SAVE = "Save";

        /// <summary>
        /// Compared with ECToolBarInfo.ProviderName to detect a viewport-toolbar request, returned
        /// by Name and DisplayLabel, and used as the name of every list this class builds.
        /// </summary>
        private static string PROVIDER_NAME = "Bentley.DGNECPlugin.DgnToolBarProvider";

        /// <summary>
        /// Command ids are matched with ordinal string equality against AUICommandItem.CommandId in
        /// GetCommandItem, UpdateToolbarCommands and the Is...Command predicates.
        /// </summary>
        internal static string COMMAND_ID_SELECT = "DgnToolBarProvider_Select";
        internal static string COMMAND_ID_ZOOM = "DgnToolBarProvider_Zoom";
        internal static string COMMAND_ID_WALK = "DgnToolBarProvider_Walk";
        internal static string COMMAND_ID_FLY = "DgnToolBarProvider_Fly";
        internal static string COMMAND_ID_WINDOWAREA = "DgnToolBarProvider_WindowArea";
        internal static string COMMAND_ID_FIT = "DgnToolBarProvider_Fit";
        internal static string COMMAND_ID_ROTATE = "DgnToolBarProvider_Rotate";
        internal static string COMMAND_ID_PAN = "DgnToolBarProvider_Pan";
        internal static string COMMAND_ID_VIEWNEXT = "DgnToolBarProvider_ViewNext";
        internal static string COMMAND_ID_VIEWPREVIOUS = "DgnToolBarProvider_ViewPrevious";
        internal static string COMMAND_ID_MEASURE = "DgnToolBarProvider_Measure";
        internal static string COMMAND_ID_PRINT = "DgnToolBarProvider_Print";

        internal static string COMMAND_ID_ISOLATEITEMS = "DgnToolBarProvider_IsolateItems";
        internal static string COMMAND_ID_HIGHLIGHTITEMS = "DgnToolBarProvider_HighlightItems";
        internal static string COMMAND_ID_ZOOMITEMS = "DgnToolBarProvider_ZoomItems";

        /// <summary>
        /// The camera command keeps one id, while its image, label and tooltip switch between the
        /// show and hide resources listed below.
        /// </summary>
        internal static string COMMAND_ID_CAMERA = "DgnToolBarProvider_Camera";
        internal static string COMMAND_ID_ROTATE_TOPVIEW = "DgnToolBarProvider_RotateTopView";
        internal static string COMMAND_ID_ROTATE_FRONTVIEW = "DgnToolBarProvider_RotateFrontView";
        internal static string COMMAND_ID_ROTATE_RIGHTVIEW = "DgnToolBarProvider_RotateRightView";
        internal static string COMMAND_ID_ROTATE_ISOMETRICVIEW = "DgnToolBarProvider_RotateIsometricView";
        internal static string COMMAND_ID_ROTATE_BOTTOMVIEW = "DgnToolBarProvider_RotateBottomView";
        internal static string COMMAND_ID_ROTATE_BACKVIEW = "DgnToolBarProvider_RotateBackView";
        internal static string COMMAND_ID_ROTATE_LEFTVIEW = "DgnToolBarProvider_RotateLeftView";
        internal static string COMMAND_ID_ROTATE_RIGHTISOMETRICVIEW = "DgnToolBarProvider_RotateRightIsometricView";

        /// <summary>
        /// Save and SaveAs are children of one dropdown whose own id is COMMAND_ID_SAVE, so a
        /// lookup for that id reaches the group rather than the child.
        /// </summary>
        internal static string COMMAND_ID_CREATEMARKUP = "DgnToolBarProvider_CreateMarkup";
        internal static string COMMAND_ID_SAVE = "DgnToolBarProvider_Save";
        internal static string COMMAND_ID_SAVEAS = "DgnToolBarProvider_SaveAs";

        /// <summary>
        /// The rotate image ids are passed to CreateSubItem, which only loads an image when the id
        /// is not null.
        /// </summary>
        internal static string IMAGE_ID_ROTATE = "Rotate";
        internal static string IMAGE_ID_ROTATETOPVIEW = "RotateTopView";
        internal static string IMAGE_ID_ROTATEFRONTVIEW = "RotateFrontView";
        internal static string IMAGE_ID_ROTATERIGHTVIEW = "RotateRightView";
        internal static string IMAGE_ID_ROTATEISOMETRICVIEW = "RotateIsometricView";
        internal static string IMAGE_ID_ROTATEBOTTOMVIEW = "RotateBottomView";
        internal static string IMAGE_ID_ROTATEBACKVIEW = "RotateBackView";
        internal static string IMAGE_ID_ROTATELEFTVIEW = "RotateLeftView";
        internal static string IMAGE_ID_ROTATERIGHTISOMETRICVIEW = "RotateRightIsometricView";

        internal static string IMAGE_ID_SHOW_CAMERA = "CameraShow";
        internal static string IMAGE_ID_HIDE_CAMERA = "CameraHide";

        #endregion


        /// <summary>
        /// One ResourceManager per instance, over the "LocalizableStrings" resources of this
        /// assembly; GetToolBars returns null if it is missing.
        /// </summary>
        private ResourceManager m_resourceManager;
        /// <summary>
        /// These flags are static, so they are shared by every instance and every session. Apart
        /// from the Markup and Printing setters, they only take effect when a toolbar is next built
        /// for a session that has none stored yet.
        /// </summary>
        private static bool s_toolbarVisible = true;
        /// <summary>
        /// Only EnableCommand reads this flag; while it is true, every EnableCommand call leaves
        /// its item disabled.
        /// </summary>
        private static bool s_readOnlyMode = false;
        private static bool s_selectElementsVisible = true;
        private static bool s_measureVisible = true;
        private static bool s_markupEnabled = true;
        private static bool s_printingEnabled = true;        
        /// <summary>
        /// Last session passed to GetToolBars; used when asking other providers for items and by
        /// EnableMarkup and EnablePrinting, which return early while it is null.
        /// </summary>
        private ECSession m_session = null;

        #region Private methods

        // Check if service client is requesting a constructed toolbar
        private static bool IsRequestingDgnViewportToolbar (IExtendedParameters extendedParameters)
        {
            // Get the service client that will receive toolbars
            if (extendedParameters == null)
                return false;

            // The key must hold an ECToolBarInfo array; if it is missing or cannot be read as that
            // type, the caller is not asking for this toolbar.
            ECToolBarInfo[] infos;
            if (!extendedParameters.TryGetValueAs("IECToolBarProviders", out infos))
                return false;

            // One entry with this provider's name is enough; the order and other entries do not
            // matter.
            foreach (ECToolBarInfo info in infos)
                if (info.ProviderName == PROVIDER_NAME)
                    return true;

            return false;
        }

        // Get the viewport tool bar
        private AUICommandItemList[] GetDgnViewportToolbar(IExtendedParameters extendedParameters)
            {
            // This writes into the caller's own parameter object. The same object is then passed
            // to GetParametersWithImage for most items, so it collects every image added under its
            // image id.
            if (null != extendedParameters)
                extendedParameters["CustomToolTipKey"] = true;

            // Create a new command item list
            AUICommandItemList retVal = 
                new AUICommandItemList(PROVIDER_NAME, "");

            // Select and its trailing separator appear only when the static flag was true at build
            // time; toggling it later does not change a stored toolbar.
            if (s_selectElementsVisible)
                {
                retVal.Add(new AUICommandItem(
                                    COMMAND_ID_SELECT,
                                    GetParametersWithImage(extendedParameters, IMAGE_ID_SELECT, m_resourceManager, null, null),
                                    m_resourceManager.GetString("Toolbar_Select"),
                                    m_resourceManager.GetString("ToolTip_Select"),
                                    IMAGE_ID_SELECT,
                                    false, true, true));
                retVal.Add(new AuiCommandSeparator());
                }

            retVal.Add(new AUICommandItem(COMMAND_ID_PAN, 
                                        GetParametersWithImage(extendedParameters,IMAGE_ID_PAN, m_resourceManager, null, null), 
                                        m_resourceManager.GetString ("Toolbar_Pan"), 
                                        m_resourceManager.GetString ("ToolTip_Pan"), 
                                        IMAGE_ID_PAN, 
                                        false, 
                                        true,         // enabled
                                        true));

            // The Info icon is turned into a bitmap that Walk, Fly and the Rotate group share as
            // their footer image; if the resource is missing, imageInfo stays null and those
            // footers get no image.
            Icon iconInfoTemp = (Icon)m_resourceManager.GetObject("Info");
            Image imageInfo = null;
            if (null != iconInfoTemp)
                {
                // ToBitmap makes a separate bitmap, so the icon can be disposed right away while
                // the bitmap lives on in the items' parameters.
                imageInfo = iconInfoTemp.ToBitmap();
                iconInfoTemp.Dispose();
                }
                
            // Walk and Fly pass null parameters and so get fresh objects. Footer keys are written
            // with the indexer, so sharing one object would let Fly's footer text overwrite
            // Walk's.
            retVal.Add(new AUICommandItem(
                            COMMAND_ID_WALK,
                            GetParametersWithImage (null, IMAGE_ID_WALK, m_resourceManager, "ToolTip_WalkInfo", imageInfo), 
                            m_resourceManager.GetString("Toolbar_Walk"), 
                            m_resourceManager.GetString("ToolTip_Walk"), 
                            IMAGE_ID_WALK, false, true, true));

            retVal.Add(new AUICommandItem(
                            COMMAND_ID_FLY, 
                            GetParametersWithImage (null, IMAGE_ID_FLY, m_resourceManager, "ToolTip_FlyInfo", imageInfo), 
                            m_resourceManager.GetString("Toolbar_Fly"), 
                            m_resourceManager.GetString("ToolTip_Fly"), 
                            IMAGE_ID_FLY, false, true, true));

            // The app setting is read once per build. It picks the hide or show image, label and
            // tooltip, and it also feeds the last constructor argument, which the print and markup
            // items fill with their visibility flags.
            bool cameraVisible = AppConfigManager.GetAppSetting(AppConfigValue.ShowCameraButton);
            retVal.Add(new AUICommandItem(
                        COMMAND_ID_CAMERA,
                        GetParametersWithImage(null, cameraVisible ? IMAGE_ID_HIDE_CAMERA : IMAGE_ID_SHOW_CAMERA, m_resourceManager, null, null),
                        m_resourceManager.GetString(cameraVisible ? "Toolbar_CameraHide" : "Toolbar_CameraShow"),
                        m_resourceManager.GetString(cameraVisible ? "ToolTip_CameraHide" : "ToolTip_CameraShow"),
                        cameraVisible ? IMAGE_ID_HIDE_CAMERA : IMAGE_ID_SHOW_CAMERA,
                        false, true, cameraVisible));

            // The rotate group is created with no parent; its first child repeats
            // COMMAND_ID_ROTATE, so Items[0] is a plain Rotate entry that UpdateToolbarCommands
            // uses when switching to 2D.
            AUICommandItem GroupRotate = CreateSubItem(null, COMMAND_ID_ROTATE,
                        "Toolbar_Rotate", "ToolTip_Rotate",
                        IMAGE_ID_ROTATE, "ToolTip_RotateInfo", imageInfo);
            // Each child gets its own CommandArgs holding both the child and the group under
            // DgnCommandExecutor keys, so code receiving a child's arguments can reach its group.
            GroupRotate.Items.Add (CreateSubItem(GroupRotate, COMMAND_ID_ROTATE, 
                        "Toolbar_Rotate", "ToolTip_Rotate", IMAGE_ID_ROTATE, null, null));

            // Separators split the dropdown into three parts: plain rotate, then top, front, right
            // and isometric, then bottom, back, left and right isometric.
            GroupRotate.Items.Add(new AuiCommandSeparator());
            GroupRotate.Items.Add(CreateSubItem(GroupRotate, COMMAND_ID_ROTATE_TOPVIEW,
                "Dropdown_TopView", "Dropdown_TopView_Tip",
                IMAGE_ID_ROTATETOPVIEW, null, null));
            GroupRotate.Items.Add (CreateSubItem(GroupRotate, COMMAND_ID_ROTATE_FRONTVIEW,
                "Dropdown_FrontView", "Dropdown_FrontView_Tip",
                IMAGE_ID_ROTATEFRONTVIEW, null, null));
            GroupRotate.Items.Add (CreateSubItem(GroupRotate, COMMAND_ID_ROTATE_RIGHTVIEW,
                "Dropdown_RightView", "Dropdown_RightView_Tip",
                IMAGE_ID_ROTATERIGHTVIEW, null, null));
            GroupRotate.Items.Add (CreateSubItem(GroupRotate, COMMAND_ID_ROTATE_ISOMETRICVIEW,
                "Dropdown_IsometricView", "Dropdown_IsometricView_Tip",
                IMAGE_ID_ROTATEISOMETRICVIEW, null, null));

            GroupRotate.Items.Add(new AuiCommandSeparator());
            GroupRotate.Items.Add (CreateSubItem(GroupRotate, COMMAND_ID_ROTATE_BOTTOMVIEW,
                "Dropdown_BottomView", "Dropdown_BottomView_Tip",
                IMAGE_ID_ROTATEBOTTOMVIEW, null, null));
            GroupRotate.Items.Add (CreateSubItem(GroupRotate, COMMAND_ID_ROTATE_BACKVIEW,
                "Dropdown_BackView", "Dropdown_BackView_Tip",
                IMAGE_ID_ROTATEBACKVIEW, null, null));
            GroupRotate.Items.Add (CreateSubItem(GroupRotate, COMMAND_ID_ROTATE_LEFTVIEW,
                "Dropdown_LeftView", "Dropdown_LeftView_Tip",
                IMAGE_ID_ROTATELEFTVIEW, null, null));
            GroupRotate.Items.Add (CreateSubItem(GroupRotate, COMMAND_ID_ROTATE_RIGHTISOMETRICVIEW,
                "Dropdown_RightIsometricView", "Dropdown_RightIsometricView_Tip",
                IMAGE_ID_ROTATERIGHTISOMETRICVIEW, null, null));

            retVal.Add(GroupRotate);

            retVal.Add(new AuiCommandSeparator());

            // Zoom, WindowArea and Fit share the caller's parameter object, so each image id is
            // loaded only once into that object.
            retVal.Add (new AUICommandItem(COMMAND_ID_ZOOM, 
                                    GetParametersWithImage(extendedParameters, IMAGE_ID_ZOOM, m_resourceManager, null, null),
                                    m_resourceManager.GetString("Toolbar_Zoom"), 
                                    m_resourceManager.GetString("ToolTip_Zoom"), 
                                    IMAGE_ID_ZOOM, 
                                    false, 
                                    true,
                                    true));

            retVal.Add(new AUICommandItem(COMMAND_ID_WINDOWAREA, 
                                    GetParametersWithImage(extendedParameters, IMAGE_ID_WINDOWAREA, m_resourceManager, null, null), 
                                    m_resourceManager.GetString("Toolbar_WindowArea"), 
                                    m_resourceManager.GetString("ToolTip_WindowArea"), 
                                    IMAGE_ID_WINDOWAREA, 
                                    false, 
                                    true,         // enabled
                                    true));

            retVal.Add(new AUICommandItem(COMMAND_ID_FIT, 
                                    GetParametersWithImage(extendedParameters, IMAGE_ID_FIT, m_resourceManager, null, null), 
                                    m_resourceManager.GetString("Toolbar_Fit"), 
                                    m_resourceManager.GetString("ToolTip_Fit"), 
                                    IMAGE_ID_FIT, 
                                    false, 
                                    true,         // enabled
                                    true));

            retVal.Add (new AuiCommandSeparator());                

            // View previous and next start disabled; UpdateViewUndoRedoButtons turns them on once
            // there is view history to move through.
            retVal.Add(new AUICommandItem(COMMAND_ID_VIEWPREVIOUS, 
                                        GetParametersWithImage(extendedParameters, IMAGE_ID_VIEWPREVIOUS, m_resourceManager, null, null), 
                                        m_resourceManager.GetString("Toolbar_ViewPrevious"), 
                                        m_resourceManager.GetString("ToolTip_ViewPrevious"), 
                                        IMAGE_ID_VIEWPREVIOUS, 
                                        false, 
                                        false,        //disabled
                                        true));

            retVal.Add(new AUICommandItem(COMMAND_ID_VIEWNEXT,
                                        GetParametersWithImage(extendedParameters, IMAGE_ID_VIEWNEXT, m_resourceManager, null, null), 
                                        m_resourceManager.GetString("Toolbar_ViewNext"), 
                                        m_resourceManager.GetString("ToolTip_ViewNext"), 
                                        IMAGE_ID_VIEWNEXT, 
                                        false, 
                                        false,    // disabled
                                        true));

            // Measure and its leading separator are added only if the flag was true when this
            // toolbar was built.
            if (s_measureVisible)
                {
                retVal.Add (new AuiCommandSeparator());
            
                retVal.Add (new AUICommandItem(COMMAND_ID_MEASURE, 
                                            GetParametersWithImage(extendedParameters, IMAGE_ID_MEASURE, m_resourceManager, null, null), 
                                            m_resourceManager.GetString ("Toolbar_Measure"), 
                                            m_resourceManager.GetString ("ToolTip_Measure"), 
                                            IMAGE_ID_MEASURE, 
                                            false, 
                                            true,        // enabled
                                            true));
                }

            // Printing Button
            var printingSepItem = new AuiCommandSeparator();
            // The separator is always added and only hidden, so it stays just before the print
            // item where EnablePrinting looks for it at index - 1.
            printingSepItem.Visible = s_printingEnabled;
            retVal.Add (printingSepItem);

            // The print item is always created, and the flag only sets its visibility, so
            // PrintingEnabled can show it later without rebuilding.
            bool printingVisible = s_printingEnabled;
            retVal.Add(new AUICommandItem(
                                    COMMAND_ID_PRINT, 
                                    GetParametersWithImage(extendedParameters, IMAGE_ID_PRINT, m_resourceManager, null, null), 
                                    m_resourceManager.GetString ("Toolbar_Print"),
                                    m_resourceManager.GetString("ToolTip_Print"), 
                                    IMAGE_ID_PRINT, 
                                    false, 
                                    true,
                                    printingVisible));

            // Markup Button
            var markupSepItem = new AuiCommandSeparator();
            // This separator must come just before the markup item, because EnableMarkup toggles
            // whatever separator sits at the markup item's index - 1.
            markupSepItem.Visible = s_markupEnabled;
            retVal.Add (markupSepItem);
            bool markupVisible = s_markupEnabled;
            AUICommandItem cmdItem = new AUICommandItem (COMMAND_ID_CREATEMARKUP,
                                     GetParametersWithImage(extendedParameters, IMAGE_ID_CREATEMARKUP, m_resourceManager, null, null),
                                     m_resourceManager.GetString("Toolbar_CreateMarkup"), 
                                     m_resourceManager.GetString("ToolTip_CreateMarkup"), 
                                     IMAGE_ID_CREATEMARKUP, 
                                     false, 
                                     true,
                                     markupVisible);
            cmdItem.DisplayStyle = Bentley.EC.Controls.CommandItemDisplayStyle.Both; // a button group in another framework version
            retVal.Add (cmdItem);

            // Save / SaveAs Buttons
            Icon iconSaveTemp = (Icon)m_resourceManager.GetObject("IMAGE_ID_SAVE");
            // The resource named "IMAGE_ID_SAVE" is the literal string, not the value of the
            // constant. When GetObject returns null, imageInfo still holds the Info bitmap, which
            // then becomes the Save footer image.
            if (null != iconSaveTemp)
                {
                imageInfo = iconSaveTemp.ToBitmap();
                iconSaveTemp.Dispose();
                }
            AUICommandItem GroupSave = CreateSubItem(null, COMMAND_ID_SAVE,
                        "Toolbar_Save", "ToolTip_Save", IMAGE_ID_SAVE, 
                        "ToolTip_Save", imageInfo);
            // The Save group follows the markup flag so EnableMarkup can show and hide it together
            // with the markup button; it starts disabled.
            GroupSave.Visible = s_markupEnabled;
            GroupSave.Enabled = false;
            GroupSave.Items.Add(CreateSubItem(GroupSave, COMMAND_ID_SAVE,
                        "Toolbar_Save", "ToolTip_Save", IMAGE_ID_SAVE, null, null));
            // SaveAs has no image id, so CreateSubItem adds neither an image nor a footer to its
            // parameters.
            GroupSave.Items.Add(CreateSubItem(GroupSave, COMMAND_ID_SAVEAS, "Toolbar_SaveAs", "ToolTip_SaveAs", null, null, null));

            retVal.Add(GroupSave);

            // Get tool bar contributions from other services
            foreach (IECToolBarProvider provider in ExtensionDirectory.GetSharedImplementationsOf (typeof (IECToolBarProvider)))
                {
                // Providers without a name are skipped, as are this provider and the markup
                // provider. Skipping this one keeps the method from calling its own GetToolBars
                // again while the session cache entry is still unset.
                var provName = provider as IECNamed;
                if (null == provName || provName.Name == "Bentley.DGNECPlugin.DgnToolBarProvider" || provName.Name == "Bentley.DGNECPlugin.MarkupToolBarProvider")
                    continue;

                // Other providers receive the same parameter object, which already carries
                // CustomToolTipKey and the images added above.
                AUICommandItemList[] providerToolBars = provider.GetToolBars(m_session, extendedParameters);
                if (null == providerToolBars)
                    continue;

                // Every item from every list the other providers return is flattened into this
                // single list, after all of this provider's own items; null lists are ignored.
                foreach (AUICommandItemList cmdItemList in providerToolBars)
                    {
                    if (null == cmdItemList)
                        continue;
                    foreach (AUICommandItem cmdItem1 in cmdItemList)
                        {
                        retVal.Add(cmdItem1);
                        }
                    }
                }
            
            // A one-element array; the lookup helpers loop over arrays, so they also work if a
            // stored value holds more lists.
            return new AUICommandItemList[]{retVal};
            }

        // Check if service client is requesting an ECB toolbar
        private static bool IsRequestingECBToolbar (IExtendedParameters extendedParameters)
            {
            // ECB sets the key, EngineeringContentBrowserIdentificator, in the extendedParameters
            if (extendedParameters != null && extendedParameters.ContainsKey("EngineeringContentBrowserIdentificator"))
                return true;
            // Only whether the key is present matters; its value is never read.
            return false;
        }

        // Get the ECB toolbar
        private AUICommandItemList[] GetECBToolbar(IExtendedParameters extendedParameters)
            {
            // Mirrors the viewport toolbar: the flag is set on the caller's object, and the three
            // items below share that object for their images.
            if (null != extendedParameters)
                extendedParameters["CustomToolTipKey"] = true;

            // create a new command item list
            AUICommandItemList retVal = 
                new AUICommandItemList(PROVIDER_NAME, "");

            // These three items are read back by UpdateToolBarCommandsCheckedState through the
            // "DgnECBToolbar" session entry to drive highlight, isolate and zoom on the view
            // panel.
            retVal.Add(new AUICommandItem(
                            COMMAND_ID_HIGHLIGHTITEMS, 
                            GetParametersWithImage (extendedParameters, IMAGE_ID_HIGHLIGHTITEMS, m_resourceManager, null, null), 
                            m_resourceManager.GetString("Toolbar_Highlight"), 
                            m_resourceManager.GetString("ToolTip_Highlight"), 
                            IMAGE_ID_HIGHLIGHTITEMS, false, true, true));

            retVal.Add(new AUICommandItem(
                            COMMAND_ID_ZOOMITEMS, 
                            GetParametersWithImage (extendedParameters, IMAGE_ID_ZOOMITEMS, m_resourceManager, null, null), 
                            m_resourceManager.GetString("Toolbar_ZoomItems"), 
                            m_resourceManager.GetString("ToolTip_ZoomItems"), 
                            IMAGE_ID_ZOOMITEMS, false, true, true));

            retVal.Add(new AUICommandItem(
                            COMMAND_ID_ISOLATEITEMS, 
                            GetParametersWithImage (extendedParameters, IMAGE_ID_ISOLATEITEMS, m_resourceManager, null, null), 
                            m_resourceManager.GetString("Toolbar_Isolate"),
                            m_resourceManager.GetString("ToolTip_Isolate"), 
                            IMAGE_ID_ISOLATEITEMS, false, true, true));

            return new AUICommandItemList[1]{retVal};
            }

        // Create a subitem with click menu
        private AUICommandItem CreateSubItem(AUICommandItem commandItemParent, string commandId, string label,
                                            string toolTip, string imageId, 
                                            string footerToolTip, Image footerImage)
            {
            // Unlike the direct AUICommandItem calls, label and toolTip here are resource keys,
            // resolved here, and the item gets a fresh CommandArgs object rather than a shared
            // one.
            AUICommandItem ret = new AUICommandItem(commandId, 
                    m_resourceManager.GetString(label), m_resourceManager.GetString(toolTip), imageId, false, true, true);
            ret.CommandArgs = ExtendedParameters.Create ();

            // The footer tooltip and footer image are applied only through GetParametersWithImage,
            // so with a null imageId they are dropped as well.
            if (imageId != null)
                GetParametersWithImage (ret.CommandArgs, imageId, m_resourceManager, footerToolTip, footerImage);

            if (null != commandItemParent)
                ret.CommandArgs.Add(DgnCommandExecutor.KEY_PARENTAUICOMMANDITEM, commandItemParent);
            // The item stores a reference to itself in its own arguments, so whatever receives
            // CommandArgs can get back to the item.
            ret.CommandArgs.Add(DgnCommandExecutor.KEY_AUICOMMANDITEM, ret);

            return ret;
            }

        // Is the command a rotate command that is available in 2D views?
        private static bool Is2DRotateCommand(string commandId)
            {
            // In 2D views only plain rotate and the top view stay usable; every other view
            // orientation needs 3D.
            return (COMMAND_ID_ROTATE == commandId || COMMAND_ID_ROTATE_TOPVIEW == commandId);
            }

        /// <summary>
        /// Adds tool tip parameters on the extendedParameters. Images in the extendedParameters will be used during tool tip creation.
        /// If existing images should be used, simply set the extendedParameters parameter to null. If no tool tip images are needed,
        /// set the image parameter to null.
        /// </summary>
        /// <param name="extendedParameters"></param>
        /// <param name="imageId"></param>
        /// <param name="image"></param>
        /// <returns></returns>
        internal static IExtendedParameters GetParametersWithImage(
                    IExtendedParameters extendedParameters, 
                    string imageId,
                    Image image,
                    ResourceManager resourceManager,
                    string footerToolTipResourceId,
                    Image imageFooter)
            {
            // With no parameters given, a new object is created, so the caller must use the return
            // value.
            if (null == extendedParameters)
                extendedParameters = ExtendedParameters.Create();

            // The fallback resource manager is used here only to look up the footer string.
            if (null == resourceManager)
                {
                Assembly thisAssembly = Assembly.GetAssembly(typeof(DgnToolBarProvider));
                resourceManager = new ResourceManager("LocalizableStrings", thisAssembly);
                }

            // An image already stored under this id is kept and the new one is ignored; a null
            // image adds nothing.
            if (!extendedParameters.ContainsKey(imageId))
                {
                if (null != image)
                    extendedParameters.Add (imageId, image);
                }

            // Footer keys are overwritten on every call, so on a shared object the last caller's
            // footer wins.
            if (null != footerToolTipResourceId)
                extendedParameters["ToolTipFooterKey"] = resourceManager.GetString(footerToolTipResourceId);

            if (null != imageFooter)
                extendedParameters["ToolTipFooterImageKey"] = imageFooter;

            return extendedParameters;
            }

        /// <summary>
        /// Adds tool tip parameters on the extendedParameters. The image is loaded from the resources by its id.
        /// If existing images should be used, simply set the extendedParameters parameter to null.
        /// </summary>
        /// <param name="extendedParameters"></param>
        /// <param name="imageId"></param>
        /// <returns></returns>
        internal static IExtendedParameters GetParametersWithImage(
                    IExtendedParameters extendedParameters, 
                    string imageId, 
                    ResourceManager resourceManager, 
                    string footerToolTipResourceId,
                    Image imageFooter)
            {
            // Same flow as the overload above, except the image is loaded from resources by its id
            // instead of being passed in.
            if (null == extendedParameters)
                extendedParameters = ExtendedParameters.Create();

            if (null == resourceManager)
                {
                Assembly thisAssembly = Assembly.GetAssembly(typeof(DgnToolBarProvider));
                resourceManager = new ResourceManager("LocalizableStrings", thisAssembly);
                }

            // The resource is loaded only when the key is absent, so repeated calls on a shared
            // object load each image once.
            if (!extendedParameters.ContainsKey(imageId))
                {
                // The explicit cast throws InvalidCastException if the resource exists but is not
                // an Icon; a missing resource gives null and adds nothing.
                Icon toolBarItemIcon = (Icon)resourceManager.GetObject(imageId);
                if (null != toolBarItemIcon)
                    {
                    // The bitmap is stored and the icon disposed; the stored bitmap is owned by
                    // the parameter object from then on.
                    Image buttonImage = toolBarItemIcon.ToBitmap();
                    if (null != buttonImage)
                        extendedParameters.Add (imageId, buttonImage);
                    toolBarItemIcon.Dispose();
                    }
                }

            if (null != footerToolTipResourceId)
                extendedParameters["ToolTipFooterKey"] = resourceManager.GetString(footerToolTipResourceId);

            if (null != imageFooter)
                extendedParameters["ToolTipFooterImageKey"] = imageFooter;

            return extendedParameters;
            }

        // Updates the walk, fly and rotate commands for a 2D or 3D view.
        internal static void UpdateToolbarCommands(ECSession session, bool is3D)
            {
            // Update the existing toolbar if it is available.
            AUICommandItemList[] toolbars = session["DgnViewportToolbar"] as AUICommandItemList[];
            // Does nothing if no viewport toolbar has been stored for this session yet.
            if (null != toolbars)
                {
                foreach (AUICommandItemList toolbar in toolbars)
                    {
                    // Show/Hide Walk and Fly commands and buttons.
                    // Rotate sub-Views are enabled for 3D, and just the 2Dtop enabled.
                    foreach (AUICommandItem cmdItem in toolbar)
                        {
                        // Walk and Fly are visible only in 3D; items are hidden, not removed, so
                        // switching back shows them again.
                        if ((COMMAND_ID_WALK == cmdItem.CommandId) ||
                            (COMMAND_ID_FLY == cmdItem.CommandId))
                            {
                            cmdItem.Visible = is3D;
                            }
                        else if (IsRotateCommand(cmdItem.CommandId))
                            {
                            foreach (AUICommandItem cmdItem2 in cmdItem.Items)
                                {
                                // For example, with is3D false, the FrontView child is disabled
                                // while the Rotate and TopView children stay enabled; with is3D
                                // true, every child is enabled.
                                cmdItem2.Enabled = (is3D || Is2DRotateCommand(cmdItem2.CommandId)) ? true : false; 
                                }

                            // In 2D, if the group's id is not plain rotate or top view and it has
                            // children, the active button is reset using the first child's
                            // arguments, which is the plain Rotate entry.
                            if (!is3D && !Is2DRotateCommand(cmdItem.CommandId) && cmdItem.Items.Count > 0)
                                DgnCommandExecutor.SetRotateActiveButton (cmdItem.Items[0].CommandArgs);
                            }
                        }
                    }
                }
            }

        // Gets a commanditem on the toolbar
        internal static AUICommandItem GetCommandItem(ECSession session, 
                                                string commandId,
                                                string toolBarSessionKey)
            {
            // Returns null if the session has no array under toolBarSessionKey.
            AUICommandItemList[] toolbars = session[toolBarSessionKey] as AUICommandItemList[];

            if (null != toolbars)
                {
                foreach (AUICommandItemList toolbar in toolbars)
                    {
                    foreach (AUICommandItem cmdItem in toolbar)
                        {
                        // Top-level items are tested first, so asking for COMMAND_ID_ROTATE
                        // returns the group itself and never its first child, which has the same
                        // id.
                        if (commandId == cmdItem.CommandId)
                            return cmdItem;

                        // Only items with a rotate id are searched one level deep; children of
                        // other groups, such as SaveAs, cannot be found by id.
                        if (IsRotateCommand(cmdItem.CommandId))
                            {
                            foreach (AUICommandItem cmdItemRotate in cmdItem.Items)
                                {
                                if (commandId == cmdItemRotate.CommandId)
                                    return cmdItemRotate;
                                }
                            }
                        }
                    }
                }
                
            return null;
            }

        // Updates the command item to reflect what is possible
        internal static void SetCameraButtonState(AUICommandItem commandItem, bool showCameraOff)
            {
            // A static method has no instance resource manager, so a new one over the same
            // resource set is made on each call.
            Assembly thisAssembly = Assembly.GetAssembly(typeof(DgnToolBarProvider));
            ResourceManager resourceManager = new ResourceManager("LocalizableStrings", thisAssembly);
            if (showCameraOff)
                {
                // The item's existing arguments are reused; after both states have been shown
                // once, both camera images are stored there and neither is loaded again.
                commandItem.CommandArgs = GetParametersWithImage(commandItem.CommandArgs, IMAGE_ID_HIDE_CAMERA, resourceManager, null, null);
                commandItem.ImageID = IMAGE_ID_HIDE_CAMERA;
                commandItem.Label = resourceManager.GetString("Toolbar_CameraHide");
                commandItem.Description = resourceManager.GetString("ToolTip_CameraHide");
                }
            else
                {
                commandItem.CommandArgs = GetParametersWithImage(commandItem.CommandArgs, IMAGE_ID_SHOW_CAMERA, resourceManager, null, null);
                commandItem.ImageID = IMAGE_ID_SHOW_CAMERA;
                commandItem.Label = resourceManager.GetString("Toolbar_CameraShow");
                commandItem.Description = resourceManager.GetString("ToolTip_CameraShow");
                }
            }

        // Sets the camera toolbar button based on the state of the camera in the current view.
        internal static void ShowCameraButton (ECSession session, bool showButton, bool showCameraOff)
            {
            // Sets visibility as well as image and text; UpdateCameraButton below changes only
            // image and text.
            AUICommandItem cmdItem = GetCommandItem(session, DgnToolBarProvider.COMMAND_ID_CAMERA, "DgnViewportToolbar");
            if (null != cmdItem)
                {
                cmdItem.Visible = showButton;
                SetCameraButtonState(cmdItem, showCameraOff);
                }
            }

        // Is the command one of the rotate commands?
        internal static bool IsRotateCommand(string commandId)
            {
            // Covers the plain rotate command and all eight orientation commands.
            return (
                    (COMMAND_ID_ROTATE == commandId) ||
                    (COMMAND_ID_ROTATE_TOPVIEW == commandId) ||
                    (COMMAND_ID_ROTATE_FRONTVIEW == commandId) ||
                    (COMMAND_ID_ROTATE_RIGHTVIEW == commandId) ||
                    (COMMAND_ID_ROTATE_ISOMETRICVIEW == commandId) ||
                    (COMMAND_ID_ROTATE_BOTTOMVIEW == commandId) ||
                    (COMMAND_ID_ROTATE_BACKVIEW == commandId) ||
                    (COMMAND_ID_ROTATE_LEFTVIEW == commandId) ||
                    (COMMAND_ID_ROTATE_RIGHTISOMETRICVIEW == commandId)
                   );
            }

        // Is the command one of the view commands?
        internal static bool IsViewCommand(string commandId)
            {
            // View commands cover navigation and rotation; Measure, Print, Camera, markup and save
            // are not included.
            return (COMMAND_ID_SELECT == commandId ||
                    COMMAND_ID_ZOOM == commandId ||
                    COMMAND_ID_WALK == commandId ||
                    COMMAND_ID_FLY == commandId ||
                    COMMAND_ID_WINDOWAREA == commandId ||
                    COMMAND_ID_FIT == commandId ||
                    COMMAND_ID_PAN == commandId ||
                    COMMAND_ID_VIEWNEXT == commandId ||
                    COMMAND_ID_VIEWPREVIOUS == commandId ||
                    IsRotateCommand (commandId));
            }

        /// <summary>
        /// Selectable commands are the view commands plus Measure and CreateMarkup; Print, Camera
        /// and Save are left out.
        /// </summary>
        internal static bool IsSelectableCommand(string commandId)
            {
            return (IsViewCommand(commandId) ||
                    COMMAND_ID_MEASURE == commandId ||
                    COMMAND_ID_CREATEMARKUP == commandId);
            }
        #endregion    // private methods

        #region Constructor
        /// <summary>
        /// Each instance builds its own resource manager; the class is loaded as an extension, and
        /// GetToolBars returns null if this failed to produce one.
        /// </summary>
        public DgnToolBarProvider ()
            {
            //  Create a resource manager object
            Assembly thisAssembly = Assembly.GetAssembly(
                                typeof(DgnToolBarProvider));

            m_resourceManager = new ResourceManager("LocalizableStrings", thisAssembly);
            }
        #endregion    // constructor

        #region IECToolBarProvider Members
        //  Name property
        public virtual string Name
            {
            get
                {
                return PROVIDER_NAME;
                }

            // Assignments are discarded, so the name stays fixed; IsRequestingDgnViewportToolbar
            // and the provider loop in GetDgnViewportToolbar rely on matching it.
            set { }
            }

        //  DisplayLabel property
        public virtual string DisplayLabel
            {
            get
                {
                return PROVIDER_NAME;
                }

            // Assignments are discarded, as with Name.
            set { }
            }

        //  GetToolBars property
        public virtual AUICommandItemList[] GetToolBars(ECSession session, IExtendedParameters extendedParameters)
            {
            // Any null return means this provider adds no toolbar for the request.
            if (null == m_resourceManager)
                return null;

            // Checked before the cache, so hiding the toolbar also hides one that is already
            // stored.
            if (!s_toolbarVisible)
                return null;

            if (null == session)
                return null;

            // Set on every call, so a later call from another session redirects EnableMarkup and
            // EnablePrinting to that session.
            m_session = session;

            // Construct appropriate toolbar based on service client name
            if (IsRequestingDgnViewportToolbar(extendedParameters))
                {
                // Do we have to make AUICommandItems
                AUICommandItemList[] retVal = session["DgnViewportToolbar"] as AUICommandItemList[];
                // Built only on the first viewport request per session, from that call's
                // parameters and the static flags at that moment; later calls return the stored
                // array unchanged.
                if (null == retVal)
                    {
                    retVal = GetDgnViewportToolbar(extendedParameters);
                    session["DgnViewportToolbar"] = retVal;
                    }

                return retVal;
                }

            // Checked after the viewport test, so a request that matches both gets the viewport
            // toolbar.
            if (IsRequestingECBToolbar(extendedParameters))
                {
                AUICommandItemList[] retVal = session["DgnECBToolbar"] as AUICommandItemList[];
                if (null == retVal)
                    {
                    retVal = GetECBToolbar(extendedParameters);
                    session["DgnECBToolbar"] = retVal;
                    }
                return retVal;
                }

            return null;
            }

        // Check/Uncheck Buttons based on the checked state.
        public static void UpdateToolBarCommandsCheckedState(RepositoryConnection connection)
            {
            // Works only when the session holds a model viewer panel under the view-context key;
            // otherwise nothing changes.
            DgnModelViewerPanel viewerPanel = connection.Session[DgnNavigatorContentGroupRenderer.DGNVIEWCONTEXT_KEY] as DgnModelViewerPanel;
            if (null != viewerPanel)
                {
                // Copies the checked state of the three items in the "DgnECBToolbar" session entry
                // onto the view panel's Highlight, Isolate and Zoom flags.
                viewerPanel.ViewPanel.Highlight = DgnCommandExecutor.GetCommandItemCheckedState(connection, "DgnECBToolbar", COMMAND_ID_HIGHLIGHTITEMS);
                viewerPanel.ViewPanel.Isolate = DgnCommandExecutor.GetCommandItemCheckedState(connection, "DgnECBToolbar", COMMAND_ID_ISOLATEITEMS);
                viewerPanel.ViewPanel.Zoom = DgnCommandExecutor.GetCommandItemCheckedState(connection, "DgnECBToolbar", COMMAND_ID_ZOOMITEMS);
                }
            }

        // Is the toolbar visible?
        public static bool ToolBarVisible
            {
            get
                {
                return s_toolbarVisible;
                }

            set
                {
                // Takes effect on the next GetToolBars call, which returns null while this is
                // false.
                s_toolbarVisible = value;
                }
            }

        // Is the markup button visible?
        public static bool MarkupEnabled
            {
            get
                {
                return s_markupEnabled;
                }

            set
                {
                // Besides storing the flag, pushes the change to the first DgnToolBarProvider
                // found among the shared extensions, and only to that instance's last session.
                s_markupEnabled = value;

                foreach (object provider in ExtensionDirectory.GetSharedImplementationsOf(typeof(IECToolBarProvider)))
                    {
                    DgnToolBarProvider mbtp = provider as DgnToolBarProvider;
                    if (null != mbtp)
                        {
                        mbtp.EnableMarkup(value);
                        break;
                        }
                    }
                }
            }

        // Is the printing button visible?
        public static bool PrintingEnabled
            {
            get
                {
                return s_printingEnabled;
                }

            set
                {
                // Same pattern as MarkupEnabled: store the flag, then let the first
                // DgnToolBarProvider instance update the print button in its current session.
                s_printingEnabled = value;

                foreach (object provider in ExtensionDirectory.GetSharedImplementationsOf(typeof(IECToolBarProvider)))
                    {
                    DgnToolBarProvider dtbp = provider as DgnToolBarProvider;
                    if (null != dtbp)
                        {
                        dtbp.EnablePrinting(value);
                        break;
                        }
                    }
                }
            }

        // Are the select element buttons visible?
        public static bool SelectElementsVisible
            {
            get
                {
                return s_selectElementsVisible;
                }

            set
                {
                // Read only when a viewport toolbar is built, so a toolbar already stored in a
                // session keeps its Select button state.
                s_selectElementsVisible = value;
                }
            }

        // Is the measure button visible?
        public static bool MeasureVisible
            {
            get
                {
                return s_measureVisible;
                }

            set
                {
                // Like SelectElementsVisible, this has no effect on a toolbar that is already
                // stored.
                s_measureVisible = value;
                }
            }

        #endregion    // IECToolBarProvider members

        /// <summary>
        /// Shows/Hides the markup and save buttons together with the markup separator.
        /// </summary>
        /// <param name="enable"></param>
        public void EnableMarkup (bool enable)
            {
            // Needs a session from an earlier GetToolBars call that is still valid; otherwise it
            // returns without doing anything.
            if (null == m_session || !m_session.IsValid)
                return;

            AUICommandItem cmdItem1 = GetCommandItem(m_session, COMMAND_ID_CREATEMARKUP, "DgnViewportToolbar");
            // This lookup finds the Save dropdown group, since its top-level id is
            // COMMAND_ID_SAVE, so SaveAs is hidden along with it.
            AUICommandItem cmdItem2 = GetCommandItem(m_session, COMMAND_ID_SAVE, "DgnViewportToolbar");

            if (null != cmdItem1) cmdItem1.Visible = enable;
            if (null != cmdItem2) cmdItem2.Visible = enable;

            AUICommandItemList[] toolbars = m_session["DgnViewportToolbar"] as AUICommandItemList[];

            //  Handle visibility of separator
            if (null != toolbars)
                {
                for (int i = 0; i < toolbars.Length; i++)
                    {
                    AUICommandItemList toolbar = toolbars[i];
                    // Only lists that hold the markup item are touched, such as the one built by
                    // GetDgnViewportToolbar.
                    if (!toolbar.Contains (cmdItem1))
                        continue;

                    int index = toolbar.IndexOf (cmdItem1);
                    // Index must be above zero to have a predecessor; the markup separator built
                    // just before the item is the one expected there.
                    if (index > 0 && index < toolbar.Count)
                        {
                        AuiCommandSeparator separator = toolbar[index - 1] as AuiCommandSeparator;
                        if (null != separator)
                            separator.Visible = enable;
                        }
                    }
                }

            // Turning markup off also hides the markup toolbar in this session; turning it on does
            // not show it.
            if (!enable)
                MarkupToolBarProvider.Show (m_session, false);
            }

        public void EnablePrinting(bool enable)
            {
            if (null == m_session || !m_session.IsValid)
                return;

            // Same session requirement as EnableMarkup; the print item is found at the top level
            // of the viewport toolbar.
            AUICommandItem cmdItem = GetCommandItem(m_session, COMMAND_ID_PRINT, "DgnViewportToolbar");

            if (null != cmdItem) cmdItem.Visible = enable;

            AUICommandItemList[] toolbars = m_session["DgnViewportToolbar"] as AUICommandItemList[];

            //  Handle visibility of separator
            if (null != toolbars)
                {
                for (int i = 0; i < toolbars.Length; i++)
                    {
                    AUICommandItemList toolbar = toolbars[i];
                    if (!toolbar.Contains (cmdItem))
                        continue;

                    int index = toolbar.IndexOf(cmdItem);
                    // The separator added just before the print item is shown or hidden with it.
                    if (index > 0 && index < toolbar.Count)
                        {
                        AuiCommandSeparator separator = toolbar[index - 1] as AuiCommandSeparator;
                        if (null != separator)
                            separator.Visible = enable;
                        }
                    }
                }
            }

        /// <summary>
        /// Enables/Disables a toolbar command.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="command"></param>
        /// <param name="enable"></param>
        /// <param name="toolBarSessionKey"></param>
        public static void EnableCommand (ECSession session, string command, bool enable, string toolBarSessionKey)
            {
            // An invalid or missing session makes this a no-op.
            if (null == session || !session.IsValid)
                return;

            // toolBarSessionKey chooses the stored toolbar, either "DgnViewportToolbar" or
            // "DgnECBToolbar".
            AUICommandItem cmdItem = GetCommandItem(session, command, toolBarSessionKey);

            // For example, enable true with read-only mode on gives false; enable false always
            // gives false.
            if (null != cmdItem) 
                cmdItem.Enabled = enable && !s_readOnlyMode;
            }

        public static void UpdateViewUndoRedoButtons(ECSession session, bool viewPrevious, bool viewNext)
            {
            // Each button is set on its own and is not affected by the read-only flag; a missing
            // item is skipped.
            AUICommandItem viewPreviousItem = GetCommandItem(session, COMMAND_ID_VIEWPREVIOUS, "DgnViewportToolbar");
            if (null != viewPreviousItem) 
                viewPreviousItem.Enabled = viewPrevious;

            AUICommandItem viewNextItem = GetCommandItem(session, COMMAND_ID_VIEWNEXT, "DgnViewportToolbar");
            if (null != viewNextItem) 
                viewNextItem.Enabled = viewNext;
            }

        public static void UpdateCameraButton (ECSession session, bool showCameraOff)
            {
            // Changes only image, label and tooltip; visibility is left as it was.
            AUICommandItem cmdItem = GetCommandItem(session, COMMAND_ID_CAMERA, "DgnViewportToolbar");
            if (null != cmdItem)
                SetCameraButtonState(cmdItem, showCameraOff);
            }
        }
    #endregion  // DgnToolBarProvider class

}
