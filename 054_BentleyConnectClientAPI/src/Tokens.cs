/*
 * Turns a security token into Base64 text of its UTF-8 XML form. A GenericXmlSecurityToken
 * contributes its stored XML, any other token is written by the default token handler collection,
 * and a null token gives null.
 */
using System;
using System.IdentityModel.Tokens;
using System.Text;
using System.Xml;

namespace Bentley.Connect.Client.API
{
    internal static class Tokens
    {
        public static string SerializeToken(SecurityToken token)
        {
            if (token == null)
                return null;

            string s;
            if (token is GenericXmlSecurityToken)
            {
                s = new System.IO.StringReader((token as GenericXmlSecurityToken).TokenXml.OuterXml).ReadToEnd();
            }
            else
            {
                var sb = new StringBuilder();
                var writer = XmlWriter.Create(sb);
                var handlers = SecurityTokenHandlerCollection.CreateDefaultSecurityTokenHandlerCollection();
                handlers.WriteToken(writer, token);
                writer.Flush();
                s = sb.ToString();
            }
            byte[] b = System.Text.Encoding.UTF8.GetBytes(s);
            return System.Convert.ToBase64String(b);
        }
    }
}
