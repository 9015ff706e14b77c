using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Bentley.UI.Vendor.Wpf
{
    /// <summary>A text box for search text.</summary>
    public class SearchTextBox : TextBox
    {
    }

    /// <summary>
    /// Picks an element display priority: a number, moved to the front, back or to zero by its three image buttons.
    /// </summary>
    public class PriorityPicker : StackPanel
    {
        private readonly TextBox m_text = new TextBox { MinWidth = 40 };
        private readonly Button m_front = new Button();
        private readonly Button m_equal = new Button();
        private readonly Button m_back = new Button();
        private double m_priority;

        public PriorityPicker()
        {
            Orientation = Orientation.Horizontal;
            Children.Add(m_front);
            Children.Add(m_equal);
            Children.Add(m_back);
            Children.Add(m_text);
            m_front.Click += (s, e) => Priority = Priority + 1;
            m_equal.Click += (s, e) => Priority = 0;
            m_back.Click += (s, e) => Priority = Priority - 1;
            m_text.LostFocus += (s, e) => { int value; if (int.TryParse(m_text.Text, out value)) Priority = value; else m_text.Text = m_priority.ToString(); };
            m_text.Text = "0";
        }

        /// <summary>Raised when the priority changes.</summary>
        public event EventHandler PriorityChanged;

        public double Priority
        {
            get { return m_priority; }
            set
            {
                m_text.Text = value.ToString();
                if (value == m_priority)
                    return;
                m_priority = value;
                EventHandler handler = PriorityChanged;
                if (handler != null)
                    handler(this, EventArgs.Empty);
            }
        }

        public ImageSource FrontImage { set { m_front.Content = new Image { Source = value }; } }
        public ImageSource EqualImage { set { m_equal.Content = new Image { Source = value }; } }
        public ImageSource BackImage { set { m_back.Content = new Image { Source = value }; } }
    }
}
