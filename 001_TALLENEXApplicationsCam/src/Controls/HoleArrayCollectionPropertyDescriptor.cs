/*
 * Presents one item of a HoleArrayCollection as a read-only row in the property grid, looked up by
 * index on every call. Name, caption, summary and value are read from the collection on demand, so
 * they follow the list as it changes. Setting and resetting do nothing; the item's own properties
 * are edited by expanding the row.
 */
using System;
using System.ComponentModel;

namespace TALLENEX.Applications.Cam.Controls
{
    public class HoleArrayCollectionPropertyDescriptor : PropertyDescriptor
    {
        HoleArrayCollection collection = null;
        /// <summary>
        /// Position of the item in the collection. A descriptor built for index 2 keeps reading
        /// slot 2 even if items before it are removed.
        /// </summary>
        int index = -1;

        public HoleArrayCollectionPropertyDescriptor(HoleArrayCollection coll, int idx) :
            base("#" + idx.ToString(), null)
        {
            collection = coll;
            index = idx;
        }

        public override AttributeCollection Attributes
        {
            get
            {
                // Built fresh on each read with the same six hole-type attributes that the
                // HoleArray, HoleArrayGap and HoleViewGroup properties carry.
                return new AttributeCollection(new Attribute[]{
                    new StandardRoundHoleAttribute(true),
                    new StandardSquareHoleAttribute(true),
                    new CountersunkHoleAttribute(true),
                    new BlindHoleAttribute(true),
                    new SlotRoundAttribute(true),
                    new SlotSquareAttribute(true)
                });
            }
        }

		public override bool CanResetValue(object component)
        {
            return true;
        }

        public override Type ComponentType
        {
            get
            {
                return collection.GetType();
            }
        }

        public override string DisplayName
        {
            get
            {
                if (index < collection.Count)
                {
                    HoleArrayComponent component = collection[index];
                    // The index is padded to three digits, so item 7 reads as the item caption
                    // followed by "[007]".
                    return Shared.StruCad.StruCadSystemStrings.HoleArrayComponentItemCaption + "[" + index.ToString("D3") + "]";
                }
                else
                    return "";
            }
        }

        public override string Description
        {
            get
            {
                if (index < collection.Count)
                {
                    HoleArrayComponent component = collection[index];
                    if (component is HoleArray)
                    {
                        HoleArray array = component as HoleArray;
                        // Gives the same summary as HoleArrayConverter: a 3 by 2 array reads as
                        // the array caption followed by "3x2". Any other component type falls
                        // through to an empty string.
                        return Shared.StruCad.StruCadSystemStrings.ArrayCaption + array.NumHolesX.ToString() + "x" + array.NumHolesY.ToString();
                    }
                    else if (component is HoleArrayGap)
                        return Shared.StruCad.StruCadSystemStrings.CustomGapCaption;
                }
                return "";
            }
        }

        /// <summary>
        /// The component argument is ignored; the value always comes from the collection this
        /// descriptor holds.
        /// </summary>
        public override object GetValue(object component)
        {
            if (index < collection.Count)
                return collection[index];
            return null;
        }

        /// <summary>
        /// We will set this always to true, so that this editable sub-list will act as complete item.
        /// So that we don't need to change the other code.
        /// </summary>
        public override bool IsReadOnly
        {
            get { return true; }
        }

        public override string Name
        {
            get { return "#" + index.ToString(); }
        }

        public override Type PropertyType
        {
            // Reporting the item's runtime type, HoleArray or HoleArrayGap, lets the grid pick up
            // that type's HoleArrayConverter and expand the item into its own properties.
            get { return collection[index].GetType(); }
        }

		public override void ResetValue(object component) { }

		public override bool ShouldSerializeValue(object component)
		{
			return true;
		}

		public override void SetValue(object component, object value) { }
    }
}
