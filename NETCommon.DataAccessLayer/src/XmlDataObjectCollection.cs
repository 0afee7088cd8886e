/*
 * Holds a list of XmlDataObject-derived items that WinForms data binding can use as an
 * IBindingListView. The indexer, Count and enumeration all read dataObjects, the working list.
 * Setting Filter swaps in a filtered copy and keeps the full list in savedData until the filter is
 * cleared. Every mutator checks readOnly, changes the working list, mirrors the change into
 * savedData while a filter is active, then raises ListChanged. ApplySort reorders the working list
 * in place by a property descriptor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace NETCommon.DataAccessLayer
{
	/// <summary>
	/// A collection of database objects. You can use this
	/// class to create custom typed lists and databond them to
	/// DataGridView objects or BindingNavigator objects
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public abstract class XmlDataObjectCollection<T> : XmlDataObject, IList<T>, IBindingListView, IListSource
		where T : XmlDataObject
	{
		#region Binding Constructors

		/// <summary>
		/// readOnly is fixed here. Each mutator throws InvalidOperationException when it is true,
		/// but ApplySort and Filter still reorder or replace the list.
		/// </summary>
		public XmlDataObjectCollection(bool readOnly)
		{
			this.readOnly = readOnly;
		}

		public XmlDataObjectCollection()
			: this(false)
		{
		}

		public XmlDataObjectCollection(T[] items, bool readOnly)
			: this(readOnly)
		{
			// Field initializers run before this body, so dataObjects already exists. A null items
			// array makes List.AddRange throw.
			dataObjects.AddRange(items);
		}

		public XmlDataObjectCollection(T[] items)
			: this(items, false)
		{
		}

		#endregion

		#region Private Members

		private bool readOnly;
		/// <summary>
		/// The Filter setter replaces this reference rather than clearing it, so do not hold on to
		/// it across filter changes.
		/// </summary>
		private List<T> dataObjects = new List<T>();
		private bool isSorted;
		private ListSortDirection direction;
		private PropertyDescriptor sortProperty;
		private bool sortEnabled = true;
		private string filter = "";

		#endregion

		#region IListSource Members

		public bool ContainsListCollection
		{
			get { return false; }
		}

		public System.Collections.IList GetList()
		{
			// Binders get the collection itself. ContainsListCollection being false tells them it
			// is not a list of lists.
			return this;
		}

		#endregion

		#region IList<T> Members

		public virtual int IndexOf(T item)
		{
			return dataObjects.IndexOf(item);
		}

		public virtual void Insert(int index, T item)
		{
			if (readOnly) throw new InvalidOperationException("The collection is read only");
			dataObjects.Insert(index, item);
			// While filtered, the new item is appended to the end of the full list, not placed at
			// the matching position.
			if (savedData != null) savedData.Add(item);
			FireInsert(index);
		}

		public virtual void RemoveAt(int index)
		{
			if (readOnly) throw new InvalidOperationException("The collection is read only");
			// The item is looked up before removal so that the same object leaves the full list.
			// List.Remove drops only its first occurrence.
			if (savedData != null) savedData.Remove(dataObjects[index]);
			dataObjects.RemoveAt(index);
			FireRemove(index);
		}

		public T this[int index]
		{
			get
			{
				return dataObjects[index];
			}
			set
			{
				if (readOnly) throw new InvalidOperationException("The collection is read only");
				// The old item's slot in the full list is found by IndexOf, so with duplicates the
				// first match is replaced.
				if (savedData != null) savedData[savedData.IndexOf(dataObjects[index])] = value;
				dataObjects[index] = value;
				FireListChanged(ListChangedType.ItemChanged, index);
			}
		}

		public virtual void Add(T item)
		{
			if (readOnly) throw new InvalidOperationException("The collection is read only");
			dataObjects.Add(item);
			if (savedData != null) savedData.Add(item);
			FireAdd();
		}

		public virtual void Clear()
		{
			if (readOnly) throw new InvalidOperationException("The collection is read only");
			// Removes from the full list every item currently visible. Clearing while filtered
			// therefore drops only the shown rows, and RemoveFilter brings back the rest.
			if (savedData != null) savedData.RemoveAll(dataObjects.Contains);
			dataObjects.Clear();
			FireListChanged(ListChangedType.Reset, 0);
		}

		public virtual bool Contains(T item)
		{
			return dataObjects.Contains(item);
		}

		public virtual void CopyTo(T[] array, int arrayIndex)
		{
			dataObjects.CopyTo(array, arrayIndex);
		}

		public virtual int Count
		{
			get { return dataObjects.Count; }
		}

		public virtual bool IsReadOnly
		{
			get { return readOnly; }
		}

		public virtual bool Remove(T item)
		{
			if (readOnly) throw new InvalidOperationException("The collection is read only");
			// The index is taken before removal; an item not in the list is not reported.
			int index = dataObjects.IndexOf(item);
			bool retVal = dataObjects.Remove(item);
			if (savedData != null) savedData.Remove(item);
			if (retVal) FireRemove(index);

			return retVal;
		}

		public System.Collections.Generic.IEnumerator<T> GetEnumerator()
		{
			return dataObjects.GetEnumerator();
		}

		#endregion

		#region IList Members

		/// <summary>
		/// A value that is not a T is added as null through the as cast.
		/// </summary>
		int System.Collections.IList.Add(object value)
		{
			// Add raises ItemAdded.
			this.Add(value as T);
			return (this.Count - 1);
		}

		void System.Collections.IList.Clear()
		{
			Clear();
		}

		bool System.Collections.IList.Contains(object value)
		{
			return this.Contains(value as T);
		}

		int System.Collections.IList.IndexOf(object value)
		{
			return this.IndexOf(value as T);
		}

		void System.Collections.IList.Insert(int index, object value)
		{
			this.Insert(index, value as T);
		}

		bool System.Collections.IList.IsFixedSize
		{
			get { return false; }
		}

		bool System.Collections.IList.IsReadOnly
		{
			get { return readOnly; }
		}

		void System.Collections.IList.Remove(object value)
		{
			this.Remove(value as T);
		}

		void System.Collections.IList.RemoveAt(int index)
		{
			this.RemoveAt(index);
		}

		object System.Collections.IList.this[int index]
		{
			get
			{
				return this[index];
			}
			set
			{
				this[index] = value as T;
			}
		}


		#region ICollection Members

		void System.Collections.ICollection.CopyTo(Array array, int index)
		{
			// Throws InvalidCastException unless the array really is a T[].
			this.CopyTo((T[])array, index);
		}

		int System.Collections.ICollection.Count
		{
			get { return Count; }
		}

		bool System.Collections.ICollection.IsSynchronized
		{
			get { return false; }
		}

		object System.Collections.ICollection.SyncRoot
		{
			get { return this; }
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return dataObjects.GetEnumerator();
		}

		#endregion

		#endregion

		#region IBindingListView Members

		public virtual XmlDataObjectView View
		{
			get { return null; }
		}

		/// <summary>
		/// Copies only the working list, so with a filter set it holds just the filtered items.
		/// </summary>
		public T[] ToArray()
		{
			return dataObjects.ToArray();
		}

		public void AddRange(T[] items)
		{
			if (readOnly) throw new InvalidOperationException("The collection is read only");
			dataObjects.AddRange(items);
			if (savedData != null) savedData.AddRange(items);
			// Raises a single Reset instead of one ItemAdded per item.
			FireListChanged(ListChangedType.Reset, 0);
		}

		/// <summary>
		/// Items whose property is null sort first in ascending order and last in descending order.
		/// Any exception while reading or comparing makes the pair compare equal. List.Sort is not
		/// stable, so equal items may change order.
		/// </summary>
		protected virtual void Sort(PropertyDescriptor propDesc, ListSortDirection direction)
		{
			dataObjects.Sort(delegate(T t1, T t2)
			{
				object o1 = null;
				object o2 = null;
				int retVal = 0;
				try
				{
					o1 = propDesc.GetValue(t1);
					o2 = propDesc.GetValue(t2);
					if (o1 == null && o2 == null) return 0;

					if (o1 == null && o2 != null)
						retVal = -1;
					else
						if (o1 != null && o2 == null)
							retVal = 1;
						else
						{
							// The invariant-culture Comparer compares strings culture-invariantly
							// and otherwise relies on IComparable. Values of mismatched types
							// throw, which the catch below turns into 0.
							System.Collections.Comparer comp = new System.Collections.Comparer(System.Globalization.CultureInfo.InvariantCulture);
							retVal = comp.Compare(o1, o2);
						}
					if (direction == ListSortDirection.Descending) retVal *= -1;
					return retVal;
				}
				catch { return 0; }
			});
		}

		public void AddIndex(PropertyDescriptor property)
		{
			throw new NotSupportedException("AddIndex");
		}

		public object AddNew()
		{
			throw new NotSupportedException("AddNew");
		}

		public bool AllowEdit
		{
			get { return true; }
		}

		public bool AllowNew
		{
			get { return false; }
		}

		public bool AllowRemove
		{
			get { return true; }
		}

		/// <summary>
		/// SupportsSorting is not checked here, so a direct call still sorts when SortEnabled is
		/// false.
		/// </summary>
		public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
		{
			this.sortProperty = property;
			this.direction = direction;
			isSorted = true;
			this.Sort(property, direction);
			FireListChanged(ListChangedType.Reset, 0);
		}

		public int Find(PropertyDescriptor property, object key)
		{
			throw new NotSupportedException("Find");
		}

		public bool IsSorted
		{
			get { return isSorted; }
		}

		private ListChangedEventHandler ListChangedHandler;

		public event ListChangedEventHandler ListChanged
		{
			add { ListChangedHandler += value; }
			remove { ListChangedHandler -= value; }
		}

		public void RemoveIndex(PropertyDescriptor property)
		{
			throw new NotSupportedException("RemoveIndex");
		}

		public void RemoveSort()
		{
			// Only clears the flag. The current order stays and no ListChanged is raised.
			isSorted = false;
		}

		public ListSortDirection SortDirection
		{
			get { return direction; }
		}

		public PropertyDescriptor SortProperty
		{
			get { return sortProperty; }
		}

		public bool SupportsChangeNotification
		{
			get { return true; }
		}

		public bool SupportsSearching
		{
			get { return false; }
		}

		public bool SupportsSorting
		{
			// Tracks SortEnabled, so bound grids can be told not to offer column sorting.
			get { return sortEnabled; }
		}

		public bool SortEnabled
		{
			get { return sortEnabled; }
			set { sortEnabled = value; }
		}
		
		private List<T> savedData;
		private void SaveData()
		{
			// Copies only when no copy exists, so each new filter is applied to the full list and
			// not to the previous result. For example, "Name=a" followed by "Name=b" both filter
			// the full list.
			if (savedData != null) return;
			savedData = new List<T>(dataObjects);
		}

		private void RestoreData()
		{
			// Drops savedData after restoring, which stops the mutators from mirroring into it.
			if (savedData != null)
			{
				dataObjects.Clear();
				dataObjects.AddRange(savedData);
				savedData.Clear();
				savedData = null;
			}
		}

		/// <summary>
		/// The filter has the form property, operator, value, with operator one of '=', '&lt;' or
		/// '&gt;'. For example, "Price&gt;10" gives property "Price", operator '&gt;' and value
		/// "10".
		/// </summary>
		private List<T> FilterData(string filter, List<T> data)
		{
			List<T> newList = new List<T>();
			try
			{
				// The first operator character splits the text, so "Name=a<b" searches Name for
				// "a<b".
				int index = filter.IndexOfAny(new char[] { '=', '>', '<' });
				if (index < 0) throw new Exception();
				string propName = filter.Substring(0, index);
				string filterValue = filter.Substring(index + 1);
				char c = filter[index];
				if (string.IsNullOrEmpty(filterValue)) throw new Exception();
				PropertyDescriptor prop = FindProperty(propName);
				if (prop == null) throw new Exception();
				// String properties accept only '=', and any other operator yields an empty
				// result.
				if (prop.PropertyType == typeof(String) && c != '=') throw new Exception();

				foreach (T dbo in data)
				{
					object o = prop.GetValue(dbo);
					// Items whose property value is null never match.
					if (o != null)
					{
						if (prop.PropertyType == typeof(String))
						{
							// With '*' the match is handed to Wildcard.CheckString. Otherwise it
							// is a case-insensitive prefix test, so "Name=jo" matches "John".
							if (filterValue.Contains("*"))
							{
								if (Wildcard.CheckString(o.ToString(), filterValue))
									newList.Add(dbo);
							}
							else
								if (o.ToString().ToLower().StartsWith(filterValue.ToLower()))
									newList.Add(dbo);
						}
						else
						{
							// Dates are cut to midnight, so '=' compares the day only. The filter
							// value is parsed by the property type's converter using the invariant
							// culture.
							if (prop.PropertyType == typeof(DateTime)) o = ((DateTime)o).Date;
							TypeConverter cnv = TypeDescriptor.GetConverter(prop.PropertyType);
							System.Collections.Comparer memberComparer = new System.Collections.Comparer(System.Globalization.CultureInfo.InvariantCulture);
							int retVal = memberComparer.Compare(o, cnv.ConvertFromInvariantString(filterValue));
							// Only the sign of the result counts, whatever its magnitude.
							if (retVal == 0 && c == '=')
								newList.Add(dbo);
							else
								if (retVal < 0 && c == '<')
									newList.Add(dbo);
								else
									if (retVal > 0 && c == '>')
										newList.Add(dbo);
						}
					}
				}
				return newList;
			}
			catch
			{
				// A missing operator, an empty value, an unknown property or a failed conversion
				// gives an empty list, so no rows are shown and nothing is thrown.
				return new List<T>();
			}
		}

		private PropertyDescriptor FindProperty(string propName)
		{
			// Property names must match exactly, including case.
			foreach(PropertyDescriptor prop in TypeDescriptor.GetProperties(typeof(T)))
				if (prop.Name == propName)
					return prop;
			return null;
		}

		public void ApplySort(ListSortDescriptionCollection sorts)
		{
			throw new NotSupportedException();
		}
	
		public string Filter
		{
			get	{ return filter; }
			set
			{ 
				// With no filter active, a null or empty value makes SaveData copy and RestoreData
				// restore at once, leaving the list unchanged.
				filter = value;
				SaveData();
				if (string.IsNullOrEmpty(filter))
				{
					RestoreData();
				}
				else
				{
					// The filtered list replaces the working list; edits made while filtered
					// reach the saved data too, so clearing the filter keeps them.
					dataObjects = FilterData(filter, savedData);
				}
				FireListChanged(ListChangedType.Reset, 0);
			}
		}

		private void FireListChanged(ListChangedType type, int index)
		{
			// Handler exceptions are swallowed so the change itself still completes. A handler
			// that throws stops the handlers after it in the invocation list.
			if (ListChangedHandler != null)
			{
				try
				{
					ListChangedHandler(this, new ListChangedEventArgs(type, index));
				}
				catch { }
			}
		}
		private void FireAdd()
		{
			// Reports the last position, where Add puts the item.
			FireListChanged(ListChangedType.ItemAdded, Count - 1);
		}

		private void FireInsert(int index)
		{
			FireListChanged(ListChangedType.ItemAdded, index);
		}

		private void FireRemove(int index)
		{
			FireListChanged(ListChangedType.ItemDeleted, index);
		}

		public void RemoveFilter()
		{
			// Without an active filter savedData is null, so only the filter text is reset and
			// Reset is raised.
			RestoreData();
			filter = "";
			FireListChanged(ListChangedType.Reset, 0);
		}

		public ListSortDescriptionCollection SortDescriptions
		{
			get { throw new NotSupportedException(); }
		}

		public bool SupportsAdvancedSorting
		{
			get { return false; }
		}

		public bool SupportsFiltering
		{
			get { return true; }
		}

		public void RefreshItem(int index)
		{
			// Raise this after changing an item's properties in place, so bound views redraw that
			// row.
			FireListChanged(ListChangedType.ItemChanged, index);
		}
		#endregion

	}

}
