using System;
using System.Windows.Forms;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// When implemented by a class, enables that class to customize the string presentation
    /// of <see cref="Bentley.DgnPlatformNET.AngleFormatter"/> objects.
    /// </summary>
    /// <see cref="Bentley.DgnPlatformNET.AngleFormatter.SetFormatHandler"/>
    public interface IAngleFormatHandler
        {
        /// <summary>
        /// Gets the string presenation of a given AngleFormatter.
        /// </summary>
        /// <param name="angleValue">Angle in degrees</param>
        /// <param name="formatter">Object to format the string with</param>
        /// <returns>Angle string</returns>
        string HandleFormatAngle(double angleValue, AngleFormatter formatter);
        }

    /// <summary>
    /// When implemented by a class, enables that class to customize the string presentation
    /// of <see cref="Bentley.DgnPlatformNET.DirectionFormatter"/> objects.
    /// </summary>
    /// <see cref="Bentley.DgnPlatformNET.DirectionFormatter.SetFormatHandler"/>
    public interface IDirectionFormatHandler
        {
        /// <summary>
        /// Gets the string presenation of a given DirectionFormatter.
        /// </summary>
        /// <param name="dirValue">Direction value in USTN working units (UORs)</param>
        /// <param name="formatter">Object to format the string with</param>
        /// <returns>Direction string</returns>
        string HandleFormatDirection(double dirValue, DirectionFormatter formatter);
        }

    /// <summary>
    /// When implemented by a class, enables that class to customize the string presentation
    /// of <see cref="Bentley.DgnPlatformNET.DistanceFormatter"/> objects.
    /// </summary>
    /// <see cref="Bentley.DgnPlatformNET.DistanceFormatter.SetFormatHandler"/>
    public interface IDistanceFormatHandler
        {
        /// <summary>
        /// Gets the string presenation of a given DistanceFormatter.
        /// </summary>
        /// <param name="uorValue">Distance in USTN working units (UORs)</param>
        /// <param name="formatter">Object to format the string with</param>
        /// <returns>Distance string</returns>
        string HandleFormatDistance(double uorValue, DistanceFormatter formatter);
        }
    }
