/*
 * Walks nested headings by keeping a stack of HeadingBranch objects, each of which holds its own
 * stack of headings. OpenBranch pushes either a branch made by the caller's delegate or a plain
 * one, and CloseBranch calls the close delegate before it pops. The Match overloads compare
 * heading lists by delegating to a per-heading comparison. HeadingArray builds such a list from
 * the top heading of each open branch. The native enumerator pointer and the visit delegate are
 * only stored here.
 */
using System.Collections;
using System.Runtime.InteropServices;

namespace Bentley.DesignLinks
{
	internal partial class WordHeadingTraverser
	{
		private unsafe WordHeadingEnumerator* m_headingEnumerator;

		private VisitHeadingDelegate m_visitHeading;
		private OpenBranchDelegate m_openBranch;
		private CloseBranchDelegate m_closeBranch;

		private Stack m_branchStack;
		private Hashtable m_globalSequence;

		[return:MarshalAs(UnmanagedType.U1)]
		public bool Match (ArrayList headingArray1, ArrayList headingArray2, int globalSequenceNumber)
		{
			// If either array is null or empty, the result is false. With globalSequenceNumber at
			// 3, only index 0 of each is compared, so arrays of 2 and 5 entries can still match;
			// with -1, those counts differ and the result is false.
			if (null != headingArray1 && null != headingArray2 )
			{
				int count1 = headingArray1.Count;
				int count2 = headingArray2.Count;
				if (0 != count1 && 0 != count2)
				{
					if (globalSequenceNumber > -1)
					{
						// if globalSequenceNumber is > -1, then only check most recent heading
						return Match(headingArray1[0] as WordHeadingInfo, headingArray2[0] as WordHeadingInfo, globalSequenceNumber);
					}
					else
					{
						// otherwise, compare whole array: counts must match and every entry as well
						if (count1 != count2)
						{
							return false;
						}
						else
						{
							for (int i=0; i<count1; i++)
							{
								// Each pair is compared with -1, so when whole arrays are compared
								// the global sequence number plays no part.
								if (!Match (headingArray1[i] as WordHeadingInfo, headingArray2[i] as WordHeadingInfo, -1))
								{
									return false;
								}
							}
							return true;
						}
					}
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}

		[return:MarshalAs(UnmanagedType.U1)]
		public bool Match (WordHeadingInfo heading, int globalSequenceNumber)
		{
			// The current branch's top heading is passed first and the given heading second. With
			// no open branch the result is false.
			HeadingBranch branch = CurrentBranch;
			if (null != branch)
			{
				WordHeadingInfo heading2 = branch.CurrentHeading;
				return Match (heading2, heading, globalSequenceNumber);
			}
			else
			{
				return false;
			}
		}

		private void OpenBranch()
		{
			HeadingBranch branch;
			if (null != m_openBranch)
			{
				// The delegate may return a HeadingBranch subclass. If it returns null, null is
				// pushed and CurrentBranch then yields null.
				branch = m_openBranch(this);
			}
			else
			{
				branch = new HeadingBranch();
			}
			m_branchStack.Push (branch);
		}

		private void CloseBranch()
		{
			if (null != m_closeBranch)
			{
				// The delegate runs before the pop so that it can still read the branch being
				// closed through CurrentBranch. Pop throws on an empty stack, so each close must
				// follow a matching OpenBranch.
				m_closeBranch(this);
			}

			m_branchStack.Pop();
		}

		public unsafe WordHeadingTraverser (WordHeadingEnumerator* headingEnumerator, 
											VisitHeadingDelegate headingVistor, 
											OpenBranchDelegate openBranchDelegate, 
											CloseBranchDelegate closeBranchDelegate)
		{
			m_headingEnumerator = headingEnumerator;
			m_visitHeading = headingVistor;
			m_openBranch = openBranchDelegate;
			m_closeBranch = closeBranchDelegate;
			m_branchStack = new Stack();
			m_globalSequence = new Hashtable();
		}

		public Stack BranchStack 
		{
			// The live stack is handed out, so outside pushes and pops change what CurrentBranch
			// and HeadingArray see.
			get {return m_branchStack;}
		}

		public HeadingBranch CurrentBranch 
		{
			get 
			{
				if (m_branchStack.Count>0)
				{
					return m_branchStack.Peek() as HeadingBranch;
				}
				return null;
			}
		}

		public class HeadingBranch
		{
			protected Hashtable m_hashTable = null;
			protected Stack m_headingStack = null;
		
			public HeadingBranch()
			{
				m_hashTable = null;
				m_headingStack = null;
				m_hashTable = new Hashtable();
				m_headingStack = new Stack();
			}

			public WordHeadingInfo CurrentHeading 
			{
				get 
				{
					if (m_headingStack.Count>0)
					{
						// The top of the stack is the most recently pushed heading, or null when
						// none has been pushed.
						return m_headingStack.Peek() as WordHeadingInfo;
					}
					return null;
				}
			}
		}

		// Delegates
		[return:MarshalAs(UnmanagedType.U1)]
		public delegate bool VisitHeadingDelegate (WordHeadingTraverser traverser, WordHeadingInfo thisHeading);
		public delegate HeadingBranch OpenBranchDelegate (WordHeadingTraverser traverser);
		public delegate void CloseBranchDelegate (WordHeadingTraverser traverser);

		// Private members:
		private bool m_showHeading;

		public bool ShowHeading 
		{
			[return:MarshalAs(UnmanagedType.U1)]
			get {return m_showHeading;}
			[param:MarshalAs(UnmanagedType.U1)]
			set {m_showHeading = value;}
		}

		public ArrayList HeadingArray 
		{
			get 
			{
				// A Stack enumerates from top to bottom, so index 0 holds the innermost branch's
				// heading. A branch with no headings adds null, and an empty stack gives an empty
				// list.
				IEnumerator branches = m_branchStack.GetEnumerator();
				ArrayList result = new ArrayList();
				if (branches.MoveNext()) 
				{
					do { 
						HeadingBranch b = branches.Current as HeadingBranch;
						result.Add (b.CurrentHeading);
					} while (branches.MoveNext());
				}

				return result;
			}
		}
	}
}
