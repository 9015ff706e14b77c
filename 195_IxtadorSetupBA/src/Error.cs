/*
 * Named error codes; UserCancelled has the explicit numeric value 1602.
 */
namespace Ixtador.Setup.BA
{
  public enum Error
  {
    UserCancelled = 1602
  }
}
