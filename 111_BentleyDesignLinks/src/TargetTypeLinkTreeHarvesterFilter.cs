using System.Runtime.InteropServices;

namespace Bentley.DesignLinks
{
	/// <summary>
	/// This filter is intended to be used with link trees (ILinkTree) to limit the link tree
	/// leafs returned to a set of link types. 
	/// </summary>
	class TargetTypeLinkTreeHarvesterFilter : ILinkTreeHarvesterFilter
	{
		private readonly LinkTypeFilter m_filter;

		/// <summary>
		/// The expression is parsed once here; tests afterwards use the parsed filter.
		/// </summary>
		public TargetTypeLinkTreeHarvesterFilter(string str)
		{
			m_filter = new LinkTypeFilter();
			m_filter.ParseExpression(str);
		}

		[return : MarshalAs(UnmanagedType.U1)]
		public virtual bool IsFilterOnType(string t)
		{
			return m_filter.TestLinkType(t);
		}

		[return : MarshalAs(UnmanagedType.U1)]
		public bool PassesFilter(ILink link)
		{
			return m_filter.TestLinkType(link);
		}

		[return : MarshalAs(UnmanagedType.U1)]
		public bool DoExplore(IBookmarkProvider c)
		{
			// Only a provider whose bookmark tree is harvested and can contain a type in this
			// filter is explored; null is never explored.
			return c != null && c.IsBookmarkTreeHarvested() && c.CanBookmarkTreeContainLinkTypeFilter(m_filter);
		}

		public LinkTypeFilter GetLinkFilter()
		{
			return m_filter;
		}
	}
}
