using System;

public static class ExtensionMethods
{
    //integer to file size converter
    public static string ToFileSize(this long l)
    {
        // Formatting goes through FileSizeFormatProvider with the "fs" format string.
        return String.Format(new FileSizeFormatProvider(), "{0:fs}", l);
    }


}
