using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Bentley.Connect.Advisor.Logging;

namespace Bentley.Connect.Advisor.UI.Controls
{
    /// <summary>
    /// Interaction logic for SearchTextBox.xaml
    /// </summary>
    public partial class SearchTextBox : Canvas
    {
        /// <summary>
        /// Visual collection.
        /// </summary>
        private VisualCollection controls;

        /// <summary>
        /// Text box.
        /// </summary>
        private TextBox textBox;

        /// <summary>
        /// combo box.
        /// </summary>
        private ComboBox comboBox;

        /// <summary>
        /// Event to fire on enter pressed.
        /// </summary>
        public event KeyEventHandler EnterPressed;

        /// <summary>
        /// Search threshold by default.
        /// </summary>
        private int searchThreshold = 3;

        /// <summary>
        /// Gets or sets text.
        /// </summary>
        public string Text
        {
            get
            {
                return this.textBox.Text;
            }

            set
            {
                // Setting Text from code hides the suggestions and unhooks the handler while
                // assigning, so subscribers to TextChanged only hear about other edits. Code here
                // that writes textBox.Text directly still raises it.
                this.comboBox.Visibility = Visibility.Collapsed;
                this.textBox.TextChanged -= this.textBox_TextChanged;
                this.textBox.Text = value;
                this.textBox.TextChanged += this.textBox_TextChanged;
            }
        }

        /// <summary>
        /// Gets or sets search treshold length.
        /// </summary>
        public int Threshold
        {
            get
            {
                return this.searchThreshold;
            }

            set
            {
                // Compared with the text length in SetAutoComplete. A value of 0 or less lets even
                // empty text show suggestions.
                this.searchThreshold = value;
            }
        }

        /// <summary>
        /// Gets or sets current cursor position.
        /// </summary>
        public int CaretIndex
        {
            get
            {
                return this.textBox.CaretIndex;
            }

            set
            {
                this.textBox.CaretIndex = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchTextBox" /> class.
        /// </summary>
        public SearchTextBox()
        {
            // Both inner controls are built in code and held in this VisualCollection. They are
            // exposed through GetVisualChild and VisualChildrenCount instead of Canvas.Children.
            this.controls = new VisualCollection(this);

            this.InitializeComponent();

            ResourceDictionary rd = new ResourceDictionary();
            // This dictionary is loaded only to read BaseFontSize for the two inner controls.
            rd.Source = new Uri("/Bentley.Connect.Advisor.UI;component/Themes/Global.xaml", UriKind.RelativeOrAbsolute);

            // combo box
            this.comboBox = new ComboBox();
            this.comboBox.Visibility = Visibility.Collapsed;
            this.comboBox.IsSynchronizedWithCurrentItem = true;
            // Together with the Tab handling in comboBox_PreviewKeyDown, this keeps the suggestion
            // list out of the Tab order.
            this.comboBox.IsTabStop = false;
            this.comboBox.FontSize = (double)rd["BaseFontSize"];
            this.comboBox.SelectionChanged += new SelectionChangedEventHandler(this.comboBox_SelectionChanged);
            this.comboBox.DropDownClosed += new EventHandler(this.comboBox_DropDownClosed);
            this.comboBox.PreviewKeyDown += new KeyEventHandler(this.comboBox_PreviewKeyDown);

            // text box
            this.textBox = new TextBox();
            this.textBox.TextChanged += new TextChangedEventHandler(this.textBox_TextChanged);
            this.textBox.KeyUp += new KeyEventHandler(this.textBox_KeyUp); 
            this.textBox.FontSize = (double)rd["BaseFontSize"];
            this.textBox.VerticalContentAlignment = VerticalAlignment.Center;

            // The combo box is added before the text box, so the text box is drawn on top. Only
            // the combo box's drop-down shows below it.
            this.controls.Add(this.comboBox);
            this.controls.Add(this.textBox);
        }

        /// <summary>
        /// Preview key down event on combo box.
        /// </summary>
        /// <param name="sender">Combo box.</param>
        /// <param name="e">Key event args.</param>
        private void comboBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e != null && e.Key == Key.Tab)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Drop down close event.
        /// </summary>
        /// <param name="sender">Combo box.</param>
        /// <param name="e">Event args.</param>
        private void comboBox_DropDownClosed(object sender, EventArgs e)
        {
            // When the list closes, focus returns to the text box with the caret at the end, so
            // typing can continue.
            this.textBox.Focus();
            this.textBox.CaretIndex = this.textBox.Text.Length;
        }

        /// <summary>
        /// Set auto complete for search text box.
        /// </summary>
        /// <param name="autoCompleteList">Auto complete list.</param>
        public void SetAutoComplete(List<string> autoCompleteList)
        {
            try
            {
                // Items are cleared first, so a previous suggestion list never stays visible.
                this.comboBox.Items.Clear();
                // Suggestions appear only once the text reaches Threshold characters. With the
                // default of 3, "ab" shows none and "abc" shows them.
                if (this.textBox.Text.Length >= this.searchThreshold && autoCompleteList != null && autoCompleteList.Count > 0)
                {
                    foreach (string result in autoCompleteList)
                    {
                        ComboBoxItem item = new ComboBoxItem();
                        item.Content = result;
                        this.comboBox.Items.Add(item);
                    }

                    this.comboBox.Visibility = Visibility.Visible;
                }
                else
                {
                    this.comboBox.Visibility = Visibility.Collapsed;
                }

                // The drop-down opens only when there are items, and an empty list closes it.
                this.comboBox.IsDropDownOpen = this.comboBox.HasItems;
            }
            catch (Exception e)
            {
                CALogger.Instance.Error("searchTextBox SetAutoComplete", e);
            }
        }

        /// <summary>
        /// Clear auto complete for search text box.
        /// </summary>
        public void ClearAutoComplete()
        {
            try
            {
                this.comboBox.Items.Clear();
                this.comboBox.Visibility = Visibility.Collapsed;
                this.comboBox.IsDropDownOpen = false;
            }
            catch (Exception e)
            {
                CALogger.Instance.Error("searchTextBox ClearAutoComplete", e);
            }
        }

        /// <summary>
        /// Text box key up event.
        /// </summary>
        /// <param name="sender">Text box.</param>
        /// <param name="e">arguments.</param>
        private void textBox_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Enter hides the suggestions and cancels the pending request only when
                // EnterPressed has a subscriber. Otherwise this handler ignores Enter.
                if (this.EnterPressed != null && e != null && e.Key == Key.Return)
                {
                    this.comboBox.Visibility = Visibility.Collapsed;
                    AutoCompleteMgr.CancelCurrentSearchAutoCompleteRequest();
                    this.EnterPressed(sender, e);
                }
                else if (e != null && e.Key == Key.Down)
                {
                    // The Down key moves focus into the suggestion list so the arrow keys can pick
                    // an item.
                    this.comboBox.Focus();
                }
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("searchTextBox textBox_KeyUp", ex);
            }
        }

