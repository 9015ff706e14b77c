using Bentley.Internal.MicroStation.Elements;
using Bentley.ECObjects.Instance;
using System.Runtime.InteropServices;

namespace Bentley.DesignLinks
    {
	// Simple User Data /////////////////////////////////////////////////////////////
	internal class StringUserData : IStringUserData
		{
		// Private data
		uint m_subID; // The SubID of this user data entry.
		string m_stringData; // The data payload for this user data entry.

		// Copy constructor (for Clone() support)
		public StringUserData (StringUserData sourceP)
			{
			m_subID = sourceP.m_subID;
			// Clone on a string returns the same instance, so the reference is shared directly;
			// sourceP.m_stringData may be null here.
			m_stringData = sourceP.m_stringData;
			}
		// Normal constructor
		public StringUserData (uint subIDIn, string stringIn)
			{
			m_subID = subIDIn;
			m_stringData = stringIn;
			}

		// IUserData methods
		public virtual IUserData Copy()
			{
			return new Bentley.DesignLinks.StringUserData(this);
			}
		[return: MarshalAs (UnmanagedType.U1)]
		public virtual bool IsPersistent()
			{
			// Returning true means this data is saved with the dgn file.
			return true; // These user data structures are saved to the dgn file.
			}
		public virtual uint GetAppID()
			{
			// Must match GetUserDataAppID.
			return 22261;
			}
		public virtual uint GetSubID()
			{
			return m_subID;
			}
		public virtual int FromECInstance (IECInstance dataInstance, ILinkTreeSpec treeSpec)
			{
			// Reads the "UserDataString" property that ToECInstance writes, so the two stay
			// symmetric.
			m_stringData = ((IECValueContainer)dataInstance)["UserDataString"].StringValue;
			return (int)StatusHexInt.Success;
			}
		public virtual  IECInstance ToECInstance ()
			{
			IECInstance userDataInstance = DesignLinksSchemaHolder.GetSchema ().GetClass ("StringUserData").CreateInstance ();
			userDataInstance.SetAsString("UserDataString", m_stringData);
			return userDataInstance;
			}

        // IStringUserData methods
        public virtual string GetString()
            {
            return m_stringData;
            }
        public virtual void SetString(string stringIn)
            {
            m_stringData = stringIn;
            }
        // Extension methods
        public override string ToString()
            {
            return "UserString = <" + m_stringData + ">";
            }
		// ====================== Static methods ======================
		public static uint GetUserDataAppID ()
			{
			return 22261;
			}
		} // End of base class definition.
    }
