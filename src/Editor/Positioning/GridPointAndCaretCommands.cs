/*
 * Moves the editor caret in response to shortcut keys: toggling between column zero and a line's
 * indentation, jumping to the document origin, jumping to the end of the current line, and
 * re-deriving line and column from the caret's absolute offset. Each command reads the caret,
 * works out a target location and, only when it differs from the current one, calls SetPosition
 * and then MoveCursorRight. Every type validates its license in a static constructor, and every
 * instance constructor first calls eeHNtVvk9QckvG9S2DK.ComponentInitializer.Initialize.
 */
using Editor.Positioning;
using Editor.Commands.Toggle;
using Editor.Commands.Reset;
using Editor.Commands.LineEnd;
using Editor.Commands.Normalize;
namespace Editor.Positioning
{
    /// <summary>
    /// Holds a point whose stored coordinates are one greater than the ones passed in, so fields
    /// read as one-based when callers supply zero-based values.
    /// </summary>
    [System.ComponentModel.LicenseProviderAttribute(typeof(LicenseProviders.ActivationKeyProvider))]
    internal class GridPoint
    {
        public int Column;
        public int Row;
        public GridPoint(int column, int row)
        {
            {
                eeHNtVvk9QckvG9S2DK.ComponentInitializer.Initialize();
                // For example, new GridPoint(0, 0) stores Column 1 and Row 1; the fields stay
                // public and writable afterwards.
                Column = column + 1;
                Row = row + 1;
            }
        }
        /// <summary>
        /// LicenseManager.Validate throws a LicenseException when no valid license is granted, so
        /// the type then fails to initialize and cannot be used.
        /// </summary>
        static GridPoint()
        {
            System.ComponentModel.LicenseManager.Validate(typeof(GridPoint));
        }
    }
}
namespace Editor.Commands.Toggle
{
    [System.ComponentModel.LicenseProviderAttribute(typeof(LicenseProviders.ActivationKeyProvider))]
    internal class ToggleColumnCommand : ShortcutHandlers.ShortcutHandlerBase
    {
        public override void HandleKeyPress(ExpertEditor.ExpertEditorControl editor)
        {
            // The whole command is skipped when this check with 1556 returns true.
            if (!AppResources.ModuleLoader.ValidatePayload(1556))
            {
                App.Editor.Sections.TextSection section;
                TELLAVEL.EditorX.Controller.WordLocation location = editor.GetCaret().GetCurrentLocation();
                bool repeat = false;
                do
                {
                    section = editor.Context.GetLine(location.Y);
                    // On a blank line the caret alternates between column zero and the line's
                    // length. If the length is zero, the location is unchanged and no move
                    // happens.
                    if (EditorLibrary.ExpertTextParser.IsBlankAt(editor.Context, location.Y))
                    {
                        if (location.X != 0)
                        {
                            location.X = 0;
                        }
                        else
                        {
                            location.X = section.GetLength();
                        }
                    }
                    else
                    {
                        // Indent is the distance from the line's start offset to its first
                        // non-blank character. With the line at offset 100 and the first non-blank
                        // at 104, the indent is 4, so presses alternate the caret between columns
                        // 4 and 0.
                        int firstNonBlank = EditorLibrary.ExpertTextParser.FindFirstNonBlank(editor.Context, section.GetOffset());
                        int indent = firstNonBlank - section.GetOffset();
                        if (location.X == indent)
                        {
                            location.X = 0;
                        }
                        else
                        {
                            location.X = indent;
                        }
                    }
                }
                while (repeat);
                // Comparing against the live caret avoids a redundant SetPosition and
                // MoveCursorRight when the toggle lands on the same spot, for instance when the
                // indent is 0 and the caret is already at column 0.
                if (location != editor.GetCaret().GetCurrentLocation())
                {
                    editor.GetCaret().SetPosition(location);
                    editor.MoveCursorRight();
                }
            }
        }
        public ToggleColumnCommand()
        {
            {
                eeHNtVvk9QckvG9S2DK.ComponentInitializer.Initialize();
            }
        }
        static ToggleColumnCommand()
        {
            System.ComponentModel.LicenseManager.Validate(typeof(ToggleColumnCommand));
        }
    }
}
namespace Editor.Commands.Reset
{
    [System.ComponentModel.LicenseProviderAttribute(typeof(LicenseProviders.ActivationKeyProvider))]
    internal class ResetCursorCommand : ShortcutHandlers.ShortcutHandlerBase
    {
        public override void HandleKeyPress(ExpertEditor.ExpertEditorControl editor)
        {
            if (editor.GetCaret().GetColumn() != 0 || editor.GetCaret().GetLine() != 0)
            {
                editor.GetCaret().SetPosition(new TELLAVEL.EditorX.Controller.WordLocation(0, 0));
                editor.MoveCursorRight();
            }
        }
        public ResetCursorCommand()
        {
            {
                eeHNtVvk9QckvG9S2DK.ComponentInitializer.Initialize();
            }
        }
        static ResetCursorCommand()
        {
            System.ComponentModel.LicenseManager.Validate(typeof(ResetCursorCommand));
        }
    }
}
namespace Editor.Commands.LineEnd
{
    [System.ComponentModel.LicenseProviderAttribute(typeof(LicenseProviders.ActivationKeyProvider))]
    internal class MoveToLineEndCommand : ShortcutHandlers.ShortcutHandlerBase
    {
        public override void HandleKeyPress(ExpertEditor.ExpertEditorControl editor)
        {
            App.Editor.Sections.TextSection section;
            TELLAVEL.EditorX.Controller.WordLocation location = editor.GetCaret().GetCurrentLocation();
            bool repeat = false;
            do
            {
                section = editor.Context.GetLine(location.Y);
                // The line length is used as the column, placing the caret after the last
                // character. On an empty line this is column 0.
                location.X = section.GetLength();
            }
            while (repeat);
            if (location != editor.GetCaret().GetCurrentLocation())
            {
                editor.GetCaret().SetPosition(location);
                editor.MoveCursorRight();
            }
        }
        public MoveToLineEndCommand()
        {
            {
                eeHNtVvk9QckvG9S2DK.ComponentInitializer.Initialize();
            }
        }
        static MoveToLineEndCommand()
        {
            System.ComponentModel.LicenseManager.Validate(typeof(MoveToLineEndCommand));
        }
    }
}
namespace Editor.Commands.Normalize
{
    [System.ComponentModel.LicenseProviderAttribute(typeof(LicenseProviders.ActivationKeyProvider))]
    internal class NormalizeCursorCommand : ShortcutHandlers.ShortcutHandlerBase
    {
        public override void HandleKeyPress(ExpertEditor.ExpertEditorControl editor)
        {
            // Converts the caret's absolute offset back into a line and column through the
            // context. When the caret's stored location disagrees with that result, the stored
            // location is replaced by it.
            TELLAVEL.EditorX.Controller.WordLocation location = editor.Context.OffsetToLocation(editor.GetCaret().GetPosition());
            if (editor.GetCaret().GetCurrentLocation() != location)
            {
                editor.GetCaret().SetPosition(location);
                editor.MoveCursorRight();
            }
        }
        public NormalizeCursorCommand()
        {
            {
                eeHNtVvk9QckvG9S2DK.ComponentInitializer.Initialize();
            }
        }
        static NormalizeCursorCommand()
        {
            System.ComponentModel.LicenseManager.Validate(typeof(NormalizeCursorCommand));
        }
    }
}
