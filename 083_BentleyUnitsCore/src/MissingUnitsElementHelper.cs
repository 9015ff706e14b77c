using System;
using System.Globalization;

using Bentley.Exceptions;

namespace Bentley.Units.Core
    {
     /// <summary>
    /// This class provides methods for adding new placeholder UnitsFramework components to the Library
    /// when those component are missing in the Library.
    /// </summary>
    /// <remarks>The placeholder component also have a special status because they will persist in the library
    /// not only during the occurrence of the exception that triggered the addition of the new component,
    /// but will persist until the Library is normally disposed.
    /// </remarks>
    public static class MissingUnitsElementHelper
        {
        /// <summary>
        /// Placeholder Units and KindOfQuantities created without a dimension name all share the
        /// one Dimension of this name, which is created the first time it is needed.
        /// </summary>
        const string DUMMY_DIMENSION_NAME = "UNKNOWN_DIMENSION";
        const string TEMP_KOQ_DESCRIPTION = "This KindOfQuantity was added temporarily because one with this name could not be found in the library.";
        const string TEMP_UNIT_DESCRIPTION = "This Unit was added temporarily because one with this name could not be found in the library.";
        const string TEMP_DIMENSION_DESCRIPTION = "This Dimension was added temporarily because one with this name could not be found in the libary.";

        const string KOQ_TYPENAME = "KindOfQuantity";
        const string UNIT_TYPENAME = "Unit";
        const string DIMENSION_TYPENAME = "Dimension";

        /// <summary>
        /// Together these encode the mode: with the apply-to-all flag false the user is asked each
        /// time; with it true, m_addMissingElements alone decides, with no dialog. Both are static,
        /// so the mode is shared across the whole process.
        /// </summary>
        static bool m_addMissingElements,
            m_applyUsersChoiceToAllMissingElements;

        /// <summary>
        /// Gets a whether user has chosen once whether to add the element or not, then they do not want to be asked again about adding the element.
        /// </summary>
        public static bool ApplyFirstChoiceToAllMissingElements
            {
            get { return m_applyUsersChoiceToAllMissingElements; }
            }

        /// <summary>
        /// Gets or sets  a flag that sets behavior to never add missing elements and this all exceptions of Type <see cref="Bentley.Units.Core.UnitsComponentDoesNotExistException"/>,
        /// instead of the user being asked whether to add the element.
        /// </summary>
        /// <remarks>This flag will override the <see cref="MissingUnitsElementHelper.ApplyFirstChoiceToAllMissingElements"/> flag. However, after the <see cref="MissingUnitsElementHelper.Reset"/> runs,
        /// the value of this flag will be changed.</remarks>
        public static bool AlwaysThrowExceptionInsteadOfAskingUser
            {
            // True only in the "refuse everything" mode; the asking mode and the always-add mode
            // both read as false.
            get { return !m_addMissingElements && m_applyUsersChoiceToAllMissingElements; }
            set
                {
                // Both fields are always written together, so whichever of this and
                // AlwaysAddUnitInsteadOfAskingUser was set last wins. Setting this to false clears
                // the apply-to-all flag, which returns to asking each time.
                m_addMissingElements = !value;
                m_applyUsersChoiceToAllMissingElements = value;
                }
            }

        /// <summary>
        /// Gets or sets a flag that sets behavior to always add missing elements and this all exceptions of Type <see cref="Bentley.Units.Core.UnitsComponentDoesNotExistException"/>,
        /// instead of the user being asked whether to add the element.
        /// </summary>
        /// <remarks>This flag will override the ApplyUsersChoiceToAllMissingElements flag. However, after the <see cref="MissingUnitsElementHelper.Reset"/> runs,
        /// the value of this flag will be changed.</remarks>
        public static bool AlwaysAddUnitInsteadOfAskingUser
            {
            get { return m_addMissingElements && m_applyUsersChoiceToAllMissingElements; }
            set
                {
                // Setting false clears both flags, the same state Reset leaves, so the user is
                // asked again on the next missing element.
                m_addMissingElements = value;
                m_applyUsersChoiceToAllMissingElements = value;
                }
            }

        /// <summary>
        /// Resets the control flags to their original default values.
        /// </summary>
        public static void Reset()
            {
            // Back to asking on every missing element; any remembered answer from an earlier
            // dialog is forgotten.
            m_addMissingElements = false;
            m_applyUsersChoiceToAllMissingElements = false;
            }
        
        /// <summary>
        /// Adds a <see cref="Bentley.Units.Core.Unit"/> to the <see cref="Bentley.Units.Core.LibraryUnits"/>.
        /// </summary>
        /// <param name="unitName">Name of unit to add</param>
        /// <param name="dimensionName">Name of <see cref="Dimension"/> the Unit to add</param>
        /// <param name="missingUnit">Output newly added Unit</param>
        /// <returns><code>true</code> if the unit was added; otherwise, returns <code>false</code></returns>
        /// <exception cref="System.ArgumentNullException">Thrown if the <paramref name="unitName"/> is <code>null</code> or empty.</exception>
        /// <remarks>
        /// If the Unit to add does not exist, a Dimension to the be added also needs to be created if that Dimension does not exist.
        /// Any Unit added to Library should reference a UnitSystem to so the method to add a unit will have to add a new UnitSystem named "none" if it does not exist.
        /// The unit to add will reference a Dimension so, AddMissingDimension will be called first.        
        /// </remarks>
        /// <seealso cref="MissingUnitsElementHelper.AddMissingDimension"/>
        public static bool AddMissingUnit(string unitName, string dimensionName, out Unit missingUnit)
            {
            #region Argument checks
            // Only the unit name is required; an empty dimension name falls back to the shared
            // placeholder Dimension below.
            if (string.IsNullOrEmpty(unitName))
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("unitName"));
                }

            if (string.IsNullOrEmpty(dimensionName))
                {
                dimensionName = DUMMY_DIMENSION_NAME;
                }
            #endregion                                 

            // would still like to to okay, but do not add dups.
            missingUnit = LibraryUnits.Current.GetUnit(unitName);

            if (missingUnit == null)
                {
                Dimension missingDimension = LibraryUnits.Current.GetDimension(dimensionName);
                if (missingDimension == null)
                    {
                    // Must run before the Unit is built, because the Unit takes the Dimension
                    // object. This also logs the Dimension's addition.
                    AddMissingDimension(dimensionName, out missingDimension);
                    }

                // So if there are no predefined UnitSystems you would get a crash when the temporary unit is added.
                if (LibraryUnits.Current.GetUnitSystem("none") == null)
                    {
                    // Runs before the Unit is built because the Unit below takes
                    // StandardUnitSystems.None. It is skipped whenever a unit system named "none"
                    // is already in the Library.
                    StandardUnitSystems.Initialize (LibraryUnits.Current);
                    }
               
                missingUnit = new Unit(unitName, missingDimension, StandardUnitSystems.None, null, 8.2);
                // No log entry is written for the Unit itself here, only for a Dimension created
                // on the way.
                LibraryUnits.Current.AddUnit(missingUnit);
                return true;
                }
            
            // False means a Unit of that name already existed; its Dimension may differ from
            // dimensionName.
            return false;
            }

        /// <summary>
        /// In the context of an <see cref="UnitsComponentDoesNotExistException"/> exception, asks the user
        /// whether the <see cref="Unit"/> given by <paramref name="unitName"/>, should be added to the
        /// <see cref="Bentley.Units.Core.LibraryUnits"/>.
        /// </summary>
        /// <param name="unitName">Name of unknown <see cref="Unit"/> the user should be asked about</param>
        /// <param name="dimensionName">Name of <see cref="Dimension"/> the Unit to add</param>
        /// <exception cref="Bentley.Units.Core.UnitDoesNotExistException">If the user does not want to add <see cref="Unit"/>, this 
        /// exception is thrown throw to inform the user or program that the missing Unit could not be found.</exception>
        public static Unit AskUserThenAddMissingUnit(string unitName, string dimensionName)
            {
            // Checked before any dialog, so an empty name never reaches the user.
            if (string.IsNullOrEmpty(unitName))
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("unitName", "The 'unitName' for the missing Unit was null so the Unit could not be created."));
                }

            Unit missingUnit = null;

            // May show a dialog and will overwrite the shared flags with the user's answer and
            // checkbox state.
            if (ElementShouldBeAdded(UnitsElementType.Unit, unitName))
                {
                // The bool result is ignored; if the Unit already existed, the existing one is
                // returned.
                AddMissingUnit(unitName, dimensionName, out missingUnit);
                }
            else
                {
                // Any refusal ends here: the user's answer now, a remembered refusal, or dialogs
                // not being allowed with no remembered choice.
                throw ThrowingPolicy.Apply(new UnitDoesNotExistException(unitName, dimensionName));
                }

            return missingUnit;
            }

        /// <summary>
        /// In the context of an <see cref="UnitsComponentDoesNotExistException"/> exception, tells the user
        /// that the <see cref="Unit"/> given by <paramref name="unitName"/>, will be added to the Library and then adds
        /// the Unit in the same call.
        /// </summary>
        /// <param name="unitName">Name of unknown <see cref="Unit"/> being talked to the user about</param>
        /// <param name="dimensionName">Name of Dimension the unit relates to</param>
        
        public static Unit NotifyUserThenAddMissingUnit(string unitName, string dimensionName)
            {
            if (string.IsNullOrEmpty(unitName))
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("unitName", "The 'unitName' for the missing Unit was null so the Unit could not be created."));
                }

            // Both strings are built even when NotifyUser will show nothing because a choice was
            // remembered.
            string caption = TextManager.Current.BuildLocalizedMessage("UnitDoesNotExistExceptionMessage", new string[] { unitName });
            string notification = TextManager.Current.BuildLocalizedMessage("AddMissingElement_NotifyAboutAddingUnit", new string[] { TextManager.Current["unitString"], unitName });
            // The dialog only informs; the Unit is added whatever the user does in it.
            NotifyUser(caption, notification);

            Unit missingUnit = null;
            // The returned Unit is the existing one when the name was already in the Library.
            AddMissingUnit(unitName, dimensionName, out missingUnit);

            return missingUnit;
            }

        /// <summary>
        /// Adds a <see cref="Dimension"/> to the <see cref="Bentley.Units.Core.LibraryUnits"/>.
        /// </summary>
        /// <param name="dimensionName">Name of Dimension to add.</param>
        /// <param name="missingDimension">Output newly added Dimension.</param>
        /// <returns><code>true</code> if the Dimension was added; otherwise, returns <code>false</code></returns>
        /// <exception cref="System.ArgumentNullException">Thrown if the <paramref name="dimensionName"/> is <code>null</code> or empty.</exception>
        public static bool AddMissingDimension(string dimensionName, out Dimension missingDimension)
            {
            // Unlike AddMissingUnit, there is no fallback name here; an empty name throws.
            if (string.IsNullOrEmpty(dimensionName))
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("dimensionName"));
                }

            missingDimension = LibraryUnits.Current.GetDimension(dimensionName);

            if (missingDimension == null)
                {
                // The name is passed for both of the first two arguments, and the placeholder
                // description for both of the last two.
                missingDimension = new Dimension(dimensionName, dimensionName, TEMP_DIMENSION_DESCRIPTION, TEMP_DIMENSION_DESCRIPTION);
                LibraryUnits.Current.AddDimension(missingDimension);

                // The name goes in as both component and dimension; the Dimension branch of
                // LogMissingComponent ignores the third value.
                LogMissingComponent(DIMENSION_TYPENAME, dimensionName, dimensionName);
                return true;
                }

            // False means the Dimension already existed; missingDimension then holds the existing
            // one.
            return false;
            }

        /// <summary>
        /// In the context of an <see cref="UnitsComponentDoesNotExistException"/> exception, asks the user
        /// whether the <see cref="Dimension"/> given by <paramref name="dimensionName"/>, should be added to the
        /// <see cref="Bentley.Units.Core.LibraryUnits"/>.
        /// </summary>
        /// <param name="dimensionName">Name of unknown <see cref="Dimension"/> the user should be asked about</param>
        /// <exception cref="Bentley.Units.Core.DimensionDoesNotExistException">If the user does not want to add <see cref="Bentley.Units.Core.Dimension"/>, this 
        /// exception is thrown throw to inform the user or program that the missing Dimension could not be found.</exception>
        public static Dimension AskUserThenAddMissingDimension(string dimensionName)
            {
            if (string.IsNullOrEmpty(dimensionName))
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("dimensionName", "The 'dimensionName' for the missing Dimension was null so the Dimension could not be created."));
                }

            Dimension missingDimension = null;

            // A refusal, remembered or from the dialog, becomes a DimensionDoesNotExistException
            // below.
            if (ElementShouldBeAdded(UnitsElementType.Dimension, dimensionName))
                {
                AddMissingDimension(dimensionName, out missingDimension);
                }
            else
                {
                throw ThrowingPolicy.Apply(new DimensionDoesNotExistException(dimensionName));
                }

            return missingDimension;
            }

        /// <summary>
        /// In the context of an <see cref="UnitsComponentDoesNotExistException"/> exception, tells the user that missing <see cref="Dimension"/> given by <paramref name="dimensionName"/>,
        /// will be added to the Library and then adds it in the same call.
        /// </summary>
        /// <param name="dimensionName">Name of unknown Dimension being talked to the user about</param>
        public static Dimension NotifyUserThenAddMissingDimension(string dimensionName)
            {
            if (string.IsNullOrEmpty(dimensionName))
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("dimensionName", "The 'dimensionName' for the missing Dimension was null so the Dimension could not be created."));
                }

            string caption = TextManager.Current.BuildLocalizedMessage("DimensionDoesNotExistExceptionMessage", new string[] { dimensionName });
            // The same resource key serves all three element types; the localized type name is the
            // first argument.
            string notification = TextManager.Current.BuildLocalizedMessage("AddMissingElement_NotifyAboutAddingUnit", new string[] { TextManager.Current["dimensionString"], dimensionName });
            NotifyUser(caption, notification);

            Dimension missingDimension = null;
            AddMissingDimension(dimensionName, out missingDimension);

            return missingDimension;
            }

        /// <summary>
        /// Adds a <see cref="KindOfQuantity"/> to the <see cref="Bentley.Units.Core.LibraryUnits"/>.
        /// </summary>
        /// <param name="kindOfQuantityName">Name of <see cref="KindOfQuantity"/> to add</param>
        /// <param name="dimensionName">Name of <see cref="Dimension"/> the KindOfQuantity relates to</param>
        /// <param name="missingKindOfQuantity">Output newly added KindOfQuantity</param>
        /// <returns><code>true</code> if the KindOfQuantity was added; otherwise, returns <code>false</code></returns>
        /// <exception cref="System.ArgumentNullException">Thrown if the <paramref name="kindOfQuantityName"/> is <code>null</code> or empty.</exception>
        public static bool AddingMissingKindOfQuantity(string kindOfQuantityName, string dimensionName, out KindOfQuantity missingKindOfQuantity)
            {
            if (string.IsNullOrEmpty(kindOfQuantityName)) 
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("kindOfQuantityName"));                
                }

            // An empty dimension name makes the placeholder KindOfQuantity belong to the shared
            // placeholder Dimension.
            if (string.IsNullOrEmpty(dimensionName))
                {
                dimensionName = DUMMY_DIMENSION_NAME;
                }

            missingKindOfQuantity = LibraryUnits.Current.GetKindOfQuantity(kindOfQuantityName);

            if (missingKindOfQuantity == null)
                {
                Dimension missingDimension = LibraryUnits.Current.GetDimension(dimensionName);
                if (missingDimension == null)
                    {
                    // Created first so the KindOfQuantity can reference it. This writes its own
                    // log entry before the KindOfQuantity's entry.
                    AddMissingDimension(dimensionName, out missingDimension);
                    }

                missingKindOfQuantity = new KindOfQuantity(kindOfQuantityName, missingDimension, TEMP_KOQ_DESCRIPTION);
                LibraryUnits.Current.AddKindOfQuantity(missingKindOfQuantity);

                // Logged with the resolved dimension name, so it may show the placeholder name
                // rather than the caller's empty value.
                LogMissingComponent(KOQ_TYPENAME, kindOfQuantityName, dimensionName);
                return true;
                }

            // False means a KindOfQuantity of that name already existed, which is returned
            // unchanged.
            return false;
            }

        /// <summary>
        /// In the context of an <see cref="UnitsComponentDoesNotExistException"/> exception, asks the user
        /// whether the <see cref="KindOfQuantity"/> given by <paramref name="kindOfQuantityName"/>, should be added to the
        /// <see cref="Bentley.Units.Core.LibraryUnits"/>.
        /// </summary>
        /// <param name="kindOfQuantityName">Name of unknown <see cref="KindOfQuantity"/> the user should be asked about</param>
        /// <param name="dimensionName">Name of <see cref="Dimension"/> the KindOfQuantity relates to</param>
        /// <exception cref="Bentley.Units.Core.KindOfQuantityDoesNotExistException">If the user does not want to add <see cref="KindOfQuantity"/>, this 
        /// exception is thrown throw to inform the user or program that the missing KindOfQuantity could not be found.</exception>
        public static KindOfQuantity AskUserThenAddMissingKindOfQuantity(string kindOfQuantityName, string dimensionName)
            {
            if (string.IsNullOrEmpty(kindOfQuantityName))
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("kindOfQuantityName", "The 'kindOfQuantityName' for the missing KindOfQuantity was null so the KindOfQuantity could not be created."));
                }

            KindOfQuantity missingKindOfQuantity = null;

            if (ElementShouldBeAdded(UnitsElementType.KindOfQuantity, kindOfQuantityName))
                {
                // The bool result is ignored; an existing KindOfQuantity is returned as is.
                AddingMissingKindOfQuantity(kindOfQuantityName, dimensionName, out missingKindOfQuantity);
                }
            else
                {
                throw ThrowingPolicy.Apply(new KindOfQuantityDoesNotExistException(kindOfQuantityName, dimensionName));
                }

            return missingKindOfQuantity;
            }

        /// <summary>
        /// In the context of an <see cref="UnitsComponentDoesNotExistException"/> exception, tells the user 
        /// that the <see cref="KindOfQuantity"/> given by <paramref name="kindOfQuantityName"/>, will be added to the
        /// Library and then adds it in the same call.
        /// </summary>
        /// <param name="kindOfQuantityName">Name of unknown <see cref="KindOfQuantity"/> being talked to the user about</param>
        /// <param name="dimensionName">Name of <see cref="Dimension"/> the KindOfQuantity relates to</param>
        public static KindOfQuantity NotifyUserThenAddMissingKindOfQuantity(string kindOfQuantityName, string dimensionName)
            {
            if (string.IsNullOrEmpty(kindOfQuantityName))
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("kindOfQuantityName", "The 'kindOfQuantityName' for the missing KindOfQuantity was null so the KindOfQuantity could not be created."));
                }

            string caption = TextManager.Current.BuildLocalizedMessage("KindOfQuantityDoesNotExistExceptionMessage", new string[] { kindOfQuantityName });
            string notification = TextManager.Current.BuildLocalizedMessage("AddMissingElement_NotifyAboutAddingUnit", new string[] { TextManager.Current["kindOfQuantityString"], kindOfQuantityName });
            NotifyUser(caption, notification);

            KindOfQuantity missingKindOfQuantity = null;
            AddingMissingKindOfQuantity(kindOfQuantityName, dimensionName, out missingKindOfQuantity);

            return missingKindOfQuantity;
            }

        #region Utility methods
        /// <summary>
        /// Picks the message format by comparing against the type-name constants; any other type
        /// name gets the plain key/value format.
        /// </summary>
        static void LogMissingComponent(String componentTypeName, String componentName, String dimensionName)
            {
            string messageToAdd = String.Format(CultureInfo.CurrentCulture, "This is most likely due to a configuration problem that is keeping a custom set of {0} from being loaded.", componentTypeName); ;

           string logMessage;

            if (UNIT_TYPENAME == componentTypeName || KOQ_TYPENAME == componentTypeName)
                {
                logMessage = String.Format(CultureInfo.CurrentCulture, "The {0} '{1}' of dimension '{2}' was temporarily added to the Library because it was used but not loaded in the Library.  {3}",
                    componentTypeName, componentName, dimensionName, messageToAdd);
                }
            else if (DIMENSION_TYPENAME == componentTypeName)
                {
                logMessage = String.Format(CultureInfo.CurrentCulture, "The {0} '{1}' was temporarily added to the Library because it was used but not loaded in the Library. {2}",
                    componentTypeName, componentName, messageToAdd);
                }
            else // Should not happen. This is for just-in-case situations
                {
                logMessage = String.Format(CultureInfo.CurrentCulture, "ComponentType: {0}, ComponentName: {1}, DimensionName: {2}", componentTypeName, componentName, dimensionName);
                }

            // Logged at error level even though the element was added, so missing configuration
            // shows up in error logs.
            UnitsLogger.LogErrorMessage(logMessage);
            }

        /// <summary>
        /// Shows an OK-only dialog; the empty text is passed for the second button.
        /// </summary>
        static void NotifyUser(string caption, string message)
            {

            // Once a choice has been remembered, no notification is shown at all.
            if (!m_applyUsersChoiceToAllMissingElements )
                {
                string checkBoxText = TextManager.Current["AddMissingElement_DontShowAgainCheckBoxText"];
                string okButton = TextManager.Current["AddMissingElement_OKButtonText"];
                QuestionBox notify = new QuestionBox (caption, message, checkBoxText, okButton, "");
                // Removes the title-bar buttons, so the dialog is closed through its OK button.
                notify.ControlBox = false;
                notify.ShowDialog();

                // A ticked box stores "add" as the remembered answer for all later missing
                // elements.
                m_applyUsersChoiceToAllMissingElements = notify.CheckBoxChecked;
                if (notify.CheckBoxChecked)
                    m_addMissingElements = true;
                }
            }

        /// <summary>
        /// Responds to <see cref="Bentley.Units.Core.UnitsComponentDoesNotExistException"/> by deciding whether the named <paramref name="elementType"/> 
        /// should be added to the Library.
        /// </summary>
        /// <param name="elementType">Type of element: Unit, KindOfQuantity, Dimension.</param>
        /// <param name="elementName">Name of element.</param>
        /// <returns><code>true</code> if the <paramref name="elementType"/> should be added to the Library; otherwise, returns <code>false</code></returns>
        public static bool ElementShouldBeAdded(UnitsElementType elementType, string elementName)
            {
            // An empty name is never offered to the user.
            if (String.IsNullOrEmpty(elementName))
                {
                return false;
                }

            string caption = "";
            string elementTypeName = "";

            if (UnitsElementType.Unit == elementType)
                {
                elementTypeName = TextManager.Current["unitString"];
                caption = TextManager.Current.BuildLocalizedMessage("UnitDoesNotExistExceptionMessage", new string[] { elementName });
                }
            else if (UnitsElementType.KindOfQuantity == elementType)
                {
                 elementTypeName = TextManager.Current["kindOfQuantityString"];
                caption = TextManager.Current.BuildLocalizedMessage("KindOfQuantityDoesNotExistExceptionMessage", new string[] { elementName });
                }
            else
                {
                 elementTypeName = TextManager.Current["dimensionString"];
                caption = TextManager.Current.BuildLocalizedMessage("DimensionDoesNotExistExceptionMessage", new string[] { elementName });
                }

            // This public overload always allows a dialog; only the internal overload can suppress
            // it.
            return ElementShouldBeAdded(caption, elementTypeName, elementName, true);
            }

        /// <summary>
        /// Utility method used by <see cref="MissingUnitsElementHelper.ElementShouldBeAdded(Bentley.Units.Core.UnitsElementType,System.String)"/> and 
        /// <see cref="Bentley.Units.Core.UnitsComponentDoesNotExistExceptionPolicy.HandleException"/>.
        /// It decides whether a UnitsFramework element
        /// should be temporarily added to the Library.
        /// </summary>
        /// <param name="caption">Default caption for any user dialog.</param>
        /// <param name="elementTypeName">Type of element: Unit, KindOfQuantity, Dimension.</param>
        /// <param name="elementName">Name of UnitsFramework element.</param>
        /// <param name="askUserIfElementShouldBeAdded">Whether to ask user if they want to add the missing element</param>
        /// <returns><code>true</code> if the <paramref name="elementTypeName"/> should be added to the Library; otherwise, returns <code>false</code></returns>
        internal static bool ElementShouldBeAdded(string caption, string elementTypeName, string elementName, bool askUserIfElementShouldBeAdded)
            {
            // A remembered choice answers without a dialog and returns the stored add flag, which
            // may be a refusal.
            if (m_applyUsersChoiceToAllMissingElements)
                {
                UnitsLogger.LogInfoMessage (String.Format(CultureInfo.CurrentCulture, "The {0} '{1}' will be added to the Library temporarily because the user had previously decided to add all missing UnitsFramework elements.",
                    elementTypeName, elementName));      
          
                return m_addMissingElements;
                }

            // With asking turned off, or when dialogs cannot be shown, and no remembered choice,
            // this falls through to false, so nothing is added.
            if (askUserIfElementShouldBeAdded && ExceptionPolicyConfiguration.CanShowUserDialog())
                {
                string message = TextManager.Current.BuildLocalizedMessage("AddMissingElement_DialogMessage", new string[] { elementTypeName, elementName });
                string checkBoxText = TextManager.Current["AddMissingElement_CheckBoxText"];
                string yesButton = TextManager.Current["AddMissingElement_AddButtonText"];
                string noButton = TextManager.Current["AddMissingElement_DontAddButtonText"];

                QuestionBox addUnit = new QuestionBox(caption, message, checkBoxText, yesButton, noButton);
                addUnit.ShowDialog();

                // Both flags come from this one dialog, so a ticked box makes this answer the
                // answer for every later missing element until Reset or a setter changes it.
                m_applyUsersChoiceToAllMissingElements = addUnit.CheckBoxChecked;
                m_addMissingElements = addUnit.YesSelected;

                if (m_addMissingElements)
                    {
                    UnitsLogger.LogInfoMessage (String.Format(CultureInfo.CurrentCulture, "The user decided to add the {0} '{1}' to the {0} Library temporarily.", elementTypeName, elementName));

                    return true;
                    }
                else
                    {
                    UnitsLogger.LogInfoMessage (String.Format(CultureInfo.CurrentCulture, "The user decided to continue without adding the {0} '{1}' to the {0} Library.", elementTypeName, elementName));
                    }
                }

            // Also reached when the user declines, and that refusal is remembered if the box was
            // ticked.
            return false;
            }
        #endregion
        }
    }
