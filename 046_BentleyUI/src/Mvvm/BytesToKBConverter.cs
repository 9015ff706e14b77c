/*
 * WPF value converter that shows a byte count as whole kilobytes of 1024 bytes each, for one-way
 * bindings.
 */
using System;
using System.Globalization;
  using System.Windows.Data;

namespace Bentley.UI.Mvvm
{
  /// <summary>
  /// A module for converting Bytes to KB
  /// </summary>
  public class BytesToKBConverter : IValueConverter
    {
    #region IValueConverter implementation

    public object Convert(object                value, 
                          Type                  targetType,
                          object                parameter,   
                          System.Globalization.CultureInfo culture)
      {
      // Only a boxed long is converted; an int, a null or anything else yields a boxed int 0.
      if (! (value is long))
        return 0;

      // Integer division truncates, so 1536 gives 1 and 1023 gives 0.
      long bytes = (long)value;
      //From bytes to KB, divide 1024
      return bytes / 1024L;
      }

    public object ConvertBack(object                value,      
                              Type                  targetType,  
                              object                parameter,
                              System.Globalization.CultureInfo culture)
      {
      // No reverse conversion is done; null is returned for every input.
      return null;
      }
    #endregion
    }
}
