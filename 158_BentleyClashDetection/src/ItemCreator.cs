/*
 * Supplies a TableLayoutPanel base whose factory helpers give the pickers, labels and check boxes
 * in derived override editors one shared look. The three pickers share a 12x12 icon, the
 * ColorTransTab presentation, fixed sizing capped at 500 by 20 pixels, and left-right anchoring so
 * they stretch across their table cell; only the color picker is bound to a model reference.
 * Labels and check boxes get localized text and a left anchor. Callers place the returned controls
 * into cells and attach their own handlers.
 */
using System.Windows.Forms;
using Bentley.UI.Controls.WinForms;
using Bentley.MicroStation.WinForms.Controls;

namespace Bentley.ClashDetection
    {
    internal class ItemCreator : TableLayoutPanel
        {
        protected ColorPickerPopup CreateColorPicker()
            {
            ColorPickerPopup colorPicker = new ColorPickerPopup();
            // The color picker is tied to the active model reference as it stands when the picker
            // is created.
            colorPicker.ModelRef = Bentley.Internal.MicroStation.ModelReference.Active;
            colorPicker.Dock = DockStyle.Fill;
            colorPicker.IconSize = new System.Drawing.Size(12, 12);
            colorPicker.PresentationMode = PresentationMode.ColorTransTab;
            // With AutoSize off, the minimum and maximum sizes keep the picker no larger than 500
            // by 20 pixels inside its cell.
            colorPicker.AutoSize = false;
            colorPicker.MinimumSize = new System.Drawing.Size(0, 0);
            colorPicker.MaximumSize = new System.Drawing.Size(500, 20);
            colorPicker.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            return colorPicker;
            }

        protected TransparencyPickerPopup CreateTransparencyPicker()
            {
            TransparencyPickerPopup transPicker = new TransparencyPickerPopup();
            transPicker.Dock = DockStyle.Fill;
            transPicker.IconSize = new System.Drawing.Size(12, 12);
            transPicker.PresentationMode = PresentationMode.ColorTransTab;
            transPicker.AutoSize = false;
            transPicker.MinimumSize = new System.Drawing.Size(0, 0);
            transPicker.MaximumSize = new System.Drawing.Size(500, 20);
            transPicker.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            return transPicker;
            }

        protected LineWeightPickerPopup CreateLineWeightPicker()
            {
            LineWeightPickerPopup weightPicker = new LineWeightPickerPopup();
            weightPicker.Dock = DockStyle.Fill;
            weightPicker.IconSize = new System.Drawing.Size(12, 12);
            weightPicker.PresentationMode = PresentationMode.ColorTransTab;
            weightPicker.AutoSize = false;
            weightPicker.MinimumSize = new System.Drawing.Size(0, 0);
            weightPicker.MaximumSize = new System.Drawing.Size(500, 20);
            weightPicker.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            return weightPicker;
            }

        /// <summary>
        /// textKey is a localization key looked up through Utility.GetLocalizedString, not the
        /// display text itself; CreateCheckBox treats its key the same way.
        /// </summary>
        protected Label CreateLabel(string textKey)
            {
            Label label = new Label();
            label.Text = Utility.GetLocalizedString(textKey);
            label.AutoSize = true;
            label.Anchor = AnchorStyles.Left;
            return label;
            }

        protected CheckBox CreateCheckBox(string textKey)
            {
            CheckBox ret = new CheckBox();
            ret.Text = Utility.GetLocalizedString(textKey);
            ret.AutoSize = true;
            ret.Anchor = AnchorStyles.Left;
            return ret;
            }
        }
    }
