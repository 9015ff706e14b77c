/*
 * Keeps 3D point, 2D point and byte-array property values as primitive EC values, while the data
 * itself lives in the owning instance and these objects hold none of it. Each value class reads
 * and writes through BaseECDInstance get and set calls. Its setters then call
 * OnECPropertyValueChanged on the owning instance when there is one. Points turn into
 * comma-separated invariant-culture text and bytes into Base64, and numeric conversions are
 * refused with CantConvert. A point's indexer returns a view of one coordinate, and the 2D view
 * passes its reads, writes, validation and null, read-only and ownership queries back to its
 * parent point.
 */
namespace Bentley.ECObjects.Instance
  {
  using System;
  using System.IO;
  using System.Globalization;

  using Bentley.Exceptions;
  using Bentley.ECObjects.Exceptions;
  using Bentley.ECObjects.Schema;
  using Bentley.Geometry;
  using Bentley.Geometry.Common;
  /*---------------------------------------------------------------------------------**//**
  * This class adds support for property values that are mathematical DPoint3d values. 
  +---------------+---------------+---------------+---------------+---------------+------*/
  internal class ECDDPoint3dValue : ECDPrimitiveValue, IECPrimitiveStructValue
    {
    /// <summary>
    /// Has no fields, so every access reaches the point through BaseECDInstance.
    /// </summary>
    internal ECDDPoint3dValue () { }

    // set the value
    #region ECDDPoint3dValue Members

    ///<inheritdoc cref="IECPrimitiveStructValue.DPoint3dValue"/>
    public virtual DPoint3d DPoint3dValue 
      { 
      get
        {
        // An alias for InternalValue, so both names share the same storage, success check and
        // notification.
        return this.InternalValue;
        }

      set
        {
        this.InternalValue = value;
        }
      }

    /// <summary>
    /// Get or Set the value of an ECProperty as an DPoint3d value
    /// </summary>
    public virtual DPoint3d InternalValue 
      { 
      get
        {
        // Each read asks the owning instance's store and nothing is cached here, so a change made
        // through another value object shows up at once.
        return this.BaseECDInstance.GetPoint3DValue(this);
        }

      set
        {
        // The change notification fires only when the store reports ECOStatus.Success, so a
        // rejected write raises no event.
        if (ECOStatus.Success == this.BaseECDInstance.SetPoint3DValue(this, value))
          {
          this.BaseECDInstance.SetPoint3DValue(this, value);
          // The null check covers a value with no owning instance, and in that case no
          // notification is raised.
          IECInstance instance = this.Instance;
          if (null != instance)
            instance.OnECPropertyValueChanged(this);
          }
        }
      }

    #endregion

    #region ECDPrimitiveValue

    public override object NativeValue 
      { 
      get
        {
        // Boxes the point, so callers must unbox it as DPoint3d.
        return InternalValue;
        }
      
      set 
        { 
        // A value of any other type makes the cast throw before the store is touched.
        InternalValue = (DPoint3d) value;
        }
      }

    public override string StringValue { get
                                        {
                                        // An unset point raises NullValue through ThrowingPolicy
                                        // instead of producing text.
                                        if (IsNull)
                                          throw ThrowingPolicy.Apply (new Exceptions.ECObjectsException.NullValue (Instance, this.Property));
                                        else
                                          return FormatAsStringValue ();
                                        } 
                                      set
                                        {
                                        // StringToPoint fills dPoint from the text, and the result
                                        // is stored through DPoint3dValue, so InternalValue's
                                        // success check and notification apply.
                                        DPoint3d dPoint = new DPoint3d ();
                                        ECObjects.StringToPoint (out dPoint, value);
                                        this.DPoint3dValue = dPoint;
                                        } 
                                      }

    public override string XmlStringValue { get
                                          {
                                          if (IsNull)
                                            throw ThrowingPolicy.Apply (new Exceptions.ECObjectsException.NullValue (Instance, this.Property));
                                            
                                          DPoint3d value = this.DPoint3dValue;
                                          // The round-trip "r" format lets each double parse back
                                          // exactly. Invariant info fixes the decimal separator to
                                          // '.', so it never clashes with the commas between
                                          // components. For (0.1, 2, -3) this gives "0.1,2,-3".
                                          return string.Format (NumberFormatInfo.InvariantInfo, "{0:r},{1:r},{2:r}", value.x, value.y, value.z);
                                          }
                                        }

    public override double DoubleValue { get
                                        {
                                        // A point has no single numeric value, so a null point
                                        // reports NullValue and any other point reports
                                        // CantConvert.
                                        if (IsNull)
                                          throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (Instance, Property));

                                        throw new ECObjectsException.CantConvert ("DPoint3d", "Double");
                                        }
    
                                      set 
                                        { 
                                        // Writing a number is refused whatever the current state,
                                        // with no null check first.
                                        throw new Exceptions.ECObjectsException.CantConvert ("Double", "DPoint3d");
                                        }
                                      }
    
    public override int IntValue { 
                                  get
                                    {
                                    // Follows the same rule as DoubleValue: NullValue when unset,
                                    // otherwise CantConvert, and the setter always refuses.
                                    if (IsNull)
                                      throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (Instance, Property));
                                      
                                    throw new ECObjectsException.CantConvert ("DPoint3d", "Int");
                                    }
                                    
                                  set 
                                    { 
                                    throw new Exceptions.ECObjectsException.CantConvert ("Int", "DPoint3d");
                                    }
                                  }

    public override IGeometry GeometryValue { get
                                              {
                                              // This null check passes only the property name to
                                              // NullValue, and a set point comes back as a new
                                              // Coordinate built from the stored point.
                                              if (this.IsNull)
                                                throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (Property.Name));

                                              return new Coordinate (this.InternalValue);
                                              }
                                              
                                              set
                                              {
                                              // The read-only check and Validate run before the
                                              // type test, so if either throws, that happens
                                              // before any CantConvert for a value that is not a
                                              // Coordinate.
                                              this.CheckReadOnly ();

                                              Validate (value);
                                              
                                              // Only a Coordinate is accepted; any other geometry
                                              // type raises CantConvert naming the supplied type
                                              // and the property's type.
                                              Coordinate coordinate = value as Coordinate;
                                              if (coordinate == null)
                                                throw ThrowingPolicy.Apply (new Bentley.ECObjects.Exceptions.ECObjectsException.CantConvert (value.GetType ().Name, this.Property.Type.Name));

                                              
                                              DPoint3d p;
                                              // GetCoordinate writes the coordinate's position
                                              // into p, which is then stored through
                                              // InternalValue.
                                              coordinate.GetCoordinate (out p);
                                              this.InternalValue = p;
                                              IECInstance instance = this.Instance;
                                              if (null != instance)
                                                instance.OnECPropertyValueChanged (this);
                                              }
                                            }
    #region IECPropertyValue

    /// <summary>
    /// Matches names exactly: "X"/"x" gives index 1, "Y"/"y" gives 2 and "Z"/"z" gives 3. Names
    /// such as "X " or "xy" fall to the default and return null, and so do null and empty names.
    /// </summary>
    public virtual IECPropertyValue this [string memberName]
          {
          get
            {
            if (string.IsNullOrEmpty(memberName))
              return null;

            int componentIndex;
            switch (memberName)
            {
              case "X":
              case "x":
                componentIndex = 1;
                break;

              case "Y":
              case "y":
                componentIndex = 2;
                break;

              case "Z":
              case "z":
                componentIndex = 3;
                break;

              default:
                return null;
            }

            // A new view is built on every call, holding a reference to this value and the chosen
            // index, and it is not cached.
            return new ECDDPoint3dComponentValue(this, componentIndex);
            }
          }

    public override IECType Type 
      { 
      get
        {
        // Reports ECObjects.PointType whatever the stored value or null state.
        return ECObjects.PointType;
        }
      }

    public override IECPropertyValue Clone (IECValueContainer container)
      {
      return null;
      }

    public override void Dump (TextWriter output, string linePrefix)
      {
      // Writes the base dump first, then one line holding either NULL or the StringValue text in
      // angle brackets, such as "<1,2,3>" for the point (1, 2, 3).
      base.Dump (output, linePrefix);

      if (linePrefix == null)
        linePrefix = "";

      if (this.IsNull)
        output.WriteLine (linePrefix + "IECPrimitiveValue.StringValue = NULL");
      else
        output.WriteLine ("{0}IECPrimitiveValue.StringValue = <{1}>", linePrefix, this.StringValue);
      }

    #region TryGetValues

    public override bool TryGetDoubleValue (out double doubleValue)
      {
      // Unlike DoubleValue, this reports failure without throwing, even for a null point, and zero
      // fills the required out value.
      doubleValue = 0.0;
      return false;
      }

    public virtual bool TryGetDPoint3dValue (out DPoint3d dPoint3dValue)
      {
      // A null value is caught before storage is read, so the out point is a default DPoint3d and
      // the result is false.
      if (IsNull)
        {
        dPoint3dValue = new DPoint3d ();
        return false;
        }

      DPoint3d value = InternalValue;
      dPoint3dValue = value;
      return true;
      }

    public override bool TryGetGeometryValue (out IGeometry geometryValue)
      {
      if (IsNull)
        {
        geometryValue = null;
        return false;
        }

      // Each successful call returns a new Coordinate built from the point stored at that moment.
      DPoint3d p = this.InternalValue;
      geometryValue = new Coordinate (p);
      return true;
      }

    public override bool TryGetIntValue (out int intValue)
      {
      // Integer conversion always fails, matching IntValue's refusal.
      intValue = 0;
      return false;
      }

    public override bool TryGetNativeValue (out object nativeValue)
      {
      // On failure nativeValue still gets the boxed default point rather than null, so callers
      // must rely on the return value.
      DPoint3d value = new DPoint3d ();
      if (TryGetDPoint3dValue (out value))
        {
        nativeValue = value;
        return true;
        }
      nativeValue = value;
      return false;
      }

    public override bool TryGetStringValue (out string stringValue)
      {
      if (IsNull)
        {
        stringValue = null;
        return false;
        }
      
      // Shares FormatAsStringValue with StringValue, so both give the same text.
      stringValue = FormatAsStringValue ();
      return true;
      }

    #endregion

    private string FormatAsStringValue ()
      {
      DPoint3d p = this.DPoint3dValue;
      // Uses the default numeric format rather than XmlStringValue's "r". For (1.5, 2, 3) the
      // result is "1.5,2,3".
      return string.Format (NumberFormatInfo.InvariantInfo, "{0},{1},{2}", p.x, p.y, p.z);
      }

    #endregion

    #endregion
    }



  /// <summary>
  /// Shows one coordinate of a 2D point value as a double property value, with index 1 for X and
  /// index 2 for Y. It stores only the parent and the index, so each read unboxes the parent's
  /// current point and each write replaces the whole point through the parent's NativeValue. An
  /// index outside 1..2 reads as 0.0, leaves the point unchanged on writes and gives the parent's
  /// own access string.
  /// </summary>
  internal class ECDDPoint2dComponentValue : IECPropertyValue
  {
    /// <summary>
    /// Picks the coordinate: 1 for X, 2 for Y.
    /// </summary>
    private int             m_componentIndex;
    /// <summary>
    /// The parent point value, from which null state, read-only state, property, instance and
    /// container all come.
    /// </summary>
    private ECDDPoint2dValue m_pointValue;

    /// <summary>
    /// The index is not checked here; any value is kept and handled by the switch statements below.
    /// </summary>
    internal ECDDPoint2dComponentValue (ECDDPoint2dValue pointValue, int componentIndex)
    {
      m_pointValue     = pointValue;
      m_componentIndex = componentIndex;
    }

    #region IECPropertyValue Members

    public virtual IECPropertyValue Clone (IECValueContainer container)
    {
      return null;
    }

    public virtual void Dump (TextWriter output, string linePrefix)
    {
    }

    public virtual void SetArrayIndex (int arrayIndex)
    {
    }

    public virtual void SetToNull ()
    {
    }

    public virtual bool TryGetDoubleValue (out double doubleValue)
    {
      // A null parent makes this fail with 0.0; otherwise the coordinate is read through
      // DoubleValue.
      if (IsNull)
      {
        doubleValue = 0.0;
        return false;
      }
      doubleValue = this.DoubleValue;
      return true;
    }

    public virtual bool TryGetIntValue (out int intValue)
    {
      if (IsNull)
      {
        intValue = 0;
        return false;
      }
      double doubleValue = this.DoubleValue;
      // The coordinate must pass ECDDoubleValue.CanConvertToInt. When it does, the cast truncates
      // toward zero, so 2.7 would become 2 and -2.7 would become -2.
      if (!ECDDoubleValue.CanConvertToInt (doubleValue))
      {
        intValue = 0;
        return false;
      }
      intValue = (int) doubleValue;
      return true;
    }

    public virtual bool TryGetNativeValue (out object nativeValue)
    {
      if (IsNull)
      {
        nativeValue = null;
        return false;
      }
      // The coordinate is boxed as a double, so this method and NativeValue agree on the type.
      nativeValue = this.DoubleValue;
      return true;
    }

    public virtual bool TryGetStringValue (out string stringValue)
    {
      if (IsNull)
      {
        stringValue = null;
        return false;
      }
      double doubleValue = this.DoubleValue;
      // The "f" format follows the current culture for separator and digit count, so under the
      // invariant culture 1.5 becomes "1.50".
      stringValue = doubleValue.ToString ("f");
      return true;
    }

    public virtual void Validate (object value)
    {
      // Builds the candidate point with this coordinate replaced and validates the whole point
      // through the parent. The value must be a boxed double, because unboxing a boxed int as
      // double throws InvalidCastException.
      DPoint2d dPoint = (DPoint2d) m_pointValue.NativeValue;

      switch (m_componentIndex)
      {
        case 1:
          dPoint.x = (double) value;
          break;

        case 2:
          dPoint.y = (double) value;
          break;
      }

      m_pointValue.Validate (dPoint);
    }

    public virtual string AccessString
    {
      get
        {
        // For a parent access string "Origin" and index 2 this gives "Origin.Y"; an unknown index
        // falls back to the parent's string alone.
        string member = null;

        switch (m_componentIndex)
          {
          case 1:
            member = "X";
            break;

          case 2:
            member = "Y";
            break;
          }

        return (member == null)
          ? m_pointValue.AccessString
          : string.Format (CultureInfo.InvariantCulture, "{0}.{1}", m_pointValue.AccessString, member);
        }
    }

    /// <summary>
    /// Always returns -1, since arrays of points are not supported.
    /// </summary>
    public virtual int ArrayIndex
      {
      get
        {
        return -1;
        }
      }

    /// <inheritdoc cref="IECPropertyValue.ContainedValues"/>
    public virtual IECValueContainer ContainedValues
      { 
      get
        {
        return null;
        }
      }

    public virtual IECValueContainer Container
      {
      get
        {
        // The container is always the parent's, and the setter has no effect.
        return m_pointValue.Container;
        }
      set 
        {
        }
      }

    public virtual double DoubleValue
      { 
      get
        {
        // Unboxes the parent's current point on each read: index 1 gives x, index 2 gives y and
        // any other index gives 0.0.
        DPoint2d localValue = (DPoint2d) m_pointValue.NativeValue;
       
        switch (m_componentIndex)
          {
          case 1:
            return localValue.x;

          case 2:
            return localValue.y;

          default:
            return 0.0;
          }
        }
      set 
        {
        // The switch changes only the local point, and writing it back through the parent's
        // NativeValue stores it with the parent's success check and notification. For a stored (4,
        // 5) and index 2, writing 7 stores (4, 7).
        DPoint2d localValue = (DPoint2d) m_pointValue.NativeValue;
       
        switch (m_componentIndex)
          {
          case 1:
            localValue.x = value;
            break;

          case 2:
            localValue.y = value;
            break;
          
          default:
            break;
          }

        m_pointValue.NativeValue = localValue;
        }
      }

    public virtual int IntValue
      {
      get
        {
        // Throws CantConvert when CanConvertToInt rejects the coordinate; otherwise the cast
        // truncates toward zero.
        double doubleValue = this.DoubleValue;
        if (!ECDDoubleValue.CanConvertToInt (doubleValue))
          throw new Bentley.ECObjects.Exceptions.ECObjectsException.CantConvert ("Double", "Int");

        return (int) doubleValue;
        }
      set
        {
        // The int widens to double and goes through DoubleValue, so the whole parent point is
        // rewritten.
        this.DoubleValue = value;
        }
      }

    public virtual object NativeValue
      {
      get
        {
        return DoubleValue;
        }
      set
        {
        // Needs a boxed double, as Validate does.
        DoubleValue = (double) value;
        }
      }

    public virtual IGeometry GeometryValue
      {
      get
        {
        // A single coordinate is never geometry, so both directions raise CantConvert.
        throw ThrowingPolicy.Apply (new Bentley.ECObjects.Exceptions.ECObjectsException.CantConvert (this.Property.Type.Name, typeof (IGeometry).Name));
        }
      set
        {
        throw ThrowingPolicy.Apply (new Bentley.ECObjects.Exceptions.ECObjectsException.CantConvert (value.GetType ().Name, this.Property.Type.Name));
        }
      }

    public virtual string StringValue
      {
      get
        {
        double localValue = this.DoubleValue;
        // Uses the culture-dependent "f" format like TryGetStringValue, while XmlStringValue uses
        // the invariant "r" format.
        return localValue.ToString("f");
        }
      set
        {
        // The text is parsed by ECObjects.StringToDouble and then written through DoubleValue,
        // which rewrites the whole parent point.
        double localValue = ECObjects.StringToDouble (value);
        DoubleValue = localValue;
        }
      }

    public virtual string XmlStringValue
      {
      get
        {
        double localValue = this.DoubleValue;
        // The "r" format with invariant info gives text that parses back to the same double, with
        // '.' as the separator.
        return localValue.ToString ("r", NumberFormatInfo.InvariantInfo);
        }
      set
        {
        // Reuses the StringValue parser, so XML text and plain text are read the same way.
        StringValue = value;
        }
      }

    public virtual IECType Type
      {
      get
        {
        // Each coordinate is reported as a double, not as a point type.
        return ECObjects.DoubleType;
        }
      }

    public virtual IECProperty Property
      {
      get
        {
        return m_pointValue.Property;
        }
      }

    public virtual IECInstance Instance
      {
      get
        {
        return this.m_pointValue.Instance;
        }
      }

    public virtual bool IsAlwaysNull
      {
      get
        {
        // These flags are fixed: a coordinate is null only through its parent, and it is always
        // primitive, never a struct or an array.
        return false;
        }
      }

    public virtual bool IsPrimitive
      {
      get
        {
        return true;
        }
      }

    public virtual bool IsStruct
      {
      get
        {
        return false;
        }
      }

    public virtual bool IsArray
      {
      get
        {
        return false;
        }
      }

    public virtual bool IsReadOnly
      {
      get
        {
        // Mirrors the parent, so a read-only point makes each of its coordinates read-only.
        return m_pointValue.IsReadOnly;
        }
      }

    public virtual bool IsNull
      {
      get
        {
        return m_pointValue.IsNull;
        }
      }
    #endregion
  }

  /*---------------------------------------------------------------------------------**//**
  * This class adds support for property values that are mathematical DPoint2d values. 
  +---------------+---------------+---------------+---------------+---------------+------*/
  internal class ECDDPoint2dValue : ECDPrimitiveValue
    {
    /// <summary>
    /// Keeps no point of its own; reads and writes go through the owning instance's 2D point
    /// storage.
    /// </summary>
    internal ECDDPoint2dValue() { }

    #region DPoint2d value

    private string FormatAsStringValue ()
      {
      DPoint2d p = this.DPoint2dValue;
      // Uses the default numeric format, so (1.5, -2) becomes "1.5,-2".
      return string.Format (NumberFormatInfo.InvariantInfo, "{0},{1}", p.x, p.y);
      }


    #region IECPrimitiveStructValue

    public virtual DPoint2d DPoint2dValue
      {
      get
        {
        // An alias for InternalValue, so both names share storage, success check and notification.
        return this.InternalValue;
        }

      set
        {
        this.InternalValue = value;
        }
      }

    public virtual DPoint2d InternalValue
      {

      get
        {
        // Reads from the owning instance on every access; nothing is cached.
        return this.BaseECDInstance.GetPoint2DValue(this);
        }

      set
        {
        // Notifies the instance only after a successful store, so a failed store raises no event.
        if (ECOStatus.Success == this.BaseECDInstance.SetPoint2DValue(this, value))
          {
          IECInstance instance = this.Instance;
          if (null != instance)
            instance.OnECPropertyValueChanged(this);
          }
        }
      }

    #endregion

    #region ECDPrimitiveValue

    public override object NativeValue
      {
      get
        {
        return InternalValue;
        }

      set
        {
        // The cast needs a boxed DPoint2d, so a boxed DPoint3d is not accepted.
        InternalValue = (DPoint2d) value;
        }
      }

    public override string StringValue
      {
      get
        {
        // An unset value raises NullValue; otherwise the invariant "x,y" text is returned.
        if (IsNull)
          throw ThrowingPolicy.Apply (new Exceptions.ECObjectsException.NullValue (Instance, this.Property));
        else
          return FormatAsStringValue ();
        }

      set
        {
        DPoint2d dPoint = new DPoint2d();
        // StringToDPoint2d fills the point, then DPoint2dValue stores it with InternalValue's
        // success check and notification.
        ECObjects.StringToDPoint2d (out dPoint, value);
        this.DPoint2dValue = dPoint;
        }
      }

    public override string XmlStringValue
      {
      get
        {
        if (IsNull)
          throw ThrowingPolicy.Apply (new Exceptions.ECObjectsException.NullValue (Instance, this.Property));

        DPoint2d value = this.DPoint2dValue;
        // Both components use the round-trip "r" format with invariant info, so (0.1, 2) gives
        // "0.1,2".
        return string.Format (NumberFormatInfo.InvariantInfo, "{0:r},{1:r}", value.x, value.y);
        }
      }

    public override double DoubleValue
      {
      get
        {
        // As with 3D points: NullValue when unset, CantConvert otherwise, and the setters always
        // refuse.
        if (IsNull)
          throw ThrowingPolicy.Apply (new Exceptions.ECObjectsException.NullValue (Instance, this.Property));

        throw new ECObjectsException.CantConvert ("DPoint2d", "Double");
        }

      set
        {
        throw new Exceptions.ECObjectsException.CantConvert ("Double", "DPoint2d");
        }
      }

    public override int IntValue
      {
      get
        {
        if (IsNull)
          throw ThrowingPolicy.Apply (new Exceptions.ECObjectsException.NullValue (Instance, this.Property));

        throw new ECObjectsException.CantConvert ("DPoint2d", "Int");
        }

      set
        {
        throw new Exceptions.ECObjectsException.CantConvert ("Int", "DPoint2d");
        }
      }
    #endregion


    #region IECPropertyValue

    /// <summary>
    /// Maps "X"/"x" to 1 and "Y"/"y" to 2. "Z" returns null here, as do null, empty and any other
    /// name. For the point (4, 5), the "y" view reads 5.
    /// </summary>
    public virtual IECPropertyValue this [string memberName]
      {
      get
        {
        if (string.IsNullOrEmpty(memberName))
          return null;

        int componentIndex;
        switch (memberName)
          {
          case "X":
          case "x":
            componentIndex = 1;
            break;

          case "Y":
          case "y":
            componentIndex = 2;
            break;

          default:
            return null;
          }

        // A fresh view is made on each call and linked to this value, so it sees later changes to
        // the point.
        return new ECDDPoint2dComponentValue (this, componentIndex);
        }
      }

    public override IECType Type
      {
      get
        {
        // Reports ECObjects.Point2dType whatever the stored value.
        return ECObjects.Point2dType;
        }
      }

    public override IECPropertyValue Clone (IECValueContainer container)
      {
      return null;
      }

    public override void Dump (TextWriter output, string linePrefix)
      {
      // Matches the 3D dump: the base dump, then NULL or the text in angle brackets, such as
      // "<4,5>".
      base.Dump (output, linePrefix);

      if (linePrefix == null)
        linePrefix = "";

      if (this.IsNull)
        output.WriteLine (linePrefix + "IECPrimitiveValue.StringValue = NULL");
      else
        output.WriteLine ("{0}IECPrimitiveValue.StringValue = <{1}>", linePrefix, this.StringValue);
      }

    #region TryGetValues

    public override bool TryGetDoubleValue (out double doubleValue)
      {
      // Numeric conversion fails without throwing, even when the point is set.
      doubleValue = 0.0;
      return false;
      }

    public virtual bool TryGetDPoint2dValue (out DPoint2d dPoint2dValue)
      {
      // A null value gives a default DPoint2d and false without reading storage.
      if (IsNull)
        {
        dPoint2dValue = new DPoint2d ();
        return false;
        }

      DPoint2d value = InternalValue;
      dPoint2dValue = value;
      return true;
      }

    public override bool TryGetGeometryValue (out IGeometry geometryValue)
      {
      if (IsNull)
      {
        geometryValue = null;
        return false;
      }
      // The 2D point is turned into a DPoint3d by explicit cast before the Coordinate is built.
      DPoint3d p = (DPoint3d)this.InternalValue;
      geometryValue = new Coordinate (p);
      return true;
      }

    public override bool TryGetIntValue (out int intValue)
      {
      intValue = 0;
      return false;
      }

    public override bool TryGetNativeValue (out object nativeValue)
      {
      // On failure nativeValue holds a boxed default point, not null.
      DPoint2d value = new DPoint2d ();
      if (TryGetDPoint2dValue (out value))
        {
        nativeValue = value;
        return true;
        }
      nativeValue = value;
      return false;
      }

    public override bool TryGetStringValue (out string stringValue)
      {
      if (IsNull)
        {
        stringValue = null;
        return false;
        }
      
      // Gives the same text as StringValue.
      stringValue = FormatAsStringValue ();
      return true;
      }

    #endregion

    #endregion

    #endregion
    }


  /*---------------------------------------------------------------------------------**//**
  * class ECDBinaryValue Binary Values in ECProperties.
  +---------------+---------------+---------------+---------------+---------------+------*/
  internal class ECDBinaryValue : ECDPrimitiveValue
    {
    /// <summary>
    /// Stores nothing itself; the bytes live in the owning instance and are fetched through
    /// BaseECDInstance.
    /// </summary>
    internal ECDBinaryValue () { }

    /// <summary>
    /// Compares the byte[] that this ECProperty contains with the given value
    /// </summary>
    protected bool Equals (byte[] value)
      {
      // Compares contents, not references. Two nulls are equal and a single null is not; then the
      // lengths and each byte are compared in order. {1,2} against {1,3} fails at index 1, and
      // {1,2} against {1,2,3} fails on length.
      if (BinaryValue == null && value == null)
        return true;

      if (BinaryValue == null || value == null)
        return false;

      if (BinaryValue.Length != value.Length)
        return false;

      // BinaryValue is read into a local before the loop, so the loop does not query the store on
      // each iteration.
      byte[] binaryValue = BinaryValue;
      for (int index = 0; index < binaryValue.Length; index++)
        {
        if (binaryValue[index] != value[index])
          return false;
        }

      return true;
      }

    #region Binary value
     
    /// <inheritdoc cref="Bentley.ECObjects.Instance.IECDPrimitiveValue.BinaryValue"/>
    public new virtual Byte[] BinaryValue
      { 
      get
        {
        // Declared with new, so this member is reached only through a reference typed as this
        // class, not through the base type.
        return this.BaseECDInstance.GetBinaryValue(this);
        }

      set
        {       
        // Unlike the point setters, the notification does not depend on a status result; it fires
        // whenever an owning instance exists.
        this.BaseECDInstance.SetBinaryValue(this, value);
        IECInstance instance = this.Instance;
        if (null != instance)
          instance.OnECPropertyValueChanged(this);
        }
      }

    #region ECDPrimitiveValue

    public override object NativeValue 
      { 
      get
        {
        return BinaryValue;
        }
      
      set 
        { 
        // Accepts a byte[] or null, since null casts to an array type; any other type throws
        // InvalidCastException.
        BinaryValue = (byte[]) value;
        }
      }

    public override string StringValue { get
                                        {
                                        if (IsNull)
                                          throw ThrowingPolicy.Apply (new Exceptions.ECObjectsException.NullValue (Instance, this.Property));
                                        else
                                          return System.Convert.ToBase64String (BinaryValue);
                                        }
                                      }

    public override double DoubleValue { get
                                        {
                                        // Binary data has no numeric form: NullValue when unset,
                                        // CantConvert otherwise, and the setters always refuse.
                                        if (IsNull)
                                          throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (Instance, Property));
                                        else  
                                          throw new ECObjectsException.CantConvert ("Binary", "Double");
                                        }
    
                                      set 
                                        { 
                                        throw new ECObjectsException.CantConvert ("Double", "Binary");
                                        }
                                      }

    public override int IntValue { 
                                  get
                                    {
                                    if (IsNull)
                                      throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (Instance, Property));
                                    else  
                                      throw new ECObjectsException.CantConvert ("Binary", "Int");
                                    }
                                    
                                  set 
                                    { 
                                    throw new ECObjectsException.CantConvert ("Int", "Binary");
                                    }
                                  }
    #endregion

    #region IECPropertyValue

    public override IECType Type 
      { 
      get
        {
        // Reports ECObjects.BinaryType whatever the stored bytes.
        return ECObjects.BinaryType;
        }
      }

    public override IECPropertyValue Clone (IECValueContainer container)
      {
      return null;
      }

    public override void Dump (TextWriter output, string linePrefix)
      {
      // After the base dump, writes either NULL or two lines: the Base64 text and the ToString
      // result of NativeValue.
      base.Dump (output, linePrefix);

      if (linePrefix == null)
        linePrefix = "";

      if (this.IsNull)
        output.WriteLine (linePrefix + "IECPrimitiveValue.StringValue = NULL");
      else
        {
        output.WriteLine ("{0}StringValue = <{1}>", linePrefix, this.StringValue);
        output.WriteLine ("{0}BinaryValue = <{1}>", linePrefix, this.NativeValue.ToString());
        }
      }

    #region TryGetValues

    public override bool TryGetDoubleValue (out double doubleValue)
      {
      // Numeric conversions report failure without throwing.
      doubleValue = 0.0;
      return false;
      }

    public override bool TryGetIntValue (out int intValue)
      {
      intValue = 0;
      return false;
      }

    public override bool TryGetNativeValue (out object nativeValue)
      {
      // Passes the work to TryGetBinaryValue. On failure nativeValue is null, unlike point values,
      // which give a default point.
      byte[] value = null;
      if (TryGetBinaryValue(out value))
        {
        nativeValue = value;
        return true;
        }

      nativeValue = null;
      return false;
      }

    public override bool TryGetStringValue (out string stringValue)
      {
      if (IsNull)
        {
        stringValue = null;
        return false;
        }

      // Gives the same Base64 text as StringValue.
      stringValue = System.Convert.ToBase64String (BinaryValue);
      return true;
      }

    #endregion

    #region ECDBinaryValue TryGetValues
    /// <summary>
    /// Gets the byte[] that this ECProperty contains
    /// </summary>
    public virtual bool TryGetBinaryValue
        (
        out Byte[] value
        )
        {
        // A null value gives null and false; otherwise the stored array and true.
        if (IsNull)
          {
          value = null;
          return false;
          }

        value = BinaryValue;
        return true;
        }
    #endregion

    #endregion
    #endregion
    }

  }
