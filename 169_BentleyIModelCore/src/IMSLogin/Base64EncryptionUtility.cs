/*
 * Implements IEncryptionUtility as a reversible transform: Encode turns a string's UTF-8 bytes
 * into Base64 text and Decode reverses it, so "ab" becomes "YWI=" and back.
 */
using System;
using System.Text;

namespace Bentley.IModel.Core.IMSLogin
    {
	class Base64EncryptionUtility :IEncryptionUtility
        {
        #region Implementation of IEncryptionUtility

        public string Encode(string str)
            {
            return Convert.ToBase64String(UTF8Encoding.UTF8.GetBytes(str));
            }

        public string Decode(string str)
            {
            var encodedDataAsBytes = Convert.FromBase64String(str);
            return UTF8Encoding.UTF8.GetString(encodedDataAsBytes);
            }

        #endregion
        }
    }
