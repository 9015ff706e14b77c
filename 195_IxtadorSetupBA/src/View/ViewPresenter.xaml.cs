/*
 * Swaps user controls in one content presenter with animated transitions. Requested views wait in
 * a FIFO queue, and the UI dispatcher shows the next one at once when the presenter is empty, or
 * after a fade-out storyboard completes otherwise.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Ixtador.Setup.BA.View
{
    public partial class ViewPresenter : UserControl
    {
        private Queue<UserControl> views = new Queue<UserControl>();
        public UserControl CurrentView { get; set; }

        public ViewPresenter()
        {
            InitializeComponent();
        }

        public void ShowView(UserControl newView)
        {
            views.Enqueue(newView);
            // Queuing happens on the caller's thread, while showing runs later on the UI thread
            // through the dispatcher.
            System.Threading.Tasks.Task.Factory.StartNew(() => {
                ShowNewView();
            });
        }

        private void ShowNewView()
        {
            this.Dispatcher.Invoke(() => {
                if (contentPresenter.Content != null)
                {
                    var page = contentPresenter.Content as UserControl;
                    if (page != null)
                    {
                        // Detaching stops the outgoing view from replaying the fade-in or
                        // resetting CurrentView if it raises Loaded again.
                        page.Loaded -= newView_Loaded;
                        UnloadView(page);
                    }
                }
                else
                {
                    ShowNextView();
                }
            });
        }

        private void ShowNextView()
        {
            UserControl newView = views.Dequeue();
            newView.Loaded += newView_Loaded;
            contentPresenter.Content = newView;
        }

        private void UnloadView(UserControl page)
        {
            // Each transition gets its own clone, so Completed handlers don't pile up on the
            // shared resource.
            var sb = (Storyboard)((Storyboard)Resources["SlideAndFadeOut"]).Clone();
            sb.Completed += hideView_Completed;
            sb.Begin(contentPresenter);
        }

        private void newView_Loaded(object sender, RoutedEventArgs e)
        {
            Storyboard sb = (Resources["SlideAndFadeIn"] as Storyboard);
            sb.Begin(contentPresenter);
            // This is set only once the view has loaded, so it lags the content swap.
            CurrentView = sender as UserControl;
        }

        private void hideView_Completed(object sender, EventArgs e)
        {
            contentPresenter.Content = null;
            ShowNextView();
        }
    }
}
