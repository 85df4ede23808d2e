using Automation.Core.TaskModel.CommandModel;

namespace TELLAVEL.SMARTRecording
{
    /// <summary>Works on a command recorded by the smart recorder.</summary>
    public class SMARTRecorderCommand
    {
        public const string BrowserTypeParameter = "BrowserType";
        public const string DefaultBrowser = "Internet Explorer";

        public ICommand MyCommand { get; set; }

        /// <summary>
        /// Gives the command the browser it was recorded in when it names none: commands recorded
        /// before the recorder worked across browsers were recorded in the default browser.
        /// </summary>
        public void SetBrowserType()
        {
            object browser = MyCommand.GetParameter(BrowserTypeParameter);
            if (browser == null || browser.ToString().Trim().Length == 0)
                MyCommand.SetParameter(BrowserTypeParameter, DefaultBrowser);
        }
    }
}
