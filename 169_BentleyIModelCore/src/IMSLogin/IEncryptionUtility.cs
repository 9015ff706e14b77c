/*
 * Declares an internal contract with string-to-string Encode and Decode methods.
 */
namespace Bentley.IModel.Core.IMSLogin
{
    using System.Security.Cryptography;

    internal interface IEncryptionUtility
    {
        string Encode(string str);

        string Decode(string str);
    }
}
