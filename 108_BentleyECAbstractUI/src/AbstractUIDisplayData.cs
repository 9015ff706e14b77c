/*
 * Holds serializable display data for the abstract UI: toolbar placement settings, a base class
 * for displayable items, and static helpers that keep an item's font colors and font style in its
 * extended data. ECToolBarInfo is a plain set of settings. Its constructors fill only the provider
 * name, dock and visibility. AUIDisplayItem carries a typed key, label, description, an instance
 * and a named-value store. AUIFontColor reads and writes three fixed entries in that store, so
 * font presentation travels with the item without needing fields of its own.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Bentley.ECSystem;
using Bentley.ECObjects.Instance;
using Bentley.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;

namespace Bentley.EC.AbstractUI
    {
    /// <summary>
    /// Settings for one toolbar. Stretch and SearchBar start false and can change only through
    /// their setters, since no constructor takes them.
    /// </summary>
    [SerializeExtendedData]
    [DataContract]
    public class ECToolBarInfo
        {
        /// <summary>
        /// Leaves Dock at the enum's default value and Visible at its initializer value of true.
        /// </summary>
        public ECToolBarInfo (string providerName)
            {
            m_providerName = providerName;
            }

        public ECToolBarInfo (string providerName, DockLocation dock)
            {
            m_providerName = providerName;
            m_dock = dock;
            }

        public ECToolBarInfo (string providerName, DockLocation dock, bool visible)
            {
            m_providerName = providerName;
            m_dock = dock;
            m_visible = visible;
            }

        [DataMember]
        private string m_providerName = string.Empty;
        [DataMember]
        public string ProviderName
            {
            get { return m_providerName; }
            set { m_providerName = value ; }
            }

        [DataMember]
        private DockLocation m_dock;
        [DataMember]
        public DockLocation Dock
            {
            get { return m_dock; }
            set { m_dock = value; }
            }

        /// <summary>
        /// Starts true, so both the one-argument and the two-argument constructors produce a
        /// visible toolbar.
        /// </summary>
        [DataMember]
        private bool m_visible = true;
        [DataMember]
        public bool Visible
            {
            get { return m_visible; }
            set { m_visible = value; }
            }

        [DataMember]
        private bool m_stretch;
        [DataMember]
        public bool Stretch
            {
            get { return m_stretch; }
            set { m_stretch = value; }
            }

        [DataMember]
        private bool m_searchBar;
        [DataMember]
        public bool SearchBar
            {
            get { return m_searchBar; }
            set { m_searchBar = value; }
            }
        }

    /// <summary>
    /// Base for items shown by abstract UI controls. It has only a protected constructor, so every
    /// instance comes from a subclass. Label and Description start as empty strings, and Key and
    /// IECInstance start as null.
    /// </summary>
    [DataContract]
    [SerializeExtendedData]
    public abstract class AUIDisplayItem: IExtendable
        {
        protected AUIDisplayItem ()
            {
            }

        private ECTypedKey m_key;
        [DataMember]
        public ECTypedKey Key
            {
            get { return m_key; }
            set { m_key = value; }
            }

        private string m_label = string.Empty;
        [DataMember]
        public string Label
            {
            get { return m_label; }
            set { m_label = value; }
            }

        private string m_description = string.Empty;
        [DataMember]
        public string Description
            {
            get { return m_description; }
            set { m_description = value; }
            }

        private IECInstance m_instance;
        /// <summary>
        /// XmlIgnore keeps the instance out of XmlSerializer output, while DataMember still
        /// includes it in data-contract serialization.
        /// </summary>
        [XmlIgnore]
        [DataMember]
        public IECInstance IECInstance
            {
            get { return m_instance; }
            set { m_instance = value; }
            }

        private bool m_isFileBacked;
        [DataMember]
        public bool IsFileBacked
            {
            get { return m_isFileBacked; }
            set { m_isFileBacked = value; }
            }

        /// <summary>
        /// No initializer, so this stays null until a helper assigns it. Only
        /// ExtendedDataValueSetter passes it by reference, which is the only way a helper can
        /// assign it.
        /// </summary>
        OptimizedDictionary<object> m_extendedData;
        public IAddAndSetNamedValues<object> ExtendedDataValueSetter
            {
            get { return OptimizedDictionary<object>.GetToAddAndSetNamedValues(ref m_extendedData); }
            }

        /// <summary>
        /// Passes the field by value, so reading or removing through this view can never create or
        /// replace the dictionary.
        /// </summary>
        public IReadAndRemoveNamedValues<object> ExtendedData
            {
            get { return OptimizedDictionary<object>.GetToReadAndRemoveNamedValues (m_extendedData); }
            }
        }

    /// <summary>
    /// Stores font presentation on an AUIDisplayItem as named entries in its extended data. Every
    /// method throws ArgumentNullException for a null item before touching the store.
    /// </summary>
    public static class AUIFontColor
        {
        private const string AUIFONT_FORECOLOR = "AUIFont_ForeColor";
        private const string AUIFONT_BACKCOLOR = "AUIFont_BackColor";

        /// <summary>
        /// The boolean result of TryGetValueAs is ignored. For an item with no stored foreground
        /// color, the result is whatever that call leaves in the out variable.
        /// </summary>
        public static Color GetForegroundColor (AUIDisplayItem item)
            {
            if (item == null)
                throw new ArgumentNullException ("item");

            Color foregroundColor;
            item.ExtendedData.TryGetValueAs (AUIFONT_FORECOLOR, out foregroundColor);

            return foregroundColor;
            }

        public static Color GetBackgroundColor (AUIDisplayItem item)
            {
            if (item == null)
                throw new ArgumentNullException ("item");

            Color backgroundColor;
            item.ExtendedData.TryGetValueAs (AUIFONT_BACKCOLOR, out backgroundColor);

            return backgroundColor;
            }

        /// <summary>
        /// Removes any existing entry first, so Add never meets the key already present. For
        /// example, setting Red and then Blue leaves one entry that holds Blue.
        /// </summary>
        public static void SetForegroundColor (AUIDisplayItem item, Color foregroundColor)
            {
            if (item == null)
                throw new ArgumentNullException ("item");
            if (item.ExtendedData.ContainsKey (AUIFONT_FORECOLOR))
                item.ExtendedData.Remove (AUIFONT_FORECOLOR);

            item.ExtendedDataValueSetter.Add (AUIFONT_FORECOLOR, foregroundColor);
            }

        public static void SetBackgroundColor (AUIDisplayItem item, Color backgroundColor)
            {
            if (item == null)
                throw new ArgumentNullException ("item");
            if (item.ExtendedData.ContainsKey (AUIFONT_BACKCOLOR))
                item.ExtendedData.Remove (AUIFONT_BACKCOLOR);

            item.ExtendedDataValueSetter.Add (AUIFONT_BACKCOLOR, backgroundColor);
            }

        private const string AUIFONT_FONTSTYLE = "AUIFont_FontStyle";

        /// <summary>
        /// An out argument must be assigned by the call, so the Regular initializer is overwritten.
        /// When no style is stored, the result is whatever TryGetValueAs assigns.
        /// </summary>
        public static FontStyle GetFontStyle (AUIDisplayItem item)
            {
            if (item == null)
                throw new ArgumentNullException ("item");

            FontStyle fontStyle = FontStyle.Regular;
            item.ExtendedData.TryGetValueAs (AUIFONT_FONTSTYLE, out fontStyle);
            return fontStyle;
            }

        public static void SetFontStyle (AUIDisplayItem item, FontStyle fontStyle)
            {
            if (item == null)
                throw new ArgumentNullException ("item");
            if (item.ExtendedData.ContainsKey (AUIFONT_FONTSTYLE))
                item.ExtendedData.Remove (AUIFONT_FONTSTYLE);

            item.ExtendedDataValueSetter.Add (AUIFONT_FONTSTYLE, fontStyle);
            }

        /// <summary>
        /// When no style entry is stored, nothing changes and nothing is thrown.
        /// </summary>
        public static void RemoveFontStyle (AUIDisplayItem item)
            {
            if (item == null)
                throw new ArgumentNullException ("item");
            if (item.ExtendedData.ContainsKey (AUIFONT_FONTSTYLE))
                item.ExtendedData.Remove (AUIFONT_FONTSTYLE);
            }
        }
    }
