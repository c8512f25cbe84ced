/*
 * Keeps an undo/redo history of annotation edits for one AnnotationHelper. HistoryManager holds a
 * list of HistoryItem entries and a current Position; MoveToItem replays entries backward through
 * their Undo or forward through their Redo until the chosen entry is current, then repaints the
 * helper's panel. Each HistoryItem records one create, delete, move or change, knows how to
 * reverse or reapply it, and builds a display name from format strings. While a replay runs,
 * AddHistoryItem ignores new entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AnnotationControls.AnnotationItems;
using DevExpress.Persistent.Base;
using System.Drawing;

namespace AnnotationControls.Utils {
	internal class HistoryManager {
		/// <summary>
		/// Once the list grows past this cap, the oldest entry is dropped and Position is not
		/// advanced. For example, with 25 entries at Position 24, adding one gives 26, removes
		/// index 0, and Position 24 is again the last entry.
		/// </summary>
		public static int MaxHistoricalItems = 25;
		public event EventHandler SelectedHistoryItemChanged;
		public List<HistoryItem> history = new List<HistoryItem>();
		/// <summary>
		/// Starts at -1 for an empty list; the constructor's first entry raises it to 0.
		/// </summary>
		int position = -1;
		AnnotationHelper aHelper = null;
		/// <summary>
		/// Set only during Undo/Redo so that edits made while replaying do not become new history
		/// entries.
		/// </summary>
		bool changingHistory = false;
		public int Position {
			get { return position; }
			// The event fires on every assignment, even when the value is unchanged.
			set {
				position = value;
				if(SelectedHistoryItemChanged != null) {
					SelectedHistoryItemChanged(this, new HistoryItemChangedEventArgs { Position = position });
				}
			}
		}

		public HistoryManager(AnnotationHelper helper) {
			aHelper = helper;
			// This first entry has no Item, so its Undo and Redo do nothing; it stands for the
			// starting state.
			HistoryItem firstItem = new HistoryItem();
			AddHistoryItem(firstItem);
		}
		public void AddHistoryItem(HistoryItem item) {
			if(changingHistory) return;
			// Adding after an undo discards the redo tail. With 5 entries at Position 2, indices 4
			// and 3 are removed, the new item becomes index 3 and Position becomes 3.
			if(Position < history.Count - 1 && Position >= 0) {
				while(history.Count - 1 > Position) {
					history.RemoveAt(history.Count - 1);
				}
			}
			history.Add(item);
			if(history.Count > MaxHistoricalItems) history.RemoveAt(0);
			else Position++;
		}
		/// <summary>
		/// Drops every entry for the item and picks the new current entry by walking back from
		/// Position past consecutive entries for that item. With Position 4 and entries 4 and 3 for
		/// the item, entry 2 is kept as current; IndexOf then finds it after earlier removals shift
		/// its index.
		/// </summary>
		public void PermanentlyRemoveHistory(AnnotationItem item) {
			HistoryItem it = history[Position];
			int i = Position;
			while(i > 0 && history[i].Item == item) {
				i--;
				it = history[i];
			}
			foreach(HistoryItem hist in history.ToArray()) {
				if(hist.Item == item) history.Remove(hist);
			}
			Position = history.IndexOf(it);
		}
		public void MoveToItem(HistoryItem item) {
			int index = history.IndexOf(item);
			if(index < Position) Undo(item);
			else if(index > Position) Redo(item);
			// Position is set only after replay, because Undo and Redo count from the old
			// Position.
			Position = index;
			aHelper.aPanel.Invalidate();
		}
		private void Undo(HistoryItem item) {
			try {
				changingHistory = true;
				int index = history.IndexOf(item);
				if(index > Position) throw new InvalidOperationException("Cannot undo something that was done in the future - this should be a redo");
				// The target entry itself is not undone, so its effect stays applied. From
				// Position 5 to entry 2, entries 5, 4 and 3 are undone in that order.
				for(int i = Position; i > index; i--) {
					history[i].Undo(aHelper);
				}
			}
			finally {
				changingHistory = false;
			}
		}
		private void Redo(HistoryItem item) {
			try {
				changingHistory = true;
				int index = history.IndexOf(item);
				if(index < Position) throw new InvalidOperationException("Cannot redo something that was done in the past - this should be an undo");
				// Entries after the current one through the target are reapplied in order, the
				// target included.
				for(int i = Position + 1; i <= index; i++) {
					history[i].Redo(aHelper);
				}
			}
			finally {
				changingHistory = false;
			}
		}

	}
	/// <summary>
	/// Carries the new Position value of the manager.
	/// </summary>
	public class HistoryItemChangedEventArgs : EventArgs {
		private int position;
		public int Position {
			get { return position; }
			set { position = value; }
		}
	}
	internal class HistoryItem {
		public enum HistoryItemType { Create, Move, Change, Delete }
		/// <summary>
		/// The {Item.Name} placeholders are filled by ObjectFormatter.Format against this
		/// HistoryItem.
		/// </summary>
		public static string CreatedItemDisplayFormat = "{Item.Name} Created";
		public static string DeletedItemDisplayFormat = "{Item.Name} Deleted";
		public static string MovedItemDisplayFormat = "{Item.Name} Moved";
		public static string ColorChangedItemDisplayFormat = "{Item.Name} Changed Color";
		public static string SizeChangedItemDisplayFormat = "{Item.Name} Changed Size";
		private AnnotationItem item;
		private Point originalPoint;
		private Point destinationPoint;
		private Color originalColor;
		private Color destinationColor;
		private int originalSize;
		private int destinationSize;
		private HistoryItemType itemType;
		public AnnotationItem Item {
			get { return item; }
			set { item = value; }
		}
		public Point OriginalPoint {
			get { return originalPoint; }
			set { originalPoint = value; }
		}
		public Point DestinationPoint {
			get { return destinationPoint; }
			set { destinationPoint = value; }
		}
		public Color OriginalColor {
			get { return originalColor; }
			set { originalColor = value; }
		}
		public Color DestinationColor {
			get { return destinationColor; }
			set { destinationColor = value; }
		}
		public int OriginalSize {
			get { return originalSize; }
			set { originalSize = value; }
		}
		public int DestinationSize {
			get { return destinationSize; }
			set { destinationSize = value; }
		}
		public HistoryItemType ItemType {
			get { return itemType; }
			set { itemType = value; }
		}
		/// <summary>
		/// Filled on the first Name read, so each instance copies the static format strings as they
		/// are at that moment.
		/// </summary>
		Dictionary<HistoryItemType, string> formatstrings = new Dictionary<HistoryItemType, string>();
		private void PopulateDictionary() {
			if(formatstrings.Count == 0) {
				formatstrings.Add(HistoryItemType.Create, CreatedItemDisplayFormat);
				formatstrings.Add(HistoryItemType.Delete, DeletedItemDisplayFormat);
				formatstrings.Add(HistoryItemType.Move, MovedItemDisplayFormat);
				// Change has no fixed format; Name chooses the color or size text when it is read.
				formatstrings.Add(HistoryItemType.Change, null);
			}
		}
		public string Name {
			get {
				PopulateDictionary();
				string formatString = formatstrings[ItemType];
				// A color difference takes precedence; otherwise the change is described as a size
				// change.
				if(formatString == null && OriginalColor != DestinationColor) formatString = ColorChangedItemDisplayFormat;
				else if(formatString == null) formatString = SizeChangedItemDisplayFormat;
				return ObjectFormatter.Format(formatString, this);
			}
		}
		public void Create(AnnotationItem item) {
			Item = item;
			ItemType = HistoryItemType.Create;
		}
		public void Move(AnnotationItem item, Point start, Point end) {
			Item = item;
			OriginalPoint = start;
			DestinationPoint = end;
			ItemType = HistoryItemType.Move;
		}
		public void Change(AnnotationItem item, Color originalcolor, Color destinationcolor, int originalsize, int destinationsize) {
			Item = item;
			OriginalColor = originalcolor;
			DestinationColor = destinationcolor;
			OriginalSize = originalsize;
			DestinationSize = destinationsize;
			ItemType = HistoryItemType.Change;
		}
		public void Delete(AnnotationItem item) {
			Item = item;
			ItemType = HistoryItemType.Delete;
		}
		public void Undo(AnnotationHelper helper) {
			// The starting entry has no Item and is skipped.
			if(Item == null) return;
			switch(ItemType) {
				case HistoryItemType.Create:
					helper.RemoveAnnotationItem(Item);
					break;
				case HistoryItemType.Delete:
					helper.AddAnnotationItem(Item);
					break;
				case HistoryItemType.Move: {
						// Move takes offsets. With original (10,20) and destination (40,25), undo
						// moves by (-30,-5) and redo by (30,5).
						Item.Move(OriginalPoint.X - DestinationPoint.X, OriginalPoint.Y - DestinationPoint.Y);
						break;
					}
				case HistoryItemType.Change: {
						// Only one property is restored: the color if the colors differ, otherwise
						// the size.
						if(OriginalColor != DestinationColor) Item.AnnotationColor = OriginalColor;
						else Item.AnnotationSize = OriginalSize;
						break;
					}
			}
		}
		public void Redo(AnnotationHelper helper) {
			if(Item == null) return;
			switch(ItemType) {
				case HistoryItemType.Create:
					helper.AddAnnotationItem(Item);
					break;
				case HistoryItemType.Delete:
					helper.RemoveAnnotationItem(Item);
					break;
				case HistoryItemType.Move: {
						Item.Move(DestinationPoint.X - OriginalPoint.X, DestinationPoint.Y - OriginalPoint.Y);
						break;
					}
				case HistoryItemType.Change: {
						if(OriginalColor != DestinationColor) Item.AnnotationColor = DestinationColor;
						else Item.AnnotationSize = DestinationSize;
						break;
					}
			}
		}
	}
}
