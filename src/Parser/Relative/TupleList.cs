/*
 * Holds query rows as a forward-only result set read with Next and the column getters. Rows come
 * from two sources: tuples added directly, and the cross product of the factor lists, built lazily
 * one combined row at a time by the nested TupleItr. Iteration yields all product rows first and
 * then the direct tuples, and size counts both the same way. Next must be called before any
 * getter, because current is null until then.
 */
namespace Parser.Relative
{
	using System;
	
	using Parser.Item;
	using Parser.Util;

	/// <summary>
	/// Data Structure to store sql data
	/// </summary>
	internal class TupleList : IResultSet
	{
		//container
		private MetaData meta;
		/// <summary>
		/// Rows added directly through addTuple; they follow any product rows.
		/// </summary>
		private List tuples = new LinkedList();
		/// <summary>
		/// Each element is a TupleList; their cross product forms the leading rows.
		/// </summary>
		private List factors = new ArrayList();

		//iterator
		private Iterator cursor;
		private Tuple current;
		/// <summary>
		/// The value read by the last getter; WasNull only reports on a getter call already made.
		/// </summary>
		private DataItem lastItem;
		
		public TupleList(MetaData meta)
		{
			this.meta = meta;
			this.cursor = this.values();
		}


		public TupleList(MetaData meta, List factors)
		{
			this.meta = meta;
			this.factors = factors;
			this.cursor = this.values();
		}
		
		
		public void addTuple(Tuple tup)
		{
			tuples.add(tup);
		}
		
		public DataVector getSlice(string name)
		{
			int index = this.FindColumn(name);
			return this.getSlice(index);
		}
		
		/// <summary>
		/// Uses a fresh iterator, so the Next cursor is not moved; the array is sized by size(),
		/// which counts the same rows the iterator yields.
		/// </summary>
		public DataVector getSlice(int column)
		{
			DataItem[] items = new DataItem[this.size()];
			int index = 0;
			Iterator it = this.values();
			while (it.hasNext())
			{
				Tuple tup = (Tuple) it.next();
				DataItem item = tup.getValue(column);
				items[index++] = item;
			}
			int datatype = meta.GetColumnType(column);
			int depth = meta.getColumnDepth(column);
			return new DataVector(items, depth, datatype);
		}

		public Iterator values()
		{

			return new TupleItr(this);
		}

		/// <summary>
		/// Product of the factor sizes plus the direct tuples, e.g. factors of 3 and 4 rows with 2
		/// direct tuples give 3*4+2=14. With no factors, or with an empty factor, the product part
		/// is 0.
		/// </summary>
		public int size()
		{
			int size = 0;
			bool first = true;
			Iterator it = factors.iterator();
			while (it.hasNext())
			{
				TupleList tlst = (TupleList)it.next();
				if (first)
				{
					size = tlst.size();
					first = false;
				}
				else
				{
					size *= tlst.size();
				}
			}
			return size + tuples.size();
		}

		/// <summary>
		/// Once this returns false the cursor is null, so Next must not be called again.
		/// </summary>
		public bool Next()
		{
			if (cursor.hasNext())
			{
				this.current = (Tuple) cursor.next();
				return true;
			}
			else
			{
				Close();
				return false;
			}
		}
		public void Close()
		{
			this.cursor = null;
		}
		public bool WasNull()
		{
			return lastItem.isNull();
		}
		
		/// <summary>
		/// A null current means Next was never called; catching NullReferenceException turns that
		/// into an SQLException.
		/// </summary>
		private void setLastItem(int columnIndex)
		{
			try
			{
				this.lastItem = current.getValue(columnIndex);
			}
			catch (NullReferenceException)
			{
				throw new SQLException("ResultSet not init, use Next() first");
			}
		}
		
		public string GetString(int columnIndex)
		{
			setLastItem(columnIndex);
			return lastItem.ToString();
		}
		
		/// <summary>
		/// Any item that is not an IntegerItem, including a null item, gives 0; WasNull tells the
		/// cases apart.
		/// </summary>
		public int GetInt(int columnIndex)
		{
			setLastItem(columnIndex);
			if (this.lastItem is IntegerItem)
			{
				return ((IntegerItem) lastItem).intValue();
			}
			return 0;
		}
		
		public float GetFloat(int columnIndex)
		{
			setLastItem(columnIndex);
			if (this.lastItem is FloatItem)
			{
				return ((FloatItem) lastItem).floatValue();
			}
			return 0.0f;
		}
		
