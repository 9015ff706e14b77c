/*
 * Declares a public class that has no members and no behavior.
 */
namespace Bentley.Structural.Ism.Engine.Support
{
    public class EngineConfigurationManager
    {
    }
}
