/*
 * Handles the editor's Add, Special Add and Delete menu commands against the shared model: it
 * decides when each command is enabled, asks the user to confirm, makes the change and refreshes
 * the windows. A plain add takes the type shown in the active controller and asks DataManagement
 * for a new object of that type. A special add instead needs a parent object, and for loads a
 * second object, selected in the top or bottom table, and dispatches by type to a helper that
 * calls the parent's own add method. Most helpers pass a controller back by reference so the
 * caller can show the new object in the table that did not hold the parent.
 * MainWindow.Instance.UpdateAll runs after each completed change and before any controller is
 * asked to view the new object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.Editor
{
    public static class ObjectAddAndDelete
    {
        /// <summary>
        /// Types that CanAddObject refuses for the plain Add command; these are created only
        /// through AddSpecialObjectClicked. The list is built once by the static constructor and is
        /// never changed afterwards in this class.
        /// </summary>
        private static List<IsmObjectType> s_specialAddObjectTypes;

        static ObjectAddAndDelete()
        {
            // Entries are grouped in a fixed order: sections, loads, surface member parts, grid
            // lines, surface rebar, parallel rebar, tie and perpendicular rebar, features.
            s_specialAddObjectTypes = new List<IsmObjectType>();
            // default(IsmObjectType) entries sit between the groups and are returned to callers of
            // SpecialAddObjectTypeNames as they stand. Because CanAddObject uses Contains, the
            // enum's default value also counts as special there.
            s_specialAddObjectTypes.Add(default(IsmObjectType));
            s_specialAddObjectTypes.Add(IsmObjectType.BuiltUpSectionComponent);
            s_specialAddObjectTypes.Add(IsmObjectType.TableSection);
            s_specialAddObjectTypes.Add(IsmObjectType.VaryingSectionSegment);
            s_specialAddObjectTypes.Add(default(IsmObjectType));
            s_specialAddObjectTypes.Add(IsmObjectType.PointForce);
            s_specialAddObjectTypes.Add(IsmObjectType.CurveForce);
            s_specialAddObjectTypes.Add(IsmObjectType.SurfaceForceMemberLoad);
            s_specialAddObjectTypes.Add(default(IsmObjectType));
            s_specialAddObjectTypes.Add(IsmObjectType.SurfaceMemberModifier);
            s_specialAddObjectTypes.Add(IsmObjectType.SurfaceMemberOpening);
            s_specialAddObjectTypes.Add(default(IsmObjectType));
            s_specialAddObjectTypes.Add(IsmObjectType.CartesianGridLine);
            s_specialAddObjectTypes.Add(IsmObjectType.CircularGridLine);
            s_specialAddObjectTypes.Add(IsmObjectType.RadialGridLine);
            s_specialAddObjectTypes.Add(default(IsmObjectType));
            s_specialAddObjectTypes.Add(IsmObjectType.AreaSurfaceRebar);
            s_specialAddObjectTypes.Add(IsmObjectType.ConcentratedSurfaceRebar);
            s_specialAddObjectTypes.Add(default(IsmObjectType));
            s_specialAddObjectTypes.Add(IsmObjectType.CircleParallelRebar);
            s_specialAddObjectTypes.Add(IsmObjectType.CustomParallelRebar);
            s_specialAddObjectTypes.Add(IsmObjectType.GridParallelRebar);
            s_specialAddObjectTypes.Add(IsmObjectType.LayerParallelRebar);
            s_specialAddObjectTypes.Add(IsmObjectType.RectangleParallelRebar);
            s_specialAddObjectTypes.Add(default(IsmObjectType));
            s_specialAddObjectTypes.Add(IsmObjectType.CircleTieRebar);
            s_specialAddObjectTypes.Add(IsmObjectType.CustomPerpendicularRebar);
            s_specialAddObjectTypes.Add(IsmObjectType.DiamondTieRebar);
            s_specialAddObjectTypes.Add(IsmObjectType.LappedTopRectangleTieRebar);
            s_specialAddObjectTypes.Add(IsmObjectType.OpenUTieRebar);
            s_specialAddObjectTypes.Add(IsmObjectType.RectangleTieRebar);
            s_specialAddObjectTypes.Add(IsmObjectType.SpiralTieRebar);
            s_specialAddObjectTypes.Add(IsmObjectType.StraightPerpendicularRebar);
            s_specialAddObjectTypes.Add(default(IsmObjectType));
            s_specialAddObjectTypes.Add(IsmObjectType.FeatureAddition);
            s_specialAddObjectTypes.Add(IsmObjectType.FeatureSubtraction);
        }

        /// <summary>
        /// Returns the list of special add object types.
        /// </summary>
        public static IList<IsmObjectType> SpecialAddObjectTypeNames()
        {
            // Hands out the shared list itself rather than a copy, so a caller that edits the
            // returned IList also changes what CanAddObject checks.
            return s_specialAddObjectTypes;
        }

        /// <summary>
        /// Decides if we can currently add an object.
        /// </summary>
        public static bool CanAddObject()
        {
            // Null when there is no active controller or the controller reports no current type.
            IsmObjectType? type = ActiveIsmObjectType();

            if (!type.HasValue)
                return false;

            // For example, a table showing BuiltUpSectionComponent is in the list, so Contains is
            // true and plain Add is disabled; that type goes through Special Add instead.
            return !(s_specialAddObjectTypes.Contains(type.Value));
        }
        
        /// <summary>
        /// Decides if we can currently add a "Special" object.
        /// </summary>
        public static bool CanAddSpecialObject()
        {
            // Only checks that a model is loaded. Whether the required parent objects are selected
            // is checked later, when the command runs, and reported by throwing
            // ErrorMessageException.
            return DataManagement.Instance.HasModel;
        }

        /// <summary>
        /// Decides if we can currently delete an object.
        /// </summary>
        public static bool CanDeleteObject()
        {
            // Enables the command when there is a single active object, while DeleteObjectClicked
            // itself works on the list from Utilities.ActiveIsmObjects.
            return Utilities.ActiveIsmObject() != null;
        }

        /// <summary>
        /// Returns the currently selected type in the active controller, if any
        /// </summary>
        private static IsmObjectType? ActiveIsmObjectType()
        {
            // Returns null instead of throwing when no table is active, so callers must test
            // HasValue.
            Controller controller = MainWindow.ActiveController;
            if (controller == null)
                return null;

            // Passed through unchanged, so a controller with no current type also yields null.
            return controller.CurrentIsmObjectType();
        }

        /// <summary>
        /// Called when an "Add" menu selection is made.
        /// </summary>
        public static void AddObjectClicked()
        {
            // Read before the type check. If it is null, ActiveIsmObjectType also returns null, so
            // the method throws before the controller is ever used.
            Controller controller = MainWindow.ActiveController;

            IsmObjectType? activeIsmObjectTypeNullable = ActiveIsmObjectType();
            if (!activeIsmObjectTypeNullable.HasValue)
            {
                String missingMessage = "No table is selected to add to";
                // ErrorMessageException carries a message meant for the user, unlike the plain
                // Exception thrown for unknown types further down.
                throw new ErrorMessageException(missingMessage);
            }

            IsmObjectType type = activeIsmObjectTypeNullable.Value;
            // The enum name goes into the prompt as it stands, for example "Are you sure you want
            // to add a "TableSection"?".
            String typeName = type.ToString();

            // do a confirmation
            string captionString = "Add Object?";
            string messageString = String.Format("Are you sure you want to add a \"{0}\"?", typeName);

            DialogResult response = MessageBox.Show(messageString, captionString, MessageBoxButtons.OKCancel);
            // With OKCancel, anything other than Cancel continues to the add.
            if (response == DialogResult.Cancel)
            {
                return;
            }
            
            // add the object, update the forms
            IIsmObject addedObject = DataManagement.Instance.AddObject(type);

            // Refreshing first puts the new object into the tables before the controller is asked
            // to show it.
            MainWindow.Instance.UpdateAll();

            controller.SetToViewObject(addedObject);
        }

        /// <summary>
        /// Called when a "Special Add" menu selection is made.
        /// </summary>
        public static void AddSpecialObjectClicked(String typeName)
        {
            // assume that if there are two tables, the top is the parent.
            Controller topController = MainWindow.TopController;
            // Both controllers are dereferenced without null checks below, so both tables must
            // exist when this runs.
            Controller bottomController = MainWindow.BottomController;

            // Either selection may be null. The helpers test it with "as", so a null selection
            // simply fails the type test and leads to the user-facing error.
            IIsmObject selectedTopObject = topController.CurrentlySelectedObject();
            IIsmObject selectedBottomObject = bottomController.CurrentlySelectedObject();
            IIsmObject addedObject = null;
            
            // Defaults to the top table. GetRequiredParameter overwrites it through ref, but
            // AddTableSection, AddMemberLoad and AddSurfaceForceMemberLoad leave it alone, so
            // their new objects are shown in the top table.
            Controller objectController = topController;
            // The menu text is turned back into an enum value here, so the strings passed in must
            // match the names the switch below expects.
            IsmObjectType type = Utilities.TypeNameToType(typeName);
            switch (type)
            {
                case IsmObjectType.BuiltUpSectionComponent:
                    addedObject = AddBuiltUpSectionComponent(selectedTopObject, selectedBottomObject, ref objectController);
                    break;
                case IsmObjectType.VaryingSectionSegment:
                    addedObject = AddVaryingSectionSegment(selectedTopObject, selectedBottomObject, ref objectController);
                    break;
                case IsmObjectType.CurveForce:
                case IsmObjectType.PointForce:
                    addedObject = AddMemberLoad(type, selectedTopObject, selectedBottomObject, ref objectController);
                    break;
                case IsmObjectType.SurfaceForceMemberLoad:
                    addedObject = AddSurfaceForceMemberLoad(selectedTopObject, selectedBottomObject, ref objectController);
                    break;
                case IsmObjectType.SurfaceMemberModifier:
                    addedObject = AddSurfaceMemberModifier(selectedTopObject, selectedBottomObject, ref objectController);
                    break;
                case IsmObjectType.SurfaceMemberOpening:
                    addedObject = AddSurfaceMemberOpening(selectedTopObject, selectedBottomObject, ref objectController);
                    break;
                case IsmObjectType.TableSection:
                    addedObject = AddTableSection(ref objectController);
                    break;
                case IsmObjectType.CartesianGridLine:
                    addedObject = AddCartesianGridLine(selectedTopObject, selectedBottomObject, ref objectController);
                    break;
                case IsmObjectType.CircularGridLine:
                    addedObject = AddCircularGridLine(selectedTopObject, selectedBottomObject, ref objectController);
                    break;
                case IsmObjectType.RadialGridLine:
                    addedObject = AddRadialGridLine(selectedTopObject, selectedBottomObject, ref objectController);
                    break;
                case IsmObjectType.AreaSurfaceRebar:
                case IsmObjectType.CircleParallelRebar:
                case IsmObjectType.ConcentratedSurfaceRebar:
                case IsmObjectType.CustomParallelRebar:
                case IsmObjectType.GridParallelRebar:
                case IsmObjectType.LayerParallelRebar:
                case IsmObjectType.RectangleParallelRebar:
                case IsmObjectType.CircleTieRebar:
                case IsmObjectType.CustomPerpendicularRebar:
                case IsmObjectType.DiamondTieRebar:
                case IsmObjectType.LappedTopRectangleTieRebar:
                case IsmObjectType.OpenUTieRebar:
                case IsmObjectType.RectangleTieRebar:
                case IsmObjectType.SpiralTieRebar:
                case IsmObjectType.StraightPerpendicularRebar:
                    // Every rebar kind shares one helper, which picks the member's add method from
                    // the same type value.
                    addedObject = AddRebar(type, selectedTopObject, selectedBottomObject, ref objectController);
                    break;
                case IsmObjectType.FeatureAddition:
                case IsmObjectType.FeatureSubtraction:
                    addedObject = AddFeature(type, selectedTopObject, selectedBottomObject, ref objectController);
                    break;
                // Reached for any type without a case here, such as a default(IsmObjectType) entry
                // from the list. The plain Exception names the original menu text.
                default:
                    String message = String.Format("Unknown AddSpecialObjectClicked type \"{0}\"", typeName);
                    throw new Exception(message);
            }

            // Null when the user cancels a dialog in AddCartesianGridLine or AddTableSection. In
            // that case nothing is refreshed and no table changes what it shows.
            if (addedObject != null)
            {
                MainWindow.Instance.UpdateAll();
                objectController.SetToViewObject(addedObject);
            }
        }

        /// <summary>
        /// Called when the Delete object menu is selected
        /// </summary>
        public static void DeleteObjectClicked()
        {
            var selectedObjects = Utilities.ActiveIsmObjects();
            int selectedCount = selectedObjects.Count;
            // An empty selection is reported to the user instead of showing a confirmation for
            // zero objects.
            if (selectedCount == 0)
            {
                String missingMessage = "No selected object available to delete";
                throw new ErrorMessageException(missingMessage);
            }

            string captionString = LocalizedStrings.DeleteObjectCaption;
            string deleteObjectsFormatString = LocalizedStrings.DeleteObjectsMessage;
            // The localized format receives the selection count as argument 0, so one prompt
            // covers any number of objects.
            string messageString = string.Format(deleteObjectsFormatString, selectedCount);
            DialogResult response = MessageBox.Show(messageString, captionString, MessageBoxButtons.OKCancel);
            if (response == DialogResult.Cancel)
            {
                return;
            }
            
            // Objects are deleted one at a time in selection order. If one call throws, the
            // earlier deletions stay done and the refresh below is skipped.
            foreach (var selectedObject in selectedObjects)
            {
                DataManagement.Instance.DeleteObject(selectedObject);
            }
            // A single refresh after all deletions, rather than one per object.
            MainWindow.Instance.UpdateAll();
        }

        /// <summary>
        /// Needs a built-up section selected in either table and adds a component to it. The
        /// controller set by GetRequiredParameter points at the other table.
        /// </summary>
        private static IIsmObject AddBuiltUpSectionComponent(IIsmObject topObject, IIsmObject bottomObject, ref Controller objectController)
        {
            IIsmBuiltUpSection parameter = GetRequiredParameter<IIsmBuiltUpSection>(topObject, bottomObject, ref objectController);
            if (parameter == null)
            {
                // ThrowAddSpecialObjectException always throws, so a null parameter never reaches
                // AddComponent.
                ThrowAddSpecialObjectException(IsmObjectType.BuiltUpSection.ToString(), IsmObjectType.BuiltUpSectionComponent.ToString());
            }

            IIsmBuiltUpSectionComponent addedObject = parameter.AddComponent();
            return addedObject;
        }

        /// <summary>
        /// Same pattern as AddBuiltUpSectionComponent, with a varying section as the parent and a
        /// segment as the child.
        /// </summary>
        private static IIsmObject AddVaryingSectionSegment(IIsmObject topObject, IIsmObject bottomObject, ref Controller objectController)
        {
            IIsmVaryingSection parameter = GetRequiredParameter<IIsmVaryingSection>(topObject, bottomObject, ref objectController);
            if (parameter == null)
            {
                ThrowAddSpecialObjectException(IsmObjectType.VaryingSection.ToString(), IsmObjectType.VaryingSectionSegment.ToString());
            }

            IIsmVaryingSectionSegment addedObject = parameter.AddSegment();
            return addedObject;
        }

        /// <summary>
        /// Needs a load case in one table and a spanning member in the other, in either order. It
        /// does not set objectController, so the new load is shown in the top table.
        /// </summary>
        private static IIsmObject AddMemberLoad(IsmObjectType type, IIsmObject topObject, IIsmObject bottomObject, ref Controller objectController)
        {
            IIsmLoadCase parameter1 = topObject as IIsmLoadCase;
            IIsmSpanningMember parameter2 = bottomObject as IIsmSpanningMember;
            // The pair is swapped only when the top object is not a load case. If the top is a
            // load case but the bottom is not a member, parameter2 stays null and the error below
            // is thrown.
            if (parameter1 == null)
            {
                parameter1 = bottomObject as IIsmLoadCase;
                parameter2 = topObject as IIsmSpanningMember;
            }

            if (parameter1 == null || parameter2 == null)
            {
                // Uses the three-part message, naming the load case, "Member" and "Load"
                // literally, whichever of the two force types was asked for.
                ThrowAddSpecialObjectException(IsmObjectType.LoadCase.ToString(), "Member", "Load");
            }

            switch (type)
            {
                case IsmObjectType.CurveForce:
                    // The second argument is passed as null for both force types.
                    return parameter1.AddCurveForce(parameter2, null);
                case IsmObjectType.PointForce:
                    return parameter1.AddPointForce(parameter2, null);
            }

            // Reached only for a type other than CurveForce or PointForce. AddSpecialObjectClicked
            // sends only those two here.
            throw new Exception("Unknown load type \"" + type.ToString() + "\".");
        }

        /// <summary>
        /// Same two-way matching as AddMemberLoad, but the second object must be a surface member.
        /// The new load is again shown in the top table.
        /// </summary>
        private static IIsmObject AddSurfaceForceMemberLoad(IIsmObject topObject, IIsmObject bottomObject, ref Controller objectController)
        {
            IIsmLoadCase parameter1 = topObject as IIsmLoadCase;
            IIsmSurfaceMember parameter2 = bottomObject as IIsmSurfaceMember;
            if (parameter1 == null)
            {
                parameter1 = bottomObject as IIsmLoadCase;
                parameter2 = topObject as IIsmSurfaceMember;
            }

            if (parameter1 == null || parameter2 == null)
            {
                ThrowAddSpecialObjectException(IsmObjectType.LoadCase.ToString(), IsmObjectType.SurfaceMember.ToString(), IsmObjectType.SurfaceForceMemberLoad.ToString());
            }

            // Adds the surface force to the load case with a null second argument, as the other
            // load adds do.
            var addedObject = parameter1.AddSurfaceForce(parameter2, null);
            return addedObject;
        }

        /// <summary>
        /// Needs a surface member in either table. The new modifier is shown in the table opposite
        /// the member.
        /// </summary>
        private static IIsmObject AddSurfaceMemberModifier(IIsmObject topObject, IIsmObject bottomObject, ref Controller objectController)
        {
            IIsmSurfaceMember parameter = GetRequiredParameter<IIsmSurfaceMember>(topObject, bottomObject, ref objectController);
            if (parameter == null)
            {
                ThrowAddSpecialObjectException(IsmObjectType.SurfaceMember.ToString(), IsmObjectType.SurfaceMemberModifier.ToString());
            }

            IIsmSurfaceMemberModifier addedObject = parameter.AddModifier(null);
            return addedObject;
        }

        /// <summary>
        /// Same lookup as AddSurfaceMemberModifier, but adds an opening to the surface member.
        /// </summary>
        private static IIsmObject AddSurfaceMemberOpening(IIsmObject topObject, IIsmObject bottomObject, ref Controller objectController)
        {
            IIsmSurfaceMember parameter = GetRequiredParameter<IIsmSurfaceMember>(topObject, bottomObject, ref objectController);
            if (parameter == null)
            {
                ThrowAddSpecialObjectException(IsmObjectType.SurfaceMember.ToString(), IsmObjectType.SurfaceMemberOpening.ToString());
            }

            IIsmSurfaceMemberOpening addedObject = parameter.AddOpening(null);
            return addedObject;
        }

        /// <summary>
        /// Circular and radial grid lines both belong to a radial grid, so both helpers look for
        /// IIsmRadialGrid.
        /// </summary>
        private static IIsmObject AddCircularGridLine(IIsmObject topObject, IIsmObject bottomObject, ref Controller objectController)
        {
            IIsmRadialGrid parameter = GetRequiredParameter<IIsmRadialGrid>(topObject, bottomObject, ref objectController);
            if (parameter == null)
            {
                ThrowAddSpecialObjectException(IsmObjectType.RadialGrid.ToString(), IsmObjectType.CircularGridLine.ToString());
            }

            IIsmCircularGridLine addedObject = parameter.AddCircularGridLine(null);
            return addedObject;
        }

        /// <summary>
        /// Identical lookup to AddCircularGridLine, but calls AddRadialGridLine on the grid.
        /// </summary>
        private static IIsmObject AddRadialGridLine(IIsmObject topObject, IIsmObject bottomObject, ref Controller objectController)
        {
            IIsmRadialGrid parameter = GetRequiredParameter<IIsmRadialGrid>(topObject, bottomObject, ref objectController);
            if (parameter == null)
            {
                ThrowAddSpecialObjectException(IsmObjectType.RadialGrid.ToString(), IsmObjectType.RadialGridLine.ToString());
            }

            IIsmRadialGridLine addedObject = parameter.AddRadialGridLine(null);
            return addedObject;
        }

        /// <summary>
        /// After the grid is found, AddGridLineKindForm chooses the line kind. Yes adds an R grid
        /// line, No adds an S grid line, and Cancel or any other result returns null, so nothing is
        /// added.
        /// </summary>
        private static IIsmObject AddCartesianGridLine(IIsmObject topObject, IIsmObject bottomObject, ref Controller objectController)
        {
            var parameter = GetRequiredParameter<IIsmCartesianGrid>(topObject, bottomObject, ref objectController);
            if (parameter == null)
            {
                ThrowAddSpecialObjectException(IsmObjectType.CartesianGrid.ToString(), IsmObjectType.CartesianGridLine.ToString());
            }

            // The grid check runs before the form, so the user is not asked for a kind when no
            // grid is selected.
            AddGridLineKindForm form = new AddGridLineKindForm();
            DialogResult result = form.ShowDialog();
            if (result == DialogResult.Cancel)
            {
                return null;
            }
            else if (result == DialogResult.Yes)
            {
                var addedObject = parameter.AddRGridLine(null);
                return addedObject;
            }
            else if (result == DialogResult.No)
            {
                var addedObject = parameter.AddSGridLine(null);
                return addedObject;
            }

            // Reached for any dialog result other than Cancel, Yes or No.
            return null;
        }

        /// <summary>
        /// Needs no selected parent and does not set objectController; the section is added to the
        /// model directly.
        /// </summary>
        private static IIsmObject AddTableSection(ref Controller objectController)
        {
            String organization = "";
            String shapeName = "";
            // Shows a fresh TableSectionForm until the model reports that the organization and
            // name pair is supported, or the user cancels. Each retry starts from the last values
            // entered, which begin as empty strings.
            while (true)
            {
                var form = new TableSectionForm();
                form.StandardsOrganization = organization;
                form.SectionName = shapeName;
                DialogResult result = form.ShowDialog();
                if (result == DialogResult.Cancel)
                {
                    return null;
                }

                organization = form.StandardsOrganization;
                shapeName = form.SectionName;
                // Checking support first means AddTableSection below is only called with a pair
                // the model accepts.
                if (DataManagement.Instance.Model.IsTableSectionSupported(organization, shapeName))
                {
                    break;
                }

                String messageString = String.Format("Could not find a section with a standards organization of \"{0}\" and a section name of \"{1}\"", organization, shapeName);
                String missingMessage = "Could not find section";
                // After this message the loop shows the form again with the rejected values filled
                // in, so the user can correct them.
                MessageBox.Show(messageString, missingMessage);
            }

            IIsmTableSection addedObject = DataManagement.Instance.Model.AddTableSection(organization, shapeName);
            return addedObject;
        }

        /// <summary>
        /// The parent may be a curve member or a surface member; curve members are tried first. The
        /// error message names AreaSurfaceRebar whatever rebar type was asked for.
        /// </summary>
        private static IIsmObject AddRebar(IsmObjectType type, IIsmObject topObject, IIsmObject bottomObject, ref Controller objectController)
        {
            IIsmSpanningMember parameter = GetRequiredMemberParameter(topObject, bottomObject, ref objectController);
            if (parameter == null)
            {
                ThrowAddSpecialObjectException("Member", IsmObjectType.AreaSurfaceRebar.ToString());
            }

            // Each case calls the member's add method for that exact kind with a null argument.
            // The default case is reached only by a type outside the fifteen rebar cases.
            switch (type)
            {
                case IsmObjectType.AreaSurfaceRebar:
                    return parameter.AddAreaSurfaceRebar(null);
                case IsmObjectType.CircleParallelRebar:
                    return parameter.AddCircleParallelRebar(null);
                case IsmObjectType.CustomParallelRebar:
                    return parameter.AddCustomParallelRebar(null);
                case IsmObjectType.GridParallelRebar:
                    return parameter.AddGridParallelRebar(null);
                case IsmObjectType.LayerParallelRebar:
                    return parameter.AddLayerParallelRebar(null);
                case IsmObjectType.ConcentratedSurfaceRebar:
                    return parameter.AddConcentratedSurfaceRebar(null);
                case IsmObjectType.CircleTieRebar:
                    return parameter.AddCircleTieRebar(null);
                case IsmObjectType.RectangleParallelRebar:
                    return parameter.AddRectangleParallelRebar(null);
                case IsmObjectType.LappedTopRectangleTieRebar:
                    return parameter.AddLappedTopRectangleTieRebar(null);
                case IsmObjectType.OpenUTieRebar:
                    return parameter.AddOpenUTieRebar(null);
                case IsmObjectType.CustomPerpendicularRebar:
                    return parameter.AddCustomPerpendicularRebar(null);
                case IsmObjectType.DiamondTieRebar:
                    return parameter.AddDiamondTieRebar(null);
                case IsmObjectType.RectangleTieRebar:
                    return parameter.AddRectangleTieRebar(null);
                case IsmObjectType.SpiralTieRebar:
                    return parameter.AddSpiralTieRebar(null);
                case IsmObjectType.StraightPerpendicularRebar:
                    return parameter.AddStraightPerpendicularRebar(null);
                default:
                    throw new Exception("Unknown rebar type \"" + type.ToString() + "\".");
            }
        }

        /// <summary>
        /// Uses the same member lookup as AddRebar and adds either a feature addition or a feature
        /// subtraction. The error message names the requested feature type.
        /// </summary>
        private static IIsmObject AddFeature(IsmObjectType type, IIsmObject topObject, IIsmObject bottomObject, ref Controller objectController)
        {
            IIsmSpanningMember parameter = GetRequiredMemberParameter(topObject, bottomObject, ref objectController);
            if (parameter == null)
            {
                ThrowAddSpecialObjectException("Member", type.ToString());
            }

            switch (type)
            {
                case IsmObjectType.FeatureAddition:
                    return parameter.AddFeatureAddition(null);
                case IsmObjectType.FeatureSubtraction:
                    return parameter.AddFeatureSubtraction(null);
                default:
                    throw new Exception("Unknown feature type \"" + type.ToString() + "\".");
            }
        }

        /// <summary>
        /// The top object is tried first. When it matches, the new child is shown in the bottom
        /// table; otherwise the bottom object is tried and the top table is chosen, even when
        /// neither matches. For example, a surface member selected on top sends a new opening to
        /// the bottom table.
        /// </summary>
        private static T GetRequiredParameter<T>(IIsmObject topObject, IIsmObject bottomObject, ref Controller objectController) where T : class
        {
            T parameter = topObject as T;
            // Set before the null check so that the ref value always reflects the table the parent
            // came from, whether or not the search succeeds.
            objectController = MainWindow.BottomController;
            if (parameter == null)
            {
                parameter = bottomObject as T;
                objectController = MainWindow.TopController;
            }

            return parameter;
        }

        /// <summary>
        /// Both calls write objectController, so the value left behind comes from the lookup that
        /// ran last. For example, with a surface member on top and a curve member below, the first
        /// call finds the curve member in the bottom table and sets the top controller, so a curve
        /// member wins over table position.
        /// </summary>
        private static IIsmSpanningMember GetRequiredMemberParameter(IIsmObject topObject, IIsmObject bottomObject, ref Controller objectController)
        {
            IIsmSpanningMember parameter = GetRequiredParameter<IIsmCurveMember>(topObject, bottomObject, ref objectController);
            if (parameter == null)
            {
                // Runs only when neither table holds a curve member, and searches both tables
                // again for a surface member.
                parameter = GetRequiredParameter<IIsmSurfaceMember>(topObject, bottomObject, ref objectController);
            }

            return parameter;
        }

        /// <summary>
        /// Never returns normally. Callers rely on this so they can go on to use the parameter
        /// without another null check.
        /// </summary>
        private static void ThrowAddSpecialObjectException(String missingType, String tryingToAddType)
        {
            string messageString = string.Format("There must be a {0} selected in one of the tables in order to add a {1}.",
                missingType, tryingToAddType);
            throw new ErrorMessageException(messageString);
        }

        /// <summary>
        /// Two-object form used by the load helpers. The first two names are the objects that must
        /// be selected, one in each table.
        /// </summary>
        private static void ThrowAddSpecialObjectException(String missingType1, String missingType2, String tryingToAddType)
        {
            string messageString = string.Format("There must be a {0} selected in one of the tables and a {1} selected in the other table in order to add a {2}.",
                missingType1, missingType2, tryingToAddType);
            throw new ErrorMessageException(messageString);
        }
    }
}
