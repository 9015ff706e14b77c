/*
 * Holds what is kept for one zone slot: its id, the live zone or null, the last size, a dock
 * filter, a fixed-size flag and the floating bounds. It can be built from a live zone, from an id
 * alone, or from XML. The XML constructor scales positions and sizes by the manager's resolution
 * factors. For host zones it also rebuilds the zone and docks it into the owner, while content
 * zones are handed to WindowContent instead. WriteAttributesToXml writes the same attribute set
 * back, first refreshing the size and floating bounds from the live zone. Dispose disposes the
 * held zone and drops the link to it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace Bentley.Windowing.Docking
{
    #region ZoneInfoCache
    /// <include file='Docs/ZoneInfoCache.xml' path='Docs/part[@name="INFOCACHE"]/*' />
    public class ZoneInfoCache : IDisposable
    {
        Zone _zone; // Beware when setting this, need to check the IgnoreOnResize member
        Guid _zoneId;
        DockStyle _filter;
        /// <summary>
        /// Stays Size.Empty until a constructor, DeReference or a write to XML fills it.
        /// </summary>
        Size _lastSize = Size.Empty;
        bool _fixedSize;
        Rectangle _floatingBounds = Rectangle.Empty;
        /// <summary>
        /// Becomes false only when the XML entry has no Zone child element.
        /// </summary>
        bool _populated = true;

        #region Constructors/destructor

        /// <include file='Docs/ZoneInfoCache.xml' path='Docs/part[@name="INFOCACHE.CON.ID"]/*' />
        public ZoneInfoCache (Guid newZoneId)
        {
            _zone = null;
            _zoneId = newZoneId;
        }

        /// <include file='Docs/ZoneInfoCache.xml' path='Docs/part[@name="INFOCACHE.CON.ZONE"]/*' />
        public ZoneInfoCache (Zone newZone) : this (newZone.Id)
        {
            _zone = newZone;
        }
        /// <include file='Docs/ZoneInfoCache.xml' path='Docs/part[@name="INFOCACHE.CON.DOCKSTYLE"]/*' />
        public ZoneInfoCache (Zone newZone, DockStyle filter) : this (newZone)
        {
            // Without this constructor the filter keeps DockStyle's default value of None.
            _filter = filter;
        }
        /// <include file='Docs/ZoneInfoCache.xml' path='Docs/part[@name="INFOCACHE.CON.FIXED"]/*' />
        public ZoneInfoCache (Zone newZone, bool fixedSize) : this(newZone)
        {
            _fixedSize = fixedSize;
        }

        /// <include file='Docs/ZoneInfoCache.xml' path='Docs/part[@name="INFOCACHE.CON.READ"]/*' />
        public ZoneInfoCache (WindowManager manager, ZoneHost owner, XmlTextReader xmlIn)
        {
            _populated = true;
            // Every attribute is read while the reader is still on the ZoneInfo start tag. The
            // Guid constructor throws if zone-id is missing or badly formed.
            _zoneId = new Guid (xmlIn.GetAttribute ("zone-id"));
            // Stored pixel values are scaled to the current resolution. With last-width 800 and a
            // factor of 1.25, the width becomes 1000.
            _lastSize.Width = GetResolvedIntAttribute(xmlIn, "last-width", manager.WidthResolutionFactor);
            _lastSize.Height = GetResolvedIntAttribute(xmlIn, "last-height", manager.HeightResolutionFactor);
            _filter = (DockStyle)Convert.ToInt32 (xmlIn.GetAttribute ("filter"));
            // Parses the True or False text that WriteAttributesToXml produces with bool.ToString.
            _fixedSize = Convert.ToBoolean (xmlIn.GetAttribute ("fixed-size"));
            _floatingBounds = new Rectangle (
                            GetResolvedIntAttribute(xmlIn, "form-x", manager.WidthResolutionFactor),
                            GetResolvedIntAttribute(xmlIn, "form-y", manager.HeightResolutionFactor),
                            GetResolvedIntAttribute(xmlIn, "form-width", manager.WidthResolutionFactor),
                            GetResolvedIntAttribute(xmlIn, "form-height", manager.HeightResolutionFactor)
            );
            // Moves the reader past the ZoneInfo start tag, so Name below is the first child node.
            xmlIn.ReadStartElement ("ZoneInfo");

            if (xmlIn.Name == "Zone")
            {
                // After entering Zone, the attributes below come from its first child element.
                xmlIn.ReadStartElement ("Zone");

                ZoneType zoneType = (ZoneType)Convert.ToInt32 (xmlIn.GetAttribute ("type"));

                if (zoneType == ZoneType.ContentZone)
                {
                    // Content zones are not built here. Their ids and state are handed to
                    // WindowContent, _zone stays null, and Read skips the node.
                    WindowContent.AddContentZoneInfo (
                                        xmlIn.GetAttribute ("content-id"),
                                        xmlIn.GetAttribute ("id"),
                                        xmlIn.GetAttribute ("docked-owner-id"),
                                        xmlIn.GetAttribute ("floating-owner-id"),
                                        xmlIn.GetAttribute ("autohide-owner-id"),
                                        (ZoneState)Convert.ToInt32 (xmlIn.GetAttribute ("state"))
                    );
                    xmlIn.Read();
                }
                else
                {
                    // The element name picks the host type. Any other name leaves _zone null.
                    switch (xmlIn.Name)
                    {
                        case "ZoneHostPanel":
                            _zone = new ZoneHostPanel(
                                        new Guid (xmlIn.GetAttribute ("id")),
                                        manager, 
                                        owner,
                                        (ZoneHostType)Convert.ToInt32 (xmlIn.GetAttribute ("host-type"))
                                    );
                            _zone.State = (ZoneState)Convert.ToInt32 (xmlIn.GetAttribute ("state"));
                            ZoneHostPanel zh = _zone as ZoneHostPanel;

                            // The saved size is set before ReadFromXml reads the child zones.
                            zh.SavedSize = _lastSize;

                            // set the flag stating that the host is proportional, dependent on if our current host is too
                            if (owner is ZoneHostPanel)
                                zh.HostProportionalSizing = true;

                            _zone.ReadFromXml (xmlIn);

                            // The zone is hidden and sized to the cached size before docking, and
                            // its bounds are passed on to the owner.
                            _zone.Hide ();

                            _zone.Size = _lastSize;
                            _zone.LastSize = _lastSize;

                            owner.DockInnerZoneFromXML (_zone, _zone.Bounds);

                            // Look for special case where this is part of ZoneScreen, if so we need to set state to open now
                            if (owner is ZoneScreen)
                            {
                                // For a ZoneScreen owner, the zone's parent takes the stored
                                // floating bounds and is hidden.
                                _zone.Parent.Bounds = _floatingBounds;
                                _zone.Parent.Hide ();
                            }
                            break;

                        case "ZoneHostToolbar":
                            _zone = new ZoneHostToolbar(
                                        new Guid (xmlIn.GetAttribute ("id")), 
                                        manager, 
                                        owner,
                                        (ZoneHostType)Convert.ToInt32 (xmlIn.GetAttribute ("host-type"))
                                    );
                            _zone.ReadFromXml (xmlIn);

                            _zone.Hide ();

                            _zone.Size = _lastSize;
                       
                            owner.DockInnerZoneFromXML (_zone, _zone.Bounds);
                           break;
                    }
                }

                // Consumes the closing tag of the Zone element.
                xmlIn.ReadEndElement();
            }
            else
            {
                _populated = false;
            }
            // The ZoneInfo end tag is consumed only when the reader is sitting on it and not on a
            // start tag.
            if ((xmlIn.Name == "ZoneInfo") && !xmlIn.IsStartElement ())
                xmlIn.ReadEndElement ();
        }

        /// <summary>
        /// Scales one integer attribute and truncates toward zero: 5 with a factor of 1.5 gives
        /// 7.5, which becomes 7. A missing attribute converts to 0.
        /// </summary>
        int GetResolvedIntAttribute (XmlTextReader xmlIn, string attribute, double factor)
        {
            int size = Convert.ToInt32(xmlIn.GetAttribute(attribute));
            double newSize = factor * size;
            return (int) newSize;
        }
        #endregion

        #region Properties

        /// <include file='Docs/ZoneInfoCache.xml' path='Docs/part[@name="INFOCACHE.PROP.ZONE"]/*' />
        public Zone Zone 
        {
            get { return _zone; }
            // A plain assignment that does not touch IgnoreOnResize, so callers handle that flag
            // themselves.
            set { _zone = value; }
        }

        /// <include file='Docs/ZoneInfoCache.xml' path='Docs/part[@name="INFOCACHE.PROP.ZONEID"]/*' />
        public Guid ZoneId
        {
            get { return _zoneId; }
        }

        /// <include file='Docs/ZoneInfoCache.xml' path='Docs/part[@name="INFOCACHE.PROP.LSIZE"]/*' />
        public System.Drawing.Size LastSize
        {
            get { return _lastSize; }
            set { _lastSize = value; }
        }

        /// <include file='Docs/ZoneInfoCache.xml' path='Docs/part[@name="INFOCACHE.PROP.FILTER"]/*' />
        public DockStyle Filter
        {
            get { return _filter; }
            set { _filter = value; }
        }

        /// <include file='Docs/ZoneInfoCache.xml' path='Docs/part[@name="INFOCACHE.PROP.FLOATBND"]/*' />
        public Rectangle FloatingBounds
        {
            get { return _floatingBounds; }
            set 
            {
                // Empty is ignored, which lets callers pass Rectangle.Empty to mean keep the
                // current bounds.
                if (value != Rectangle.Empty)
                    _floatingBounds = value;
            }
        }

        /// <include file='Docs/ZoneInfoCache.xml' path='Docs/part[@name="INFOCACHE.PROP.FIXED"]/*' />
        public bool FixedSize
        {
            // Read-only, so the flag can only come from a constructor.
            get { return _fixedSize; }
        }

        /// <include file='Docs/ZoneInfoCache.xml' path='Docs/part[@name="INFOCACHE.PROP.POP"]/*' />
        public bool Populated
        {
            get { return _populated; }
        }
        #endregion

        #region Methods

        /// <include file='Docs/ZoneInfoCache.xml' path='Docs/part[@name="INFOCACHE.MET.WRITE"]/*' />
        public void WriteAttributesToXml (XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement ("ZoneInfo");
            xmlOut.WriteAttributeString ("zone-id", _zoneId.ToString ());

            if (_zone != null)
            {
                // Prefers the zone's LastSize and falls back to its current Size when that is
                // empty. The cached _lastSize is updated as a side effect of writing.
                if (_zone.LastSize != Size.Empty )
                    _lastSize = _zone.LastSize;
                else
                    _lastSize = _zone.Size;
            }
            xmlOut.WriteAttributeString ("last-width", _lastSize.Width.ToString ());
            xmlOut.WriteAttributeString ("last-height", _lastSize.Height.ToString ());
            xmlOut.WriteAttributeString ("filter", ((int)_filter).ToString ());
            xmlOut.WriteAttributeString ("fixed-size", _fixedSize.ToString());

            // Bounds are refreshed only when the parent implements IFloatingHost, otherwise the
            // previously cached bounds are written.
            if (_zone != null && (_zone.Parent is IFloatingHost))
                _floatingBounds = _zone.Parent.Bounds;

            xmlOut.WriteAttributeString ("form-x", _floatingBounds.X.ToString ());
            xmlOut.WriteAttributeString ("form-y", _floatingBounds.Y.ToString ());
            xmlOut.WriteAttributeString ("form-width", _floatingBounds.Width.ToString ());
            xmlOut.WriteAttributeString ("form-height", _floatingBounds.Height.ToString ());

            if (_zone != null)
            {
                // A content zone writes its details through its WindowContent, and no Zone element
                // is written here for it.
                if (_zone is ZoneContent)
                {
                    ZoneContent zc = _zone as ZoneContent;
                    zc.WindowContent.WriteZoneContentInfo ();
                }
                else
                {
                    xmlOut.WriteStartElement ("Zone");
                    _zone.WriteToXml (xmlOut);
                    xmlOut.WriteEndElement ();
                }
            }
            // Closes ZoneInfo, which also ends an entry with no live zone after its attributes
            // alone.
            xmlOut.WriteEndElement ();
        }
        #region Dispose
        /// <summary>
        /// Releases the cached zone.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_zone != null)
            {
                // The flag is set before Dispose. Clearing _zone afterwards makes a second Dispose
                // call do nothing.
                _zone.IgnoreOnResize = true;
                _zone.Dispose ();
                _zone = null;
            }
         }
        /// <summary>
        /// This should be called when you need to release resources,
        /// and not as a replacement for ~Object().
        /// </summary>
        public void Dispose ()
        {
            // Runs the cleanup and then tells the runtime no finalizer call is needed for this
            // object.
            Dispose (true);
            GC.SuppressFinalize(this);
        }
        #endregion
        #endregion

    }
    #endregion
}
