/*
 * Defines the contracts for paging through a result set. A data supplier yields items, and its
 * random-access form can also yield items by range. A container keeps a current page that
 * FirstPage, LastPage, NextPage, PreviousPage and GotoPage move, and offers indexed element access
 * and totals. It is tied to a repository connection and session, and it can attach to a remote
 * service.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using Bentley.Serialization;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using ECInstance = Bentley.ECObjects.Instance;

namespace Bentley.ECSystem
	{
	public interface IPageableContainerDataSupplier<T> : IDisposable
		{
		IEnumerable<T> Items { get; }
		}

	public interface IPageableContainerRandomAccessDataSupplier<T> : IPageableContainerDataSupplier<T>, IDisposable
		{
		/// <summary>
		/// Returns count items starting at index, so a range can be read without enumerating Items
		/// from its start.
		/// </summary>
		IEnumerable<T> ItemsInRange (Int32 index, Int32 count);
		}

	/// <summary>
	/// Container variant that can also hand back all data or only the current page as a DataSet.
	/// </summary>
	public interface IPageableContainerExposingDataSets : IPageableContainer, IDisposable
		{
		DataSet GetAllAsDataSet();
		DataSet GetPageAsDataSet();
		}

	public interface IPageableContainer : IDisposable
		{
		void AttachToRemoteService();

		String ID { get; }

		RepositoryConnection Connection { get; set; }

		ECSession Session { get; }

		Object GetElement (Int32 elementIndex);

		Object this[Int32 i]
			{
			get;
			}

		IEnumerable ElementsInCurrentPage { get; }

		IEnumerable ElementsInAllPages { get; }

		void FirstPage();

		void LastPage();

		void NextPage();

		void PreviousPage(); //previous (not n-1)

		void GotoPage (Int32 index);

		Int32 Count { get; }
		Int32 CurrentPage { get; }
		Int32 PageCount { get; }
		Int32 PageSize { get; }
		}   //interface: IPageableContainer
	}
