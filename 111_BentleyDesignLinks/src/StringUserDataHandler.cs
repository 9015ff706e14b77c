using Bentley.MicroStation;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects;
using Bentley.UI.Controls.WinForms;
using Bentley.Geometry;
using Bentley.Interop.MicroStationDGN;

namespace Bentley.DesignLinks
	{
	class StringUserDataHandler : IUserDataHandler
		{
		public static int RegisterHandler()
			{
			return DesignLinks.GetManager().AddUserDataHandler(new StringUserDataHandler());
			} // end RegisterHandler

		public virtual bool CanHandle(uint appID, uint subID)
			{
			return (DesignLinks.APP_UIDEX_StringUserData == appID);
			} // end CanHandle

		public virtual IUserData CreateUserData(uint appID, uint subID)
			{
			return new StringUserData(subID, null);
			} // end CreateUserData

		// interface methods
		public virtual IECSchema GetECSchema()
			{
			// we store all our data here, so no need to do anything
			return DesignLinksSchemaHolder.GetSchema();
			} // end GetECSchema

		public static IECClass CreateECClass()
			{
			IECClass ecClass = new ECClass("StringUserData");
			ecClass.Add(new ECProperty("UserDataString", Bentley.ECObjects.ECObjects.StringType));
			ecClass.IsDomainClass = true;
			return ecClass;
			} // end CreateECClass

		} // end class StringUserDataHandler

	} // end namespace
