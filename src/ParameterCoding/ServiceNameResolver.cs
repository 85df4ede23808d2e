/*
 * Returns the Name of the first service whose Caption equals aaString after both are lowered, or
 * an empty string if none match.
 */
using System;

namespace ParameterCoding
{
	internal class ServiceNameResolver
	{
		public string FindServiceName(string aaString)
		{
			foreach (Automation.Common.AAService service in Automation.Common.Routines.GetServicesInfo())
			{
				if (service.Caption.ToLower() == aaString.ToLower())
				{
					return service.Name;
				}
			}

			return string.Empty;
		}
	}
}
