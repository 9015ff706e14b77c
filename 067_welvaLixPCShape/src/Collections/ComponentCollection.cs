/*
 * Holds the ShapeComponent objects of a shape as a COM-visible typed list, filled from the rows of
 * a component data table or by copying another collection. Most members pass straight to the
 * CollectionBase list. Delete and RenameComp also mark the data rows behind a component, its
 * coordinates and its flags as deleted, so the list and the data set change together. Name lookups
 * ignore case and surrounding blanks, and DumpLegs writes each component's start and end points to
 * a fixed-column text file.
 */
using System;
using System.Collections;
using System.Data;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using welvaLix.PC.Framework;

namespace welvaLix.PC.Shape.Collections
{
	/// <summary>
	/// ClassInterfaceType.None exposes only _ComponentCollection to COM, so COM clients bind to the
	/// GUIDs below and the DispIds on that interface, and changing any of them breaks existing
	/// clients. DispId -4 marks GetEnumerator as the COM enumerator that For Each in script clients
	/// uses.
	/// </summary>
	[Guid("B560B6CD-F50E-4dd8-8813-CC2061DA1FA3"), ClassInterface(ClassInterfaceType.None), Microsoft.VisualBasic.ComClass(ComponentCollection.ClassId, ComponentCollection.InterfaceId, ComponentCollection.EventsId)]
	public class ComponentCollection : System.Collections.CollectionBase, ComponentCollection._ComponentCollection
	{
		#region "GUIDs-Expanded"
		public const string ClassId = "B560B6CD-F50E-4dd8-8813-CC2061DA1FA3";
		public const string InterfaceId = "5B95759A-2E9C-4b8f-9F67-28BF32809F9D";
		public const string EventsId = "D833D244-379D-4d7b-A23B-1F77475671D7";
		#endregion
		#region "GUID_COMPATIBLE Attributes"
		[Guid("5B95759A-2E9C-4b8f-9F67-28BF32809F9D"), ComVisible(true)]
		public interface _ComponentCollection
		{
			[DispId(1)]
			void Add(ShapeComponent value);
			[DispId(2)]
			bool Contains(ShapeComponent value);
			[DispId(3)]
			void CopyTo(System.Array array, int iStartIndex);
			[DispId(4)]
			int IndexOf(ShapeComponent Value);
			[DispId(5)]
			int IndexOf(string LegName);
			[DispId(6)]
			void Insert(int Index, ShapeComponent value);
			[DispId(8)]
			void Remove(ShapeComponent Value);
			[DispId(9)]
			void Delete(ShapeComponent Value);
			[DispId(10)]
			bool RenameComp(string OrigLegName, string NewLegName);
			[DispId(11)]
			int Count();
			[DispId(12)]
			void Sort();
			[DispId(-4)]
			System.Collections.IEnumerator GetEnumerator();
			[DispId(14)]
			void DumpLegs(string FileName, bool OverWrite);
			[DispId(15)]
			void Clear();
		}
		#endregion
		
		/// <summary>
		/// Set only by the data-table constructor; the copy and default constructors leave it null.
		/// </summary>
		private DAL.ShapeDS.tasShapeCompDataTable m_ShapeCompsDataTable;

		public void Add(ShapeComponent value)
		{
			this.List.Add(value);
		}

		public bool Contains(ShapeComponent value)
		{
			return this.List.Contains(value);
		}

		public void CopyTo(Array array, int iStartIndex)
		{
			this.List.CopyTo((System.Array)array, iStartIndex);
		}

		public int IndexOf(ShapeComponent Value)
		{
			return this.List.IndexOf(Value);
		}

		/// <summary>
		/// Upper-cases and trims both sides before comparing, so " leg1 " matches "LEG1". Returns
		/// the index of the first match, or -1 when none matches. RenameComp passes this result
		/// straight to the indexer, so a -1 there makes the indexer throw.
		/// </summary>
		public int IndexOf(string LegName)
		{
			int B = -1;
			var loopTo = this.List.Count - 1;
			for (int A = 0; A <= loopTo; A++) {
				if (Strings.Trim(Strings.UCase(((ShapeComponent)this.List[A]).LegName)) == Strings.Trim(Strings.UCase(LegName))) {
					return A;
				}
			}
			return B;
		}

