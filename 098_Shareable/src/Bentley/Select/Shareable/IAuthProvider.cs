namespace Bentley.Select.Shareable
{
    /// <summary>
    /// Gives a serialized token of the signed-in user for a relying party (written from its callers: the client
    /// service's ServerAuthProvider implements it, the recommendation service's start takes it).
    /// </summary>
    public interface IAuthProvider
    {
        string GetAuthorizationToken(string relyingParty);
    }
}
