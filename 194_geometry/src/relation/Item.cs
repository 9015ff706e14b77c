/*
 * Holds a sync id together with a name, a source and a target string; only the sync id is set at
 * construction, and the others stay null until assigned.
 */
namespace relation;

public sealed class Item
{
	public Item(string sync) 
	{
		this.sync_id_ = sync;
	}
	public string Name
	{
		get
		{
			return this.name_;
		}
		set
		{
			this.name_ = value;
		}
	}

	public string SyncId
	{
		get
		{
			return this.sync_id_;
		}
		set
		{
			this.sync_id_ = value;
		}
	}


	public string Source
	{
		get
		{
			return this.source_;
		}
		set
		{
			this.source_ = value;
		}
	}


	public string Target
	{
		get
		{
			return this.target_;
		}
		set
		{
			this.target_ = value;
		}
	}

	private string name_;

	private string sync_id_;

	private string source_;

	private string target_;
}
