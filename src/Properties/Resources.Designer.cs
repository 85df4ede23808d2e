namespace TELLAVEL.EditorX.Controller.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("TA.EditorX.Controller.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to TA.EditorX.Controller.HideSecondSheetPanel.png.
        /// </summary>
        internal static string HideSecondSheetPanel {
            get {
                return ResourceManager.GetString("HideSecondSheetPanel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to A breakpoint cannot be set on this command..
        /// </summary>
        internal static string Msg_InvalidCommandForBreakPoint {
            get {
                return ResourceManager.GetString("Msg_InvalidCommandForBreakPoint", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This command cannot be edited..
        /// </summary>
        internal static string Msg_NotEditableCommands {
            get {
                return ResourceManager.GetString("Msg_NotEditableCommands", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to A snap point cannot be set on this command..
        /// </summary>
        internal static string Msg_SetSnapPoint {
            get {
                return ResourceManager.GetString("Msg_SetSnapPoint", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to A task with the same name is already open. Please choose another name..
        /// </summary>
        internal static string Msg_TaskWithSameNameAlreadyOpen {
            get {
                return ResourceManager.GetString("Msg_TaskWithSameNameAlreadyOpen", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The operation was cancelled by the user..
        /// </summary>
        internal static string Msg_UserAbortedOperation {
            get {
                return ResourceManager.GetString("Msg_UserAbortedOperation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to TA.EditorX.Controller.NormalView.png.
        /// </summary>
        internal static string NormalView {
            get {
                return ResourceManager.GetString("NormalView", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to TA.EditorX.Controller.TABlueBanner.png.
        /// </summary>
        internal static string TABlueBanner {
            get {
                return ResourceManager.GetString("TABlueBanner", resourceCulture);
            }
        }
    }
}
