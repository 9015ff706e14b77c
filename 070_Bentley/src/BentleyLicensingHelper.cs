using System;
using System.Text;
using System.Security.Cryptography;
using System.Net;

public class BentleyLicensingHelper
{
    /// <summary>
    /// Create proxy based on license client. Return true and create webProxy if the proxy information does not exist in license client.
    /// </summary>
    public static bool ProxyCheckFromLicenseClient(out WebProxy webProxy)
    {
        string proxyUrl = null;
        string userName = null;
        string password = null;
        bool authenticationRequired = false;

        if (!string.IsNullOrEmpty(proxyUrl))
        {
            if (authenticationRequired)
            {
                NetworkCredential networkCredential = new NetworkCredential();
                // The index must be above zero, because a backslash at position 0 leaves no
                // domain; in that case the whole string, backslash included, goes to the
                // two-argument credential.
                if (userName.IndexOf('\\') > 0)
                {
                    string domainName = userName.Substring(0, userName.IndexOf('\\'));
                    userName = userName.Substring(userName.IndexOf('\\') + 1);
                    networkCredential = new NetworkCredential(userName, password, domainName);
                }
                else
                {
                    networkCredential = new NetworkCredential(userName, password);
                }
                // bypassOnLocal is false and no bypass list is given, so local addresses also go
                // through the proxy with these credentials.
                webProxy = new WebProxy(proxyUrl, false, null, networkCredential);
            }
            else
            {
                webProxy = new WebProxy(proxyUrl);
            }
            return true;			
        }
        // The out parameter must be assigned on every path, so it is set to null before reporting
        // that no proxy was built.
        webProxy = null;
        return false;
    }

    private static string GenerateProxyHandshack()
    {
        string timeStr = "";
        string lowStr = timeStr.ToLower();
        string hightStr = timeStr.ToUpper();
        string tempStr = "";
        tempStr += lowStr.Substring(0, 4);
        tempStr += lowStr.Substring(lowStr.Length - 4, 4);
        tempStr += hightStr.Substring(0, 4);
        tempStr += hightStr.Substring(hightStr.Length - 4, 4);
        Random rand = new Random();
        int index = rand.Next() % 10;
        string finalStr = tempStr.Substring(index);
        finalStr += tempStr.Substring(0, index);

        byte[] prehashBytes;
        byte[] hashBytes = Encoding.Unicode.GetBytes(finalStr);
        HashAlgorithm sha = new SHA1CryptoServiceProvider();
        for (int count = 0; count < (127 + index); count++)
        {
            prehashBytes = hashBytes;
            hashBytes = sha.ComputeHash(prehashBytes);
        }

        string headerKey = new string((char)(67 + index), 1);
        headerKey += Convert.ToBase64String(hashBytes);
        return headerKey;
    }
}
