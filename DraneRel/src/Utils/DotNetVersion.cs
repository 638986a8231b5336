using System;

namespace DraneRel.Utils
{
	/// <summary>
	/// Utility class used to determine .NET framework version.
	/// </summary>
	internal static class DotNetVersion
	{
		static readonly Version NetVersion;

		/// <summary>
		/// Environment.Version is the CLR version, so every framework from 4.0 to 4.8 reports major
		/// 4.
		/// </summary>
		static DotNetVersion()
		{
			NetVersion = Environment.Version;
		}

		/// <summary>
		/// Returns true if .NET version is 4 or above.
		/// </summary>
		public static bool DotNet4Version
		{
			get { return NetVersion.Major >= 4; }
		}
	}
}