		public string GetString(string columnName)
		{
			int index = FindColumn(columnName);
			return GetString(index);
		}
		
		public int GetInt(string columnName)
		{
			int index = FindColumn(columnName);
			return GetInt(index);
		}
		
		public float GetFloat(string columnName)
		{
			int index = FindColumn(columnName);
			return GetFloat(index);
		}

		public IResultSetMetaData GetMetaData()
		{
			return meta;
		}
		
		public object GetObject(int columnIndex)
		{
			setLastItem(columnIndex);
			return lastItem;
		}
		
		public object GetObject(string columnName)
		{
			int index = FindColumn(columnName);
			return GetObject(index);
		}
		
		public int FindColumn(string columnName)
		{
			return meta.getColumnIndex(columnName);
		}
		
		/// <summary>
		/// Walks the cross product like an odometer: current holds one row per factor, stepForward
		/// advances the first factor and, when it runs out, resets it and carries to the next.
		/// endThis stays true while product rows remain.
		/// </summary>
		internal class TupleItr:Iterator
		{
			private TupleList parent;
			
			private Tuple[] current;
			private Iterator[] cursor;
			private Iterator tupit;
			
			
			private bool endThis;

			public TupleItr(TupleList p)
			{
				parent = p;
				tupit = parent.tuples.iterator();
				this.initCorsor();
			}

			
			private void initCorsor()
			{
				// endThis is only set inside the loop, so with no factors it stays false and
				// iteration goes straight to the direct tuples; an empty factor also sets it false
				// and ends the product.
				cursor = new Iterator[parent.factors.size()];
				current = new Tuple[cursor.Length];
				int i = 0;
				Iterator it = parent.factors.iterator();
				while (it.hasNext())
				{
					this.endThis = true;
					TupleList tlst2 = (TupleList) it.next();
					this.cursor[i] = tlst2.values();
					if (cursor[i].hasNext())
						this.current[i] = (Tuple) cursor[i].next();
					else
					{
						endThis = false;
						break;
					}
					
					i++;
				}
			}
			
			private bool hasTuple()
			{
				return tupit.hasNext();
			}
			
			public bool hasNext()
			{
				return endThis || this.hasTuple();
			}
			
			/// <summary>
			/// Concatenates the columns of each factor's current row in factor order, taking the
			/// column count from each factor's metadata.
			/// </summary>
			private Tuple createTuple()
			{
				LinkedList list = new LinkedList();
				
				for (int i = 0, end = parent.factors.size(); i < end; i++)
				{
					TupleList tlst = (TupleList) parent.factors.get(i);
					
					Tuple tup = current[i];
					int size = tlst.GetMetaData().GetColumnCount();
					for (int j = 0; j < size; j++)
					{
						if (tup != null)
						{
							list.add(tup.getValue(j));
						}
					}
				}
				
				return new Tuple(parent.meta, Helper.linkedToArray(list));
			}
			
			
			/// <summary>
			/// With factors A(a1,a2) and B(b1,b2), starting at (a1,b1), steps give (a2,b1), then A
			/// resets and B carries to (a1,b2), then (a2,b2), then both run out and endThis becomes
			/// false, so four rows are produced.
			/// </summary>
			private void stepForward()
			{
				for (int i = 0; i < current.Length; i++)
				{
					if (cursor[i].hasNext())
					{
						this.current[i] = (Tuple) cursor[i].next();
						break;
					}
					if (i < current.Length - 1)
					{
						cursor[i] = ((TupleList) parent.factors.get(i)).values();
						if (cursor[i].hasNext())
							this.current[i] = (Tuple) cursor[i].next();
						else
							endThis = false;
					}
					else
					{
						endThis = false;
					}
				}
			}
			
			
			/// <summary>
			/// The row is built before stepping, so it holds the current combination and the step
			/// prepares the next one.
			/// </summary>
			private object factorNext()
			{
				object tup = createTuple();
				this.stepForward();
				return tup;
			}
			private object tupleNext()
			{
				return tupit.next();
			}
			
			/// <summary>
			/// Every failure, including running past both sources, comes out as OverflowException.
			/// </summary>
			public object next()
			{
				try
				{
				if (endThis)
				{
					return this.factorNext();
				}
				else if (hasTuple())
				{
					return this.tupleNext();
				}
				else
				{
					throw new OverflowException();
				}
				}
				catch (Exception)
				{
					throw new OverflowException();
				}
			}
			
			public void remove()
			{
				throw new System.NotSupportedException();
			}
		}

	}
}
