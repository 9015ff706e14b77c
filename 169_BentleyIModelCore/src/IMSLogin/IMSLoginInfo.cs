/*
 * Holds a user name and password only in encoded form, encoding both once in the constructor with
 * the supplied IEncryptionUtility. Root and the other three endpoint properties read through to
 * the given IIMSConfig on every access.
 */
namespace Bentley.IModel.Core.IMSLogin
    {
	class IMSLoginInfo
		{
		string m_userEncrypted;
		string m_passEncrypted;
		IEncryptionUtility m_utility;
		IIMSConfig m_config;
	    public string Root { get { return m_config.Root; } }
	    public string PasswordResetLink { get { return m_config.PasswordResetLink; } }
	    public string ProductName { get { return m_config.ProductName; } }
	    public string RelyingParty { get { return m_config.RelyingParty; } }
        internal string UserEncrypted{ get { return m_userEncrypted; } }
		internal string PasswordEncrypted { get { return m_passEncrypted; } }

		public IMSLoginInfo ( string plainTextUser, string plainTextPass, IIMSConfig config, IEncryptionUtility utility )
			{
			m_userEncrypted = utility.Encode ( plainTextUser );
			m_passEncrypted = utility.Encode ( plainTextPass );
			m_utility = utility;
            m_config = config;
			}
	    }
    }
