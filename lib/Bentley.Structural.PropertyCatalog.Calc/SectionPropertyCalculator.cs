using System;
using System.Collections.Generic;

namespace Bentley.Structural.PropertyCatalog.Calc
{
    public class MeshPoint
    {
        public double X;
        public double Y;

        public MeshPoint(double x, double y)
        {
            X = x;
            Y = y;
        }
    }

    /// <summary>
    /// A mesh element by its node numbers; D is -1 for a triangle.
    /// </summary>
    public class MeshElement
    {
        public int A;
        public int B;
        public int C;
        public int D;

        public MeshElement(int a, int b, int c, int d)
        {
            A = a;
            B = b;
            C = c;
            D = d;
        }
    }

    /// <summary>
    /// One solid part of a section: its outer boundary and openings, and after the calculation its mesh.
    /// </summary>
    public class SectionPart
    {
        internal List<MeshPoint> Boundary = new List<MeshPoint>();
        internal List<List<MeshPoint>> Openings = new List<List<MeshPoint>>();

        public List<MeshPoint> Points = new List<MeshPoint>();
        public List<MeshElement> Elements = new List<MeshElement>();

        public int PointsCount { get { return Points.Count; } }
        public int ElementCount { get { return Elements.Count; } }

        public void AddBoundaryPoint(double x, double y, double z)
        {
            Boundary.Add(new MeshPoint(x, y));
        }

        public int AddOpening()
        {
            Openings.Add(new List<MeshPoint>());
            return Openings.Count - 1;
        }

        public void AddOpeningPoint(int opening, double x, double y, double z)
        {
            Openings[opening].Add(new MeshPoint(x, y));
        }

        internal bool Contains(double x, double y)
        {
            if (!Geometry2D.IsInside(Boundary, x, y))
                return false;
            foreach (List<MeshPoint> o in Openings)
                if (Geometry2D.IsInside(o, x, y))
                    return false;
            return true;
        }
    }

    /// <summary>
    /// Finite element analysis of a cross-section: each part is covered by a grid of bilinear quadrilaterals of
    /// about the given element size (a cell belongs to the part when its centre does). On that mesh it solves
    /// the Saint-Venant warping function (torsion constant, warping constant, sectorial properties, Trefftz
    /// shear centre) and the two flexural shear functions with Poisson's ratio mu (shear areas and shear
    /// coefficients). Area, Ixx, Iyy and Ixy are the caller's exact polygon values; the mesh integrates its
    /// own moments so that each result is consistent with the mesh it comes from.
    /// </summary>
    public class SectionPropertyCalculator
    {
        // Upper bound of cells across a part, so a very slender part still meshes in reasonable time.
        private const int MaxCellsAcross = 200;

        private List<SectionPart> _parts = new List<SectionPart>();

        public List<SectionPart> Parts { get { return _parts; } }

        public double Area;
        public double Ixx;
        public double Iyy;
        public double Ixy;

        public double J;
        public double Cw;
        public double xs;
        public double ys;
        public double Trefftzxs;
        public double Trefftzys;
        public double sectorialMI;
        public double sectorialArea;
        public double sectorialProductAreaX;
        public double sectorialProductAreaY;
        public double alphaxx;
        public double alphayy;
        public double Axx;
        public double Ayy;

        public int AddPart()
        {
            _parts.Add(new SectionPart());
            return _parts.Count - 1;
        }

        private static readonly double G = 1.0 / Math.Sqrt(3.0);
        private static readonly double[] Xi = { -1, 1, 1, -1 };
        private static readonly double[] Eta = { -1, -1, 1, 1 };

        // Per element: node numbers (global), lower-left corner and size.
        private List<int[]> _elems = new List<int[]>();
        private List<double[]> _cells = new List<double[]>();
        private List<MeshPoint> _nodes = new List<MeshPoint>();
        private List<int> _pinned = new List<int>();

        /// <summary>
        /// One solver (conjugate gradients) serves every solver type.
        /// </summary>
        public void Calculate(double elementSize, double mu, int solverType)
        {
            Calculate(elementSize, mu);
        }

