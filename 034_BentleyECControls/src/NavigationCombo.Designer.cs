//---------------------------------------------------------------------------------------------------------------------

namespace Bentley.EC.Controls
    {
    partial class NavigationCombo
        {
        #region -- Methods --

        //-----------------------------------------------------------------------------------------------------------------

        #region - Methods: Implementation -

        /// <summary>   
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
            {
            this.SelectedValueChanged += new System.EventHandler(NavigationCombo_SelectedValueChanged);
            }

        #endregion

        #endregion
        }
    }
