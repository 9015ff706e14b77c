namespace TALLENEX.BusinessLogic.StruCad.LinkedFiles
{
    /// <summary>
    /// The linked-file encryption of the family under its TALLENEX name: the same password-based
    /// AES decryption as AC.BusinessLogic.StruCad.LinkedFiles.Encryption.
    /// </summary>
    public static class Encryption
    {
        /// <summary>
        /// Text that is not base64, or that does not decrypt with this password, gives an empty
        /// string and isValid false.
        /// </summary>
        public static string SymmetricDecryptString(string cipherText, string password, int keyIterations, out bool isValid)
        {
            return AC.BusinessLogic.StruCad.LinkedFiles.Encryption.SymmetricDecryptString(cipherText, password, keyIterations, out isValid);
        }
    }
}
