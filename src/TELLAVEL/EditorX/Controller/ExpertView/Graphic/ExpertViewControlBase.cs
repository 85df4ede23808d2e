/*
 * Holds what every expert view shares: the document, the renderer for markers, the tab and
 * encoding settings, an update nesting count, and the table that maps key chords to editor
 * handlers. The constructor makes the renderer from the current Font and fills the key table once.
 * A derived view supplies the active pane and OptionsChanged. The snap bar and font setters call
 * OptionsChanged only once a pane exists. GetKeyHandler looks a chord up in the bindings made by
 * BindKeys.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using App.Editor.Actions;
using BlockRestore;
using CaretRestore;
using ClipboardRestore;
using CommentRestore;
using CompletionRestore;
using Editor.Actions.Backspace;
using Editor.Actions.Delete;
using Editor.Actions.DeleteBackward;
using Editor.Actions.DeleteForward;
using Editor.Actions.DeleteLine;
using Editor.Actions.DeleteToLineEnd;
using Editor.Actions.InsertNewLine;
using Editor.Actions.InvokeSuggestion;
using Editor.Actions.MarkCurrentLine;
using Editor.Actions.Redo;
using Editor.Actions.SelectPageUp;
using Editor.Actions.ToggleCaretMode;
using Editor.Actions.Undo;
using Editor.Commands.LineEnd;
using Editor.Commands.Normalize;
using Editor.Commands.Reset;
using Editor.Commands.Toggle;
using Editor.Handlers.LineExtender;
using Editor.Handlers.SelectionAnchor;
using Editor.Handlers.SelectionClear;
using Editor.Handlers.SelectionRange;
using Editor.Handlers.WordAnchor;
using Editor.Handlers.WordGuard;
using Editor.Handlers.WordRange;
using Editor.Handlers.WordTracker;
using ExpertViewPanels;
using FormHandlers;
using KeyboardShortcuts;
using SelectionRestore;
using TELLAVEL.EditorX.Controller.ExpertView.DOM;
using Editor.Actions.Copy;
using Editor.Actions.Cut;
using Editor.Actions.Paste;
using Editor.Actions.SelectPageDown;

namespace TELLAVEL.EditorX.Controller.ExpertView.Graphic
{
    /// <summary>
    /// The base of the expert view: the document and the options it shows, update nesting,
    /// and the key table that maps a key chord to the editor action bound to it.
    /// </summary>
    [ToolboxItem(false)]
    public abstract class ExpertViewControlBase : UserControl
    {
        /// <summary>
        /// The document the panes show; the derived view assigns it, and IsReadOnly reads and
        /// writes it, so that property needs it set first.
        /// </summary>
        internal TextBuffer expertAreaDocument;
        /// <summary>
        /// Shared by the panes for drawing markers; OnFontChanged keeps its font in step with the
        /// control's Font.
        /// </summary>
        internal TextRenderer markerPaint;
        /// <summary>
        /// Depth of nested BeginUpdate calls; EndUpdate clamps it so it never goes below zero.
        /// </summary>
        private int updateLevel;
        private int tabIndent = 4;
        private Encoding encoding = Encoding.UTF8;
        /// <summary>
        /// Each chord maps to at most one handler; binding a chord again replaces the handler it
        /// had.
        /// </summary>
        private readonly Dictionary<Keys, IKeyHandler> keyTable = new Dictionary<Keys, IKeyHandler>();

        /// <summary>Debug markers of the CF kinds are drawn on their lines only while this is set.</summary>
        public bool IsDebugMarkerVisible { get; set; }

        private bool snapBarVisible;
        /// <summary>Shows or hides the snap point margin of the panes.</summary>
        public bool IsSnapBarVisible
        {
            get { return snapBarVisible; }
            set
            {
                snapBarVisible = value;
                // Before the derived view has made its first pane, only the value is stored;
                // OptionsChanged picks it up once it runs.
                if (ActiveExpertAreaControl != null)
                    OptionsChanged();
            }
        }

        protected ExpertViewControlBase()
        {
            // Runs before the derived constructor body, so the renderer starts with the Font the
            // control has at that point.
            markerPaint = new TextRenderer(Font);
            BindKeys();
        }

        [Browsable(false)]
        public int TabIndent
        {
            get { return tabIndent; }
            set { tabIndent = value; }
        }

        [Browsable(false)]
        public Encoding Encoding
        {
            get { return encoding; }
            set { encoding = value; }
        }

        [Browsable(false)]
        public bool IsReadOnly
        {
            // The read-only state lives in the document, not in this control, so every view of the
            // same document shares it.
            get { return expertAreaDocument.IsReadOnly(); }
            set { expertAreaDocument.SetReadOnly(value); }
        }

        /// <summary>
        /// Null until the derived view has created its first pane; the setters here test it before
        /// calling OptionsChanged.
        /// </summary>
        internal abstract ExpertViewScrollPanel ActiveExpertAreaControl { get; }

        public abstract void OptionsChanged();

        [Browsable(false)]
        public bool IsInUpdate
        {
            get { return updateLevel > 0; }
        }

        public void BeginUpdate()
        {
            ++updateLevel;
        }

        public virtual void EndUpdate()
        {
            // An unmatched EndUpdate leaves the count at 0 rather than going negative. For
            // example, Begin, End, End gives 1, 0, 0, and a following BeginUpdate again makes
            // IsInUpdate true.
            updateLevel = Math.Max(0, updateLevel - 1);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // The renderer gets the new font before OptionsChanged runs, so the panes are
            // refreshed with the new font.
            markerPaint.SetFont(Font);
            if (ActiveExpertAreaControl != null)
                OptionsChanged();
        }

        /// <summary>The action bound to a key chord, or null when the key is not an editor key.</summary>
        internal IKeyHandler GetKeyHandler(Keys keyData)
        {
            IKeyHandler handler;
            // An unbound chord gives null, for example Keys.F3 in this table, which lets the
            // caller handle the key itself.
            return keyTable.TryGetValue(keyData, out handler) ? handler : null;
        }

        private void Bind(IKeyHandler handler, params Keys[] keys)
        {
            // The handler keeps every chord it was bound with, so one bound twice, such as
            // Control+C and Control+Insert, reports both.
            handler.Keys = keys;
            foreach (Keys key in keys)
                keyTable[key] = handler;
        }

        /// <summary>
        /// The default bindings. Each action's body says what it does: caret moves, their
        /// Shift forms extend the selection from where the caret was, the Ctrl forms move by word,
        /// document or scroll a line.
        /// </summary>
        private void BindKeys()
        {
            // Modifier flags are OR-ed into the key code, so Keys.Shift | Keys.Left is a different
            // key in the table from Keys.Left, and each combination needs its own entry.
            Bind(new CaretLeftAction(), Keys.Left);
            Bind(new SelectionRestoreAction(), Keys.Shift | Keys.Left);
            Bind(new CaretHomeAction(), Keys.Control | Keys.Left);
            Bind(new CommentRestoreAction(), Keys.Control | Keys.Shift | Keys.Left);
            Bind(new CaretRightAction(), Keys.Right);
            Bind(new CaretRestoreAction(), Keys.Shift | Keys.Right);
            Bind(new CaretEndAction(), Keys.Control | Keys.Right);
            Bind(new ClipboardRestoreAction(), Keys.Control | Keys.Shift | Keys.Right);
            Bind(new CaretUpAction(), Keys.Up);
            Bind(new BlockRestoreAction(), Keys.Shift | Keys.Up);
            Bind(new PageUpAction(), Keys.Control | Keys.Up);
            Bind(new CaretDownAction(), Keys.Down);
            Bind(new CompletionRestoreAction(), Keys.Shift | Keys.Down);
            Bind(new PageDownAction(), Keys.Control | Keys.Down);

            Bind(new ToggleColumnCommand(), Keys.Home);
            Bind(new SelectionAnchorKeeper(), Keys.Shift | Keys.Home);
            Bind(new ResetCursorCommand(), Keys.Control | Keys.Home);
            Bind(new WordAnchorSelector(), Keys.Control | Keys.Shift | Keys.Home);
            Bind(new MoveToLineEndCommand(), Keys.End);
            Bind(new SelectionRangeKeeper(), Keys.Shift | Keys.End);
            Bind(new NormalizeCursorCommand(), Keys.Control | Keys.End);
            Bind(new WordSelectionTracker(), Keys.Control | Keys.Shift | Keys.End);

            Bind(new SelectPageUpAction(), Keys.PageUp);
            Bind(new WordRangeSelector(), Keys.Shift | Keys.PageUp);
            Bind(new SelectPageDownAction(), Keys.PageDown);
            Bind(new WordSelectionGuard(), Keys.Shift | Keys.PageDown);

            Bind(new ToggleCaretModeAction(), Keys.Insert);
            Bind(new DeleteActionBase(), Keys.Delete);
            Bind(new DeleteForwardAction(), Keys.Control | Keys.Delete);
            Bind(new BackspaceAction(), Keys.Back);
            Bind(new DeleteBackwardAction(), Keys.Control | Keys.Back);
            Bind(new DeleteLineAction(), Keys.Control | Keys.D);
            Bind(new DeleteToLineEndAction(), Keys.Control | Keys.Shift | Keys.D);
            Bind(new InsertNewLineAction(), Keys.Return);
            Bind(new UndoAction(), Keys.Control | Keys.Z);
            Bind(new RedoAction(), Keys.Control | Keys.Y);

            // Each of these three handlers is bound to two chords; either chord looks up the same
            // handler instance.
            Bind(new ToggleEditAction(), Keys.Control | Keys.C, Keys.Control | Keys.Insert);
            Bind(new CommitEditAction(), Keys.Control | Keys.X, Keys.Shift | Keys.Delete);
            Bind(new GuardedEditAction(), Keys.Control | Keys.V, Keys.Shift | Keys.Insert);
            Bind(new SelectionLineExtender(), Keys.Control | Keys.A);
            Bind(new SelectionClearer(), Keys.Escape);

            Bind(new MarkCurrentLineAction(), Keys.F2);
            Bind(new InvokeSuggestionAction(), Keys.Control | Keys.Space);
            Bind(new FloatingFormHandler(), Keys.Control | Keys.F);
        }
    }
}