        public void Calculate(double elementSize, double mu)
        {
            BuildMesh(elementSize);
            int n = _nodes.Count;
            if (n == 0)
                return;

            // Mesh area, centroid and second moments about the centroid.
            double a = 0, sx = 0, sy = 0;
            ForEachGaussPoint((e, x, y, w, N, dNx, dNy) => { a += w; sx += w * x; sy += w * y; });
            double cx = sx / a, cy = sy / a;
            double ixx = 0, iyy = 0, ixy = 0;
            ForEachGaussPoint((e, x, y, w, N, dNx, dNy) =>
            {
                x -= cx; y -= cy;
                ixx += w * y * y; iyy += w * x * x; ixy += w * x * y;
            });

            // Warping function: K w = f with f_i = integral of (y dNi/dx - x dNi/dy).
            double[] f = new double[n];
            ForEachGaussPoint((e, x, y, w, N, dNx, dNy) =>
            {
                x -= cx; y -= cy;
                for (int i = 0; i < 4; i++)
                    f[e[i]] += w * (y * dNx[i] - x * dNy[i]);
            });
            double[] omega = Solve(f);
            double wf = 0;
            for (int i = 0; i < n; i++)
                wf += omega[i] * f[i];
            J = ixx + iyy - wf;

            // Sectorial integrals about the centroid, then the Trefftz shear centre where the principal
            // sectorial products vanish.
            double iw = 0, iwx = 0, iwy = 0, iww = 0;
            ForEachGaussPoint((e, x, y, w, N, dNx, dNy) =>
            {
                x -= cx; y -= cy;
                double om = Interpolate(omega, e, N);
                iw += w * om; iwx += w * om * x; iwy += w * om * y; iww += w * om * om;
            });
            double det = ixx * iyy - ixy * ixy;
            double xsc = (iwx * ixy - iyy * iwy) / det;
            double ysc = (ixx * iwx - ixy * iwy) / det;
            sectorialArea = iw;
            sectorialMI = iww;
            sectorialProductAreaX = iwx;
            sectorialProductAreaY = iwy;
            Trefftzxs = xsc + cx;
            Trefftzys = ysc + cy;
            xs = Trefftzxs;
            ys = Trefftzys;

            // Warping constant: the warping function about the shear centre, normalised to zero mean.
            double iws = 0, iwws = 0;
            ForEachGaussPoint((e, x, y, w, N, dNx, dNy) =>
            {
                x -= cx; y -= cy;
                double om = Interpolate(omega, e, N) + xsc * y - ysc * x;
                iws += w * om; iwws += w * om * om;
            });
            Cw = iwws - iws * iws / a;

            // Shear functions for shear in x (psi) and in y (phi), and the shear deformation coefficients.
            double nu = mu;
            double[] fPsi = new double[n];
            double[] fPhi = new double[n];
            ForEachGaussPoint((e, x, y, w, N, dNx, dNy) =>
            {
                x -= cx; y -= cy;
                double r = x * x - y * y, q = 2 * x * y;
                double d1 = ixx * r - ixy * q, d2 = ixy * r + ixx * q;
                double h1 = -ixy * r + iyy * q, h2 = -iyy * r - ixy * q;
                for (int i = 0; i < 4; i++)
                {
                    fPsi[e[i]] += w * (N[i] * 2 * (1 + nu) * (ixx * x - ixy * y) + nu / 2 * (dNx[i] * d1 + dNy[i] * d2));
                    fPhi[e[i]] += w * (N[i] * 2 * (1 + nu) * (iyy * y - ixy * x) + nu / 2 * (dNx[i] * h1 + dNy[i] * h2));
                }
            });
            double[] psi = Solve(fPsi);
            double[] phi = Solve(fPhi);
            double kx = 0, ky = 0;
            ForEachGaussPoint((e, x, y, w, N, dNx, dNy) =>
            {
                x -= cx; y -= cy;
                double r = x * x - y * y, q = 2 * x * y;
                double d1 = nu / 2 * (ixx * r - ixy * q), d2 = nu / 2 * (ixy * r + ixx * q);
                double h1 = nu / 2 * (-ixy * r + iyy * q), h2 = nu / 2 * (-iyy * r - ixy * q);
                double px = 0, py = 0, fx = 0, fy = 0;
                for (int i = 0; i < 4; i++)
                {
                    px += dNx[i] * psi[e[i]]; py += dNy[i] * psi[e[i]];
                    fx += dNx[i] * phi[e[i]]; fy += dNy[i] * phi[e[i]];
                }
                kx += w * ((px - d1) * (px - d1) + (py - d2) * (py - d2));
                ky += w * ((fx - h1) * (fx - h1) + (fy - h2) * (fy - h2));
            });
            double delta = 2 * (1 + nu) * det;
            Axx = delta * delta / kx;
            Ayy = delta * delta / ky;
            alphaxx = a / Axx;
            alphayy = a / Ayy;
        }

