/*
 * Runs DGN viewer toolbar commands and keeps the checked state of toolbar buttons in step with
 * them. ExecuteCommand looks for the DgnModelViewerPanel in the call parameters, then in the
 * connection's extended data. It then maps the command id to one action on that panel or on static
 * DgnNavigatorPanel members. Toggle commands flip a panel property and write the new value back as
 * the Checked flag of the matching item in the command item lists stored in the session under a
 * toolbar key; the static getters read that flag later. Rotate commands also copy the chosen item
 * onto its parent button through SetRotateActiveButton.
 */
using System;
using System.Resources;

using Bentley.Collections;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.EC.AbstractUI;
using Bentley.DgnPlatformNET;
using Bentley.Exceptions;
using StandardViews = Bentley.DgnPlatformNET.StandardView;

namespace Bentley.DgnNavigator
    {
    [ECExtension]
    internal class DgnCommandExecutor : IAUICommandConnectionlessExecutorExtension
        {
        /// <summary>
        /// Parameter key for the parent command item whose image, id, arguments and texts
        /// SetRotateActiveButton overwrites.
        /// </summary>
        internal static readonly String KEY_PARENTAUICOMMANDITEM = "Key_ParentAUICommandItem";
        /// <summary>
        /// Parameter key for the child command item whose properties are copied onto the parent.
        /// </summary>
        internal static readonly String KEY_AUICOMMANDITEM = "Key_AUICommandItem";

        /// <summary>
        /// Finds the first item with the given command id across all lists stored in the session
        /// under toolBarSessionKey and sets its Checked flag. The search stops at that first match,
        /// so a second item with the same id in a later list is left unchanged. A missing key, or a
        /// value that is not an AUICommandItemList array, makes the call do nothing.
        /// </summary>
        public static void SetCommandItemCheckedState (ECSession session, String toolBarSessionKey, String commandId, bool @checked)
            {
            AUICommandItemList[] itemLists = session[toolBarSessionKey] as AUICommandItemList[];
            if (null != itemLists)
                {
                foreach (AUICommandItemList itemList in itemLists)
                    {
                    foreach (AUICommandItem item in itemList)
                        {
                        if (commandId == item.CommandId)
                            {
                            item.Checked = @checked;
                            // Returning here leaves both loops at once, which is what limits the
                            // change to the first match.
                            return;
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Same update through the connection's session; the connection itself must not be null
        /// because its Session is read directly.
        /// </summary>
        public static void SetCommandItemCheckedState (RepositoryConnection connection, String toolBarSessionKey, String commandId, bool @checked)
            {
            SetCommandItemCheckedState (connection.Session, toolBarSessionKey, commandId, @checked);
            }

        /// <summary>
        /// Reads the Checked flag of the first item with the given command id in the session's
        /// lists under toolBarSessionKey. ECGridMenuProvider uses this to show the toggle state
        /// that ExecuteCommand stored.
        /// </summary>
        public static bool GetCommandItemCheckedState (ECSession session, String toolBarSessionKey, String commandId)
            {
            AUICommandItemList[] itemLists = session[toolBarSessionKey] as AUICommandItemList[];
            if (null != itemLists)
                {
                foreach (AUICommandItemList itemList in itemLists)
                    {
                    foreach (AUICommandItem item in itemList)
                        {
                        if (commandId == item.CommandId)
                            {
                            return item.Checked;
                            }
                        }
                    }
                }
            // No stored lists or no matching item reads as unchecked, so a toolbar that was never
            // built reports false.
            return false;
            }

        public static bool GetCommandItemCheckedState (RepositoryConnection connection, String toolBarSessionKey, String commandId)
            {
            return GetCommandItemCheckedState (connection.Session, toolBarSessionKey, commandId);
            }
        /// <summary>
        /// Makes commandId the active tool across both the viewport and the markup toolbars. Every
        /// selectable item ends up checked only if it matches, and all other selectable items are
        /// unchecked. Unlike SetCommandItemCheckedState it visits every item rather than stopping
        /// at the first match. Nothing changes when the session is not valid.
        /// </summary>
        internal static void SetActiveCommandItem (RepositoryConnection connection, String commandId)
            {
            if (connection.Session.IsValid)
                {
                // Either toolbar may be absent from the session; its length then counts as zero so
                // the other toolbar is still processed.
                AUICommandItemList[] camerContextAUICommandItemLists = connection.Session["DgnViewportToolbar"] as AUICommandItemList[];
                AUICommandItemList[] activeContextAUICommandItemLists = connection.Session["DgnMarkupToolbar"] as AUICommandItemList[];
                int cameraContextLength = (null != camerContextAUICommandItemLists ? camerContextAUICommandItemLists.Length : 0);
                int activeContextLength = (null != activeContextAUICommandItemLists ? activeContextAUICommandItemLists.Length : 0);
                // Joins both toolbars into one array, viewport lists first, so a single pass
                // handles them. For example, 2 viewport lists and 1 markup list give an array of 3
                // with the markup list at index 2.
                AUICommandItemList[] itemLists = new AUICommandItemList[cameraContextLength + activeContextLength];

                for (int i = 0; i < cameraContextLength; i++)
                    itemLists[i] = camerContextAUICommandItemLists[i];

                for (int i = 0; i < activeContextLength; i++)
                    itemLists[cameraContextLength + i] = activeContextAUICommandItemLists[i];

                if (null != itemLists)
                    {
                    foreach (AUICommandItemList itemList in itemLists)
                        {
                        foreach (AUICommandItem item in itemList)
                            {
                            // Only items that one of the two providers reports as selectable are
                            // touched; every other item keeps its Checked state.
                            if (DgnToolBarProvider.IsSelectableCommand (item.CommandId) || MarkupToolBarProvider.IsSelectableCommand (item.CommandId))
                                {
                                // An item is checked when it is the requested command, or when the
                                // request is the rotate command and IsRotateCommand accepts the
                                // item. Activating rotate therefore checks every item
                                // IsRotateCommand accepts, while any other command unchecks them.
                                if ((commandId != item.CommandId) && !((commandId == DgnToolBarProvider.COMMAND_ID_ROTATE) && DgnToolBarProvider.IsRotateCommand (item.CommandId)))
                                    item.Checked = false;
                                else
                                    item.Checked = true;
                                }
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Looks up commandId in the viewport toolbar and applies that item's command arguments to
        /// its parent button; nothing happens if the item is not found.
        /// </summary>
        public static void SetRotateActiveButton (RepositoryConnection connection, string commandId)
            {
            AUICommandItem item = DgnToolBarProvider.GetCommandItem (connection.Session, commandId, "DgnViewportToolbar");
            if (null != item)
                {
                SetRotateActiveButton (item.CommandArgs);
                }
            }

        /// <summary>
        /// Copies image, command id, arguments, label and description from the item under
        /// KEY_AUICOMMANDITEM onto the item under KEY_PARENTAUICOMMANDITEM. The parent button then
        /// shows and carries the chosen sub-command. Both keys must be present; otherwise the call
        /// does nothing, as it also does for null parameters.
        /// </summary>
        internal static void SetRotateActiveButton (IExtendedParameters parameters)
            {
            AUICommandItem parnetCommandItem = null;
            AUICommandItem commandItem = null;
            if (null != parameters && parameters.TryGetValueAs (KEY_PARENTAUICOMMANDITEM, out parnetCommandItem) && parameters.TryGetValueAs (KEY_AUICOMMANDITEM, out commandItem))
                {
                parnetCommandItem.ImageID = commandItem.ImageID;
                parnetCommandItem.CommandId = commandItem.CommandId;
                parnetCommandItem.CommandArgs = commandItem.CommandArgs;
                parnetCommandItem.Label = commandItem.Label;
                parnetCommandItem.Description = commandItem.Description;
                }

            }
        #region IAUICommandExecutorExtension Members

        /// <summary>
        /// Returns true when a known command ran. It returns false when no panel is found, when the
        /// id is unknown, or when a branch itself chooses false: the camera command without its
        /// item, create markup and switch to review.
        /// </summary>
        public virtual bool ExecuteCommand (RepositoryConnection connection, String commandI, IExtendedParameters parameters)
            {
            const String ECB_Toolbar_Context = "DgnECBToolbar";
            String contextKey = ECB_Toolbar_Context;
            DgnModelViewerPanel dgnModelViewerPanel = null;
            // Short-circuiting means connection.ExtendedData is read only when the parameters are
            // null or lack the panel; both sources failing ends the call.
            if ((null == parameters || !parameters.TryGetValueAs<DgnModelViewerPanel> (DgnNavigatorContentGroupRenderer.DGNVIEWCONTEXT_KEY, out dgnModelViewerPanel))
                && (null == connection || !(connection.ExtendedData).TryGetValueAs<DgnModelViewerPanel> (DgnNavigatorContentGroupRenderer.DGNVIEWCONTEXT_KEY, out dgnModelViewerPanel)))
                return false;

            // A lookup can succeed yet yield a stored null value, which is rejected here.
            if (null == dgnModelViewerPanel)
                return false;

            // Commands act on the inner view panel, so without one nothing can run.
            DgnNavigatorPanel panel = dgnModelViewerPanel.ViewPanel;
            if (null == panel)
                return false;

            // Commands that call static DgnNavigatorPanel members, such as select, measure and
            // several markup placements, still need the panel found above, because those checks
            // come before the dispatch.
            if (commandI == DgnToolBarProvider.COMMAND_ID_SELECT)
                {
                DgnNavigatorPanel.Select ();
                return true;
                }
            else if (commandI == DgnToolBarProvider.COMMAND_ID_WALK)
                {
                panel.Walk ();
                return true;
                }
            else if (commandI == DgnToolBarProvider.COMMAND_ID_FLY)
                {
                panel.Fly ();
                return true;
                }
            else if (commandI == DgnToolBarProvider.COMMAND_ID_ZOOM)
                {
                panel.ZoomView ();
                return true;
                }
            else if (commandI == DgnToolBarProvider.COMMAND_ID_WINDOWAREA)
                {
                panel.ChangeWindowArea ();
                return true;
                }
            else if (commandI == DgnToolBarProvider.COMMAND_ID_FIT)
                {
                panel.FitView ();
                return true;
                }
            else if (commandI == DgnToolBarProvider.COMMAND_ID_ROTATE)
                {
                // Rotates first, then copies the invoked item onto its parent button when the
                // parameters carry both items.
                panel.RotateView ();
                SetRotateActiveButton (parameters);
                return true;
                }
            else if (commandI == DgnToolBarProvider.COMMAND_ID_PAN)
                {
                panel.PanView ();
                return true;
                }
            else if (commandI == DgnToolBarProvider.COMMAND_ID_VIEWNEXT)
                {
                panel.ViewNext ();
                return true;
                }
            else if (commandI == DgnToolBarProvider.COMMAND_ID_VIEWPREVIOUS)
                {
                panel.ViewPrevious ();
                return true;
                }
            else if (commandI == DgnToolBarProvider.COMMAND_ID_MEASURE)
                {
                DgnNavigatorPanel.Measure ();
                return true;
                }
            else if (commandI == DgnToolBarProvider.COMMAND_ID_CAMERA)
                {
                // Several branches below use connection.Session. The connection is null in the
                // connectionless overload, so the camera command then returns false.
                AUICommandItem item = (null == connection) ? null : DgnToolBarProvider.GetCommandItem (connection.Session, DgnToolBarProvider.COMMAND_ID_CAMERA, "DgnViewportToolbar");
                if (null == item)
                    return false;
                // The button is set to the new state before the panel is. Example: CameraState
                // false gives a button set to true, then CameraState true.
                bool view = panel.CameraState;
                DgnToolBarProvider.SetCameraButtonState (item, !view);
                panel.CameraState = !view;
                return true;
                }
            else if (commandI == DgnToolBarProvider.COMMAND_ID_ISOLATEITEMS)
                {
                // Toggles flip the panel property and then record its new value on the
                // DgnECBToolbar item, which ECGridMenuProvider later reads back; with no
                // connection only the panel changes.
                panel.Isolate = !panel.Isolate;
                if (null != connection)
                    SetCommandItemCheckedState (connection.Session, ECB_Toolbar_Context, commandI, panel.Isolate);
                return true;
                }
            else if (commandI == DgnToolBarProvider.COMMAND_ID_HIGHLIGHTITEMS)
                {
                panel.Highlight = !panel.Highlight;
                if (null != connection)
                    SetCommandItemCheckedState (connection.Session, ECB_Toolbar_Context, commandI, panel.Highlight);
                return true;
                }
            else if (commandI == DgnToolBarProvider.COMMAND_ID_ZOOMITEMS)
                {
                panel.Zoom = !panel.Zoom;
                if (null != connection)
                    SetCommandItemCheckedState (connection.Session, ECB_Toolbar_Context, commandI, panel.Zoom);
                return true;
                }
            else if (commandI == DgnToolBarProvider.COMMAND_ID_PRINT)
                {
                IProgressControl control = null;
                // Printing is started with a null progress control.
                panel.Print (control);
                return true;
                }
            else if (commandI == DgnToolBarProvider.COMMAND_ID_ROTATE_TOPVIEW)
                {
                // Standard-view rotations update the parent button before rotating the view, the
                // reverse of the order used by the plain rotate command.
                SetRotateActiveButton (parameters);
                panel.RotateToStandardMatrix (StandardViews.Top);
                return true;
                }
            else if (commandI == DgnToolBarProvider.COMMAND_ID_ROTATE_FRONTVIEW)
                {
                SetRotateActiveButton (parameters);
                panel.RotateToStandardMatrix (StandardViews.Front);
                return true;
                }
            else if (commandI == DgnToolBarProvider.COMMAND_ID_ROTATE_RIGHTVIEW)
                {
                SetRotateActiveButton (parameters);
                panel.RotateToStandardMatrix (StandardViews.Right);
                return true;
                }
            else if (commandI == DgnToolBarProvider.COMMAND_ID_ROTATE_ISOMETRICVIEW)
                {
                SetRotateActiveButton (parameters);
                panel.RotateToStandardMatrix (StandardViews.Iso);
                return true;
                }
            else if (commandI == DgnToolBarProvider.COMMAND_ID_ROTATE_BOTTOMVIEW)
                {
                SetRotateActiveButton (parameters);
                panel.RotateToStandardMatrix (StandardViews.Bottom);
                return true;
                }
            else if (commandI == DgnToolBarProvider.COMMAND_ID_ROTATE_BACKVIEW)
                {
                SetRotateActiveButton (parameters);
                panel.RotateToStandardMatrix (StandardViews.Back);
                return true;
                }
            else if (commandI == DgnToolBarProvider.COMMAND_ID_ROTATE_LEFTVIEW)
                {
                SetRotateActiveButton (parameters);
                panel.RotateToStandardMatrix (StandardViews.Left);
                return true;
                }
            else if (commandI == DgnToolBarProvider.COMMAND_ID_ROTATE_RIGHTISOMETRICVIEW)
                {
                SetRotateActiveButton (parameters);
                panel.RotateToStandardMatrix (StandardViews.RightIso);
                return true;
                }
            else if (commandI == DgnToolBarProvider.COMMAND_ID_CREATEMARKUP)
                {
                // The markup is created but the method reports false, as the review-mode switch
                // below also does.
                panel.CreateMarkup ();
                return false;
                }
            else if (commandI == MarkupToolBarProvider.COMMAND_ID_SWITCHTOREVIEW)
                {
                // Acts on the model viewer panel rather than on the inner view panel.
                dgnModelViewerPanel.SwitchToReviewMode ();
                return false;
                }
            else if (commandI == MarkupToolBarProvider.COMMAND_ID_PLACETEXT)
                {
                panel.PlaceText ();
                return true;
                }
            else if (commandI == MarkupToolBarProvider.COMMAND_ID_PLACELINESTRING)
                {
                DgnNavigatorPanel.PlaceLineString ();
                return true;
                }
            else if (commandI == MarkupToolBarProvider.COMMAND_ID_PLACECLOUD)
                {
                DgnNavigatorPanel.PlaceCloud ();
                return true;
                }
            else if (commandI == MarkupToolBarProvider.COMMAND_ID_PLACEELLIPSE)
                {
                DgnNavigatorPanel.PlaceEllipse ();
                return true;
                }
            else if (commandI == MarkupToolBarProvider.COMMAND_ID_UNDO)
                {
                panel.Undo ();
                return true;
                }
            else if (commandI == MarkupToolBarProvider.COMMAND_ID_REDO)
                {
                panel.Redo ();
                return true;
                }
            else if (commandI == MarkupToolBarProvider.COMMAND_ID_LOCKDRAWINGMODE)
                {
                // Same toggle pattern as the item toggles, but the state is stored on the
                // DgnMarkupToolbar lists.
                panel.LockDrawingMode = !panel.LockDrawingMode;
                if (null != connection)
                    SetCommandItemCheckedState (connection.Session, "DgnMarkupToolbar", commandI, panel.LockDrawingMode);
                return true;
                }
            else if (commandI == MarkupToolBarProvider.COMMAND_ID_DELETEELEMENT)
                {
                DgnNavigatorPanel.DeleteElement ();
                return true;
                }
            else if (commandI == MarkupToolBarProvider.COMMAND_ID_SKETCH)
                {
                DgnNavigatorPanel.PlaceSketch ();
                return true;
                }
            else if (commandI == MarkupToolBarProvider.COMMAND_ID_PLACEBLOCK)
                {
                DgnNavigatorPanel.PlaceBlock ();
                return true;
                }
            else if (commandI == DgnToolBarProvider.COMMAND_ID_SAVE)
                {
                // Save passes false and save-as passes true to the same panel method.
                panel.Save (false);
                return true;
                }
            else if (commandI == DgnToolBarProvider.COMMAND_ID_SAVEAS)
                {
                panel.Save (true);
                return true;
                }
            // Unrecognised command ids return false.
            return false;
            }

        /// <summary>
        /// Connectionless entry point. The panel can only come from the parameters; the camera
        /// command, which needs the session, returns false, and the toggles store no checked state.
        /// </summary>
        public virtual bool ExecuteCommand (String commandId, IExtendedParameters parameters)
            {
            return this.ExecuteCommand ((RepositoryConnection)null, commandId, parameters);
            }
        #endregion
        }
    }
