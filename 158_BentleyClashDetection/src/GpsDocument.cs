using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml.Serialization;

using Bentley.ClashDetection;
using Bentley.ClashDetection.Gps;

namespace Bentley.ClashDetection
{
    /// <summary>
    /// Builds a GPX file with one waypoint per clash result, placed at that result's location
    /// converted to WGS84.
    /// </summary>
    public class GpsDocument : ICreateableDocument
    {
        private IList<InterferenceResult>       m_interferenceResults;

        internal static string GpxExtension = ".gpx";

        /// <summary>
        /// Constructor for GpsDocument - hooks up the list of results that will populate the 
        /// generated GPS file.
        /// </summary>
        internal GpsDocument(IList<InterferenceResult> results)
        {
            // The list is kept by reference and read only when the file is created.
            m_interferenceResults = results;
        }

        #region ICreateableDocument

        /// <summary>
        /// Method called by the ClashDetection framework code.  This is the method where we 
        /// actually do our work to create the gpx file.
        /// </summary>
        public bool CreateLocalFile(string localPathname, string formatExtension)
        {
            gpxType             gpx;

            // Create a gpx file that corresponds to the clash detection results.
            if (!CreateSerializableGpxObject(out gpx, m_interferenceResults))
                return false; // Not able to get the gps data need to create the file

            // Write the gpx file
            if (!WriteGpxFile(localPathname, gpx))
                return false;

            return true;
        }

        #endregion ICreateableDocument

        #region Private methods

        /// <summary>
        /// Returns false at the first result that cannot be placed. The partly filled gpx must then
        /// be discarded.
        /// </summary>
        private static bool CreateSerializableGpxObject(out gpxType gpx, IList<InterferenceResult> results)
        {
            gpx = new gpxType();

            gpx.creator = System.Environment.UserName;

            // Metadata
            metadataType metadata = new metadataType();

            personType author = new personType();
            author.name = System.Environment.UserName;
            metadata.author = author;

            metadata.desc = Utility.GetLocalizedString("Text_Gpx_FileDescription");

            // GPX timestamps are in UTC, so local time is not used.
            DateTime now = System.DateTime.UtcNow; // time in UTC
            metadata.time = now;

            gpx.metadata = metadata;

            // Waypoints - one waypoint for each clash
            wptType[]    wpts = new wptType[results.Count];

            // These are reused across iterations and are overwritten by each successful
            // conversion.
            double longitude = 0, latitude = 0, altitude = 0;

            for (int i = 0; i < results.Count; i++)
            {
                InterferenceResult      result = results[i];

                Bentley.ECObjects.Instance.IECInstance ecInstance  = result.GetECInstance();
                Bentley.ECObjects.Instance.ECDPoint3dValue location = ecInstance.GetPropertyValue("Location") as Bentley.ECObjects.Instance.ECDPoint3dValue;
                // A result without a location cannot become a waypoint, so the whole export fails.
                if (null == location || location.IsNull)
                    return false;

                // Get the lat-long-alt for the current clash
                Bentley.Geometry.DPoint3d point = location.DPoint3dValue;

                // A non-zero return is an error code. Its message is shown only when the converter
                // supplies one.
                int ret = GeoCoordinateSystemConverterManaged.UorsToWGS84LatLong(ref longitude, ref latitude, ref altitude, point);
                if (0 != ret)
                {
                    string errorMessage = GeoCoordinateSystemConverterManaged.GetErrorMessage(ret);
                    if (!String.IsNullOrEmpty(errorMessage))
                        Utility.ShowErrorMessage(errorMessage, null);

                    return false;
                }

                // Get the name and description of the current result
                string name = "";
                // A missing or null Name leaves the waypoint name as an empty string. Description
                // is handled the same way.
                Bentley.ECObjects.Instance.IECPropertyValue nameProperty = ecInstance["Name"];
                if (null != nameProperty && !nameProperty.IsNull)
                    name = nameProperty.StringValue;

                string desc = "";
                Bentley.ECObjects.Instance.IECPropertyValue descProperty = ecInstance["Description"];
                if (null != descProperty && !descProperty.IsNull)
                    desc = descProperty.StringValue;

                // Set up the appropriate waypoint attributes
                wptType wpt = new wptType();

                wpt.name    = name;
                wpt.desc    = desc;

                // XmlSerializer writes ele only when eleSpecified is true.
                wpt.eleSpecified    = true; 

                // The converter fills longitude before latitude, but GPX stores them as separate
                // lat and lon attributes.
                wpt.lat = System.Convert.ToDecimal(latitude);
                wpt.lon = System.Convert.ToDecimal(longitude);
                wpt.ele = System.Convert.ToDecimal(altitude);

                wpts[i]         = wpt;
            }

            gpx.wpt     = wpts;

            return true;
        }

        private static bool WriteGpxFile(string pathname, gpxType gpx)
        {
            bool            ok              = true;
            XmlSerializer    serializer      = new XmlSerializer(typeof(gpxType));
            TextWriter       textWriter      = null;

            try
            {
                // Any existing file is overwritten, not appended to. The file is written as UTF-8.
                textWriter  = new StreamWriter(pathname, false, System.Text.Encoding.UTF8);
                serializer.Serialize(textWriter, gpx);
            }
            catch 
            {
                // Any failure while opening or serializing is reported only as false. The writer
                // is still closed in finally.
                ok  = false;
            }
            finally
            {
                if (null != textWriter)
                    textWriter.Close();
            }

            return ok;
        }
	    #endregion Private methods
    }
}
