using System;
using System.Globalization;
using System.Resources;

namespace Package
{
	public static class ResourceService
	{
		public static string ResourceName = "Package.Properties.Resource";
		private static readonly object loadLock = new object();
		private static ResourceManager resourceMan;

		public static ResourceManager ResourceManager
		{
			get
			{
				// Built on first read; later changes to ResourceName are ignored.
				if (resourceMan == null)
				{
					resourceMan = new ResourceManager(ResourceName, typeof(ResourceService).Assembly);
				}
				return resourceMan;
			}
		}

		/// <summary>
		/// A lookup that throws returns the key itself.
		/// </summary>
		public static string GetString(string key)
		{
			lock (loadLock)
			{
				try
				{
					// A missing key yields null; only a thrown lookup returns the key.
					return ResourceManager.GetString(key, CultureInfo.CurrentCulture);
				}
				catch (Exception)
				{
					return key;
				}
			}
		}
	}
}
