/*
 * Lists the kinds of icon an alert can show: update, generic or network.
 */
namespace Bentley.Connect.Client
{
    public enum AlertIcon
    {
        Update,
        Generic,
        Network
    }
}
