namespace value {
using System;
using wrapper;

/// <summary>
/// The class which store vertical element.
/// </summary>
public sealed class VElem {
  /// <summary>
  /// The Station.
  /// </summary>
  private double station_;

  /// <summary>
  /// The height.
  /// </summary>
  private double height_;

  /// <summary>
  /// The length.
  /// </summary>
  private double length_;

  /// <summary>
  /// The radius.
  /// </summary>
  private double radius_;

  /// <summary>
  /// The type.
  /// </summary>
  private int type_;

  /// <summary>
  /// The previous point.
  /// </summary>
  private WPoint3d prev_point_;

  /// <summary>
  /// Initialize VElem class.
  /// </summary>
  /// <param name="s">The Station.</param>
  /// <param name="h">The Height.</param>
  /// <param name="len">The Length.</param>
  /// <param name="r">The Radius.</param>
  /// <param name="type">The Type.</param>
  public VElem(double s, double h, double len, double r, int type) {
    // Values are stored as given, with no range or sign checks.
    station_ = s;
    height_ = h;
    length_ = len;
    radius_ = r;
    type_ = type;
    // Starts with no previous point; the caller sets one when needed.
    prev_point_ = null;
  }

  /// <summary>
  /// Get/set the Station.
  /// </summary>
  public double Station {
    get { return station_; }
    set { station_ = value; }
  }

  /// <summary>
  /// Get/set the height.
  /// </summary>
  public double Height {
    get { return height_; }
    set { height_ = value; }
  }

  /// <summary>
  /// Get/set the length.
  /// </summary>
  public double Length {
    get { return length_; }
    set { length_ = value; }
  }

  /// <summary>
  /// Get/set the radius.
  /// </summary>
  public double Radius {
    get { return radius_; }
    set { radius_ = value; }
  }

  /// <summary>
  /// Get/set the type.
  /// </summary>
  public int Type {
    get { return type_; }
    set { type_ = value; }
  }

  /// <summary>
  /// Get/set the previous point.
  /// </summary>
  public WPoint3d PrevPoint {
    get { return prev_point_; }
    set { prev_point_ = value; }
  }
}
}
