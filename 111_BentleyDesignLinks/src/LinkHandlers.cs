/*
 * Defines one handler class for each kind of link. Each one can register an instance of itself
 * with the manager, tell whether it accepts a type-key string, report its own key, and create the
 * matching link object bound to a given leaf. RegisterHandler returns whatever int AddLinkHandler
 * gives back. Every GetECSchema returns the same shared schema from DesignLinksSchemaHolder. Some
 * handlers also offer static helpers that build an EC class and its properties, and the heading
 * handler reuses the file handler's properties.
 */
using System;
using System.Runtime.InteropServices;
using Bentley.ECObjects.Schema;

namespace Bentley.DesignLinks
{
	internal class FileLinkHandler : ILinkHandler
	{
		public static int RegisterHandler()
		{
			return DesignLinks.GetManager().AddLinkHandler(new FileLinkHandler());
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool CanHandleKey(string key)
		{
			// Accepts its own key and three more literal keys. GetKey still reports only
			// LINK_TYPEKEY_File, so a link loaded under any of those keys reports the file key
			// afterwards. A null key throws a NullReferenceException.
			return key.Equals(DesignLinks.LINK_TYPEKEY_File)
				|| key.Equals("WordFile")
				|| key.Equals("ExcelFile")
				|| key.Equals("PDFFile");
		}

		public virtual string GetKey(ILinkTreeLeaf leaf)
		{
			// The leaf is not examined; the same key comes back for every leaf.
			return DesignLinks.LINK_TYPEKEY_File;
		}

		public virtual ILink CreateLink(ILinkTreeLeaf leaf)
		{
			return new FileLink(leaf);
		}

		public virtual IECSchema GetECSchema()
		{
			return DesignLinksSchemaHolder.GetSchema();
		}

		/// <summary>
		/// Adds three string properties. This helper is public and static so that
		/// WordHeadingLinkHandler can start its own class from the same set.
		/// </summary>
		public static void AddPropertiesToECClass(IECClass ecClass)
		{
			ecClass.Add(new ECProperty("Moniker", Bentley.ECObjects.ECObjects.StringType));
			ecClass.Add(new ECProperty("FullPath", Bentley.ECObjects.ECObjects.StringType));
			ecClass.Add(new ECProperty("RelativePath", Bentley.ECObjects.ECObjects.StringType));
		}

		public static IECClass CreateECClass()
		{
			IECClass ecClass = new ECClass("FileLink");
			AddPropertiesToECClass(ecClass);
			// FileLink and FolderLink are marked as domain classes.
			// WordHeadingLinkHandler.CreateECClass does not set this flag.
			ecClass.IsDomainClass = true;
			return ecClass;
		}
	}

	internal class FolderLinkHandler : ILinkHandler
	{
		public static int RegisterHandler()
		{
			return DesignLinks.GetManager().AddLinkHandler(new FolderLinkHandler());
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool CanHandleKey(string key)
		{
			// Only the exact folder key matches, and the comparison is case-sensitive.
			return key.Equals(DesignLinks.LINK_TYPEKEY_Folder);
		}

		public virtual string GetKey(ILinkTreeLeaf leaf)
		{
			return DesignLinks.LINK_TYPEKEY_Folder;
		}

		public virtual ILink CreateLink(ILinkTreeLeaf leaf)
		{
			return new FolderLink(leaf);
		}

		public virtual IECSchema GetECSchema()
		{
			return DesignLinksSchemaHolder.GetSchema();
		}

		public static void AddPropertiesToECClass(IECClass ecClass)
		{
			ecClass.Add(new ECProperty("FolderMoniker", Bentley.ECObjects.ECObjects.StringType));
			ecClass.Add(new ECProperty("Filter", Bentley.ECObjects.ECObjects.StringType));
		}

		public static IECClass CreateECClass()
		{
			IECClass ecClass = new ECClass("FolderLink");
			AddPropertiesToECClass(ecClass);
			ecClass.IsDomainClass = true;
			return ecClass;
		}
	}

