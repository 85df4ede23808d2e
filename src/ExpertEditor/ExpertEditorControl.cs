/*
 * Holds the state of a Windows Forms editing control: its line list, scroll offset, caret,
 * selection manager, margins, clipboard and suggestion popup, and exposes them mostly through
 * plain getters. The public events keep their subscribers in private multicast delegate fields,
 * which the control invokes directly when it raises them. Scrolling clamps the requested vertical
 * offset against a maximum worked out from the text buffer and the editor view. It then pushes the
 * result to the vertical scrollbar and repaints. Edit permission is decided by the selection when
 * there is one, and otherwise by the caret offset.
 */
using TELLAVEL.EditorX.Controller.ExpertView.DOM;
namespace ExpertEditor {
	[System.ComponentModel.ToolboxItem(false)]
	[System.ComponentModel.LicenseProviderAttribute(typeof(LicenseProviders.ActivationKeyProvider))]
	internal partial class ExpertEditorControl : System.Windows.Forms.Control {
		public bool IsEditingCommand;
		private int lastCaretLine;
		private EditorLine activeItem;
		private ClickHandler clickHandlers;
		private TELLAVEL.EditorX.Controller.ExpertView.Graphic.KeyEventHandler keyHandlers;
		private TELLAVEL.EditorX.Controller.ExpertView.Graphic.DialogKeyProcessor dialogKeyProcessors;
		private bool cursorHidden;
		private System.Windows.Forms.ContextMenu contextMenu;
		private System.Drawing.Point dragStartPoint;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Drawing.Point scrollOffset;
		private ExpertViewPanels.ExpertViewScrollPanel scrollPanel;
		private TELLAVEL.EditorX.Controller.ExpertView.Graphic.ExpertViewControl expertView;
		private System.Collections.Generic.List<CharPairMatching.CharPairMatcher> segments;
		private ClipboardOperations.CommandClipboard clipboard;
		private bool clearSelectionAfterKey;
		private System.Collections.Generic.List<EditorLine> items;
		private EditorView editorView;
		private DocumentView documentView;
		private App.RowMargin.RowHighlightMargin rowMargin;
		private EditorControl breakPointMargin;
		private EditorControl snapPointMargin;
		private ExpertTooltip selectionManager;
		private EditorCursor cursor;
		internal EditorLibrary.ExpertTextParser.ExpertContext EditorContext;
		private EditorControls.ExpertListBox suggestionList;
		private string currentValue;
		internal System.Drawing.Point MouseLocation;
		private bool disposed;
		private string[] resourceNames;
		private string argumentIndent;
		private string fallbackText;
		private string fileName;
		private string languageName;
		private string doubleTypeName;
		private string cultureName;
		private string booleanTypeName;
		private string dateTypeName;
		private string objectTypeName;
		private string tooltipText;
		private string errorText;
		private string statusMessage;
		private ContentChangedHandler contentChangedHandlers;
		private ActionRequestedHandler actionRequestedHandlers;
		private CommandIndexHandler commandActivated;
		private DebugBreakPointChangedHandler debugBreakPointChangedHandlers;
		private BreakPointAddedHandler breakPointAddedHandlers;
		private FocusChangedHandler focusChangedHandlers;
		private bool isAutoScrolling;
		private EditorLine redrawnMargin;
		private static System.Predicate<TextMarker> removeMarkerPredicate;
		private static System.Predicate<TextMarker> isOffsetReadOnlyPredicate;
		private static System.Predicate<TextMarker> isRangeReadOnlyPredicate;
		/// <summary>
		/// Each event accessor below adds or removes the handler on its private delegate field with
		/// += and -=. Handlers run in the order they were added, and removing a handler that was
		/// never added has no effect.
		/// </summary>
		public event ClickHandler Clicked {
			add { clickHandlers += value; }
			remove { clickHandlers -= value; }
		}
		public event TELLAVEL.EditorX.Controller.ExpertView.Graphic.KeyEventHandler KeyPressed {
			add { keyHandlers += value; }
			remove { keyHandlers -= value; }
		}
		public event TELLAVEL.EditorX.Controller.ExpertView.Graphic.DialogKeyProcessor DialogKeyProcessing {
			add { dialogKeyProcessors += value; }
			remove { dialogKeyProcessors -= value; }
		}
		public event ContentChangedHandler ContentChanged {
			add { contentChangedHandlers += value; }
			remove { contentChangedHandlers -= value; }
		}
		public event ActionRequestedHandler ActionRequested {
			add { actionRequestedHandlers += value; }
			remove { actionRequestedHandlers -= value; }
		}
		public event CommandIndexHandler CommandActivated {
			add { commandActivated += value; }
			remove { commandActivated -= value; }
		}
		public event DebugBreakPointChangedHandler DebugBreakPointChanged {
			add { debugBreakPointChangedHandlers += value; }
			remove { debugBreakPointChangedHandlers -= value; }
		}
		public event BreakPointAddedHandler BreakPointAdded {
			add { breakPointAddedHandlers += value; }
			remove { breakPointAddedHandlers -= value; }
		}
		public event FocusChangedHandler FocusChanged {
			add { focusChangedHandlers += value; }
			remove { focusChangedHandlers -= value; }
		}
		[System.ComponentModel.Browsable(false)]
		public System.Collections.Generic.IList<EditorLine> Items {
			// AsReadOnly wraps the live list rather than copying it, so callers see later inserts
			// but cannot change the list. Additions go through InsertItem.
			get { return items.AsReadOnly(); }
		}
		/// <summary>
		/// The index must lie between 0 and the current count, or List.Insert throws
		/// ArgumentOutOfRangeException. Refresh then repaints the control at once so the new line
		/// becomes visible.
		/// </summary>
		public void InsertItem(int index, EditorLine item) {
			items.Insert(index, item);
			Refresh();
		}
		public TELLAVEL.EditorX.Controller.ExpertView.Graphic.ExpertViewControl GetExpertView() {
			return expertView;
		}
		public ExpertViewPanels.ExpertViewScrollPanel GetScrollPanel() {
			return scrollPanel;
		}
		public ExpertTooltip GetSelectionManager() {
			return selectionManager;
		}
		public EditorCursor GetCaret() {
			return cursor;
		}
		public EditorView GetEditorView() {
			return editorView;
		}
		public DocumentView GetDocumentView() {
			return documentView;
		}
		public App.RowMargin.RowHighlightMargin GetRowMargin() {
			return rowMargin;
		}
		public EditorControl GetBreakPointMargin() {
			return breakPointMargin;
		}
		public EditorControl GetSnapPointMargin() {
			return snapPointMargin;
		}
		public System.Windows.Forms.ContextMenu GetContextMenu() {
			return contextMenu;
		}
		public void SetContextMenu(System.Windows.Forms.ContextMenu menu) {
			contextMenu = menu;
		}
		public System.Text.Encoding GetTextEncoding() {
			return expertView.Encoding;
		}
		public int GetMaxScrollY() {
			// Takes the visible row of the last buffer line plus one as the row count, then adds
			// two thirds of a screen so the last line can scroll up past the bottom edge. Integer
			// division applies: with the last line on row 99, 30 visible lines and a line height
			// of 15, this gives (99 + 1 + 20) * 15 = 1800 pixels.
			return (Context.GetVisibleRow(Context.GetLineCount() - 1) + 1 + GetEditorView().GetVisibleLineCount() * 2 / 3) * GetEditorView().GetLineHeight();
		}
		public System.Drawing.Point GetScrollPosition() {
			return scrollOffset;
		}
		public void SetScrollPosition(System.Drawing.Point position) {
			// X is passed through unchanged, and Y is clamped to the range from 0 to
			// GetMaxScrollY. With a maximum of 1800, a request for -40 becomes 0 and a request for
			// 2500 becomes 1800.
			var val = new System.Drawing.Point(position.X, System.Math.Min(GetMaxScrollY(), System.Math.Max(0, position.Y)));
			// The scrollbar update and invalidation happen only when the clamped offset actually
			// differs, which avoids redundant full repaints. The caret repaint after the block
			// runs in every case.
			if (scrollOffset != val) {
				scrollOffset = val;
				scrollPanel.GetVerticalScroll().Value = scrollOffset.Y;
				Invalidate();
			}
			cursor.Repaint();
		}
		public bool CanEdit() {
			// Returns false before the selection is touched when the scroll panel does not
			// exist.
			if (scrollPanel == null)
				return false;
			else if (GetSelectionManager().HasSelection())
				return !GetSelectionManager().IsSelectionReadOnly();
			else
				return !IsOffsetReadOnly(GetCaret().GetPosition());
		}
		public bool GetClearSelectionAfterKey() {
			return clearSelectionAfterKey;
		}
		public void SetClearSelectionAfterKey(bool value) {
			clearSelectionAfterKey = value;
		}
		[System.ComponentModel.Browsable(false)]
		public TextBuffer Context {
			// Returns the buffer held by the expert view. GetMaxScrollY and CanEdit reach the
			// buffer through this property.
			get { return expertView.expertAreaDocument; }
		}
		public ClipboardOperations.CommandClipboard GetClipboard() {
			return clipboard;
		}
		public TextRenderer GetTextRenderer() {
			return expertView.markerPaint;
		}
		public bool GetPopupVisible() {
			// A missing suggestion list is reported as hidden.
			if (suggestionList == null)
				return false;
			else
				return suggestionList.Visible;
		}
		public void SetPopupVisible(bool visible) {
			// With no suggestion list this call does nothing, so GetPopupVisible keeps returning
			// false.
			if (suggestionList != null)
				suggestionList.Visible = visible;
		}
	}
}
