namespace Parser.Util
{
	using System;
	
	using Parser.Item;

	/// <summary>
	/// Some tools for Dataitem
	/// </summary>
	sealed internal class Helper
	{
		private Helper()
		{
		}

		/// <param name="all"> true for equal with */all
		/// </param>
		/// <returns> distinct list of dataitems
		/// </returns>
		public static DataItem[] distinct(bool all, DataItem[] items)
		{
			// all == true keeps duplicates, so the array is returned as given, not copied.
			if (!all)
			{
				List list = new ArrayList();
				for (int i = 0; i < items.Length; i++)
				{
					// contains relies on each item's Equals, so all NullItems collapse into the
					// first one.
					if (!list.contains(items[i]))
					{
						list.add(items[i]);
					}
				}
				DataItem[] items1 = new DataItem[list.size()];
				Array.Copy(list.toArray(), 0, items1, 0, items1.Length);
				return items1;
			}
			return items;
		}

		/// <param name="group">
		///            an array of MatheOperators being add. group operator.
		/// </param>
		/// <returns> total result. if group is empty return NullItem
		/// </returns>
		public static DataItem sum(DataItem[] group)
		{
			DataItem result = new NullItem();
			for (int i = 0; i < group.Length; i++)
			{
				DataItem item = group[i];
				// Leading nulls are replaced by the next item, and later nulls are skipped. An
				// all-null or empty group gives NullItem.
				if (result.isNull())
				{
					result = item;
				}
				else if (!item.isNull())
				{
					result = (DataItem) result.plus(item);
				}
			}
			return result;
		}

		/// <param name="group">
		///            an array of MatheOperators
		/// </param>
		/// <returns> minimum number of group. if group is empty return NullItem
		/// </returns>
		public static DataItem min(DataItem[] group)
		{
			DataItem result = new NullItem();
			for (int i = 0; i < group.Length; i++)
			{
				DataItem item = group[i];
				if (result.isNull())
				{
					result = item;
				}
				else if (result.ge(item))
				{
					result = item;
				}
			}
			return result;
		}

		/// <param name="group">
		///            an array of MatheOperators
		/// </param>
		/// <returns> maximum number of group. if group is empty return NullItem
		///         other wise find check item for maximum number
		/// </returns>
		public static DataItem max(DataItem[] group)
		{
			DataItem result = new NullItem();
			for (int i = 0; i < group.Length; i++)
			{
				DataItem item = group[i];
				if (result.isNull())
				{
					result = item;
				}
				else if (result.le(item))
				{
					result = item;
				}
			}
			return result;
		}

		/// <summary>
		/// transformers a list into a array list
		/// </summary>
		/// <param name="link">list container</param>
		/// <returns>array list retain original order</returns>
		public static ArrayList linkedToArray(List link)
		{
			Iterator it = link.iterator();
			ArrayList arr = 
				new ArrayList(link.size());
			while (it.hasNext())
			{
				arr.add(it.next());
			}
			return arr;
		}
		/// <summary>
		/// Replace special letter with '_'
		/// </summary>
		/// <param name="name">string being replaced</param>
		/// <returns>string after replacement</returns>
		public static string ReplaceName(string name)
		{
			return (name.Replace(' ','_').Replace('-', '_').Replace('/','_').Replace('(','_').Replace(')','_'));
		}
	}
}
