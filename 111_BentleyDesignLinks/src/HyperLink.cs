/*
 * Represents a link target as either a parsed Uri or a raw key-in string, chosen by the Type
 * value, and acts on it. Follow hands a URI to Process.Start or sends a key-in address to
 * MicroStation, and Copy makes an independent instance of the same kind. Scheme, Address and
 * ToString all branch on m_type, and Address is found by stripping the scheme back off the
 * ToString result.
 */
using System;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Bentley.DesignLinks
	{
	public partial class HyperLink
		{
		/// <summary>
		/// Decides which field the members read: m_address only for UStation, m_uri only for URI,
		/// and neither for None.
		/// </summary>
		private Type m_type;
		private string m_address;
		private Uri m_uri;
		static public String UriSchemaUstnKeyIn = "ustnkeyin";

		public static HyperLink Parse(String protocol, String address)
			{
			// Joins the two parts with no separator, so Parse("ustnkeyin:", "fit view") parses
			// "ustnkeyin:fit view"; the caller must supply any colon or slashes.
			return Parse(protocol + address);
			} // end Parse(protocol,address)

		private HyperLink(Type typeIn, string addressIn, Uri uriIn)
			{
			m_type = typeIn;
			m_address = addressIn;
			m_uri = uriIn;
			} // end record constructor

		public enum Type
			{
			None = 0,
			URI = 1,
			UStation = 2
			} // end enum Type

		/**=================================Properties=================================**/
		public Type  type {get{ return m_type;}}
		public string Scheme
			{
			get
				{
				if (Type.None == m_type)
					{
					return null;
					}
				if (Type.URI == m_type)
					{
					return m_uri.Scheme;
					}
				if (Type.UStation == m_type)
					{
					return UriSchemaUstnKeyIn;
					}
				return null;
				} // end Get
			}

		public string Address
			{
			get
				{
				if (Type.None == m_type)
					{
					return null;
					}
				// The pattern is the scheme, a colon and an optional "//", matched
				// case-insensitively anywhere in ToString(). For a key-in whose stored text is
				// "ustnkeyin:fit view", the captured address is "fit view".
				Regex addressRegex = new Regex(Scheme + @":(//)?(?<address>.*)", RegexOptions.IgnoreCase);
				Match addressMatch = addressRegex.Match(ToString());
				Group capturedAddress = addressMatch.Groups["address"];
				if (null != capturedAddress)
					return capturedAddress.Value;
				else
					return null;
				}
			}

		/**==================================toString()==================================**/
		public override String ToString()
			{
			if (Type.None == m_type)
				{
				return null;
				}
			if (Type.URI == m_type)
				{
				return m_uri.AbsoluteUri;
				}
			if (Type.UStation == m_type)
				{
				return m_address;
				}
			return null; // should never hit this
			} // end ToString

		public string FullAddress
			{
			get
				{
				return ToString();
				}
			}

		public void Follow()
			{
			switch (m_type)
				{
				case Type.URI:
					{
					Process p = new Process();
					String fa = ToString();
					p.StartInfo = new ProcessStartInfo(fa);
					p.Start();
					break;
					}
				case Type.UStation:
					{
					// Address is sent, not the full string, so the scheme prefix is removed. The
					// ANSI copy lives in unmanaged memory and is freed after the synchronized
					// key-in call returns.
					IntPtr  pTextCharStar = Marshal.StringToHGlobalAnsi(Address);
					unsafe
						{
						Bentley.MicroStation.MicroStationDLLWrapper.mdlInput_sendSynchronizedKeyinExtended((sbyte*)pTextCharStar.ToPointer(),
						                                                                                   0, -1, 0, 0x190, 0, 0);
						}
					Marshal.FreeHGlobal(pTextCharStar);
					break;
					}
				default:
					break;
				} // end switch
			} //end follow

        public HyperLink Copy()
			{
				Uri nUri = null;
			string nAddress = null;
			// A None link leaves both fields null, so its copy is also None.
			switch (m_type)
				{
				case Type.UStation:
					nAddress = string.Copy(m_address);
					break;
				case Type.URI:
					nUri = new Uri(m_uri.AbsoluteUri);
					break;
				} // end swtich
			return new HyperLink(m_type, nAddress, nUri);
			} // end Copy
		} // end class HyperLink
	} // end namespace
