using System;
using System.Drawing;
using System.Windows.Forms;
using Editor.Positioning;
using ExpertViewPanels;

namespace TELLAVEL.EditorX.Controller.ExpertView.Graphic
{
    public delegate void CCEventHandler(string functionName, string parameterName, string requestedDataType);
    public delegate void OnRunFromStepHandler(int lineNumber);
    public delegate void OnEnableLineHandler(int lineNumber);
    public delegate void OnDisableLineHandler(int lineNumber);
    public delegate void OnAddBreakPointHandler(int lineNumber);
    public delegate void OnRemoveBreakPointHandler(int lineNumber);
    public delegate void OnAddSnapPointHandler(int lineNumber);
    public delegate void OnRemoveSnapPointHandler(int lineNumber);
    /// <summary>Raised with the zero-based line of the error double-clicked in the output window.</summary>
    public delegate void OnDoubleClickErrorHandler(int line);
    internal delegate void CursorPositionChangedHandler(GridPoint position);
    /// <summary>Offered a typed character first; true means it was handled.</summary>
    internal delegate bool KeyEventHandler(char c);
    /// <summary>Offered a dialog key first; true means it was handled.</summary>
    internal delegate bool DialogKeyProcessor(Keys keyData);

    public partial class ExpertViewControl
    {
        public delegate void TaskUpdate(TaskActions action);

        /// <summary>
        /// Builds the view: the document with its services, the first pane, the row/column
        /// status bar and the output window that lists the errors.
        /// </summary>
        public ExpertViewControl()
        {
            SetStyle(ControlStyles.ContainerControl, true);
            expertAreaDocument = GetInternalExpertEditorView();
            expertAreaDocument.SetOptions(markerPaint);
            // The text is highlighted with the syntax mode the assembly ships.
            foreach (TELLAVEL.EditorX.Controller.ExpertView.DOM.SyntaxMode mode in new XmlResources.XmlResourceCatalog().Entries)
                SetHighlighting(mode.Name);

            expertAreaPanel = new Panel();
            expertAreaPanel.Dock = DockStyle.Fill;
            expertAreaControl1 = new ExpertViewScrollPanel(this);
            expertAreaControl1.Dock = DockStyle.Fill;
            activeExpertAreaControl = expertAreaControl1;
            expertAreaControl1.GetEditor().GotFocus += new EventHandler(expertAreaControl1_GotFocus);
            expertAreaPanel.Controls.Add(expertAreaControl1);
            InitializeExpertAreaControl(expertAreaControl1);

            outputWindow = new OutputWindow();
            outputWindow.Dock = DockStyle.Bottom;
            outputWindow.SetErrorReport(expertAreaDocument);
            outputWindow.OnDoubleClickError += new OnDoubleClickErrorHandler(MovedCaretToRowPos);

            StatusbarRowColVisible();
            expertViewStatusBar.Dock = DockStyle.Bottom;

            Controls.Add(expertAreaPanel);
            Controls.Add(outputWindow);
            Controls.Add(expertViewStatusBar);
            ResizeRedraw = true;
            expertAreaDocument.UpdateCommitted += new EventHandler(ExpertAreaDocument_UpdateCommitted);
            OptionsChanged();
        }
    }
}
