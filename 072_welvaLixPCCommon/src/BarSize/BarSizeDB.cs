/*
 * Loads bar sizes with their equivalents and hook lengths from the database into one shared typed
 * dataset, then turns each bar row into a BarSize object. Fill loads every row, while
 * FillByBarSzKey limits all three tables to one key. Each call clears the dataset and fills the
 * bar, equivalent and hook-length tables using adapters built from the stored connection string.
 * It then builds the objects, whose constructor follows the dataset relations to the child rows.
 * The dataset is kept until Dispose.
 */
using Microsoft.VisualBasic.CompilerServices;
namespace welvaLix.PC.Common.BarSize
{

	public class BarSizeDB : System.IDisposable
	{

		private string m_ConnectionString;
		private Barsize.DAL.BarSizeDataSet ds = new Barsize.DAL.BarSizeDataSet();

		/// <summary>
		///Retrieves all bar sizes from the database.
		/// </summary>
		public Collections.BarSizeCollection Fill()
		{

			Barsize.DAL.BarSizeDataSetTableAdapters.tasEnvBarSzTableAdapter TAa = new Barsize.DAL.BarSizeDataSetTableAdapters.tasEnvBarSzTableAdapter(m_ConnectionString);

			Barsize.DAL.BarSizeDataSetTableAdapters.tasEnvBarSzEqvTableAdapter TAb;
			TAb = new Barsize.DAL.BarSizeDataSetTableAdapters.tasEnvBarSzEqvTableAdapter(m_ConnectionString);

			Barsize.DAL.BarSizeDataSetTableAdapters.tasEnvHookLgthTableAdapter TAc;
			TAc = new Barsize.DAL.BarSizeDataSetTableAdapters.tasEnvHookLgthTableAdapter(m_ConnectionString);

			try
			{
				// Clearing first keeps rows from an earlier call out of this result.
				ds.Clear();
				TAa.Fill(ds.tasEnvBarSz);
				TAb.Fill(ds.tasEnvBarSzEqv);
				TAc.Fill(ds.tasEnvHookLgth);

				Collections.BarSizeCollection a = new Collections.BarSizeCollection();

				// All three tables must be filled before this loop, because each BarSize reads its
				// child rows from them.
				foreach (Barsize.DAL.BarSizeDataSet.tasEnvBarSzRow dtRow in ds.tasEnvBarSz.Rows)
				{
					BarSize c = new BarSize(dtRow);
					a.Add(c);
				}

				return a;
			}
			finally
			{
				// The adapters are disposed even when a fill throws, and the exception still
				// reaches the caller.
				TAa.Dispose();
				TAb.Dispose();
				TAc.Dispose();
			}

		}

		/// <summary>
		///Retrieves one specific Barsize class from the database.
		/// </summary>
		public Collections.BarSizeCollection FillByBarSzKey(int BarSzKey)
		{

			Barsize.DAL.BarSizeDataSetTableAdapters.tasEnvBarSzTableAdapter TAa = new Barsize.DAL.BarSizeDataSetTableAdapters.tasEnvBarSzTableAdapter(m_ConnectionString);

			Barsize.DAL.BarSizeDataSetTableAdapters.tasEnvBarSzEqvTableAdapter TAb;
			TAb = new Barsize.DAL.BarSizeDataSetTableAdapters.tasEnvBarSzEqvTableAdapter(m_ConnectionString);

			Barsize.DAL.BarSizeDataSetTableAdapters.tasEnvHookLgthTableAdapter TAc;
			TAc = new Barsize.DAL.BarSizeDataSetTableAdapters.tasEnvHookLgthTableAdapter(m_ConnectionString);

			try
			{
				ds.Clear();
				// The result is a collection, and it holds no items when no row has this key.
				TAa.FillByBarSzKey(ds.tasEnvBarSz, BarSzKey);
				TAb.FillByBarSzKeyEqv(ds.tasEnvBarSzEqv, BarSzKey);
				TAc.FillByBarSzKey(ds.tasEnvHookLgth, BarSzKey);

				Collections.BarSizeCollection a = new Collections.BarSizeCollection();
				foreach (Barsize.DAL.BarSizeDataSet.tasEnvBarSzRow dtRow in ds.tasEnvBarSz.Rows)
				{
					BarSize b = new BarSize(dtRow);
					a.Add(b);
				}

				return a;
			}
			finally
			{
				TAa.Dispose();
				TAb.Dispose();
				TAc.Dispose();
			}
		}

		public BarSizeDB(string ConnectionString)
		{
			m_ConnectionString = ConnectionString;
		}

		private bool disposedValue = false;		// To detect redundant calls

		protected virtual void Dispose(bool disposing)
		{
			// The flag makes a second Dispose call skip disposing the dataset again.
			if ((!this.disposedValue))
			{
				if (disposing)
				{
					ds.Dispose();
				}
			}
			this.disposedValue = true;
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

	}

}