        private delegate void GaussPointAction(int[] e, double x, double y, double w, double[] N, double[] dNx, double[] dNy);

        private void ForEachGaussPoint(GaussPointAction action)
        {
            double[] N = new double[4], dNx = new double[4], dNy = new double[4];
            for (int k = 0; k < _elems.Count; k++)
            {
                double[] c = _cells[k];
                double w = c[2] * c[3] / 4;
                for (int g = 0; g < 4; g++)
                {
                    double xi = Xi[g] * G, eta = Eta[g] * G;
                    for (int i = 0; i < 4; i++)
                    {
                        N[i] = (1 + Xi[i] * xi) * (1 + Eta[i] * eta) / 4;
                        dNx[i] = Xi[i] * (1 + Eta[i] * eta) / 4 * 2 / c[2];
                        dNy[i] = Eta[i] * (1 + Xi[i] * xi) / 4 * 2 / c[3];
                    }
                    action(_elems[k], c[0] + (1 + xi) * c[2] / 2, c[1] + (1 + eta) * c[3] / 2, w, N, dNx, dNy);
                }
            }
        }

        private static double Interpolate(double[] v, int[] e, double[] N)
        {
            return v[e[0]] * N[0] + v[e[1]] * N[1] + v[e[2]] * N[2] + v[e[3]] * N[3];
        }

        /// <summary>
        /// Covers every part with a grid of about elementSize, keeping the cells whose centre is inside the part.
        /// </summary>
        private void BuildMesh(double elementSize)
        {
            _elems.Clear(); _cells.Clear(); _nodes.Clear(); _pinned.Clear();
            foreach (SectionPart part in _parts)
            {
                part.Points.Clear();
                part.Elements.Clear();
                if (part.Boundary.Count < 3)
                    continue;
                double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
                foreach (MeshPoint p in part.Boundary)
                {
                    minX = Math.Min(minX, p.X); maxX = Math.Max(maxX, p.X);
                    minY = Math.Min(minY, p.Y); maxY = Math.Max(maxY, p.Y);
                }
                int nx = Math.Max(1, Math.Min(MaxCellsAcross, (int)Math.Ceiling((maxX - minX) / elementSize - 1e-9)));
                int ny = Math.Max(1, Math.Min(MaxCellsAcross, (int)Math.Ceiling((maxY - minY) / elementSize - 1e-9)));
                double hx = (maxX - minX) / nx, hy = (maxY - minY) / ny;

                int offset = _nodes.Count;
                Dictionary<int, int> nodeOf = new Dictionary<int, int>();
                Func<int, int, int> node = (i, j) =>
                {
                    int key = j * (nx + 1) + i;
                    int id;
                    if (!nodeOf.TryGetValue(key, out id))
                    {
                        id = part.Points.Count;
                        nodeOf.Add(key, id);
                        MeshPoint p = new MeshPoint(minX + i * hx, minY + j * hy);
                        part.Points.Add(p);
                        _nodes.Add(p);
                    }
                    return id;
                };
                for (int j = 0; j < ny; j++)
                {
                    for (int i = 0; i < nx; i++)
                    {
                        if (!part.Contains(minX + (i + 0.5) * hx, minY + (j + 0.5) * hy))
                            continue;
                        MeshElement el = new MeshElement(node(i, j), node(i + 1, j), node(i + 1, j + 1), node(i, j + 1));
                        part.Elements.Add(el);
                        _elems.Add(new int[] { el.A + offset, el.B + offset, el.C + offset, el.D + offset });
                        _cells.Add(new double[] { minX + i * hx, minY + j * hy, hx, hy });
                    }
                }
                // Each part is a body of its own: one node is held to fix the free constant of its functions.
                if (part.Points.Count > 0)
                    _pinned.Add(offset);
            }
        }

