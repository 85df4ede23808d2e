/*
 * Automation interfaces for the expert editor. The first declares CCEvent and line-level
 * notifications for run-from-step, enable, disable, and adding or removing breakpoints and snap
 * points. The second declares properties and commands such as compile, indent, clear, save,
 * clipboard operations and debug-line indication.
 */
using System.Windows.Forms;
using System.Runtime.InteropServices;
namespace TELLAVEL.EditorX.Controller.ExpertView.Graphic
{
	public interface IExpertEditorControl1
	{
		
		/// <summary>
		/// DispId fixes each member's dispatch number, so reordering members leaves them unchanged
		/// but editing a number changes the contract.
		/// </summary>
		[DispId(1)]
		void CCEvent(string functionName, string parameterName, string requestedDataType);
		[DispId(2)]
		void OnRunFromStep(int lineNumber);
		[DispId(3)]
		void OnEnableLine(int lineNumber);
		[DispId(4)]
		void OnDisableLine(int lineNumber);
		[DispId(5)]
		void OnAddBreakPoint(int lineNumber);
		[DispId(6)]
		void OnRemoveBreakPoint(int lineNumber);
		[DispId(7)]
		void OnAddSnapPoint(int lineNumber);
		[DispId(8)]
		void OnRemoveSnapPoint(int lineNumber);
	}

	public interface IExpertEditorControl2
	{
		/// <summary>
		/// Dispatch ids are per interface, so 2 here does not clash with OnRunFromStep's 2 in
		/// IExpertEditorControl1.
		/// </summary>
		[DispId(2)]
		bool ValidSyntax { get ; }
		[DispId(5)]
		bool SetDebugMode { get; set; }
		[DispId(11)]
		bool Compile();
		[DispId(12)]
		void AutoIndenting();
		[DispId(13)]
		void Clear();
		[DispId(14)]
		void SaveAsText(string SaveAsFilePath);
		[DispId(15)]
		void Delete();
		[DispId(16)]
		void Copy();
		[DispId(17)]
		void Paste();
		[DispId(18)]
		void DebugLineIndicate(int lineNumber);
	}
}
