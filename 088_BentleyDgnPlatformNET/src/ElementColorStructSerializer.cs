namespace Bentley.DgnPlatformNET
  {
  //=======================================================================================        
  //! Provides custom serialization logic for ECStructs containing color information.
  //=======================================================================================
  public partial class ElementColorStructSerializer : Bentley.ECObjects.XML.ICustomECStructSerializer
    {
    //---------------------------------------------------------------------------------------
    //! Given a Colorstruct, sets the contained property values.
    //! @param[out] colorStruct      Color Structto set
    //! @param[in] source            Color Source. Assumes ECSource as the valid input.
    //! @param[in] colorType          ColorType in Colorstruxture, either index/rgb/color book.
    //! @param[in] index             Index value of color.
    //! @param[in] red               Red.
    //! @param[in] green             Green.
    //! @param[in] blue              Blue.
    //! @param[in] bookName          Name of the color Book
    //! @param[in] colorName         Name of the color.
    //---------------------------------------------------------------------------------------        
    internal static void SetColorStructValues(Bentley.ECObjects.Instance.IECStructValue colorStruct, int source, int colorType, int index, int red, int green, int blue, string bookName, string colorName)
      {
      try
        {
        // Any exception from the struct in this block is swallowed, so a failed set leaves the
        // struct partly written and the caller is never told.
        colorStruct["Type"].IntValue = colorType;
        // Type is written before this check, so an unset color still records its type while the
        // other properties stay null.
        if (DgnECColorType.Unset == (DgnECColorType) colorType)
          {
          // Leave struct property as NULL if no color is set...
          return;
          }
        colorStruct["Source"].IntValue = source;
        switch ((DgnECColorType) colorType)
          {
           case DgnECColorType.Index:
             {
             colorStruct["Index"].IntValue = index;
             break;
             }
           case DgnECColorType.RGB:
             {
             colorStruct["Red"].IntValue = red;
             colorStruct["Blue"].IntValue = blue;
             colorStruct["Green"].IntValue = green;
             break;
             }
           case DgnECColorType.ColorBook:
             {
             // Blank names are not written, so an existing book or color name stays as it was
             // rather than being cleared.
             if (!string.IsNullOrWhiteSpace(bookName))
               {
               colorStruct["ColorBook"].StringValue = bookName;
               }
             if (!string.IsNullOrWhiteSpace(colorName))
               {
               colorStruct["ColorName"].StringValue = colorName;
               }
             // A color-book entry also keeps its RGB values alongside the book and color name.
             colorStruct["Red"].IntValue = red;
             colorStruct["Blue"].IntValue = blue;
             colorStruct["Green"].IntValue = green;
             break;
             }
          }
        }
      catch
        {
        // If no ECInstance is currently set on the color struct's parent just ignore the error on set.
        }      
      }

    //---------------------------------------------------------------------------------------        
    //! Given a Colorstruct, gets the contained property values.
    //! @param[out] colorStruct      Color Source struct
    //! @param[in] source            Color Source. Assumes ECSource as the valid input.
    //! @param[in] colorType         ColorType in Colorstruxture, either index/rgb/color book.
    //! @param[in] index             Index value of color.
    //! @param[in] red               Red.
    //! @param[in] green             Green.
    //! @param[in] blue              Blue.
    //! @param[in] bookName          Name of the color Book
    //! @param[in] colorName         Name of the color.
    //---------------------------------------------------------------------------------------        
    internal static bool GetColorStructValues( Bentley.ECObjects.Instance.IECStructValue colorStruct, ref int source, 
                                               ref int type, ref int index, ref int red, ref int green, ref int blue, ref string bookName, ref string colorName )        
      {
      try
        {
        // Outputs are reset first, so fields that the color type does not use come back as null or
        // zero.
        bookName = null;
        colorName = null;
        red = green = blue = index = 0;
        
        // The defaults apply when Type or Source cannot be read, so a struct with no type is
        // treated as unset.
        type = Bentley.ECObjects.Instance.ECInstanceHelper.GetInstanceIntValue(colorStruct, "Type", (int) DgnECColorType.Unset);
        // Default to Relations for unset as it is our initial plan for how to initialize most element properties that have a distributed value internally.
        source = Bentley.ECObjects.Instance.ECInstanceHelper.GetInstanceIntValue(colorStruct, "Source", (int) DgnECSource.ExplicitECRelationship);

        switch ((DgnECColorType) type)
          {
           case DgnECColorType.Index:
             {
             // An index color reports success only if the Index property can be read. The RGB and
             // name outputs stay zero and null.
             return (Module1.TryGetIntValue(ref index, colorStruct, "Index"));
             }
           case DgnECColorType.RGB:
             {
             if (!Module1.TryGetIntValue(ref red, colorStruct, "Red"))
              return false;
             if (!Module1.TryGetIntValue(ref green, colorStruct, "Green"))
              return false;
             if (!Module1.TryGetIntValue(ref blue, colorStruct, "Blue"))
              return false;

             return true;
             }
           case DgnECColorType.ColorBook:
             {
             if (!Module1.TryGetIntValue(ref red, colorStruct, "Red"))
              return false;
             if (!Module1.TryGetIntValue(ref green, colorStruct, "Green"))
              return false;
             if (!Module1.TryGetIntValue(ref blue, colorStruct, "Blue"))
              return false;
             if (!Module1.TryGetStringValue(ref bookName, colorStruct, "ColorBook"))
              return false;
             if (!Module1.TryGetStringValue(ref colorName, colorStruct, "ColorName"))
              return false;

             return true;
             }
          }
        
        // Unset or unrecognized types return false, so SerializeXml writes nothing for them.
        return false;
        }
      catch
        {
        // On an exception the caller sees source None and type Unset, not the partly read values.
        source = (int) DgnECSource.None;        
        type = (int) DgnECColorType.Unset;
        return false;
        }
      }

    //---------------------------------------------------------------------------------------        
    //! Serilizes the values of the Color Struct into a string of the form
    //! source,type,index:[red,green,blue]:\colorBook\colorName\
    //---------------------------------------------------------------------------------------        
    public virtual string SerializeXml (Bentley.ECObjects.Instance.IECStructValue structPropertyValue)
      {              
      int     source = 0, colorType = 0, index = 0, red = 0, blue = 0, green = 0;
      string  bookName = null, colorName = null;
      
      if (!GetColorStructValues(structPropertyValue, ref source, ref colorType, ref index, ref red, ref green, ref blue, ref bookName, ref colorName))
        return null;

      string retValue;

      // Index is written even for RGB and color-book colors, and a null name formats as empty. An
      // RGB color therefore serializes as, for example, "1,2,0:[10,20,30]:\\\".
      retValue = string.Format("{0},{1},{2}:[{3},{4},{5}]:\\{6}\\{7}\\", source, colorType, index, red, green, blue, bookName, colorName);
        
      return retValue;
      }

    //---------------------------------------------------------------------------------------        
    //! Deserializes a string and stores the values in the correct ECStruct properties.
    //---------------------------------------------------------------------------------------        
    public virtual void DeserializeXml (Bentley.ECObjects.Instance.IECStructValue structPropertyValue, string value)
      {
      string[] splitDelimiters;
      string[] splitValues;
      string[] rgbValues;
      int      red = 0, green = 0, blue = 0, colorTable = 0, colorType = (int) DgnECColorType.Unset, source = 0;
      string   colorBook = null, colorName = null;

      // Split string into three major parts
      splitDelimiters = value.Split(new char[] { ':' }, 3);

      // The format has exactly three ':'-separated parts, so Split stops at 3 and any ':' inside
      // the color book or color name stays in the third part. For example
      // "1,2,0:[10,20,30]:\Book\Name\" gives "1,2,0", "[10,20,30]" and "\Book\Name\".
      if (3 == splitDelimiters.Length)
        {
        // Split the first section of the string (having source, type, color values)
        splitValues = splitDelimiters[0].Split(new char[] { ',' }, 3);
        // splitValues must have three entries, so a first part with fewer than two commas makes
        // this indexing throw.
        source = Bentley.ECObjects.ECObjects.StringToInt(splitValues[0]);
        colorType = Bentley.ECObjects.ECObjects.StringToInt(splitValues[1]);
        colorTable = Bentley.ECObjects.ECObjects.StringToInt(splitValues[2]);

        // Split the R,G,B part from section 2 of the print string
        rgbValues = splitDelimiters[1].Split(new char[] { '[', ',', ']' });
      
        // "[r,g,b]" split on '[', ',' and ']' yields five pieces with empty first and last
        // entries, so the three channels sit at 1..3. Any other shape leaves the channels at zero.
        if (5 == rgbValues.Length)
          {
          red = Bentley.ECObjects.ECObjects.StringToInt(rgbValues[1]);
          green = Bentley.ECObjects.ECObjects.StringToInt(rgbValues[2]);
          blue = Bentley.ECObjects.ECObjects.StringToInt(rgbValues[3]);
          }

        // Split color book and name of color from third part of print string.
        splitValues = splitDelimiters[2].Split(new char[] { '\\' });
        // "\book\name\" split on '\' yields four pieces with empty ends. A '\' inside either name
        // changes the count, and then both names stay null.
        if (4 == splitValues.Length)
          {
          colorBook = splitValues[1];
          colorName = splitValues[2];
          }
        }
      else if (1 == splitDelimiters.Length)
        {
        // A lone value is an index color.
        colorType = (int) DgnECColorType.Index;
        // Here source stays 0.
        colorTable = Bentley.ECObjects.ECObjects.StringToInt(splitDelimiters[0]);
        }

      // Index and unset colors use neither the RGB values nor the color book.
      if ((DgnECColorType.Index == (DgnECColorType) colorType) || (DgnECColorType.Unset == (DgnECColorType) colorType))
        SetColorStructValues(structPropertyValue, source, colorType, colorTable, 0, 0, 0, null, null);
      else
        SetColorStructValues(structPropertyValue, source, colorType, colorTable, red, green, blue, colorBook, colorName);
      }

    //---------------------------------------------------------------------------------------        
    //! Returns the name of the serializer
    //---------------------------------------------------------------------------------------        
    public virtual string SerializerName 
      {
      get
        {
        // The name is set lazily into a static field shared by every instance.
        if (null == m_SerializerName)
          m_SerializerName = "ColorType";
        return m_SerializerName;
        }
      }

    //---------------------------------------------------------------------------------------        
    //! Defines whether or not our ECStruct is allowed to be serialized in Binary form
    //---------------------------------------------------------------------------------------        
    public virtual bool SupportsBinarySerialization 
      {
      get 
        {
        return true;
        }
      }

    //---------------------------------------------------------------------------------------        
    //! Defines whether or not our ECStruct is allowed to be serialized in Xml form
    //---------------------------------------------------------------------------------------        
    public virtual bool SupportsXmlSerialization 
      {
      get
        {
        return true;
        }
      }


    private protected static string m_SerializerName = null;
    }    
  }
