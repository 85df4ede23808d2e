using System;
using System.ComponentModel;
using LicenseProviders;

namespace StyleErrors
{
    /// <summary>
    /// Exception raised by the editor styles.
    /// </summary>
    [Serializable]
    [LicenseProvider(typeof(ActivationKeyProvider))]
    internal class StyleException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StyleException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public StyleException(string message) : base(message) { }

        /// <summary>
        /// Validation runs on first use of the type, so constructing this exception without a
        /// licence fails with TypeInitializationException.
        /// </summary>
        static StyleException()
        {
            LicenseManager.Validate(typeof(StyleException));
        }
    }
}
