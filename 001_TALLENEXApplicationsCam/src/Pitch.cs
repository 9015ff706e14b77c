/*
 * Holds hole pitches, each a hole count and the centre spacing between the holes, and converts a
 * list of them to and from text of the form number@spacing. Entries are separated by the first
 * character of the current culture's list separator. Parsing relies on Length.TryParse with the
 * units provider taken from the type descriptor context's instance. Formatting uses Length's own
 * text form, optionally with a units provider.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Globalization;
using TALLENEX.Shared.Utility;

namespace TALLENEX.Applications.Cam
{
	public class Pitch
	{
		int mNumber;
		/// <summary>
		/// The spacing is stored as a double and converted to and from Length by explicit casts in
		/// the constructor and property.
		/// </summary>
		double mHoleCentreSpacing;

		#region - Constructors -

		public Pitch(int number, Length spacing)
		{
            mNumber = number;
            mHoleCentreSpacing = (double)spacing;
		}

		#endregion

		#region - Public Components -

		public int Number
		{
			get { return mNumber; }
            set { mNumber = value; }
		}

		public Length HoleCentresSpacing
		{
            get { return (Length)mHoleCentreSpacing; }
            set { mHoleCentreSpacing = (double)value; }
		}
		#endregion
	}

    public class PitchList: List<Pitch>
	{
		public PitchList() { }

		/// <summary>
		/// The context must not be null whenever there is an entry to parse, because its Instance
		/// is read for each one. An empty or separator-only string yields an empty list.
		/// </summary>
		public PitchList(string pitches, ITypeDescriptorContext context)
		{
		    char[] delimiters = { CultureInfo.CurrentCulture.TextInfo.ListSeparator[0] };

            // Empty entries are dropped, so with ',' as the separator, '2@5,,7' reads as two
            // entries: number 2 with spacing from '5', and number 1 with spacing from '7'.
            string[] holes = pitches.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);

            int separator;
            int number;
            Length holeSpacing = new Length();

            foreach (string hole in holes)
            {
                separator = hole.IndexOf('@');
                if (separator >= 0)
                {
                    if (int.TryParse(hole.Substring(0, separator), out number) == false
                        || Length.TryParse(hole.Substring(separator + 1), context.Instance as IUnitsProvider, out holeSpacing) == false)
                    {
                        // Parsing stops at the first bad entry without throwing. Pitches read
                        // before it stay in the list and later ones are lost; for example, '@5'
                        // fails because int.TryParse gets an empty prefix.
                        break;      // error
                    }
                    else
                    {
                        Pitch pitch = new Pitch(number, holeSpacing);
                        this.Add(pitch);
                    }
                }
                else
                {
                    if (Length.TryParse(hole, context.Instance as IUnitsProvider, out holeSpacing) == false)
                    {
                        break; // error
                    }
                    else
                    {
                        // An entry without '@' counts as a single hole with that spacing.
                        number = 1;
                        Pitch pitch = new Pitch(number, holeSpacing);
                        this.Add(pitch);
                    }
                }
            }
		}

		public override string ToString()
		{
            StringBuilder s = new StringBuilder();
            for (int i = 0; i < Count; i++)
            {
                if (i > 0)
                {
                    s.Append(CultureInfo.CurrentCulture.TextInfo.ListSeparator[0]);
                }
                s.Append(this[i].Number.ToString() + '@' + this[i].HoleCentresSpacing.ToString());
            }

            return s.ToString();
		}

        public string ToString(IUnitsProvider unitsProvider)
        {
            StringBuilder s = new StringBuilder();
            for (int i = 0; i < Count; i++)
            {
                if (i > 0)
                {
                    s.Append(CultureInfo.CurrentCulture.TextInfo.ListSeparator[0]);
                }
                // A null provider falls back to the parameterless Length text, as in ToString().
                string holeCentresSpacing = unitsProvider == null
                    ? this[i].HoleCentresSpacing.ToString()
                    : this[i].HoleCentresSpacing.ToString(unitsProvider);
                s.Append(this[i].Number.ToString() + '@' + holeCentresSpacing);
            }

            return s.ToString();
        }
    }
}
