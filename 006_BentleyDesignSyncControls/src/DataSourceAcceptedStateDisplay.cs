namespace Bentley.DesignSync.Controls
    {
    using Bentley.DesignSync.Controls.Differencing;
    using Bentley.DesignSync.Interfaces;

    /// <summary>
    /// A class used as a data source of combination of accept state display and change state.
    /// </summary>
    internal class DataSourceAcceptedStateDisplay
        {
        public DataSourceAcceptedStateDisplay(PropertyGridDataItem.AcceptStateDisplay acceptStateDisplay)
            {
            AcceptedStateDisplay = acceptStateDisplay;
            }

        /// <summary>
        /// Gets the value of combination of change state and accept state to be shown in the Property Grid.
        /// </summary>
        public string DisplayValue
            {
            get
                {
                // The three special values are matched before the range test below.
                if (AcceptedStateDisplay == PropertyGridDataItem.AcceptStateDisplay.NotEditable)
                    {
                    return DiffResources.NOT_EDITABLE_STRING;
                    }

                if (AcceptedStateDisplay == PropertyGridDataItem.AcceptStateDisplay.Conficting)
                    {
                    return DiffResources.CONFLICTING_STRING;
                    }

                if (AcceptedStateDisplay == PropertyGridDataItem.AcceptStateDisplay.None)
                    {
                    return DiffResources.UNCHANGEDI_STRING;
                    }

                string retVal = "";
                // Only values ordered below Original are converted to an AcceptState. Original and
                // anything after it, apart from the special cases above, show as an empty string.
                if (AcceptedStateDisplay < PropertyGridDataItem.AcceptStateDisplay.NotEditable)
                    {
                    AcceptState convertedAcceptState = PropertyGridDataItem.ConvertToAcceptState(AcceptedStateDisplay);
                    retVal = Utilities.GetChangeTextForAcceptedState(convertedAcceptState);
                    }

                return retVal;
                }
            }

        public PropertyGridDataItem.AcceptStateDisplay AcceptedStateDisplay { get; private set; }
        }
    }
