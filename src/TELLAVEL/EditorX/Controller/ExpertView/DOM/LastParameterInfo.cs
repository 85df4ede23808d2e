using System;
using System.ComponentModel;
using LicenseProviders;

namespace TELLAVEL.EditorX.Controller.ExpertView.DOM
{
    /// <summary>
    /// Contains the information regarding a particular command (command within the script and not the command model),
    /// the parameter the command takes and the value of the parameter within the script.
    /// </summary>
    [LicenseProvider(typeof(ActivationKeyProvider))]
    public class LastParameterInfo
    {
        /// <summary>
        /// Holds the information whether the event is already raised or not
        /// </summary>
        public Boolean IsEventRaised = false;
        /// <summary>
        /// The command's name
        /// </summary>
        public String CommandName;
        /// <summary>
        /// The parameter name
        /// </summary>
        public String ParameterName;
        /// <summary>
        /// The parameter value
        /// </summary>
        public String ParameterValue;
        /// <summary>
        /// The line number, in the script, the command's text is on
        /// </summary>
        public int LineNumber;
        /// <summary>
        /// The group name the command is in.
        /// </summary>
        public string GroupName;

        /// <summary>
        /// Handles leaving the parameter area.
        /// </summary>
        public delegate void OnParameterValueLeaveHandler(LastParameterInfo info);

        /// <summary>
        /// Occurs when the parameter area is left.
        /// </summary>
        public static event OnParameterValueLeaveHandler OnParameterAreaLeave;


        /// <summary>
        /// Raises the event.
        /// </summary>
        public void RaiseEvent()
        {
            // The event is static, so every instance raises to the same subscribers, and handlers
            // stay referenced until they unsubscribe. RaiseEvent leaves IsEventRaised unchanged,
            // so setting it is up to the caller.
            if (OnParameterAreaLeave != null)
            {
                // The raising instance is passed so handlers can read its command, parameter and
                // line fields.
                OnParameterAreaLeave(this);
            }
        }

        /// <summary>
        /// Licence validation runs once, before the first use of this type or its static event.
        /// </summary>
        static LastParameterInfo()
        {
            LicenseManager.Validate(typeof(LastParameterInfo));
        }
    }
}