		public void Insert(int Index, ShapeComponent value)
		{
			this.List.Insert(Index, value);
		}

		public ShapeComponent this[int Index] {
			get {
				return (ShapeComponent)this.List[Index];
			}
			set {
				this.List[Index] = value;
			}
		}

		public void Remove(ShapeComponent Value)
		{
			this.List.Remove(Value);
		}

		/// <summary>
		/// Walks the coordinates and flags from the last index down so that RemoveAt never shifts
		/// an item not yet visited; walking upward would skip every second item. Each child row is
		/// marked deleted before the child leaves its list, then the component's own row, and only
		/// then is the component removed here. DataRow.Delete only marks a row loaded or accepted
		/// earlier, so the data set can still send the removal to its store; a row added since the
		/// last AcceptChanges goes at once.
		/// </summary>
		public void Delete(ShapeComponent Value)
		{
			{
				int loopTo = Value.Coords.Count() - 1;
				for (int A = loopTo; A >= 0; A += -1) {
					Value.Coords[A].ShapeCoordRow.Delete();
					Value.Coords.RemoveAt(A);
				}
			}
			{
				int loopTo1 = Value.Flags.Count() - 1;
				for (int B = loopTo1; B >= 0; B += -1) {
					Value.Flags[B].FlagDataRow.Delete();
					Value.Flags.RemoveAt(B);
				}
			}
			Value.ComponentDataRow.Delete();
			this.Remove(Value);
		}

		/// <summary>
		/// Both names are upper-cased, and a blank one returns false before any lookup. An unknown
		/// old name makes the indexer throw on the -1 from IndexOf; the catch shows the message in
		/// a box and returns false. On success the method returns true whichever path the rename
		/// takes.
		/// </summary>
		public bool RenameComp(string OrigLegName, string NewLegName)
		{
			bool functionReturnValue = false;
			ShapeComponent FoundComp = null;
			ShapeComponent NewComp = null;
			try {
				OrigLegName = Strings.UCase(Utilities.vTStr(OrigLegName));
				NewLegName = Strings.UCase(Utilities.vTStr(NewLegName));
				if (Utilities.vTStr(OrigLegName) == "" | Utilities.vTStr(NewLegName) == "") {
					return false;
				}
				FoundComp = this[this.IndexOf(OrigLegName)];
				foreach (ShapeComponent X in this) {
					// HasVersion(Original) is false for rows added since the last AcceptChanges,
					// so only components loaded or accepted earlier can match. The break keeps
					// true once a match is found, and the reset on every other component leaves
					// false when none matches.
					if (X.ComponentDataRow.HasVersion(DataRowVersion.Original) && Strings.UCase(Utilities.vTStr(X.ComponentDataRow["LegName", DataRowVersion.Original])) == NewLegName) {
						functionReturnValue = true;
						break;
					}
					functionReturnValue = false;
				}
				// On a match, a new ShapeComponent is built from the found one before Delete marks
				// the found one's rows deleted. It then takes the new name and is appended at the
				// end of the list. Example: renaming A to B when a loaded row once held the name B
				// takes this path; otherwise the found component is simply renamed where it
				// stands.
				if (functionReturnValue) {
					NewComp = new ShapeComponent(FoundComp);
					NewComp.LegName = NewLegName;
					this.Delete(FoundComp);
					this.Add(NewComp);
				} else {
					FoundComp.LegName = NewLegName;
				}
				return true;
			} catch (Exception e) {
				Interaction.MsgBox(e.Message);
				return false;
			} finally {
				FoundComp = null;
				NewComp = null;
			}
		}

		public int Count()
		{
			return this.List.Count;
		}

		public ComponentCollection()
		{
		}

