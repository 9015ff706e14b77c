// Stand-in for the slope-design host's StateParameters attribute: how many state parameters a member has.
namespace Ixtador
{
    [System.AttributeUsage(System.AttributeTargets.All)]
    public class StateParametersAttribute : System.Attribute
    {
        public StateParametersAttribute(int count) { Count = count; }
        public int Count { get; }
    }
}
