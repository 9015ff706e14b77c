// Utility members that the DesignSync connections (099, Bentley.DesignSync) call: the transaction log's integer and
// date values, and the copy of a file-system repository's folder that a revision is rebuilt in.
using System;
using System.IO;
using Bentley.ECObjects.Instance;

namespace Bentley.DesignSync.Support
    {
    public static partial class Utility
        {
        /// <summary>The property's integer value, or the default when the property is missing or null.</summary>
        public static int GetECPropertyValueAsInt (IECInstance instance, string propertyName, int defaultValue)
            {
            IECPropertyValue value = instance.GetPropertyValue (propertyName);
            return value == null || value.IsNull ? defaultValue : value.IntValue;
            }

        /// <summary>The property's date value, or the default when the property is missing or null.</summary>
        public static DateTime GetECPropertyValueAsDateTime (IECInstance instance, string propertyName, DateTime defaultValue)
            {
            IECPropertyValue value = instance.GetPropertyValue (propertyName);
            return value == null || value.IsNull ? defaultValue : (DateTime) value.NativeValue;
            }

        public static void SetECPropertyValueAsInt (IECInstance instance, string propertyName, int value)
            {
            instance[propertyName].IntValue = value;
            }

        public static void SetECPropertyValueAsDateTime (IECInstance instance, string propertyName, DateTime value)
            {
            instance[propertyName].NativeValue = value;
            }

        /// <summary>Copies the folder's files (and, when asked, its subfolders) into the destination folder.</summary>
        public static void DirectoryCopy (string sourceDirectory, string destinationDirectory, bool copySubDirectories)
            {
            var source = new DirectoryInfo (sourceDirectory);
            if (!source.Exists)
                throw new DirectoryNotFoundException ("Source directory does not exist or could not be found: " + sourceDirectory);
            Directory.CreateDirectory (destinationDirectory);
            foreach (FileInfo file in source.GetFiles ())
                file.CopyTo (Path.Combine (destinationDirectory, file.Name), false);
            if (copySubDirectories)
                foreach (DirectoryInfo folder in source.GetDirectories ())
                    DirectoryCopy (folder.FullName, Path.Combine (destinationDirectory, folder.Name), true);
            }
        }
    }
