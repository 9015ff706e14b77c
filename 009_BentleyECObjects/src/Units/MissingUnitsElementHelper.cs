namespace Bentley.ECObjects.Units
{
    using System;
    using Bentley.Exceptions;


    /// <summary>
    /// A helper class for managing missing units framework elements.
    /// </summary>
    /// <remarks>
    /// This helper class manages workflow for the UnitsFramework exception policies.  It was devised to maintain
    /// only a single question that gets raised to the user per workflow item.
    /// </remarks>
    public static class MissingUnitsElementHelper
        {
            /// <summary>
            /// Shared fallback for Unit and KindOfQuantity creation, so every element created
            /// without a dimension name ends up under one placeholder dimension instead of one per
            /// call.
            /// </summary>
            private const string                DUMMY_DIMENSION_NAME = "UNKNOWN_DIMENSION";
            private const string                TEMP_KOQ_DESCRIPTION  = "This KindOfQuantity was added temporarily because one with this name could not be found in the library.";
            private const string                TEMP_UNIT_DESCRIPTION = "This Unit was added temporarily because one with this name could not be found in the library.";
            private const string                TEMP_DIMENSION_DESCRIPTION = "This Dimension was added temporarily because one with this name could not be found in the libary.";
            private const string                KOQ_TYPENAME         = "KindOfQuantity";
            private const string                UNIT_TYPENAME        = "Unit";
            private const string                DIMENSION_TYPENAME   = "Dimension";

            /// <summary>
            /// Together with the flag below this forms a small state machine: while the second flag
            /// is true the first one is the remembered answer, and while it is false the user is
            /// asked each time. The defaults mean "add everything without asking".
            /// </summary>
            private static bool                 m_addMissingElements                  = true;
            /// <summary>
            /// Set from the dialog check box, so once the user ticks it no further dialogs are
            /// shown until Reset or one of the Always... setters changes it again.
            /// </summary>
            private static bool                 m_applyUsersChoiceToAllMissingElements = true;

            public static bool ApplyFirstChoiceToAllMissingElements
                {
                get { return m_applyUsersChoiceToAllMissingElements; }
                }

            /// <summary>
            /// Gets/Sets whether to always throw exception instead of asking the user whether the missing element
            /// should be added.
            /// </summary>
            /// <value>
            ///   <c>true</c> if always throwing exception; otherwise, <c>false</c>.
            /// </value>
            public static bool AlwaysThrowExceptionInsteadOfAskingUser
                {
                // True only when a remembered "do not add" decision exists, so a pending question
                // (second flag false) never reads as "always throw".
                get { return (!m_addMissingElements && m_applyUsersChoiceToAllMissingElements); }
                set
                    {
                    // Both flags are written together; setting this to false yields (add = true,
                    // apply = false), which means the user is asked again next time rather than
                    // the previous policy being kept.
                    m_addMissingElements                    = !value;
                    m_applyUsersChoiceToAllMissingElements  = value;
                    }
                }

            /// <summary>
            /// Gets/Sets whether to always add missing UnitsFramework element's instead of asking the user whether
            /// the missing element should be added.
            /// </summary>
            /// <value><c>true</c> if [always add unit instead of asking user]; otherwise, <c>false</c>.</value>
            public static bool AlwaysAddUnitInsteadOfAskingUser
                {
                get { return (m_addMissingElements && m_applyUsersChoiceToAllMissingElements); }
                set
                    {
                    // Setting false gives (add = false, apply = false), so the next missing
                    // element prompts the user instead of being silently rejected.
                    m_addMissingElements                    = value;
                    m_applyUsersChoiceToAllMissingElements  = value;
                    }
                }

            /// <summary>
            /// Resets this instance to the default settings.
            /// </summary>
            public static void Reset()
                {
                // Restores "add silently", the same state as the field initializers.
                m_addMissingElements                    = true;
                m_applyUsersChoiceToAllMissingElements  = true;
                }

            #region API for adding missing elements

            #region Adding missing Unit API

            /// <summary>
            /// Adds the missing unit and notifies the user.
            /// </summary>
            /// <param name="unitName">Name of the unit.</param>
            /// <param name="dimensionName">Name of the dimension.</param>
            /// <param name="missingUnit">The missing unit.</param>
            /// <returns><c>true</c> if the Unit was added to the library, otherwise for any reason <c>false</c>.</returns>
            /// <exception cref="ArgumentNullException"><paramref name="unitName"/> is <c>null</c>.</exception>
            public static bool AddMissingUnit (string unitName, string dimensionName, out Unit missingUnit)
                {
                // An empty name is rejected as well as null, because a library entry cannot be
                // looked up or created without a name.
                if (String.IsNullOrEmpty (unitName))
                    throw ThrowingPolicy.Apply (new ArgumentNullException ("unitName"));

                // A missing dimension name is not an error here; the unit is filed under the
                // shared placeholder dimension instead.
                if (String.IsNullOrEmpty (dimensionName))
                    dimensionName = DUMMY_DIMENSION_NAME;

                // If the unit already exists, it is returned through the out parameter and the
                // method reports false, so a repeated call never adds a duplicate.
                missingUnit = UnitsLibrary.Current.GetUnit (unitName);

                if (missingUnit == null)
                    {
                    Dimension dimension = UnitsLibrary.Current.GetDimension (dimensionName);

                    // The dimension must exist before the Unit is constructed, because the Unit
                    // holds a reference to it.
                    if (dimension == null)
                        AddMissingDimension (dimensionName, out dimension);

                    // StandardUnitSystems.None is used as the unit system below, so the standard
                    // systems are initialized first if the library does not yet know "none".
                    if (UnitsLibrary.Current.GetUnitSystem ("none") == null)
                        StandardUnitSystems.Initialize (UnitsLibrary.Current);

                    missingUnit = new Unit (unitName, dimension, null, null, StandardUnitSystems.None, null, 8.2, true);
                    // Unlike the dimension and KindOfQuantity paths, nothing is logged when a unit
                    // is added here.
                    UnitsLibrary.Current.AddUnit (missingUnit);
                    return true;
                    }

                return false;
                }

            /// <summary>
            /// Asks the user whether or not they would like the missing Unit added to the Library and then
            /// adds it if the user say yes us clicks the button, otherwise it throws a 
            /// <see cref="UnitDoesNotExistException"/> and returns null.  If they click Yes, the missing Unit is
            /// returned from this method.  NOTE: This method can return a <c>null</c> Unit if the instance returned
            /// from this method (to <see cref="AddMissingUnit"/> is null.
            /// </summary>
            /// <param name="unitName">Name of the missing Unit.</param>
            /// <returns>The missing unit instance that was added to the library if the user clicks the button
            /// or there has not ever been a decision made to add the Unit.  If the user has made the decision
            /// not to add the Unit then the exception will be thrown and this method will return <c>null</c>.</returns>
            /// <exception cref="ArgumentNullException">The name of the Unit is null and there has been a decision
            /// to add the Unit, thus the Unit cannot be named.</exception>
            public static Unit AskUserThenAddMissingUnit (string unitName, string dimensionName)
                {
                if (String.IsNullOrEmpty   (unitName))
                    throw ThrowingPolicy.Apply (new ArgumentNullException ("unitName", "The 'unitName' for the missing Unit was null so the Unit could not be created."));

                Unit missingUnit    = null;

                // Depending on the remembered choice, this call may show a modal dialog and update
                // the static flags that later calls read.
                if (ElementShouldBeAdded (UnitsElementType.Unit, unitName))
                    AddMissingUnit (unitName, dimensionName, out missingUnit);
                else
                    throw ThrowingPolicy.Apply (new UnitDoesNotExistException (unitName, dimensionName));

                return missingUnit;
                }

            /// <summary>
            /// Notifies the user between Yes and no that the missing Unit will be created and added.  This is
            /// different than <see cref="AskUserThenAddMissingUnit"/> in that the notification clearly
            /// details what is attempting to be done whereas the other method is constructed such that the 
            /// question is straight forward to answer.
            /// </summary>
            /// <remarks>
            /// <para>
            /// This will always fail if the execution environment cannot show a message box - no default message headers
            /// or footers are shown.
            /// </para>
            /// </remarks>
            /// <param name="unitName">Name of the missing Unit - must not be <c>null</c>.</param>
            /// <param name="dimensionName">Name of the missing Unit's dimension - optional.</param>
            /// <returns>
            /// In this method, unlike <see cref="AskUserThenAddMissingUnit"/>, if the user chooses not to add
            /// the Unit then a Unit will still be added, this is different from the other method in that it won't
            /// throw an exception if the Unit does not exist.
            /// </returns>
            /// <exception cref="ArgumentNullException"><paramref name="unitName"/> is <c>null</c></exception>
            public static Unit NotifyUserThenAddMissingUnit (string unitName, string dimensionName)
                {
                if (String.IsNullOrEmpty   (unitName))
                    throw ThrowingPolicy.Apply (new ArgumentNullException ("unitName", "The 'unitName' for the missing Unit was null so the Unit could not be created."));

                // The "does not exist" text becomes the dialog caption, and the body explains that
                // the element is being added.
                string messageCaption   = String.Format(System.Globalization.CultureInfo.CurrentCulture, LocalizableStrings.UnitDoesNotExistExceptionMessage, unitName);
                string messageToShow    = String.Format(System.Globalization.CultureInfo.CurrentCulture, LocalizableStrings.AddMissingElement_NotifyAboutAddingUnit, LocalizableStrings.unitString, unitName);

                // This only informs the user; the unit is added below whatever they do, and the
                // dialog appears only while no remembered choice exists.
                NotifyUser (messageCaption, messageToShow);

                Unit missingUnit = null;
                AddMissingUnit (unitName, dimensionName, out missingUnit);
                return missingUnit;
                }

            #endregion

            #region Adding missing Dimension API

            /// <summary>
            /// Adds the missing dimension.
            /// </summary>
            /// <param name="dimensionName">Name of the dimension.</param>
            /// <param name="missingDimension">The missing dimension.</param>
            /// <returns><c>true</c> if the <see cref="Dimension"/> was added to the library, otherwise for any reason <c>false</c>.</returns>
            /// <exception cref="ArgumentNullException"><paramref name="dimensionName"/> is <c>null</c>.</exception>
            public static bool AddMissingDimension (string dimensionName, out Dimension missingDimension)
                {
                if (String.IsNullOrEmpty (dimensionName))
                    throw ThrowingPolicy.Apply (new ArgumentNullException ("dimensionName"));

                // An existing dimension is returned through the out parameter and the method
                // reports false, so no duplicate is added.
                missingDimension = UnitsLibrary.Current.GetDimension (dimensionName);

                if (missingDimension == null)
                    {
                    // The name serves as every name field and the temporary text as both
                    // description fields, so the placeholder is recognizable wherever it is shown.
                    missingDimension = new Dimension (dimensionName, dimensionName, dimensionName, TEMP_DIMENSION_DESCRIPTION, TEMP_DIMENSION_DESCRIPTION, true);

                    UnitsLibrary.Current.AddDimension (missingDimension);
                    // The add is logged as an error, so the configuration problem behind a missing
                    // dimension still shows up even when the user is never asked.
                    LogMissingComponent (DIMENSION_TYPENAME, dimensionName, dimensionName);
                    return true;
                    }

                return false;
                }

            /// <summary>
            /// Asks the user then add missing dimension.
            /// </summary>
            /// <param name="dimensionName">Name of the dimension.</param>
            /// <returns></returns>
            public static Dimension AskUserThenAddMissingDimension (string dimensionName)
                {
                if (String.IsNullOrEmpty   (dimensionName))
                    throw ThrowingPolicy.Apply (new ArgumentNullException ("dimensionName", "The 'dimensionName' for the missing Dimension was null so the Dimension could not be created."));

                Dimension missingDimension    = null;

                // Dimensions go through the same shared flags as units, so a choice the user makes
                // about a unit also applies here.
                if (ElementShouldBeAdded (UnitsElementType.Dimension, dimensionName))
                    AddMissingDimension (dimensionName, out missingDimension);
                else
                    throw ThrowingPolicy.Apply (new DimensionDoesNotExistException (dimensionName));

                return missingDimension;
                }

            /// <summary>
            /// Notifies the user then add missing dimension.
            /// </summary>
            /// <param name="dimensionName">Name of the dimension.</param>
            /// <returns></returns>
            public static Dimension NotifyUserThenAddMissingDimension (string dimensionName)
                {
                if (String.IsNullOrEmpty   (dimensionName))
                    throw ThrowingPolicy.Apply (new ArgumentNullException ("dimensionName", "The 'dimensionName' for the missing Dimension was null so the Dimension could not be created."));

                string messageCaption   = System.String.Format (System.Globalization.CultureInfo.CurrentCulture, LocalizableStrings.DimensionDoesNotExistExceptionMessage, dimensionName);
                // This reuses the unit notification template, filled with the dimension type word.
                string messageToShow    = System.String.Format (System.Globalization.CultureInfo.CurrentCulture, LocalizableStrings.AddMissingElement_NotifyAboutAddingUnit, LocalizableStrings.dimensionString, dimensionName);

                NotifyUser (messageCaption, messageToShow);

                Dimension missingDimension = null;
                AddMissingDimension (dimensionName, out missingDimension);

                return missingDimension;
                }

            #endregion

            #region Adding missing KindOfQuantity API

            /// <summary>
            /// Adds the missing Kind of quantity.
            /// </summary>
            /// <param name="kindOfQuantityName">Name of the kind of quantity.</param>
            /// <param name="dimensionName">Name of the dimension.</param>
            /// <param name="missingKindOfQuantity">The missing kind of quantity.</param>
            /// <returns><c>true</c> if the KindOfQuantity was added to the library, otherwise for any reason <c>false</c>.</returns>
            /// <exception cref="ArgumentNullException"><paramref name="kindOfQuantityName"/> is <c>null</c>.</exception>
            public static bool AddingMissingKindOfQuantity (string kindOfQuantityName, string dimensionName, out KindOfQuantity missingKindOfQuantity)
                {
                if (String.IsNullOrEmpty (kindOfQuantityName))
                    throw ThrowingPolicy.Apply (new ArgumentNullException ("kindOfQuantityName"));

                // The same placeholder dimension fallback as for units applies here.
                if (String.IsNullOrEmpty (dimensionName))
                    dimensionName = DUMMY_DIMENSION_NAME;

                missingKindOfQuantity = UnitsLibrary.Current.GetKindOfQuantity (kindOfQuantityName);

                if (missingKindOfQuantity == null)
                    {
                    Dimension dimension = UnitsLibrary.Current.GetDimension (dimensionName);

                    // The dimension is created first because the KindOfQuantity constructor needs
                    // a Dimension instance.
                    if (dimension == null)
                        AddMissingDimension (dimensionName, out dimension);

                    missingKindOfQuantity = new KindOfQuantity (kindOfQuantityName, dimension, TEMP_KOQ_DESCRIPTION, true);

                    UnitsLibrary.Current.AddKindOfQuantity (missingKindOfQuantity);
                    // The dimension name logged is the one actually used, which may be the
                    // placeholder name.
                    LogMissingComponent (KOQ_TYPENAME, kindOfQuantityName, dimensionName);
                    return true;
                    }

                return false;

                }

            /// <summary>
            /// Asks the user then add missing Kind of quantity.
            /// </summary>
            /// <param name="kindOfQuantityName">Name of the kind of quantity.</param>
            /// <param name="dimensionName">Name of the dimension.</param>
            /// <returns></returns>
            public static KindOfQuantity AskUserThenAddMissingKindOfQuantity (string kindOfQuantityName, string dimensionName)
                {
                if (String.IsNullOrEmpty   (kindOfQuantityName))
                    throw ThrowingPolicy.Apply (new ArgumentNullException ("kindOfQuantityName", "The 'kindOfQuantityName' for the missing KindOfQuantity was null so the KindOfQuantity could not be created."));

                KindOfQuantity missingKindOfQuantity    = null;

                if (ElementShouldBeAdded (UnitsElementType.KindOfQuantity, kindOfQuantityName))
                    AddingMissingKindOfQuantity (kindOfQuantityName, dimensionName, out missingKindOfQuantity);
                else
                    throw ThrowingPolicy.Apply (new KindOfQuantityDoesNotExistException (kindOfQuantityName, dimensionName));

                return missingKindOfQuantity;
                }

            /// <summary>
            /// Notifies the user then add missing Kind of quantity.
            /// </summary>
            /// <param name="kindOfQuantityName">Name of the kind of quantity.</param>
            /// <param name="dimensionName">Name of the dimension.</param>
            /// <returns></returns>
            public static KindOfQuantity NotifyUserThenAddMissingKindOfQuantity (string kindOfQuantityName, string dimensionName)
                {
                if (String.IsNullOrEmpty   (kindOfQuantityName))
                    throw ThrowingPolicy.Apply (new ArgumentNullException ("kindOfQuantityName", "The 'kindOfQuantityName' for the missing KindOfQuantity was null so the KindOfQuantity could not be created."));

                string messageCaption   = System.String.Format (System.Globalization.CultureInfo.CurrentCulture, LocalizableStrings.KindOfQuantityDoesNotExistExceptionMessage, kindOfQuantityName);
                string messageToShow    = System.String.Format (System.Globalization.CultureInfo.CurrentCulture, LocalizableStrings.AddMissingElement_NotifyAboutAddingUnit, LocalizableStrings.kindOfQuantityString, kindOfQuantityName);

                NotifyUser (messageCaption, messageToShow);

                KindOfQuantity missingKindOfQuantity = null;
                AddingMissingKindOfQuantity (kindOfQuantityName, dimensionName, out missingKindOfQuantity);
                return missingKindOfQuantity;
                }

            #endregion

            private static void LogMissingComponent (string componentTypeName, string componentName, string dimensionName)
                {
                // Text shared by every log entry, naming the kind of set that failed to load, e.g.
                // "custom set of Dimension".
                string commonMessage = string.Format (System.Globalization.CultureInfo.CurrentCulture, "This is most likely due to a configuration problem that is keeping a custom set of {0} from being loaded.", componentTypeName);
                string detailedMessage = String.Empty;
                // These comparisons use the type name constants above; an unrecognized type name
                // falls through to the plain key/value format at the end.
                if (UNIT_TYPENAME == componentTypeName || KOQ_TYPENAME == componentTypeName)
                    {
                    detailedMessage = String.Format (System.Globalization.CultureInfo.CurrentCulture, "The {0} '{1}' of dimension '{2}' was temporarily added to the Library because it was used but not loaded in the Library.  {3}", componentTypeName, componentName, dimensionName, commonMessage);
                    }
                else if (DIMENSION_TYPENAME == componentTypeName)
                    {
                    detailedMessage = String.Format (System.Globalization.CultureInfo.CurrentCulture, "The {0} '{1}' was temporarily added to the Library because it was used but not loaded in the Library. {2}", componentTypeName, componentName, commonMessage);
                    }
                else
                    detailedMessage = String.Format (System.Globalization.CultureInfo.CurrentCulture, "ComponentType: {0}, ComponentName: {1}, DimensionName: {2}", componentTypeName, componentName, dimensionName);

                // Added elements are logged at error level because they indicate a broken
                // configuration, even though processing continues.
                ECObjects.Logger.error (detailedMessage);
                }

            /// <summary>
            /// Shows a modal message box allowing the user to choose not to be asked again, as well as always choosing
            /// to add the missing UnitsFramework element by default.
            /// </summary>
            /// <param name="message">The message.</param>
            /// <param name="caption">The caption.</param>
            private static void NotifyUser (string caption, string message)
                {
                // The dialog appears only while no remembered choice exists. Ticking the box
                // stores "add" as the remembered answer for all later missing elements.
                if (!m_applyUsersChoiceToAllMissingElements)
                    {
                    string checkBoxText = LocalizableStrings.AddMissingElement_DontShowAgainCheckBoxText;
                    string okButtonText = LocalizableStrings.AddMissingElement_OKButtonText;

                    QuestionBox box     = new QuestionBox (caption, message, checkBoxText, okButtonText, String.Empty);
                    // The control box is hidden, so the dialog can be dismissed only through its
                    // buttons, which keeps CheckBoxChecked meaningful afterwards.
                    box.ControlBox      = false;

                    box.ShowDialog ();
                    m_applyUsersChoiceToAllMissingElements  = box.CheckBoxChecked;
                    if (box.CheckBoxChecked)
                        m_addMissingElements                = true;
                    }
                }

            #endregion

            #region Non API

            /// <summary>
            /// This method determines if an element should be added.  It does this by either A.) Querying the user,
            /// while optionally displaying a do not show again button or B.) Evaluating the previous decision that the
            /// user has recorded because they checked the do not show again box.
            /// </summary>
            /// <param name="elementType">Type of the element.</param>
            /// <param name="elementName">Name of the element.</param>
            /// <returns><c>True</c> if the missing element should be added, otherwise for any reason <c>false</c>.</returns>
            public static bool ElementShouldBeAdded (UnitsElementType elementType, string elementName)
                {
                // A nameless element is never added and no dialog is shown for it.
                if (String.IsNullOrEmpty (elementName))
                    return false;

                string message      = "";
                string elementTypeName  = "";
                if (UnitsElementType.Unit == elementType)
                    {
                    elementTypeName = LocalizableStrings.unitString;
                    message = String.Format (System.Globalization.CultureInfo.CurrentCulture, LocalizableStrings.UnitDoesNotExistExceptionMessage, elementName);
                    }
                else if (UnitsElementType.KindOfQuantity == elementType)
                    {
                    elementTypeName = LocalizableStrings.kindOfQuantityString;
                    message = String.Format (System.Globalization.CultureInfo.CurrentCulture, LocalizableStrings.KindOfQuantityDoesNotExistExceptionMessage, elementName);
                    }
                else
                    {
                    elementTypeName = LocalizableStrings.dimensionString;
                    message = String.Format (System.Globalization.CultureInfo.CurrentCulture, LocalizableStrings.DimensionDoesNotExistExceptionMessage, elementName);
                    }

                // This overload always passes true, so the user is asked whenever no remembered
                // choice exists and dialogs are allowed.
                return ElementShouldBeAdded (message, elementTypeName, elementName, true);
                }

            /// <summary>
            /// This method determines if an element should be added.  It does this by either A.) Querying the user,
            /// while optionally displaying a do not show again button or B.) Evaluating the previous decision that the
            /// user has recorded because they checked the do not show again box.
            /// </summary>
            /// <param name="caption">The caption of the dialog if the user is asked.</param>
            /// <param name="elementTypeName">Name of the element type.</param>
            /// <param name="elementName">Name of the element.</param>
            /// <param name="askUserIfElementShouldBeAdded">if set to <c>true</c> [ask user if element should be added].</param>
            /// <returns><c>True</c> if the missing element should be added, otherwise for any reason <c>false</c>.</returns>
            internal static bool ElementShouldBeAdded (string caption, string elementTypeName, string elementName, bool askUserIfElementShouldBeAdded)
                {
                // A remembered choice wins, with no dialog. The log entry reads "will be added"
                // even when the remembered choice is not to add.
                if (m_applyUsersChoiceToAllMissingElements)
                    {
                    ECObjects.Logger.info (String.Format (System.Globalization.CultureInfo.CurrentCulture, "The {0} '{1}' will be added to the Library temporarily because the user had previously decided to add all missing UnitsFramework elements.", elementTypeName, elementName));
                    return m_addMissingElements;
                    }
                else
                    {
                    // If asking is disabled, or the environment cannot show a dialog, the answer
                    // is "do not add" and no flag is changed.
                    if (askUserIfElementShouldBeAdded && ExceptionPolicyConfiguration.CanShowUserDialog ())
                        {
                        string dialogMessage    = String.Format (System.Globalization.CultureInfo.CurrentCulture, LocalizableStrings.AddMissingElement_DialogMessage, elementTypeName, elementName);
                        string checkBoxText     = LocalizableStrings.AddMissingElement_CheckBoxText;
                        string addButtonText    = LocalizableStrings.AddMissingElement_AddButtonText;
                        string dontAddButtonText= LocalizableStrings.AddMissingElement_DontAddButtonText;

                        // Ask the user, and if they don't add the element - they'll get the exception when they
                        // ask for the missing element.
                        QuestionBox box     = new QuestionBox (caption, dialogMessage, checkBoxText, addButtonText, dontAddButtonText);
                        box.ShowDialog();
                        // The answer is stored only as the add flag; it becomes sticky only if the
                        // check box was ticked.
                        m_applyUsersChoiceToAllMissingElements  = box.CheckBoxChecked;
                        m_addMissingElements                    = box.YesSelected;

                        if (m_addMissingElements)
                            {
                            ECObjects.Logger.info (String.Format (System.Globalization.CultureInfo.CurrentCulture, "The user decided to add the {0} '{1}' to the {0} Library temporarily.", elementTypeName, elementName));
                            return true;
                            }
                        else
                            {
                            ECObjects.Logger.info (String.Format (System.Globalization.CultureInfo.CurrentCulture, "The user decided to continue without adding the {0} '{1}' to the {0} Library.", elementTypeName, elementName));
                            return false;
                            }
                        }
                    else
                        return false;
                    }
                }


            #endregion
        }
}