        /// <summary>
        /// Solves K u = f for the Laplace stiffness of the mesh by conjugate gradients with a Jacobi
        /// preconditioner; one node per part is held at zero.
        /// </summary>
        private double[] Solve(double[] rhs)
        {
            int n = _nodes.Count;
            double[] diag = new double[n];
            ForEachGaussPoint((e, x, y, w, N, dNx, dNy) =>
            {
                for (int i = 0; i < 4; i++)
                    diag[e[i]] += w * (dNx[i] * dNx[i] + dNy[i] * dNy[i]);
            });
            foreach (int p in _pinned)
                diag[p] = 1;

            double[] b = (double[])rhs.Clone();
            foreach (int p in _pinned)
                b[p] = 0;
            double[] u = new double[n];
            double[] r = (double[])b.Clone();
            double[] z = new double[n];
            for (int i = 0; i < n; i++)
                z[i] = r[i] / diag[i];
            double[] d = (double[])z.Clone();
            double rz = Dot(r, z);
            double bnorm = Math.Sqrt(Dot(b, b));
            if (bnorm == 0)
                return u;
            double[] kd = new double[n];
            for (int it = 0; it < 10 * n + 100; it++)
            {
                Multiply(d, kd);
                double alpha = rz / Dot(d, kd);
                for (int i = 0; i < n; i++)
                {
                    u[i] += alpha * d[i];
                    r[i] -= alpha * kd[i];
                }
                if (Math.Sqrt(Dot(r, r)) <= 1e-12 * bnorm)
                    break;
                for (int i = 0; i < n; i++)
                    z[i] = r[i] / diag[i];
                double rzNew = Dot(r, z);
                double beta = rzNew / rz;
                rz = rzNew;
                for (int i = 0; i < n; i++)
                    d[i] = z[i] + beta * d[i];
            }
            return u;
        }

        private void Multiply(double[] v, double[] result)
        {
            Array.Clear(result, 0, result.Length);
            foreach (int p in _pinned)
                v[p] = 0;
            ForEachGaussPoint((e, x, y, w, N, dNx, dNy) =>
            {
                double gx = 0, gy = 0;
                for (int i = 0; i < 4; i++)
                {
                    gx += dNx[i] * v[e[i]];
                    gy += dNy[i] * v[e[i]];
                }
                for (int i = 0; i < 4; i++)
                    result[e[i]] += w * (dNx[i] * gx + dNy[i] * gy);
            });
            foreach (int p in _pinned)
                result[p] = v[p];
        }

        private static double Dot(double[] a, double[] b)
        {
            double s = 0;
            for (int i = 0; i < a.Length; i++)
                s += a[i] * b[i];
            return s;
        }
    }

    internal static class Geometry2D
    {
        /// <summary>
        /// Even-odd ray test of a point against a closed polygon.
        /// </summary>
        internal static bool IsInside(List<MeshPoint> poly, double x, double y)
        {
            bool inside = false;
            for (int i = 0, j = poly.Count - 1; i < poly.Count; j = i++)
            {
                MeshPoint a = poly[i], b = poly[j];
                if ((a.Y > y) != (b.Y > y) && x < (b.X - a.X) * (y - a.Y) / (b.Y - a.Y) + a.X)
                    inside = !inside;
            }
            return inside;
        }
    }
}
