namespace Bentley.DesignSync.Controls
    {
    using Bentley.DesignSync.Controls.Differencing;
    using Bentley.DesignSync.Interfaces;

    /// <summary>
    /// A class used as a data source of combination of accept state and change state.
    /// </summary>
    internal class DataSourceAcceptedState
        {
        public DataSourceAcceptedState(AcceptState acceptedState)
            {
            AcceptedState = acceptedState;
            }

        /// <summary>
        /// Gets the value of combination of change state and accept state to be shown in the Property Grid.
        /// </summary>
        public string DisplayValue
            {
            get
                {
                // None has no change text of its own and shows as unchanged. Every other state
                // goes through Utilities.GetChangeTextForAcceptedState.
                if (AcceptedState == AcceptState.None)
                    {
                    return DiffResources.UNCHANGEDI_STRING;
                    }

                return Utilities.GetChangeTextForAcceptedState(AcceptedState);
                }
            }

        public AcceptState AcceptedState { get; private set; }
        }
    }
