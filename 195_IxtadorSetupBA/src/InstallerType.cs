/*
 * Two installer variants with implicit values: Full is 0, Lite is 1.
 */
namespace Ixtador.Setup.BA
{
  public enum InstallerType
  {
    Full,
    Lite
  }
}
