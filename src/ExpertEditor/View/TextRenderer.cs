using System.Drawing;
using System.Drawing.Text;
using ExpertEditor;
using TELLAVEL.EditorX.Controller.ExpertView.DOM;

/// <summary>
/// The options of the expert editor, shared by the control, its panes and the document
/// (TextBuffer.GetOptions()). It lives in the global namespace so that it is not confused with
/// System.Windows.Forms.TextRenderer in the files that import Windows Forms.
/// </summary>
internal class TextRenderer
{
    private FontProvider fontProvider;
    private bool debugMode;
    private bool allowCaretBeyondLineEnd;
    private bool hideCursorWhileTyping;
    private bool designMode;
    private bool rulerVisible;
    private bool wheelReversed;
    private bool zoomEnabled = true;
    private bool rowMarginVisible;
    private bool highlightLines;
    private bool wholeLineDelete = true;
    private ExpertModes mode = ExpertModes.ModeNameEditMode;
    private BracketMatchingStyle bracketMatching = BracketMatchingStyle.After;
    private TextRenderingHint renderingHint = TextRenderingHint.SystemDefault;

    public TextRenderer(Font font)
    {
        fontProvider = new FontProvider(font);
    }

    public FontProvider GetFontProvider() { return fontProvider; }
    public Font GetFont() { return fontProvider.GetRegularFont(); }
    public void SetFont(Font font) { fontProvider.SetFont(font); }

    /// <summary>In debug mode undo and redo are refused and the debug line can be drawn.</summary>
    public bool IsInDebugMode() { return debugMode; }
    public void SetDebugMode(bool value) { debugMode = value; }

    public bool AllowCaretBeyondLineEnd() { return allowCaretBeyondLineEnd; }
    public bool HideCursorWhileTyping() { return hideCursorWhileTyping; }
    /// <summary>Design mode makes the read-only markers block edits.</summary>
    public bool IsDesignMode() { return designMode; }
    public bool IsRulerVisible() { return rulerVisible; }
    public bool IsWheelReversed() { return wheelReversed; }
    public bool IsZoomEnabled() { return zoomEnabled; }
    /// <summary>Shows the row margin (RowHighlightMargin).</summary>
    public bool IsRowMarginVisible() { return rowMarginVisible; }
    public bool GetHighlightLines() { return highlightLines; }
    /// <summary>Cut and copy without a selection take the whole caret line.</summary>
    public bool IsWholeLineDelete() { return wholeLineDelete; }
    /// <summary>The selection mode, in which typed or inserted text replaces the selection.</summary>
    public ExpertModes GetMode() { return mode; }
    /// <summary>Whether the bracket before or after the caret is matched.</summary>
    public BracketMatchingStyle GetBracketMatchingStyle() { return bracketMatching; }
    public TextRenderingHint GetRenderingHint() { return renderingHint; }
}

namespace ExpertEditor
{
    internal enum ExpertModes
    {
        /// <summary>The usual mode (0): text typed or inserted over a selection replaces it.</summary>
        ModeNameEditMode
    }
}
