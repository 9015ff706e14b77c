using System;
using System.Collections.Generic;
using System.Globalization;

namespace Bentley.EC.Persistence.FileSystemResource
    {
    /// <summary>
    /// Orders the backups of one file ("~a.txt~1", "~a.txt~2", ... "~a.txt~10") by the number after
    /// their last "~"; names without such a number sort before numbered ones, by ordinal name.
    /// </summary>
    internal class FileNameComparer : IComparer<string>
        {
        public int Compare (string x, string y)
            {
            int xNumber, yNumber;
            bool xNumbered = TryGetBackupNumber (x, out xNumber);
            bool yNumbered = TryGetBackupNumber (y, out yNumber);
            if (xNumbered && yNumbered && xNumber != yNumber)
                return xNumber.CompareTo (yNumber);
            if (xNumbered != yNumbered)
                return xNumbered ? 1 : -1;
            return string.CompareOrdinal (x, y);
            }

        private static bool TryGetBackupNumber (string fileName, out int number)
            {
            number = 0;
            if (null == fileName)
                return false;
            return int.TryParse (fileName.Substring (fileName.LastIndexOf ("~", StringComparison.Ordinal) + 1), NumberStyles.None, CultureInfo.InvariantCulture, out number);
            }
        }
    }
