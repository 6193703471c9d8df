using System;
using System.Collections;
using System.Threading;

	namespace GlassLib
	{
		/// <summary>
		/// Represents a collection of <see cref="GlassBarItem"/> objects.
		/// </summary>
		[Serializable]
		public class GlassBarItemCollection
			: CollectionBase
		{

		#region State Management

			/// <summary>
			/// The <see cref="GlassBar"/> that owns this collection.
			/// </summary>
			private GlassBar m_gbOwner;

			/// <summary>
			/// Test collection only - many of the members a normally could not be called.
			/// </summary>
			private Boolean m_fTest;

			/// <summary>
			/// Initializes a new instance of the GlassBarItemCollection class.
			/// </summary>
			/// <param name="own">The <see cref="GlassBar"/> that owns this collection.</param>
			public GlassBarItemCollection(GlassBar own)
			{
				// A null owner makes this a test collection: items keep their Owner, nothing is
				// invalidated, and Clear throws.
				m_gbOwner = own;
				m_fTest = (m_gbOwner == null);
			}

		#endregion			
									
			/// <summary>
			/// Gets or sets a <see cref="GlassBarItem"/> by its index.
			/// </summary>
			public GlassBarItem this[int index]
			{
				// On an empty collection any index returns null. On a non-empty one, an
				// out-of-range index throws.
				get { return (List.Count > 0 ? List[index] as GlassBarItem : null); }
				// Assigning the same reference does nothing. Otherwise OnSetComplete moves the
				// Owner from the replaced item to the new one and repaints.
				set { 
					// If we're not the same...
					if (List[index] != value)
					{
						// Change.
						List[index] = value;

						// Inform that we have.
						AlertChanged();
					}
				}
			}

			/// <summary>
			/// Appends an item.
			/// </summary>
			/// <param name="item">The new <see cref="GlassBarItem"/> to add.</param>
			public Int32 Add(GlassBarItem item)
			{
				// Make sure we have an item.
				if (item == null)
					throw new ArgumentNullException("item");

				// Add.
				return List.Add(item);
			}

			/// <summary>
			/// Appends a range of items to this collection.
			/// </summary>
			/// <param name="items">An array of <see cref="GlassBarItem"/> objects to add.</param>
			public void AddRange(GlassBarItem[] items)
			{
				// Collection lock.
				Monitor.Enter(List.SyncRoot);

				// The lock is held across all adds, and each Add repaints through
				// OnInsertComplete. A null entry throws part-way through, and the items before it
				// stay added.
				try {
					// For each....
					foreach(GlassBarItem item in items)
					{
						// Add.
						Add(item);
					}
				} finally {
				
					// Collection release.
					Monitor.Exit(List.SyncRoot);
				}

				// Inform that we've changed.
				AlertChanged();
			}

			/// <summary>
			/// Inserts an item at a given index.
			/// </summary>
			/// <param name="item">The item to insert.</param>
			/// <param name="index">The index to insert the item at.</param>
			public void Insert(GlassBarItem item, Int32 index)
			{
				// Insert.
				List.Insert(index, item);
			}

			/// <summary>
			/// Removes an item
			/// </summary>
			/// <param name="item">The item to remove.</param>
			public void Remove(GlassBarItem item)
			{
				// Remove.
				List.Remove(item);
			}

			/// <summary>
			/// Clears all items in this collection.
			/// </summary>
			public new void Clear()
			{
				// Update.
				m_gbOwner.BeginUpdate();

				// Disown, as Remove does.
				foreach (GlassBarItem item in List)
					item.Owner = null;

				// Clear.
				List.Clear();

				// Resume.
				m_gbOwner.EndUpdate();
			}

			/// <summary>
			/// Gets the index of an item.
			/// </summary>
			/// <param name="item">The item to get the index of.</param>
			public Int32 IndexOf(GlassBarItem item)
			{
				// Return.
				return List.IndexOf(item);
			}

			/// <summary>
			/// Called when a new item has been inserted to the collection.
			/// </summary>
			protected override void OnInsertComplete(int index, object value)
			{
				// Do base.
				base.OnInsertComplete (index, value);

				// If this isn't a test rig...
				if (!m_fTest)
					// Set owner.
					((GlassBarItem)value).Owner = m_gbOwner;
				
				// Inform that we've changed.
				AlertChanged();
			}

			/// <summary>
			/// Called when an item has been removed.
			/// </summary>
			protected override void OnRemoveComplete(int index, object value)
			{
				// Do base.
				base.OnRemoveComplete (index, value);
				
				// If this isn't a test rig...
				if (!m_fTest)
					// Disown.
					((GlassBarItem)value).Owner = null;

				// Inform that we've changed.
				AlertChanged();
			}
			
			/// <summary>
			/// Called when the collection has been cleared.
			/// </summary>
			protected override void OnClearComplete()
			{
				// Do base.
				base.OnClearComplete ();

				// Inform that we've changed.
				AlertChanged();
			}

			/// <summary>
			/// Called when an item in the collection has been modified.
			/// </summary>
			protected override void OnSetComplete(Int32 index, Object oldValue, Object newValue)
			{
				// Do base.
				base.OnSetComplete (index, oldValue, newValue);

				// If this isn't a test rig...
				if (!m_fTest)
				{
					// Disown the old item and own the new one.
					((GlassBarItem)oldValue).Owner = null;
					((GlassBarItem)newValue).Owner = m_gbOwner;
				}
					
				// Inform that we've changed.
				AlertChanged();
			}

			/// <summary>
			/// Only invalidates the owner; no event is raised.
			/// </summary>
			private void AlertChanged()
			{
				// If we literally have an owner...
				if (m_gbOwner != null)
					// Hit it.
					m_gbOwner.Invalidate();
			}
		}
	}
