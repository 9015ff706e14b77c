namespace Bentley.Structural.PropertyCatalog.Client {
  /// <summary>
  /// Represents an axis (coordinate system) for calculations.
  /// </summary>
  public class CAxis {
    /// <summary>
    /// Holds a 4x4 array: rows 0 to 2 are the axis directions u, v, w and row 3 is the origin, with
    /// column 3 of row 3 set to 1.
    /// </summary>
    private struct STransformationMatrix {
      private readonly double[,] mValues;

      /// <summary>
      /// Only the upper-left 2x2 block is multiplied and written back; the Z row and column and the
      /// origin row are left as they were.
      /// </summary>
      private void Multiply(STransformationMatrix Matrix) {
        double[,] A = new double[2, 2];
        double[,] B = new double[2, 2];

        for (int i = 0; i < 2; i++) {
          for (int j = 0; j < 2; j++) {
            A[i, j] = this.mValues[i, j];
            B[i, j] = Matrix[i, j];
          }
        }

        // Performs the matrix multiplication [A] by [B].
        double[,] C = Matrixes.Multiply(A, B);

        // Copies the solution matrix [C] to [A] transformation matrix.
        for (int i = 0; i < 2; i++) {
          for (int j = 0; j < 2; j++) {
            this.mValues[i, j] = C[i, j];
          }
        }
      }

      /// <summary>
      /// Each direction vector becomes one row, so MultiplyBy projects a point onto u, v and w in
      /// turn.
      /// </summary>
      public STransformationMatrix(Point2D u, Point2D v, Point2D w, Point2D Origin) {
        this.mValues = new double[4, 4];
        this.mValues[0, 0] = u.X;
        this.mValues[0, 1] = u.Y;
        this.mValues[0, 2] = u.Z;
        this.mValues[0, 3] = 0.0;

        this.mValues[1, 0] = v.X;
        this.mValues[1, 1] = v.Y;
        this.mValues[1, 2] = v.Z;
        this.mValues[1, 3] = 0.0;

        this.mValues[2, 0] = w.X;
        this.mValues[2, 1] = w.Y;
        this.mValues[2, 2] = w.Z;
        this.mValues[2, 3] = 0.0;

        this.mValues[3, 0] = Origin.X;
        this.mValues[3, 1] = Origin.Y;
        // The origin's Z is stored as Origin.Z, so a translated point has it subtracted
        // from its Z in MultiplyBy and added back in DivideBy.
        this.mValues[3, 2] = Origin.Z;
        this.mValues[3, 3] = 1.0;
      }

      /// <summary>
      /// Identity matrix
      /// </summary>
      public void Identity() {
        // Covers rows 0 and 1 and columns 0 to 2 only; row 2 and the origin row keep their values.
        for (int i = 0; i < 2; i++) {
          for (int j = 0; j < 3; j++) {
            this.mValues[i, j] = ((i == j) ? 1.0 : 0.0);
          }
        }
      }

      /// <summary>
      /// Point is a copy when Point2D is a value type, so the translation below changes only the
      /// local argument.
      /// </summary>
      public Point2D MultiplyBy(Point2D Point, bool Translate) {
        Point2D ResultPoint = new Point2D();
        if (Translate) {
          Point.X = Point.X - this.mValues[3, 0];
          Point.Y = Point.Y - this.mValues[3, 1];
          Point.Z = Point.Z - this.mValues[3, 2];
        }
        // Each result component is the dot product of the translated point with one axis row,
        // which gives the local coordinates.
        ResultPoint.X = Point.X * this.mValues[0, 0] + Point.Y * this.mValues[0, 1] + Point.Z * this.mValues[0, 2];
        ResultPoint.Y = Point.X * this.mValues[1, 0] + Point.Y * this.mValues[1, 1] + Point.Z * this.mValues[1, 2];
        ResultPoint.Z = Point.X * this.mValues[2, 0] + Point.Y * this.mValues[2, 1] + Point.Z * this.mValues[2, 2];
        return ResultPoint;
      }

      /// <summary>
      /// Returns the vector (Point) multiplied by this transformation matrix taking into account the origin of coordinates.
      /// </summary>
      public Point2D MultiplyBy(Point2D Point) {
        return MultiplyBy(Point, true);
      }

      /// <summary>
      /// Inverse of MultiplyBy only while u, v and w are orthonormal: it multiplies by the
      /// transpose, then adds the origin back after the rotation.
      /// </summary>
      public Point2D DivideBy(Point2D Point, bool Translate) {
        Point2D ResultPoint = new Point2D();

        ResultPoint.X = Point.X * this.mValues[0, 0] + Point.Y * this.mValues[1, 0] + Point.Z * this.mValues[2, 0];
        ResultPoint.Y = Point.X * this.mValues[0, 1] + Point.Y * this.mValues[1, 1] + Point.Z * this.mValues[2, 1];
        ResultPoint.Z = Point.X * this.mValues[0, 2] + Point.Y * this.mValues[1, 2] + Point.Z * this.mValues[2, 2];

        // The origin is added after rotating, the reverse of MultiplyBy, so ToGlobal(ToLocal(p))
        // returns p for orthonormal axes.
        if (Translate) {
          ResultPoint.X = ResultPoint.X + this.mValues[3, 0];
          ResultPoint.Y = ResultPoint.Y + this.mValues[3, 1];
          ResultPoint.Z = ResultPoint.Z + this.mValues[3, 2];
        }
        return ResultPoint;
      }

      /// <summary>
      /// Performs division of the coordinates taking into account the origin of coordinates.
      /// </summary>
      public Point2D DivideBy(Point2D Point) {
        return DivideBy(Point, true);
      }

      public double this[int Row, int Column] {
        get { return mValues[Row, Column]; }
      }
    }

    STransformationMatrix mMatrix;


    private void InitializeMatrix(Point2D u, Point2D v, Point2D w, Point2D Origin) {
      mMatrix = new STransformationMatrix(u, v, w, Origin);
    }

    /// <summary>
    /// Creates a basic set of axis to calculation.
    /// </summary>
    public CAxis() {
      // The default axes match the global axes, so ToLocal and ToGlobal return the input
      // unchanged.
      this.InitializeMatrix(Point2D.UNITARY_X, Point2D.UNITARY_Y, Point2D.UNITARY_Z, Point2D.ZERO);
    }

    /// <summary>
    /// Creates a basic set of axis to calculation with a specific origin.
    /// </summary>
    /// <param name="Origin"></param>
    public CAxis(Point2D Origin) {
      this.InitializeMatrix(Point2D.UNITARY_X, Point2D.UNITARY_Y, Point2D.UNITARY_Z, Origin);
    }

    /// <summary>
    /// Creates a set of axis to calculation with a specific origin and directions.
    /// </summary>
    public CAxis(Point2D u, Point2D v, Point2D w, Point2D Origin) {
      this.InitializeMatrix(u, v, w, Origin);
    }

    /// <summary>
    /// Calculates the coordinates of the point defined inside this set of axis >with respect to the global axis.<
    /// </summary>
    public Point2D ToGlobal(Point2D Point) {
      return this.mMatrix.DivideBy(Point);
    }

    /// <summary>
    /// With Translate false only the direction change is applied, which suits vectors such as
    /// directions rather than positions.
    /// </summary>
    public Point2D ToGlobal(Point2D Point, bool Translate) {
      return this.mMatrix.DivideBy(Point, Translate);
    }

    /// <summary>
    /// Calculates the coordinates >with respect to this< set of axis of the point defined inside the global axis.
    /// </summary>
    public Point2D ToLocal(Point2D Point) {
      return this.mMatrix.MultiplyBy(Point);
    }

    public Point2D ToLocal(Point2D Point, bool Translate) {
      return this.mMatrix.MultiplyBy(Point, Translate);
    }

    /// <summary>
    /// Calculates the coordinates >with respect to this< set of axis of the points defined inside the global axis.
    /// </summary>
    public Point2D[] ToLocal(Point2D[] Points) {
      // The result array has the same length and order as the input; an empty array gives an empty
      // result.
      Point2D[] Result = new Point2D[Points.Length];
      for (int i = 0; i < Points.Length; i++) {
        Result[i] = ToLocal(Points[i]);
      }
      return Result;
    }

    public void Rotate(double Alfa, Point2D Point) {
    }
  }
}