        /// <summary>
        /// Event on text changed.
        /// </summary>
        public event TextChangedEventHandler TextChanged;

        /// <summary>
        /// Text box text changed event.
        /// </summary>
        /// <param name="sender">Text box.</param>
        /// <param name="e">Options parameters.</param>
        private void textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (this.TextChanged != null)
                {
                    this.TextChanged(sender, e);
                }
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("searchTextBox textBox_TextChanged", ex);
            }
        }

        /// <summary>
        /// Combo box selection changed.
        /// </summary>
        /// <param name="sender">Combo box.</param>
        /// <param name="e">Selection changed parameters</param>
        private void comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Clearing Items also raises SelectionChanged with nothing selected. The null
                // check skips that case.
                if (this.comboBox.SelectedItem != null)
                {
                    ComboBoxItem item = (ComboBoxItem)this.comboBox.SelectedItem;
                    // Writing textBox.Text directly raises TextChanged, unlike the Text property,
                    // so choosing a suggestion notifies subscribers.
                    this.textBox.Text = item.Content.ToString();
                    this.textBox.Focus();
                    this.textBox.CaretIndex = this.textBox.Text.Length;
                    this.comboBox.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("searchTextBox comboBox_SelectionChanged", ex);
            }
        }

        /// <summary>
        /// Text box clear text event.
        /// </summary>
        /// <param name="sender">Text box.</param>
        /// <param name="e">Event parameters.</param>
        private void textBox_ClearClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Writing directly here also raises TextChanged, so subscribers see the cleared
                // text.
                this.textBox.Text = string.Empty;
                this.ClearAutoComplete();
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("searchTextBox textBox_ClearClick", ex);
            }
        }

        /// <summary>
        /// Override method.
        /// </summary>
        /// <param name="arrangeSize">Size of the canvas.</param>
        /// <returns>Size.</returns>
        protected override Size ArrangeOverride(Size arrangeSize)
        {
            // Both children are given the full area of the canvas. The text box covers the combo
            // box, leaving only its drop-down in view.
            this.textBox.Arrange(new Rect(arrangeSize));
            this.comboBox.Arrange(new Rect(arrangeSize));

            return base.ArrangeOverride(arrangeSize);
        }

        /// <summary>
        /// Override method.
        /// </summary>
        /// <param name="index">Index of the visual child.</param>
        /// <returns>visual.</returns>
        protected override Visual GetVisualChild(int index)
        {
            return this.controls[index];
        }

        /// <summary>
        /// Override method.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get 
            {
                return this.controls.Count;
            }
        }
    }
}
