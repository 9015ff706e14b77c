/*
 * Builds a hidden markup toolbar for a session and then changes it in place. GetToolBars calls
 * GetMarkupToolbar to assemble the placement, color, line-weight, lock, delete, undo/redo and
 * mode-switch commands. It marks the single list invisible and stores the array in the session
 * under "DgnMarkupToolbar". The static Show and Update methods later fetch that stored array, or
 * items in it by command id, so they only take effect after GetToolBars has run for the same
 * session. Labels and tooltips come from the "LocalizableStrings" resources of the assembly that
 * holds DgnToolBarProvider.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using System.Resources;
using System.Reflection;
using System.Diagnostics;
using System.Drawing;

using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Configuration;
using Bentley.ECSystem.Session;
using Bentley.EC.AbstractUI;
using Bentley.Geometry.Common;
using Bentley.Collections;
using Bentley.Exceptions;
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.Presentation;
using Bentley.DgnPlatformNET.Elements;
using Bentley.DgnPlatformNET;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;


namespace Bentley.DgnNavigator
    {
    /// <summary>
    /// Extension for providing a toolbar with the markup element creation and editing commands.
    /// </summary>
    
    [ECExtension]
    class MarkupToolBarProvider : IECToolBarProvider
        {
        /// <summary>
        /// Gets the markup tool bar. Provides DGN Element creation commands for markups.
        /// </summary>
        /// <returns></returns>
        private AUICommandItemList GetMarkupToolbar(ECSession session, IExtendedParameters extendedParameters)
            {
            // The flag is written into the caller's own parameter object before it is handed to
            // every GetParametersWithImage call below, so each item built from extendedParameters
            // sees it; a null argument skips the flag and passes null on.
            if (null != extendedParameters)
                extendedParameters["CustomToolTipKey"] = true;
            
            // The list is named with PROVIDER_NAME, the same value Name and DisplayLabel return;
            // items appear in the order they are added below.
            AUICommandItemList toolBar = new AUICommandItemList(PROVIDER_NAME, "");

            // The first six items are the element placement and sketch commands, the same six ids
            // that IsSelectableCommand reports as selectable; each takes its label and tooltip
            // from resource keys of the form Toolbar_X and ToolTip_X.
            toolBar.Add(new AUICommandItem
                (
                COMMAND_ID_SKETCH,
                DgnToolBarProvider.GetParametersWithImage(extendedParameters, IMAGE_ID_SKETCH, this.m_resourceManager),
                m_resourceManager.GetString("Toolbar_Sketch"),
                m_resourceManager.GetString("ToolTip_Sketch"),
                IMAGE_ID_SKETCH,
                false, true, true
                )
                );

            // Same pattern as the sketch item: command id, image parameters built from the image
            // id, localized label and tooltip, then the image id again.
            toolBar.Add(new AUICommandItem
                (
                COMMAND_ID_PLACETEXT,
                DgnToolBarProvider.GetParametersWithImage(extendedParameters, IMAGE_ID_PLACETEXT, this.m_resourceManager),
                m_resourceManager.GetString("Toolbar_PlaceText"),
                m_resourceManager.GetString("ToolTip_PlaceText"),
                IMAGE_ID_PLACETEXT,
                false, true, true
                )
                );

            // Line string placement, built like the items above.
            toolBar.Add(new AUICommandItem
                (
                COMMAND_ID_PLACELINESTRING,
                DgnToolBarProvider.GetParametersWithImage(extendedParameters, IMAGE_ID_PLACELINESTRING, this.m_resourceManager),
                m_resourceManager.GetString("Toolbar_PlaceLineString"),
                m_resourceManager.GetString("ToolTip_PlaceLineString"),
                IMAGE_ID_PLACELINESTRING,
                false, true, true
                )
                );

            // Block placement, built like the items above.
            toolBar.Add(new AUICommandItem
                (
                COMMAND_ID_PLACEBLOCK,
                DgnToolBarProvider.GetParametersWithImage(extendedParameters, IMAGE_ID_PLACEBLOCK, this.m_resourceManager),
                m_resourceManager.GetString("Toolbar_PlaceBlock"),
                m_resourceManager.GetString("ToolTip_PlaceBlock"),
                IMAGE_ID_PLACEBLOCK,
                false, true, true
                )
                );

            // Ellipse placement, built like the items above.
            toolBar.Add(new AUICommandItem
                (
                COMMAND_ID_PLACEELLIPSE,
                DgnToolBarProvider.GetParametersWithImage(extendedParameters, IMAGE_ID_PLACEELLIPSE, this.m_resourceManager),
                m_resourceManager.GetString("Toolbar_PlaceEllipse"),
                m_resourceManager.GetString("ToolTip_PlaceEllipse"),
                IMAGE_ID_PLACEELLIPSE,
                false, true, true
                )
                );
            // Cloud placement closes the group of six placement commands.
            toolBar.Add(new AUICommandItem
                (
                COMMAND_ID_PLACECLOUD,
                DgnToolBarProvider.GetParametersWithImage(extendedParameters, IMAGE_ID_PLACECLOUD, this.m_resourceManager),
                m_resourceManager.GetString("Toolbar_PlaceCloud"),
                m_resourceManager.GetString("ToolTip_PlaceCloud"),
                IMAGE_ID_PLACECLOUD,
                false, true, true
                )
                );
            // Separators split the toolbar into groups: placement, symbology, lock, editing and
            // the final mode switch.
            toolBar.Add(new AuiCommandSeparator());


            // The color picker does not use a stored resource image; its swatch is drawn at run
            // time so UpdateColorPickerImage can later redraw it in another color.
            System.Drawing.Image image;

            //color picker button
            image = CreateColorPickerImage(Color.Red, 16, 16);

            // Unlike the placement items, this one passes null instead of extendedParameters
            // together with the drawn image, so the "CustomToolTipKey" flag set above is not part
            // of its parameters.
            AUICommandItem colorPopup = new AUICommandItem
                   (
                 COMMAND_ID_COLORPICKER,
                   DgnToolBarProvider.GetParametersWithImage(null, IMAGE_ID_COLORPICKER, image, this.m_resourceManager),
                   m_resourceManager.GetString("Toolbar_Color"),
                   m_resourceManager.GetString("ToolTip_Color"),
                   IMAGE_ID_COLORPICKER,
                   false, true, true
                   );
            // The item is shown as an image only, so the swatch color is the only visible state.
            colorPopup.DisplayType = Bentley.EC.Controls.CommandItemDisplayStyle.Image;
            // The "Host" argument carries a ColorPickerPopup bound to this session, which the
            // toolbar item holds for as long as it exists.
            colorPopup.CommandArgs.Add("Host", new ColorPickerPopup(session));

            // Added after the first separator, so it opens the symbology group.
            toolBar.Add(colorPopup);

            //Line weight button
            int lineWeight = 2;
            // The label is the current weight as text, so with the starting weight of 2 the button
            // reads "2"; UpdateLineWeightToolTip rewrites this label when the weight changes.
            AUICommandItem linePopup = new AUICommandItem
                   (
                 COMMAND_ID_LINEWEIGHT,
                   DgnToolBarProvider.GetParametersWithImage(null, IMAGE_ID_LINEWEIGHT, m_resourceManager),
                   lineWeight.ToString(System.Globalization.CultureInfo.CurrentCulture),
                   m_resourceManager.GetString("ToolTip_LineWeight"),
                   IMAGE_ID_LINEWEIGHT,
                   false, true, true
                   );
            // DisplayStyle is then set to image and text, so the weight number shows next to the
            // icon.
            linePopup.DisplayType = Bentley.EC.Controls.CommandItemDisplayStyle.Image;
            linePopup.DisplayStyle = Bentley.EC.Controls.CommandItemDisplayStyle.ImageAndText;

            //Tooltip must be override here because we have new parameter - line weight
            Assembly dgnAssembly = Assembly.GetAssembly(typeof(DgnToolBarProvider));
            // A second manager is built from the same assembly and base name as m_resourceManager,
            // so lookups here give the same strings.
            ResourceManager localizedResourceManager = new ResourceManager("LocalizableStrings", dgnAssembly);
            // The "Toolbar_LineWeight" resource is used as a composite format string and not as a
            // plain label.
            string toolTipOverrideKey = localizedResourceManager.GetString("Toolbar_LineWeight");
            // The current weight is formatted into that string with the current culture, so with 2
            // the tooltip text carries 2 wherever the resource places its argument.
            linePopup.CommandArgs["ToolTipOverrideKey"] = string.Format(CultureInfo.CurrentCulture, toolTipOverrideKey, lineWeight);
            // Same "Host" pattern as the color item, here with a LineWeightPopup bound to the
            // session.
            linePopup.CommandArgs.Add("Host", new LineWeightPopup(session));

            // The line-weight item follows the color item in the symbology group.
            toolBar.Add(linePopup);

            // Separator before the lock item, which stands alone in its group.
            toolBar.Add(new AuiCommandSeparator());
            
            // Drawing-mode lock, built like the placement items.
            toolBar.Add(new AUICommandItem
                (
                COMMAND_ID_LOCKDRAWINGMODE,
                DgnToolBarProvider.GetParametersWithImage(extendedParameters, IMAGE_ID_LOCKDRAWINGMODE, this.m_resourceManager),
                m_resourceManager.GetString("Toolbar_LockDrawingMode"),
                m_resourceManager.GetString("ToolTip_LockDrawingMode"),
                IMAGE_ID_LOCKDRAWINGMODE,
                false, true, true
                )
                );

            // Separator before the editing group of delete, undo and redo.
            toolBar.Add(new AuiCommandSeparator());

            // The delete command uses IMAGE_ID_DELETE, whose value differs in form from its
            // command id.
            toolBar.Add(new AUICommandItem
                (
                COMMAND_ID_DELETEELEMENT,
                DgnToolBarProvider.GetParametersWithImage(extendedParameters, IMAGE_ID_DELETE, this.m_resourceManager),
                m_resourceManager.GetString("Toolbar_DeleteElement"),
                m_resourceManager.GetString("ToolTip_DeleteElement"),
                IMAGE_ID_DELETE,
                false, true, true
                )
                );

            // Undo and redo differ from the other items only in the second boolean argument, which
            // is false here; UpdateUndoRedoButtons later sets their Enabled state.
            toolBar.Add(new AUICommandItem
                (
                COMMAND_ID_UNDO,
                DgnToolBarProvider.GetParametersWithImage(extendedParameters, IMAGE_ID_UNDO, this.m_resourceManager),
                m_resourceManager.GetString("Toolbar_Undo"),
                m_resourceManager.GetString("ToolTip_Undo"),
                IMAGE_ID_UNDO,
                false, false, true
                )
                );

            // Redo, paired with undo above and updated by the same method.
            toolBar.Add(new AUICommandItem
                (
                COMMAND_ID_REDO,
                DgnToolBarProvider.GetParametersWithImage(extendedParameters, IMAGE_ID_REDO, this.m_resourceManager),
                m_resourceManager.GetString("Toolbar_Redo"),
                m_resourceManager.GetString("ToolTip_Redo"),
                IMAGE_ID_REDO,
                false, false, true
                )
                );

            // Separator before the last item.
            toolBar.Add(new AuiCommandSeparator());

            // This item passes extendedParameters directly without an image helper and gives
            // string.Empty as its image id, so it has no icon.
            AUICommandItem commandSwitchToReview = new AUICommandItem
              (
              COMMAND_ID_SWITCHTOREVIEW,
              extendedParameters,
              m_resourceManager.GetString("Toolbar_SwitchToReview"),
              m_resourceManager.GetString("ToolTip_SwitchToReview"),
              string.Empty,
              false, true, true
              );
            // Text style makes the localized label the only thing shown for this command.
            commandSwitchToReview.DisplayStyle = Bentley.EC.Controls.CommandItemDisplayStyle.Text;
            // Added last, so it sits at the end of the toolbar.
            toolBar.Add(commandSwitchToReview);

            // The caller, GetToolBars, sets visibility and stores the list; nothing here touches
            // the session.
            return toolBar;
            }

        /// <summary>
        /// Image ids are passed to GetParametersWithImage to pick each icon; IMAGE_ID_COLORPICKER
        /// is also the CommandArgs key that UpdateColorPickerImage looks up to swap the swatch.
        /// </summary>
        internal static string IMAGE_ID_PLACETEXT = "PlaceText";
        internal static string IMAGE_ID_PLACELINESTRING = "PlaceLineString";
        internal static string IMAGE_ID_PLACECLOUD = "PlaceCloud";
        internal static string IMAGE_ID_PLACEBLOCK = "PlaceBlock";
        internal static string IMAGE_ID_PLACEELLIPSE = "PlaceEllipse";
        internal static string IMAGE_ID_DELETE = "Delete";
        internal static string IMAGE_ID_UNDO = "Undo";
        internal static string IMAGE_ID_REDO = "Redo";
        internal static string IMAGE_ID_SKETCH = "Sketch";
        internal static string IMAGE_ID_COLORPICKER = "ColorPicker";
        internal static string IMAGE_ID_LINEWEIGHT = "LineWeight";
        internal static string IMAGE_ID_LOCKDRAWINGMODE = "LockDrawingMode";

        /// <summary>
        /// Access to the markup toolbar.
        /// </summary>
        internal static string PROVIDER_NAME = "Bentley.DGNECPlugin.MarkupToolBarProvider";
        /// <summary>
        /// Access to placing a linestring markup element.
        /// </summary>
        internal static string COMMAND_ID_PLACELINESTRING = "DgnToolBarProvider_PlaceLineString";
        /// <summary>
        /// Access to placing a markup text element.
        /// </summary>
        internal static string COMMAND_ID_PLACETEXT = "DgnToolBarProvider_PlaceText";
        /// <summary>
        /// Access to placing a markup cloud element.
        /// </summary>
        internal static string COMMAND_ID_PLACECLOUD = "DgnToolBarProvider_PlaceCloud";
        /// <summary>
        /// Access to placing a markup block element.
        /// </summary>
        internal static string COMMAND_ID_PLACEBLOCK = "DgnToolBarProvider_PlaceBlock";
        /// <summary>
        /// Access to placing a markup ellipse element.
        /// </summary>
        internal static string COMMAND_ID_PLACEELLIPSE = "DgnToolBarProvider_PlaceEllipse";
        /// <summary>
        /// Access to the sketch curve feature.
        /// </summary>
        internal static string COMMAND_ID_SKETCH = "DgnToolBarProvider_Sketch";
        /// <summary>
        /// Access to delete element
        /// </summary>
        internal static string COMMAND_ID_DELETEELEMENT = "DgnToolBarProvider_DeleteElement";
        /// <summary>
        /// Access to Undo drawing tool.
        /// </summary>
        internal static string COMMAND_ID_UNDO = "DgnToolBarProvider_Undo";
        /// <summary>
        /// Access to Redo drawing tool.
        /// </summary>
        internal static string COMMAND_ID_REDO = "DgnToolBarProvider_Redo";
        /// <summary>
        /// Access to Set markup element color
        /// </summary>
        internal static string COMMAND_ID_COLORPICKER = "DgnToolBarProvider_ColorPicker";
        /// <summary> 
        /// Access to Set markup element line weight
        /// </summary>
        internal static string COMMAND_ID_LINEWEIGHT = "DgnToolBarProvider_LineWeight";
        /// <summary>
        /// Access to SwitchToReview
        /// </summary>
        internal static string COMMAND_ID_SWITCHTOREVIEW = "DgnToolBarProvider_SwitchToReview";
        /// <summary>
        /// Access to lockdrawingmode
        /// </summary>
        internal static string COMMAND_ID_LOCKDRAWINGMODE = "DgnToolBarProvider_LockDrawingMode";

        /// <summary>
        /// Created in the constructor and read for every label and tooltip; GetToolBars refuses to
        /// build anything while it is null.
        /// </summary>
        ResourceManager m_resourceManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="MarkupToolBarProvider"/> class.
        /// </summary>
        public MarkupToolBarProvider()
            {
            // Obtain the resource manager object
            Assembly dgnAssembly = Assembly.GetAssembly(typeof(DgnToolBarProvider));            
            // ResourceManager.GetString resolves keys against the current UI culture and returns
            // null for a key it cannot find.
            m_resourceManager = new ResourceManager("LocalizableStrings", dgnAssembly);
            }

        /// <summary>
        /// Name of the provider.
        /// </summary>
        /// <returns></returns>
        public virtual String Name
            {

            // Returns the fixed provider name used to identify this toolbar provider.
            get
                {
                return PROVIDER_NAME;
                }
            // Assigned values are discarded, so Name always returns PROVIDER_NAME.
            set
                {}
            }

        /// <summary>
        /// Display name.
        /// </summary>
        /// <returns></returns>
        public virtual String DisplayLabel
            {
            // The display label is the same internal provider name and is not a localized string.
            get
                {
                return PROVIDER_NAME;
                }
            // Assigned values are discarded here as well.
            set
                { }
            }

        /// <summary>
        /// Gets the tool bars.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns></returns>
        public virtual AUICommandItemList[] GetToolBars(ECSession session, IExtendedParameters extendedParameters)
            {
            // A null resource manager makes the method return null; Debug.Fail reports it only in
            // debug builds.
            if (null == m_resourceManager)
                {
                Debug.Fail("Cannot create tool bars until resource manager is defined.");
                return null;
                }

            // A session is needed both for the popups built in GetMarkupToolbar and for storing
            // the result, so a null session also returns null.
            if (null == session)
                {
                Debug.Fail("Cannot create tool bars until session is ready.");
                return null;
                }

            // When the caller identifies itself with this parameter key, no markup toolbar is
            // offered at all.
            if ((null != extendedParameters) && extendedParameters.ContainsKey("EngineeringContentBrowserIdentificator"))
                return null;

            // A single-element array; Show and every update method index or search this one list.
            AUICommandItemList[] toolBars = new AUICommandItemList[1];
            // The toolbar is rebuilt on every call, and the session entry set below is overwritten
            // with the new array.
            toolBars[0] = GetMarkupToolbar(session, extendedParameters);
            
            // This markup toolbar is normally not displayed.
            toolBars[0].Visible = false;

            // store the markup toolbar in the session
            session["DgnMarkupToolbar"] = toolBars;

            // The same array is returned and kept in the session, so changes made through the
            // session copy affect the list the caller holds.
            return toolBars;

            }

        /// <summary>
        /// 1. Sets the display status of the markup toolbar 
        /// 2. Enables or disables the Create Markup button also as appropriate 
        /// </summary>
        /// <param name="showToolBar"></param>
        public static void Show(ECSession session, bool showToolBar)
            {
            // The "DgnMarkupToolbar" entry exists only after GetToolBars has run for this session;
            // without it the method does nothing.
            AUICommandItemList[] markupToolBars = session["DgnMarkupToolbar"] as AUICommandItemList[];
            if (null != markupToolBars)
                {
                // Visibility is set on the single markup list stored by GetToolBars.
                markupToolBars[0].Visible = showToolBar;
                // The Create Markup command on "DgnViewportToolbar" is enabled exactly when the
                // markup toolbar is hidden: Show(session, true) reveals the markup toolbar and
                // disables that command, and false reverses both.
                DgnToolBarProvider.EnableCommand(session, DgnToolBarProvider.COMMAND_ID_CREATEMARKUP, !showToolBar, "DgnViewportToolbar");
                }
            }

        /// <summary>
        /// Update the color picker image icon in the Markup DGN tool bar 
        /// </summary>
        public static void UpdateColorPickerImage(ECSession session, Color color)
            {
            // The item is found by command id within "DgnMarkupToolbar", so nothing happens before
            // GetToolBars has stored that toolbar.
            AUICommandItem commandItem = DgnToolBarProvider.GetCommandItem(session,COMMAND_ID_COLORPICKER, "DgnMarkupToolbar");
             // The swap only happens when the item's arguments hold an entry under
             // IMAGE_ID_COLORPICKER.
             if (commandItem != null  && null != commandItem.CommandArgs && commandItem.CommandArgs.ContainsKey(IMAGE_ID_COLORPICKER))
              {

                     // The entry must be an Image; any other type yields null and the method
                     // stops.
                     System.Drawing.Image oldImage = commandItem.CommandArgs[IMAGE_ID_COLORPICKER] as System.Drawing.Image;
                     if (null != oldImage)
                         {
                     // The new swatch copies the old image's size, so a 16 by 16 icon is redrawn
                     // at 16 by 16 in the new color.
                     System.Drawing.Image image = CreateColorPickerImage(color, oldImage.Width, oldImage.Height);
                         // exchange the images
                         if (null != image)
                             {
                            // The old bitmap is disposed before its slot is overwritten, since
                            // after the exchange nothing here refers to it any more.
                            oldImage.Dispose();
                             // Storing the new image under the same key means the next call finds
                             // and replaces it in turn.
                             commandItem.CommandArgs[IMAGE_ID_COLORPICKER] = image;
                             // Update makes the toolbar show the changed image.
                             commandItem.Update();
                             }
                         }
                 }
            }

        /// <summary>
        /// Update the line weight tooltip in the Markup DGN tool bar 
        /// </summary>
        public static void UpdateLineWeightToolTip(ECSession session, int weight)
        {
            // A fresh ResourceManager is built on each call from the same assembly and base name
            // used elsewhere in the class.
            Assembly dgnAssembly = Assembly.GetAssembly(typeof(DgnToolBarProvider));
            ResourceManager localizedResourceManager = new ResourceManager("LocalizableStrings", dgnAssembly);
            // Like the color update, this has no effect until GetToolBars has stored
            // "DgnMarkupToolbar" for the session.
            AUICommandItem commandItem = DgnToolBarProvider.GetCommandItem(session, COMMAND_ID_LINEWEIGHT, "DgnMarkupToolbar");
            if (null != commandItem && commandItem.CommandArgs != null)
            {
                // The same format resource used when the item was first built, so the tooltip
                // keeps one pattern.
                string toolTipOverrideKey = localizedResourceManager.GetString("Toolbar_LineWeight");
                // With weight 5, the button label becomes "5" under the current culture.
                commandItem.Label = weight.ToString(System.Globalization.CultureInfo.CurrentCulture);
                // The tooltip is rebuilt by formatting the new weight into the resource string,
                // replacing the value set in GetMarkupToolbar.
                commandItem.CommandArgs["ToolTipOverrideKey"] = string.Format(CultureInfo.CurrentCulture, toolTipOverrideKey, weight);
                // Update applies both the new label and the new tooltip to the displayed item.
                commandItem.Update();
            }
        }

        /// <summary>
        /// Update the Undo and Redo buttons of the markup tool bar
        /// </summary>
        public static void UpdateUndoRedoButtons(ECSession session)
            {

            // The undo state is queried once before the lookups; the redo state is queried
            // separately below from the same top-level window handle.
            bool commandEnableState = DgnPlatformNET.DgnMoreMisc.CanDoAccuDrawUndo(DgnPlatformNET.DgnMoreMisc.TopLevelWindowHandle);
            
            // A missing undo item is skipped without affecting the redo update.
            AUICommandItem commandUndoItem = DgnToolBarProvider.GetCommandItem(session, COMMAND_ID_UNDO, "DgnMarkupToolbar");
            if (null != commandUndoItem)
                commandUndoItem.Enabled = commandEnableState;

            // Redo is looked up and enabled on its own, so each button follows its own query.
            AUICommandItem commandRedoItem = DgnToolBarProvider.GetCommandItem(session, COMMAND_ID_REDO, "DgnMarkupToolbar");
            if (null != commandRedoItem)
                commandRedoItem.Enabled = DgnPlatformNET.DgnMoreMisc.CanDoAccuDrawRedo(DgnPlatformNET.DgnMoreMisc.TopLevelWindowHandle);
            }

        /// <summary>
        /// Determines whether the specified command id matches certain command.
        /// </summary>
        /// <param name="commandId">The command id.</param>
        /// <returns>
        /// <c>true</c> if the command id matches; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsSelectableCommand(string commandId)
        {
                // Plain string equality, so the match is case-sensitive and a null id gives false;
                // only the six placement and sketch ids return true, while color, weight, lock,
                // delete, undo, redo and the mode switch do not.
                return (COMMAND_ID_PLACELINESTRING == commandId) || (COMMAND_ID_PLACETEXT == commandId) ||
                    (COMMAND_ID_PLACECLOUD == commandId) || (COMMAND_ID_PLACEBLOCK == commandId) ||
                    (COMMAND_ID_PLACEELLIPSE == commandId) || (COMMAND_ID_SKETCH == commandId);
        }

        /// <summary>
        /// Creates a color picker symbol image to receive color like selection.
        /// </summary>
        /// <param name="color"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static System.Drawing.Image CreateColorPickerImage(Color color, int width, int height)
            {
            // allocate an image
            System.Drawing.Image image = new Bitmap(width, height);
            // Both drawing calls below go through this Graphics object onto the new bitmap.
            System.Drawing.Graphics gr = System.Drawing.Graphics.FromImage(image);
            // With width and height of 16, the border is drawn from 0,0 with size 15 by 15,
            // covering pixels 0 to 15 in each direction, and the fill below starts at 1,1 with
            // size 14 by 14, covering pixels 1 to 14, so a one-pixel black frame remains around
            // the color.
            Color borderColor = Color.Black;
            // Draw a rectangle on the image with black color (border)
            gr.DrawRectangle(new System.Drawing.Pen(borderColor), 0, 0, width - 1, height - 1);

            // fill with the color - r,g,b values under 128 may be too dark to see the rectangle
            gr.FillRectangle(new SolidBrush(color), 1, 1, width - 2, height - 2);

            // The Graphics object is released once drawing is done, while the bitmap itself goes
            // to the caller.
            if (null != gr)
                gr.Dispose();
            // The caller owns the returned bitmap; UpdateColorPickerImage disposes the previous
            // one when it swaps in a new swatch.
            return image;
            }
        }
    }