	/// <summary>
	/// Has only the ILinkHandler members and no EC class helpers; the same holds for the Excel
	/// sheet and print set handlers.
	/// </summary>
	internal class WordRegionLinkHandler : ILinkHandler
	{
		public static int RegisterHandler()
		{
			return DesignLinks.GetManager().AddLinkHandler(new WordRegionLinkHandler());
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool CanHandleKey(string key)
		{
			return key.Equals(DesignLinks.LINK_TYPEKEY_WordRegion);
		}

		public virtual string GetKey(ILinkTreeLeaf leaf)
		{
			return DesignLinks.LINK_TYPEKEY_WordRegion;
		}

		public virtual ILink CreateLink(ILinkTreeLeaf leaf)
		{
			return new WordRegionLink(leaf);
		}

		public virtual IECSchema GetECSchema()
		{
			return DesignLinksSchemaHolder.GetSchema();
		}
	}

	internal class WordHeadingLinkHandler : ILinkHandler
	{
		public static int RegisterHandler()
		{
			return DesignLinks.GetManager().AddLinkHandler(new WordHeadingLinkHandler());
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool CanHandleKey(string key)
		{
			return key.Equals(DesignLinks.LINK_TYPEKEY_WordHeading);
		}

		public virtual string GetKey(ILinkTreeLeaf leaf)
		{
			return DesignLinks.LINK_TYPEKEY_WordHeading;
		}

		public virtual ILink CreateLink(ILinkTreeLeaf leaf)
		{
			return new WordHeadingLink(leaf);
		}

		public virtual IECSchema GetECSchema()
		{
			return DesignLinksSchemaHolder.GetSchema();
		}

		public static void AddPropertiesToECClass(IECClass ecClass)
		{
			// A heading link first gets all the file link properties, then one array that
			// describes the heading path.
			FileLinkHandler.AddPropertiesToECClass(ecClass);

			// struct describing one heading of the path
			IECClass headingInfoClass = new ECClass("WordHeadingInfo");
			// Marked as a struct so it can serve as the element type of the array property below.
			// The sequence number is an integer and the other three fields are strings.
			headingInfoClass.IsStruct = true;
			headingInfoClass.Add(new ECProperty("RegionType", Bentley.ECObjects.ECObjects.StringType));
			headingInfoClass.Add(new ECProperty("RegionName", Bentley.ECObjects.ECObjects.StringType));
			headingInfoClass.Add(new ECProperty("WordHeadingStyle", Bentley.ECObjects.ECObjects.StringType));
			headingInfoClass.Add(new ECProperty("WordHeadingSequenceNumber", Bentley.ECObjects.ECObjects.IntegerType));

			ECArrayType headingInfoArrayType = new ECArrayType(headingInfoClass);
			// One array entry is expected for each heading on the path to the linked heading.
			ecClass.Add(new ECProperty("WordHeadingInfoArray", headingInfoArrayType));
		}

		public static IECClass CreateECClass()
		{
			IECClass ecClass = new ECClass("WordHeadingLink");
			AddPropertiesToECClass(ecClass);
			return ecClass;
		}
	}

	internal class ExcelSheetLinkHandler : ILinkHandler
	{
		public static int RegisterHandler()
		{
			return DesignLinks.GetManager().AddLinkHandler(new ExcelSheetLinkHandler());
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool CanHandleKey(string key)
		{
			return key.Equals(DesignLinks.LINK_TYPEKEY_ExcelSheet);
		}

		public virtual string GetKey(ILinkTreeLeaf leaf)
		{
			return DesignLinks.LINK_TYPEKEY_ExcelSheet;
		}

		public virtual ILink CreateLink(ILinkTreeLeaf leaf)
		{
			return new ExcelSheetLink(leaf);
		}

		public virtual IECSchema GetECSchema()
		{
			return DesignLinksSchemaHolder.GetSchema();
		}
	}

	internal class PrintSetLinkHandler : ILinkHandler
	{
		public static int RegisterHandler()
		{
			return DesignLinks.GetManager().AddLinkHandler(new PrintSetLinkHandler());
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool CanHandleKey(string key)
		{
			return key.Equals(DesignLinks.LINK_TYPEKEY_PrintSetFile);
		}

		public virtual string GetKey(ILinkTreeLeaf leaf)
		{
			return DesignLinks.LINK_TYPEKEY_PrintSetFile;
		}

		public virtual ILink CreateLink(ILinkTreeLeaf leaf)
		{
			return new PrintSetLink(leaf);
		}

		public virtual IECSchema GetECSchema()
		{
			return DesignLinksSchemaHolder.GetSchema();
		}
	}
}
