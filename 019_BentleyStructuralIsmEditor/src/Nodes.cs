/*
 * Static handlers for node-editing commands on the shared DataManagement model. Each handler shows
 * a modal dialog for its parameters and returns early if the user cancels. Length values are
 * converted from display units to meters. The operation then runs under a busy cursor, and the
 * main window is refreshed. Operations that add nodes pass those nodes on to plane simplification
 * and then alignment, and each of these asks the user again. When the API supports a named "Api4"
 * command, that command is called with a positional parameter array that includes the section
 * flags; otherwise the shorter model method is used.
 */
using Bentley.Structural.Ism.Api_5_0;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Bentley.Structural.Ism.Editor
{
    /// <summary>
    /// Class that represents editor operations for nodes.
    /// </summary>
    public static class Nodes
    {
        /// <summary>
        /// Shows the add-nodes dialog, set up by dialogType, and returns its values with lengths
        /// converted to meters. The out parameters are ordered merging tolerance first and
        /// connectivity second, and every caller passes them in that order. Returns false on
        /// Cancel, and then every out value is zero or false so that callers can rely on definite
        /// values.
        /// </summary>
        private static bool GetSettings(string dialogType, out double nodeMergingToleranceInMeters, out double connectivityToleranceInMeters, out double nodeMemberSeparationFactor, out bool ignoreCurveMemberSections, out bool ignoreSurfaceMemberSections)
        {
            string units = "";
            double metersPerUnit = 1.0;
            // Picks the unit label shown in the dialog and the factor from that unit to meters.
            // For example, with ImperialSileInch an entry of 2 becomes 2 × 0.0254 = 0.0508 m.
            switch (DataManagement.UserUnits)
            {
                // Both metric settings show "mm" and scale by 0.001, so an entry of 5 becomes
                // 0.005 m.
                case IsmUserUnits.MetricCm:
                case IsmUserUnits.MetricM:
                    units = "mm";
                    metersPerUnit = 0.001;
                    break;

                case IsmUserUnits.ImperialSileInch:
                    units = "inch";
                    metersPerUnit = 0.0254;
                    break;
                // Any other unit setting gets a placeholder label but still uses the millimetre
                // factor.
                default:
                    units = "??";
                    metersPerUnit = 0.001;
                    break;
            }

            AddNodesForm form = new AddNodesForm();
            form.Units = units;
            form.SetDialogVariation(dialogType);
            // Only Cancel aborts; any other dialog result is taken as acceptance.
            if (form.ShowDialog() == DialogResult.Cancel)
            {
                connectivityToleranceInMeters = 0;
                nodeMergingToleranceInMeters = 0;
                nodeMemberSeparationFactor = 0.0;
                ignoreCurveMemberSections = false;
                ignoreSurfaceMemberSections = false;
                return false;
            }
            // Tolerances are multiplied by the unit factor, while the separation factor and the
            // two flags are passed on unchanged.
            connectivityToleranceInMeters = form.ConnectivityTolerance * metersPerUnit;
            nodeMergingToleranceInMeters = form.NodeMergingTolerance * metersPerUnit;
            nodeMemberSeparationFactor = form.NodeMemberSeparationFactor;
            ignoreCurveMemberSections = form.IgnoreCurveMemberSections;
            ignoreSurfaceMemberSections = form.IgnoreSurfaceMemberSections;
            return true;
        }

        /// <summary>
        /// Same unit handling as GetSettings, but for the simplify-planes dialog. It returns the
        /// plane and merging tolerances in meters, or false with both set to zero on Cancel.
        /// </summary>
        private static bool GetSimplifyNodesPlanesTolerance(string userPrompt, out double planeToleranceInMeters, out double nodeMergingToleranceInMeters)
        {
            string units = "";
            double metersPerUnit = 1.0;
            switch (DataManagement.UserUnits)
            {
                case IsmUserUnits.MetricCm:
                case IsmUserUnits.MetricM:
                    units = "mm";
                    metersPerUnit = 0.001;
                    break;

                case IsmUserUnits.ImperialSileInch:
                    units = "inch";
                    metersPerUnit = 0.0254;
                    break;
                default:
                    units = "??";
                    metersPerUnit = 0.001;
                    break;
            }

            SimplifyNodePlanesForm form = new SimplifyNodePlanesForm();
            form.Units = units;
            form.Prompt = userPrompt;
            if (form.ShowDialog() == DialogResult.Cancel)
            {
                planeToleranceInMeters = 0;
                nodeMergingToleranceInMeters = 0;
                return false;
            }
            planeToleranceInMeters = form.PlaneTolerance * metersPerUnit;
            nodeMergingToleranceInMeters = form.NodeMergingTolerance * metersPerUnit;
            return true;
        }

        /// <summary>
        /// Asks which member kinds the nodes should be aligned to. Both flags are false when the
        /// dialog is cancelled.
        /// </summary>
        private static bool GetAlignNodesParameters(string userPrompt, out bool alignCurveMembers, out bool alignSurfaceMembers)
        {
            AlignNodesForm form = new AlignNodesForm();
            form.Prompt = userPrompt;

            if (form.ShowDialog() == DialogResult.Cancel)
            {
                alignCurveMembers = false;
                alignSurfaceMembers = false;
                return false;
            }

            alignCurveMembers = form.AlignToCurveMembers;
            alignSurfaceMembers = form.AlignToSurfaceMembers;

            return true;
        }

        /// <summary>
        /// Adds the nodes the model is missing, then offers to simplify and align the nodes that
        /// were added.
        /// </summary>
        public static void AddMissingNodesClicked()
        {
            double nodeMergingToleranceInMeters;
            double connectivityToleranceInMeters;
            double nodeMemberSeparationFactor;
            bool ignoreCurveMemberSections;
            bool ignoreSurfaceMemberSections;
            if (!GetSettings("AddMissingNodes", out nodeMergingToleranceInMeters, out connectivityToleranceInMeters, out nodeMemberSeparationFactor, out ignoreCurveMemberSections, out ignoreSurfaceMemberSections))
            {
                return;
            }
            using (new BusyCursor("Add Nodes"))
            {
                IList<IIsmNode> addedNodes;
                // The Api4 command takes the model followed by connectivity tolerance, merging
                // tolerance and the two ignore flags, in that order; the array is positional, so
                // reordering it changes what the command receives. Its untyped list result is cast
                // to nodes.
                if (DataManagement.IsmApi.SupportsCommand("Api4.AddMissingNodes"))
                {
                    var parameters = new object[] { DataManagement.Instance.Model, connectivityToleranceInMeters, nodeMergingToleranceInMeters, ignoreCurveMemberSections, ignoreSurfaceMemberSections };
                    System.Collections.IList objlist = (System.Collections.IList)DataManagement.IsmApi.Command("Api4.AddMissingNodes", parameters);
                    addedNodes = objlist.Cast<IIsmNode>().ToList();
                }
                else
                {
                    // Older versions from API don't support the extra arguments:
                    addedNodes = DataManagement.Instance.Model.AddMissingNodes(connectivityToleranceInMeters, nodeMergingToleranceInMeters);
                }
                // Post-processing runs inside the busy-cursor scope, so its dialogs appear before
                // this final refresh.
                PostProcessAddedNodes(addedNodes);
                MainWindow.Instance.UpdateAll();
            }
        }

        /// <summary>
        /// Limits simplification and alignment to the newly added nodes, so existing nodes are not
        /// moved. An empty list skips both prompts. Each prompt shows the added count and can be
        /// cancelled on its own; simplification always runs before alignment.
        /// </summary>
        private static void PostProcessAddedNodes(IList<IIsmNode> addedNodes)
        {
            // Added nodes
            if (addedNodes.Count > 0)
            {
                string addedNodesText = addedNodes.Count.ToString();
                String simplifyNodePlanesPrompt = System.String.Format(LocalizedStrings.SimplifyPlanesAddedNodesPrompt, addedNodesText);
                SimplifyNodePlanes(simplifyNodePlanesPrompt, addedNodes);

                String alignNodesPrompt = System.String.Format(LocalizedStrings.AlignNodesAddedNodesPrompt, addedNodesText);
                AlignNodes(alignNodesPrompt, addedNodes);
            }
        }

        /// <summary>
        /// Removes every node in the model after an OK/Cancel confirmation; any answer other than
        /// OK leaves the model unchanged.
        /// </summary>
        public static void RemoveAllNodesClicked()
        {
            string caption = LocalizedStrings.RemoveNodesCaption;
            string message = LocalizedStrings.RemoveNodesMessage;
            if (MessageBox.Show(message, caption, MessageBoxButtons.OKCancel) != DialogResult.OK)
            {
                return;
            }
            using (new BusyCursor("Remove Nodes."))
            {
                DataManagement.Instance.Model.RemoveNodes();
                MainWindow.Instance.UpdateAll();
            }
        }

        /// <summary>
        /// Reuses the add-nodes dialog, but only connectivity tolerance, separation factor and the
        /// ignore flags reach the removal. The merging tolerance is read but not passed on.
        /// </summary>
        public static void RemoveBadNodesClicked()
        {
            double nodeMergingToleranceInMeters;
            double connectivityToleranceInMeters;
            double nodeMemberSeparationFactor;
            bool ignoreCurveMemberSections;
            bool ignoreSurfaceMemberSections;

            if (!GetSettings("RemoveBadNodes", out nodeMergingToleranceInMeters, out connectivityToleranceInMeters, out nodeMemberSeparationFactor, out ignoreCurveMemberSections, out ignoreSurfaceMemberSections))
            {
                return;
            }

            using (new BusyCursor("Remove Bad Nodes."))
            {
                if (DataManagement.IsmApi.SupportsCommand("Api4.RemoveBadNodes"))
                {
                    // Positional arguments: model, connectivity tolerance, separation factor, then
                    // the curve and surface ignore flags.
                    var parameters = new object[] { DataManagement.Instance.Model, connectivityToleranceInMeters, nodeMemberSeparationFactor, ignoreCurveMemberSections, ignoreSurfaceMemberSections };
                    DataManagement.IsmApi.Command("Api4.RemoveBadNodes", parameters);
                }
                else
                {
                    // Older versions from API don't support the extra arguments.
                    DataManagement.Instance.Model.RemoveBadNodes(connectivityToleranceInMeters, nodeMemberSeparationFactor);
                }
                MainWindow.Instance.UpdateAll();
            }
        }

        /// <summary>
        /// Combines the add and remove operations using every dialog value. Nodes the fix creates
        /// go through the same simplify and align prompts as AddMissingNodesClicked.
        /// </summary>
        public static void FixNodesClicked()
        {
            double nodeMergingToleranceInMeters;
            double connectivityToleranceInMeters;
            double nodeMemberSeparationFactor;
            bool ignoreCurveMemberSections;
            bool ignoreSurfaceMemberSections;

            if (!GetSettings("FixNodes", out nodeMergingToleranceInMeters, out connectivityToleranceInMeters, out nodeMemberSeparationFactor, out ignoreCurveMemberSections, out ignoreSurfaceMemberSections))
            {
                return;
            }

            using (new BusyCursor("Fix Nodes."))
            {
                IList<IIsmNode> addedNodes;
                if (DataManagement.IsmApi.SupportsCommand("Api4.FixNodes"))
                {
                    // Positional arguments: model, connectivity tolerance, merging tolerance,
                    // separation factor, then the two ignore flags. The result is a list of the
                    // nodes that were added.
                    var parameters = new object[] { DataManagement.Instance.Model, connectivityToleranceInMeters, nodeMergingToleranceInMeters, nodeMemberSeparationFactor, ignoreCurveMemberSections, ignoreSurfaceMemberSections };
                    System.Collections.IList objlist = (System.Collections.IList)DataManagement.IsmApi.Command("Api4.FixNodes", parameters);
                    addedNodes = objlist.Cast<IIsmNode>().ToList();
                }
                else
                {
                    // Older versions from API don't support the extra arguments
                    addedNodes = DataManagement.Instance.Model.FixNodes(connectivityToleranceInMeters, nodeMergingToleranceInMeters, nodeMemberSeparationFactor);
                }

                PostProcessAddedNodes(addedNodes);
                MainWindow.Instance.UpdateAll();
            }
        }

        /// <summary>
        /// Runs plane simplification with every node in the model allowed to move.
        /// </summary>
        public static void SimplifyNodePlanesClicked()
        {
            string userPrompt = LocalizedStrings.SimplifyNodePlanesMessage;
            IList<IIsmNode> nodes = DataManagement.Instance.Model.GetNodes();
            SimplifyNodePlanes(userPrompt, nodes);
        }

        /// <summary>
        /// Runs alignment with every node in the model allowed to move.
        /// </summary>
        public static void AlignNodesClicked()
        {
            string userPrompt = LocalizedStrings.AlignNodesMessage;
            IList<IIsmNode> nodes = DataManagement.Instance.Model.GetNodes();
            AlignNodes(userPrompt, nodes);
        }

        /// <summary>
        /// Aligns the nodes of the active object. It throws if that object is not a member, so
        /// callers can check CanAlignMemberNodes first.
        /// </summary>
        public static void AlignMemberNodesClicked()
        {
            IIsmMember member = Utilities.ActiveIsmObject() as IIsmMember;
            if (member == null)
            {
                throw new Exception("Need member selected to align nodes.");
            }

            using (new BusyCursor("Align Member Nodes."))
            {
                IIsmSurfaceMember sm = member as IIsmSurfaceMember;
                IIsmCurveMember cm = member as IIsmCurveMember;

                // The curve and surface casts are checked separately, so a member matching both
                // interfaces is aligned both ways, curve first.
                if (cm != null)
                {
                    cm.AlignNodes();
                }

                if (sm != null)
                {
                    sm.AlignNodes();
                }

                MainWindow.Instance.UpdateAll();
            }
        }
        /// <summary>
        /// True only when the active object is a member, which is the precondition
        /// AlignMemberNodesClicked enforces by throwing.
        /// </summary>
        public static bool CanAlignMemberNodes()
        {
            IIsmMember member = Utilities.ActiveIsmObject() as IIsmMember;
            return member != null;
        }

        /// <summary>
        /// Shared by the menu command and post-processing. Only nodes in moveableNodes may be moved
        /// into the simplified planes, using tolerances already converted to meters.
        /// </summary>
        public static void SimplifyNodePlanes(string userPrompt, IList<IIsmNode> moveableNodes)
        {
            double planeToleranceInMeters;
            double nodeMergingToleranceInMeters;
            if (!GetSimplifyNodesPlanesTolerance(userPrompt, out planeToleranceInMeters, out nodeMergingToleranceInMeters))
            {
                return;
            }
            using (new BusyCursor("Simplify Node Planes"))
            {
                DataManagement.Instance.Model.MoveNodesIntoSimplifiedPlanes(moveableNodes, planeToleranceInMeters, nodeMergingToleranceInMeters);
                MainWindow.Instance.UpdateAll();
            }
        }

        /// <summary>
        /// Shared by the menu command and post-processing. It aligns only the given nodes, to curve
        /// members, surface members or both as chosen in the dialog.
        /// </summary>
        public static void AlignNodes(string userPrompt, IList<IIsmNode> moveableNodes)
        {
            bool alignCurveMembers;
            bool alignSurfaceMembers;
            if (!GetAlignNodesParameters(userPrompt, out alignCurveMembers, out alignSurfaceMembers))
            {
                return;
            }
            using (new BusyCursor("Simplify Node Planes"))
            {
                DataManagement.Instance.Model.AlignNodes(moveableNodes, alignCurveMembers, alignSurfaceMembers);
                MainWindow.Instance.UpdateAll();
            }
        }

    }

}