		/// <summary>
		/// Wraps each row of the table, in table order, as a ShapeComponent and keeps the table
		/// reference.
		/// </summary>
		public ComponentCollection(DAL.ShapeDS.tasShapeCompDataTable ShapeComps)
		{
			this.m_ShapeCompsDataTable = ShapeComps;
			foreach (DAL.ShapeDS.tasShapeCompRow X in ShapeComps) {
				Add(new ShapeComponent(X));
			}
		}

		/// <summary>
		/// Builds a new ShapeComponent from each source component, so the new list holds different
		/// objects in the same order.
		/// </summary>
		public ComponentCollection(ComponentCollection Components)
		{
			foreach (ShapeComponent X in Components) {
				Add(new ShapeComponent(X));
			}
		}

		/// <summary>
		/// Sorts with the default comparer, so ShapeComponent must implement IComparable or
		/// ArrayList.Sort throws InvalidOperationException.
		/// </summary>
		public void Sort()
		{
			base.InnerList.Sort();
		}

		/// <summary>
		/// Hidden with new only so the COM interface can give it DispId -4; it returns the base
		/// enumerator.
		/// </summary>
		public new IEnumerator GetEnumerator()
		{
			return base.GetEnumerator();
		}

		/// <summary>
		/// Deletes the file first only when it exists and OverWrite is true; otherwise every line
		/// is appended to what the file already holds. GetStart and GetEnd add a coordinate to a
		/// component that lacks one, so dumping can grow the collections it reads.
		/// </summary>
		public void DumpLegs(string FileName, bool OverWrite)
		{
			ShapeComponent Comp = null;
			string outStrData = string.Empty;
			if (FileSystem.Dir(FileName) != "" && OverWrite) {
				FileSystem.Kill(FileName);
			}
			foreach (ShapeComponent currentComp in this) {
				Comp = currentComp;
				// Each row starts as 255 blanks, and Mid overwrites fixed 1-based columns: leg
				// name at 1, STT at 6, start X, Y and Z at 11, 21 and 31, END at 41, and end X, Y
				// and Z at 46, 56 and 66. Mid never lengthens the string. The gap between two
				// field starts is all a field can use before the next field overwrites its tail.
				outStrData = Strings.Space(255);
				StringType.MidStmtStr(ref outStrData, 1, int.MaxValue, Comp.LegName);
				StringType.MidStmtStr(ref outStrData, 6, int.MaxValue, "STT");
				StringType.MidStmtStr(ref outStrData, 11, int.MaxValue, "X:" + Strings.Format(Comp.Coords.GetStart().X, "#,###,##0.000"));
				StringType.MidStmtStr(ref outStrData, 21, int.MaxValue, "Y:" + Strings.Format(Comp.Coords.GetStart().Y, "#,###,##0.000"));
				StringType.MidStmtStr(ref outStrData, 31, int.MaxValue, "Z:" + Strings.Format(Comp.Coords.GetStart().Z, "#,###,##0.000"));
				StringType.MidStmtStr(ref outStrData, 41, int.MaxValue, "END");
				StringType.MidStmtStr(ref outStrData, 46, int.MaxValue, "X:" + Strings.Format(Comp.Coords.GetEnd().X, "#,###,##0.000"));
				StringType.MidStmtStr(ref outStrData, 56, int.MaxValue, "Y:" + Strings.Format(Comp.Coords.GetEnd().Y, "#,###,##0.000"));
				StringType.MidStmtStr(ref outStrData, 66, int.MaxValue, "Z:" + Strings.Format(Comp.Coords.GetEnd().Z, "#,###,##0.000"));
				// RTrim drops the unused trailing blanks, and each component line is followed by
				// an empty line. With no components, the file gets only the closing dashed line.
				Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(FileName, Strings.RTrim(outStrData) + "\r\n", true);
				Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(FileName, "\r\n", true);
			}
			outStrData = "--------------------------------------------------------------------------";
			Microsoft.VisualBasic.FileIO.FileSystem.WriteAllText(FileName, Strings.RTrim(outStrData) + "\r\n", true);
		}

		public new void Clear()
		{
			base.Clear();
		}
	}
}
