/*
 * RebarShapeVertex holds one vertex of a rebar shape: a length, a pin size, a short flag and two
 * 3D points (Position and Center) held as ShapeDataPoint objects. COM clients reach it through the
 * nested _RebarShapeVertex dispatch interface. Copy carries values across while keeping this
 * vertex's own point instances, and the copy constructor relies on that. Transform moves both
 * points through a Matrix3D. Dispose drops the point references, and the lazy getters rebuild them
 * if the vertex is used afterwards.
 */
using System;

namespace welvaLix.PC.Shape.ShapeCompare
{
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.Guid("423C6EB4-E99A-4109-BE35-A1495E987113")]
    [Microsoft.VisualBasic.ComClass("423C6EB4-E99A-4109-BE35-A1495E987113", "7C5C5509-9E65-46c7-8049-8ED0A8C58DAC", "FF6D3C65-8371-46b6-A07A-27434FD50861")]
    public class RebarShapeVertex : RebarShapeVertex._RebarShapeVertex, IDisposable
    {

        // NOTE: the numbers below are GUIDs for COM interfaces
        public const string ClassId = "423C6EB4-E99A-4109-BE35-A1495E987113";
        public const string InterfaceId = "7C5C5509-9E65-46c7-8049-8ED0A8C58DAC";
        public const string EventsId = "FF6D3C65-8371-46b6-A07A-27434FD50861";

        /// <summary>
        /// Plain values with no range checks; the constructor zeroes all three and Copy overwrites
        /// all three.
        /// </summary>
        private double m_Length;
        private double m_PinSz;
        private short m_Flag;
        /// <summary>
        /// Both points are created in the constructor and set to null by Dispose; the Position and
        /// Center getters recreate them on the next read.
        /// </summary>
        private welvaLix.PC.Shape.ShapeData.ShapeDataPoint m_Position;
        private welvaLix.PC.Shape.ShapeData.ShapeDataPoint m_Center;

        #region " IDisposable Support "

        /// <summary>
        /// Once set, later Dispose calls skip the clean-up branch, so disposing twice is harmless.
        /// </summary>
        bool disposedValue;

        // This code added by Visual Basic to correctly implement the disposable pattern.
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Only the explicit path (disposing true) releases the points; no finalizer is
                // declared here, so a false argument changes nothing but the flag.
                if (disposing)
                {
                    m_Position = null;
                    m_Center = null;

                }

            }

            disposedValue = true;
        }

        // This code added by Visual Basic to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code.  Put cleanup code in Dispose(ByVal disposing As Boolean) above.
            Dispose(true);
            // Clean-up is already done, so the runtime is told not to finalize this object.
            System.GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// The COM interface and IDisposable entries both route to the public Dispose, so every
        /// path runs the same clean-up.
        /// </summary>
        void welvaLix.PC.Shape.ShapeCompare.RebarShapeVertex._RebarShapeVertex.Dispose()
        {
            Dispose();
        }

        void System.IDisposable.Dispose()
        {
            Dispose();
        }

        public double Length
        {
            get { return m_Length; }
            set { m_Length = value; }
        }

        public double PinSz
        {
            get { return m_PinSz; }
            set { m_PinSz = value; }
        }

        public short Flag
        {
            get { return m_Flag; }
            set { m_Flag = value; }
        }

        public welvaLix.PC.Shape.ShapeData.ShapeDataPoint Position
        {
            get
            {
                // Lazy creation means this getter never returns null, even after Dispose or after
                // null was assigned through the setter.
                if (m_Position == null)
                {
                    m_Position = new welvaLix.PC.Shape.ShapeData.ShapeDataPoint();
                }

                return m_Position;
            }
            // The setter stores the caller's reference itself, so caller and vertex then share one
            // point object.
            set { m_Position = value; }
        }

        public welvaLix.PC.Shape.ShapeData.ShapeDataPoint Center
        {
            get
            {
                if (m_Center == null)
                {
                    m_Center = new welvaLix.PC.Shape.ShapeData.ShapeDataPoint();
                }

                return m_Center;
            }
            set { m_Center = value; }
        }


        /// <summary>
        /// Scalars are assigned directly, and both points go to Copy on this vertex's own point
        /// objects, so no point instance becomes shared with Other; a null Other throws
        /// NullReferenceException when its Length is read.
        /// </summary>
        public void Copy(RebarShapeVertex Other)
        {

            var Other1 = Other as RebarShapeVertex;

            Length = Other1.Length;
            PinSz = Other1.PinSz;
            Flag = Other1.Flag;

            Position.Copy(Other1.Position);
            Center.Copy(Other1.Center);

            Other1 = null;
        }

        public RebarShapeVertex()
        {
            m_Length = 0;
            m_PinSz = 0;
            m_Flag = 0;

            m_Position = new welvaLix.PC.Shape.ShapeData.ShapeDataPoint();
            m_Center = new welvaLix.PC.Shape.ShapeData.ShapeDataPoint();

            disposedValue = false;
        }

        /// <summary>
        /// this() first creates fresh points, which Copy then fills from Other, so the new vertex
        /// starts independent of Other's point objects.
        /// </summary>
        public RebarShapeVertex(RebarShapeVertex Other) : this()
        {
            Copy(Other);
        }

        /// <summary>
        /// Each point is read into the temporary Point3D, transformed by Mat and written back; one
        /// temporary serves both points because CopyTo overwrites it before the second transform.
        /// </summary>
        public void Transform(ref Graphics.Matrix3D Mat)
        {
            Graphics.Point3D TestPoint = new Graphics.Point3D();

            Position.CopyTo(ref TestPoint);
            TestPoint = Mat.Transform(TestPoint);
            Position.Copy(TestPoint);

            Center.CopyTo(ref TestPoint);
            TestPoint = Mat.Transform(TestPoint);
            Center.Copy(TestPoint);

            TestPoint = new Graphics.Point3D();
        }


        /// <summary>
        /// Dispatch interface for COM; its Guid equals InterfaceId, and each DispId is the number
        /// late-bound callers use, so changing one changes what those callers reach.
        /// </summary>
        [System.Runtime.InteropServices.Guid("7C5C5509-9E65-46c7-8049-8ED0A8C58DAC")]
		[System.Runtime.InteropServices.ComVisible(true)]
		public interface _RebarShapeVertex
        {
            [System.Runtime.InteropServices.DispId(1)]
            void Dispose();
            [System.Runtime.InteropServices.DispId(2)]
            double Length {[System.Runtime.InteropServices.DispId(2)] get;[System.Runtime.InteropServices.DispId(2)] set; }
            [System.Runtime.InteropServices.DispId(3)]
            double PinSz {[System.Runtime.InteropServices.DispId(3)] get;[System.Runtime.InteropServices.DispId(3)] set; }
            [System.Runtime.InteropServices.DispId(4)]
            short Flag {[System.Runtime.InteropServices.DispId(4)] get;[System.Runtime.InteropServices.DispId(4)] set; }
            [System.Runtime.InteropServices.DispId(5)]
            welvaLix.PC.Shape.ShapeData.ShapeDataPoint Position {[System.Runtime.InteropServices.DispId(5)] get;[System.Runtime.InteropServices.DispId(5)] set; }
            [System.Runtime.InteropServices.DispId(6)]
            welvaLix.PC.Shape.ShapeData.ShapeDataPoint Center {[System.Runtime.InteropServices.DispId(6)] get;[System.Runtime.InteropServices.DispId(6)] set; }
            [System.Runtime.InteropServices.DispId(7)]
            void Copy(welvaLix.PC.Shape.ShapeCompare.RebarShapeVertex Other);
            [System.Runtime.InteropServices.DispId(8)]
            void Transform(ref Graphics.Matrix3D Mat);
        }
    }
}
