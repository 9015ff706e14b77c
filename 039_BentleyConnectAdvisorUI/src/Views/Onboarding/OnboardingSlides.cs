// Written from the onboarding window, which shows its five slides one at a time; their art is not shipped, so each
// slide is a blank placeholder.
using System.Windows.Controls;

namespace Bentley.Connect.Advisor.UI.Views.Onboarding
{
    public class OnboardingSlide1 : UserControl { }
    public class OnboardingSlide2 : UserControl { }
    public class OnboardingSlide3 : UserControl { }
    public class OnboardingSlide4 : UserControl { }
    public class OnboardingSlide5 : UserControl { }
}
