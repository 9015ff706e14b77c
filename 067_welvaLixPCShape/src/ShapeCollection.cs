/*
 * Wraps CollectionBase so shapes are added, inserted, found, replaced and removed as Shape values,
 * with each method forwarding to the inner List. get_Item casts the stored objects back to Shape.
 * COM clients use the _ShapeCollection interface, which has no entry for the item accessors.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;

namespace welvaLix.PC.Shape
{
    [Guid("4E7CADC6-FDB2-4cde-9E27-265DDDA1EB9A"), ComClass(ShapeCollection.ClassId, ShapeCollection.InterfaceId, ShapeCollection.EventsId), ClassInterface(ClassInterfaceType.None)]
    public class ShapeCollection : CollectionBase, ShapeCollection._ShapeCollection
    {
        #region "COM GUIDs"
        // These  GUIDs provide the COM identity for this class 
        // and its COM interfaces. If you change them, existing 
        // clients will no longer be able to access the class.
        public const string ClassId = "4E7CADC6-FDB2-4cde-9E27-265DDDA1EB9A";
        public const string InterfaceId = "808EAF80-FEAE-4a28-95FA-DD2A9289C730";
        public const string EventsId = "ED6E429B-C8F9-451e-9273-9C19E1E2F39A";

        #endregion
        public ShapeCollection() : base()
        {
        }

        public void Add(Shape value)
        {
            this.List.Add(value);
        }

        public bool Contains(Shape value)
        {
            // Contains, IndexOf and Remove find items through Shape's Equals, and IndexOf returns
            // -1 when the item is absent.
            return this.List.Contains(value);
        }

        public void CopyTo(Array array, int iStartIndex)
        {
            List.CopyTo(array, iStartIndex);
        }

        public int IndexOf(Shape Value)
        {
            return List.IndexOf(Value);
        }

        public void Insert(int Index, Shape value)
        {
            List.Insert(Index, value);
        }

        /// <summary>
        /// Items enter only through Shape-typed methods, so the cast succeeds for them; an index
        /// outside 0 to Count-1 throws ArgumentOutOfRangeException.
        /// </summary>
        public Shape get_Item(int Index)
        {
            return (Shape)List[Index];
        }

        public void set_Item(int Index, Shape Value)
        {
            List[Index] = Value;
        }

        public void Remove(Shape Value)
        {
            // CollectionBase throws ArgumentException when Value is not in the collection.
            List.Remove(Value);
        }

        #region " _Collection "

        [Guid(InterfaceId), ComVisible(true)]
        public interface _ShapeCollection
        {

            /// <summary>
            /// get_Item and set_Item are not listed here, so COM clients cannot index the
            /// collection through this interface.
            /// </summary>
            [DispId(1)]
            void Add(Shape value);

            [DispId(2)]
            bool Contains(Shape value);

            [DispId(3)]
            void CopyTo(Array array, int iStartIndex);

            [DispId(4)]
            int IndexOf(Shape Value);

            [DispId(5)]
            void Insert(int Index, Shape value);

            [DispId(7)]
            void Remove(Shape Value);

        }

        #endregion

    }
}
