/*
 * Lets the user attach a custom property, given as a name and a value, to the active ISM object
 * through a modal dialog. The enable check and the click handler run the same
 * Utilities.ActiveIsmObject test. On success the handler writes the property, refreshes the
 * property tables and hands the object back to the active controller.
 */
using Bentley.Structural.Ism.Api_5_0;
using System.Windows;
using System.Windows.Forms;

namespace Bentley.Structural.Ism.Editor {
    public static class CustomProperties {
        /// <summary>
        /// Enables or disables the Add Custom Property button, returns true if enabled.
        /// </summary>
        public static bool CanAddCustomProperty() {
            var ism = Utilities.ActiveIsmObject();
            return ism != null ;
        }

        public static void AddCustomPropertyClicked() {
            var ism               = Utilities.ActiveIsmObject();
            if (ism == null) {
                var message   = "No selected object available to add custom property to.";
                throw new ErrorMessageException(message);
            }

            var controller = MainWindow.ActiveController;
            // The prompt is filled with the object's type shown as an IsmObjectType name, its name
            // (an empty string when null) and its short id.
            var dlg = new AddCustomPropertyForm {
                Prompt = string.Format(LocalizedStrings.AddCustomPropertyPrompt, ((IsmObjectType) ism.IsmType).ToString(), ism.Name??"", ism.ShortId)
            };

            var dialogResult = dlg.ShowDialog();
            // Only Cancel stops here; any other dialog result goes on to write the property.
            if (dialogResult == DialogResult.Cancel) return;

            string customPropertyName  = dlg.CustomPropertyName;
            string customPropertyValue = dlg.CustomPropertyValue;

            ism.SetCustomProperty(customPropertyName, customPropertyValue);
            MainWindow.Instance.UpdatePropertyTables();
            controller.SetToViewObject(ism);
        }
    }
}
