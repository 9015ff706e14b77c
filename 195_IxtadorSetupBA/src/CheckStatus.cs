/*
 * Outcome values of a check; Error is fixed at -1, NoConflict at 0.
 */
namespace Ixtador.Setup.BA
{
  public enum CheckStatus
  {
    Error = -1,
    NoConflict,
    Conflict,
    LicServerOld
  }
}
