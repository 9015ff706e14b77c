/*
 * Parses a bundle tag string of semicolon-separated name=value entries into a dictionary of
 * upper-cased names, once, in the constructor, and then answers typed questions from it. Each
 * property reads one or two known names. It falls back to a fixed default (empty string, 0, false
 * or null) when the name is absent or its value will not convert. Where two names exist for the
 * same fact, the first listed name is checked first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace Bentley.QueryWindowsInstaller
{
    /// <summary>
    /// Interpret bundle tag and breakdown tag into name value pairs
    /// </summary>
    public class BundleTag
        {
        // Bundle Tag name such as "CF", "BE", "LP"
        internal static readonly string TAGNAME_CLASSIFICATION = "CF";
        internal static readonly string TAGNAME_SERVICEPACK = "SP";
        internal static readonly string TAGNAME_LANGUAGE = "LANGUAGE";
        /// <summary>
        /// Each _V2 name is an alternative spelling of the name above it, and the getters accept
        /// either.
        /// </summary>
        internal static readonly string TAGNAME_LANGUAGE_V2 = "LCID";
        internal static readonly string TAGNAME_TYPE_LANGUAGE_PACK = "LANGPACK";
        internal static readonly string TAGNAME_TYPE_LANGUAGE_PACK_V2 = "LP";
        internal static readonly string TAGNAME_WIN64 = "WIN64";
        internal static readonly string TAGNAME_WIN64_V2 = "WINX64";
        internal static readonly string TAGNAME_TYPE_PATCH = "PATCH";
        internal static readonly string TAGNAME_TYPE_ADDON = "ADDON";
        internal static readonly string TAGNAME_TARGET_VERSION = "TV";
        internal static readonly string TAGNAME_BENTLEY_REGISTRATION_V1 = "BENTLEYREGISTRATION";
        internal static readonly string TAGNAME_BENTLEY_REGISTRATION_V2 = "BE";
        internal static readonly string TAGNAME_PRODUCT_ID = "PID";

        /// <summary>
        /// Hands out the parsed dictionary itself, so changes made through it are seen by every
        /// getter below.
        /// </summary>
        public IDictionary<string, string> Properties
            {
            get { return this.m_properties; }
            }

        /// <summary>
        /// Keys are stored upper-cased, which is why lookups use the upper-case TAGNAME constants;
        /// a repeated name keeps the value of its last occurrence.
        /// </summary>
        private Dictionary<string, string> m_properties = new Dictionary<string, string>();

        private string m_tag;

        /// <summary>
        /// Parsing happens once here; a null or empty tag leaves the dictionary empty, so every
        /// getter returns its default.
        /// </summary>
        public BundleTag (string tag)
            {
            m_tag = tag;
            InitializeProperties();
            }

        /// <summary>
        /// Use ';' to break CF and BE string into string array
        /// use '=' to break each array string into name value pair
        /// </summary>
        private void InitializeProperties()
            {
            if (string.IsNullOrEmpty (m_tag))
                return;

            // Example: " BE; CF=Update ;LCID=1033" yields BE=TRUE, CF=Update and LCID=1033, and an
            // empty piece such as the one after a trailing ';' is dropped by the empty-name check.
            string[] pairs = m_tag.Split (';');

            foreach (var pair in pairs)
                {
                string[] nameValue = pair.Split ('=');

                if (nameValue.Count() == 0)
                    continue;

                string name = nameValue[0].Trim();

                if (string.IsNullOrEmpty (name))
                    continue;

                if (nameValue.Count() > 1)
                    {
                    // Only the text between the first and second '=' is kept, so "A=B=C" stores
                    // A=B.
                    m_properties[name.ToUpperInvariant()] = nameValue[1].Trim();
                    }
                else
                    {
                    // CF tag has tags with no value assigned. Assume TRUE
                    m_properties[name.ToUpperInvariant()] = "TRUE";
                    }
                }
            }

        public string Classification
            {
            get
                {
                string classification;

                // Returns the raw CF value, or "TRUE" when CF appears with no value.
                if (true == m_properties.TryGetValue (TAGNAME_CLASSIFICATION, out classification))
                    return classification;
                else
                    return string.Empty;
                }
            }

        public bool IsBentleyBundle
            {
            get
                {
                return m_properties.ContainsKey (TAGNAME_BENTLEY_REGISTRATION_V1) ||
                       m_properties.ContainsKey (TAGNAME_BENTLEY_REGISTRATION_V2);
                }
            }

        public uint Language
            {
            get
                {
                string lcid;

                // LANGUAGE wins over LCID when both are present. LCID=1033 gives 1033, while text
                // that is not a non-negative number, such as "en", "-1" or the "TRUE" given to a
                // valueless name, gives 0.
                if (true == m_properties.TryGetValue (TAGNAME_LANGUAGE, out lcid))
                    {
                    try
                        {
                        return Convert.ToUInt32 (lcid);
                        }
                    catch
                        {
                        return 0;
                        };
                    }
                else if (true == m_properties.TryGetValue (TAGNAME_LANGUAGE_V2, out lcid))
                    {
                    try
                        {
                        return Convert.ToUInt32 (lcid);
                        }
                    catch
                        {
                        return 0;
                        };
                    }
                else
                    {
                    // External vendor may not provide Language tag
                    return 0;
                    }
                }
            }

        public int ServicePack
            {
            get
                {
                string sp;
                // SP=2 gives 2; missing, empty or non-numeric values give 0.
                if (true == m_properties.TryGetValue (TAGNAME_SERVICEPACK, out sp))
                    {
                    if (string.IsNullOrEmpty (sp))
                        return 0;

                    try
                        {
                        return Convert.ToInt32 (sp);
                        }
                    catch
                        {
                        return 0;
                        }
                    }
                else
                    {
                    return 0;
                    }
                }
            }

        public bool IsWin64
            {
            get
                {
                string win64 = null;
                string winx64 = null;

                // The || stops at WIN64 when that name exists, so WINX64 is consulted only when
                // WIN64 is absent. A value counts as true when it starts with T or t, as "TRUE",
                // "True" or the implicit "TRUE" do.
                if (true == m_properties.TryGetValue (TAGNAME_WIN64, out win64) ||
                    true == m_properties.TryGetValue (TAGNAME_WIN64_V2, out winx64))
                    {
                    if (!string.IsNullOrEmpty (win64))
                        return win64.StartsWith ("T", StringComparison.InvariantCultureIgnoreCase);
                    else if (!string.IsNullOrEmpty (winx64))
                        return winx64.StartsWith ("T", StringComparison.InvariantCultureIgnoreCase);
                    }

                // No tag found
                return false;
                }
            }

        public bool IsLangPack
            {
            get
                {
                // Presence alone decides, whatever the value.
                return m_properties.ContainsKey (TAGNAME_TYPE_LANGUAGE_PACK) ||
                       m_properties.ContainsKey (TAGNAME_TYPE_LANGUAGE_PACK_V2);
                }
            }

        public bool IsPatch
            {
            get
                {
                return m_properties.ContainsKey (TAGNAME_TYPE_PATCH);
                }
            }

        public bool IsAddOn
            {
            get
                {
                return this.m_properties.ContainsKey (TAGNAME_TYPE_ADDON);
                }
            }

        public Version TargetVersion
            {
            get
                {
                string targetVersionString = null;
                Version targetVersion = null;

                // System.Version needs at least major.minor, so TV=10.0.1 parses while TV=10 or a
                // valueless TV gives null.
                if (true == m_properties.TryGetValue (TAGNAME_TARGET_VERSION, out targetVersionString))
                    {
                    try
                        {
                        targetVersion = new Version (targetVersionString);
                        }
                    catch
                        {
                        return null;
                        }
                    }
                else
                    {
                    return null;
                    }

                return targetVersion;
                }
            }


        /// <summary>
        /// ProductID is used for chain install
        /// </summary>
        public Int32 ProductId
            {
            get
                {
                string productIdString = null;
                Int32 productId = 0;

                // PID=42 gives 42; missing or non-numeric values, or ones outside Int32 range,
                // give 0.
                if (true == m_properties.TryGetValue (TAGNAME_PRODUCT_ID, out productIdString))
                    {
                    try
                        {
                        productId = Convert.ToInt32 (productIdString);
                        }
                    catch
                        {
                        return 0;
                        }
                    }
                else
                    {
                    return 0;
                    }

                return productId;
                }
            }
        }
    }
