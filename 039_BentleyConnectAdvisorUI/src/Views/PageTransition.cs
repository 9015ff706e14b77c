// Written from the knowledge-map window: a host that shows one page at a time, slid or faded in.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Bentley.Connect.Advisor.UI.Views
{
    public enum PageTransitionType
    {
        Fade,
        Slide
    }

    public class PageTransition : ContentControl
    {
        public PageTransitionType TransitionType { get; set; }

        public void ShowPage(UserControl page)
        {
            Content = page;
            Duration duration = new Duration(TimeSpan.FromMilliseconds(300));
            if (TransitionType == PageTransitionType.Slide)
            {
                TranslateTransform slide = new TranslateTransform(ActualWidth, 0);
                page.RenderTransform = slide;
                slide.BeginAnimation(TranslateTransform.XProperty, new DoubleAnimation(ActualWidth, 0, duration));
            }
            else
            {
                page.BeginAnimation(OpacityProperty, new DoubleAnimation(0, 1, duration));
            }
        }
    }
}
