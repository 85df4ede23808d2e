using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Automation.Core.Shared.Common;

namespace Automation.Common
{
    /// <summary>
    /// Common services the controls call: images from the library's resources, the product's
    /// title and folder, the machine's services and printers, and the edition checks.
    /// </summary>
    public static class Routines
    {
        /// <summary>Editions, lowest first.</summary>
        public enum ProductTypes
        {
            IEI,
            ARIUN,
            TUN,
        }

        /// <summary>Certificates, lowest first.</summary>
        public enum CertificateTypes
        {
            IEI,
            ARIUN,
            TUN,
        }

        /// <summary>
        /// The edition the installed licence grants. No licence is installed here, so this is
        /// always the lowest edition.
        /// </summary>
        public static ProductTypes GetProductType()
        {
            return ProductTypes.IEI;
        }

        /// <summary>
        /// The certificate of the installed licence. No licence is installed here, so this is
        /// always the lowest certificate.
        /// </summary>
        public static CertificateTypes GetCertificateType()
        {
            return CertificateTypes.IEI;
        }

        /// <summary>
        /// True when the installed licence is a trial licence. With no licence installed there is
        /// no trial licence either.
        /// </summary>
        public static bool IsTrialVersion()
        {
            return false;
        }

        /// <summary>
        /// An image embedded in this library under its manifest resource name, or null when there
        /// is no such resource.
        /// </summary>
        public static Image GetImage(string resourceName)
        {
            Stream stream = typeof(Routines).Assembly.GetManifestResourceStream(resourceName);
            if (stream == null)
                return null;
            return Image.FromStream(stream);
        }

        public static string GetProductTitle()
        {
            return Application.ProductName;
        }

        /// <summary>The application's folder, without a trailing separator.</summary>
        public static string GetApplicationPath()
        {
            return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
        }

        /// <summary>
        /// The name shown for an action: the caption the command map gives the command, else its
        /// name.
        /// </summary>
        public static string GetActionName(string group, string name)
        {
            string caption = MyXmlMap.GetFunctionCaption(group, name);
            return string.IsNullOrEmpty(caption) ? name : caption;
        }

        /// <summary>The services installed on this machine; none where they cannot be read.</summary>
        public static AAService[] GetServicesInfo()
        {
            List<AAService> services = new List<AAService>();
            try
            {
                foreach (System.ServiceProcess.ServiceController controller in System.ServiceProcess.ServiceController.GetServices())
                    services.Add(new AAService(controller.ServiceName, controller.DisplayName));
            }
            catch (Exception ex)
            {
                Log.Write(Log.Modules.Management, Log.LogTypes.Error, "services not readable", string.Empty, ex);
            }
            return services.ToArray();
        }

        /// <summary>The printers installed on this machine; none where they cannot be read.</summary>
        public static string[] GetPrintersInfo()
        {
            List<string> printers = new List<string>();
            try
            {
                foreach (string printer in PrinterSettings.InstalledPrinters)
                    printers.Add(printer);
            }
            catch (Exception ex)
            {
                Log.Write(Log.Modules.Management, Log.LogTypes.Error, "printers not readable", string.Empty, ex);
            }
            return printers.ToArray();
        }
    }

    /// <summary>A service of the machine: its name and the caption shown for it.</summary>
    public class AAService
    {
        public AAService(string name, string caption)
        {
            Name = name;
            Caption = caption;
        }

        public string Name { get; private set; }

        public string Caption { get; private set; }
    }
}
