/*
 * Draws a horizontal step indicator of Length numbered circles joined by line segments, each
 * styled as passed, current or future according to Progress. Both dependency properties copy their
 * new value into plain fields and redraw, and a size change also redraws, so the canvas is rebuilt
 * from scratch whenever any input changes. Progress counts from 1: the step whose number equals
 * Progress is the current one.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;


namespace Bentley.Licensing.ActivationWizard.Views
{
    /// <summary>
    /// Interaction logic for NavigationMap.xaml
    /// </summary>
    public partial class NavigationMap : UserControl
    {
        /// <summary>
        /// Copies of the Length and Progress property values that UpdateCanvas reads; the change
        /// callbacks below write them.
        /// </summary>
        internal int MyLength = 0;
        internal int MyProgress = 0;

        public NavigationMap()
        {
            InitializeComponent();
            // Draws nothing yet, because MyLength is 0 and ActualWidth is 0 before layout; the
            // SizeChanged handler draws once a size is known.
            UpdateCanvas();
            SizeChanged += OnSizeChanged;
        }
        public static readonly DependencyProperty LengthProperty =
            DependencyProperty.Register("Length", typeof(int), typeof(NavigationMap),
            new FrameworkPropertyMetadata(0, OnLengthChanged));

        public static readonly DependencyProperty ProgressProperty =
            DependencyProperty.Register("Progress", typeof(int), typeof(NavigationMap),
            new FrameworkPropertyMetadata(0, OnProgressChanged));

        private static void OnProgressChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            (obj as NavigationMap).MyProgress = (int)e.NewValue;          
            (obj as NavigationMap).UpdateCanvas();
        }
        private static void OnLengthChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            (obj as NavigationMap).MyLength = (int)e.NewValue;
            (obj as NavigationMap).UpdateCanvas();
        }
        public int Length
        {
            get { return (int)GetValue(LengthProperty); }
            set { SetValue(LengthProperty, value); }
        }

        public int Progress
        {
            get { return (int)GetValue(ProgressProperty); }
            set { SetValue(ProgressProperty, value); }
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs sizeChangedEventArgs)
        {
            UpdateCanvas();
        }
        public void UpdateCanvas()
        {
            // 30 units are held back so the last circle fits inside the control.
            var width = ActualWidth - 30;
            // With fewer than two steps the spacing below has no meaning, and with no width there
            // is no room, so the previous drawing is left in place.
            if (width <= 0 || MyLength < 2)
                return;

            MainCanvas.Children.Clear();

            int sizeOfTicks = 24;

            // Distance between consecutive steps; for example, ActualWidth 330 and Length 4 give a
            // width of 300 and a shift of 100.
            var ticksShift = width / (MyLength - 1);

            //Add lines
            for (int i = 0; i < MyLength - 1; i++)
            {
                Line newLine = new Line
                {
                    X2 = ticksShift,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center
                };
                // Segment i runs from step i+1 to step i+2 and is passed when its starting step
                // comes before the current one; with Progress 3, segments 0 and 1 are passed and
                // segment 2 onward is future.
                if (i + 1 < MyProgress)
                {
                    newLine.Style = Resources["PassedLine"] as Style;
                }
                else
                {
                    newLine.Style = Resources["FutureLine"] as Style;
                }

            
                MainCanvas.Children.Add(newLine);
                Canvas.SetTop(newLine, sizeOfTicks / 2);
                Canvas.SetLeft(newLine, ticksShift * i + sizeOfTicks / 2);

            }

            //Add numbered steps
            for (int i = 0; i < MyLength; i++)
            {
                //Container
                Grid newGrid = new Grid
                {
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center
                };

                //Inns Step Ellipse
                Ellipse newEllipse = new Ellipse
                {
                    Width = sizeOfTicks,
                    Height = sizeOfTicks,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center
                };
                //Inns Text
                TextBlock newText = new TextBlock
                {
                    Text = (i + 1).ToString(),
                    TextAlignment = TextAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center
                };

                // Steps before Progress are passed, the step equal to Progress is current, and
                // later steps are future; Progress 0 makes every step future, and Progress beyond
                // Length makes every step passed.
                if (i + 1 < MyProgress)
                {
                    newEllipse.Style = Resources["Passed"] as Style;
                    newText.Style = Resources["PassedText"] as Style;
                }
                else if (i + 1 == MyProgress)
                {
                    newEllipse.Style = Resources["Current"] as Style;
                    newText.Style = Resources["CurrentText"] as Style;
                }
                else
                {
                    newEllipse.Style = Resources["Future"] as Style;
                    newText.Style = Resources["FutureText"] as Style;
                }

                newGrid.Children.Add(newEllipse);
                newGrid.Children.Add(newText);

                MainCanvas.Children.Add(newGrid);
                Canvas.SetTop(newGrid, 0); 
                // Circles start 6 units in (sizeOfTicks / 4 with integer division), so the last
                // one begins at width + 6 and ends exactly at ActualWidth; width 300 puts the
                // fourth circle from 306 to 330.
                Canvas.SetLeft(newGrid, width / (MyLength - 1) * i + sizeOfTicks / 4);
            }
        }
    }
}
