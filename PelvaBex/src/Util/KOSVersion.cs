/*
 * Builds a description of the running operating system once, when the type initialises. It
 * combines Environment.OSVersion with the service-pack text returned by the Win32 GetVersionEx
 * call.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace PelvaBex.Util
{
	
	public class KOSVersion
	{
		/// <summary>
		/// APIOSVersionInfo 
		/// </summary>
		[StructLayout(LayoutKind.Sequential)] 
		public struct APIOSVersionInfo
		{		
			public int dwOSVersionInfoSize;
			public int dwMajorVersion;
			public int dwMinorVersion;
			public int dwBuildNumber;
			public int dwPlatformId;

			/// <summary>
			/// A fixed 128-character inline buffer, matching the size the native structure reserves
			/// for the service-pack text.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=128)] 
			public string szCSDVersion;
		}

		//--------------------------------------------------------------
			
		private readonly string m_strName;
		private readonly string m_strServicePack;
		private readonly string m_strFullName;

		//--------------------------------------------------------------

		private static readonly KOSVersion c_osversion = new KOSVersion();

		//--------------------------------------------------------------
		#region IMPORTS
		[System.Runtime.InteropServices.DllImport("kernel32.Dll")]
		public static extern short GetVersionEx(ref APIOSVersionInfo o); 

		#endregion

		//--------------------------------------------------------------

		public KOSVersion()
		{
			// The service pack is read first because it is embedded in the full name, formatted as
			// "OS text [service pack]".
			OperatingSystem os = System.Environment.OSVersion;
			m_strServicePack   = GetServicePack();
			m_strName = os.Version.ToString();
			m_strFullName   = string.Format("{0} [{1}]", os.ToString(), m_strServicePack);
		}

		#region ACESSORS

		/// <summary>
		/// Served from the single instance built at type initialisation, so it is computed once per
		/// process.
		/// </summary>
		public static string OSFullName
		{
			get {return c_osversion.m_strFullName;}
		}

		public static OperatingSystem OSVersion
		{
			get {return System.Environment.OSVersion;}
		}
		#endregion //acessors

		public static string GetServicePack()
		{
			APIOSVersionInfo apiOSVersionInfo;
			apiOSVersionInfo = new APIOSVersionInfo();
			// GetVersionEx needs the structure size filled in before the call.
			apiOSVersionInfo.dwOSVersionInfoSize	= Marshal.SizeOf(typeof(APIOSVersionInfo));

			GetVersionEx(ref apiOSVersionInfo);

			const string str="";
			// An empty service-pack string becomes the fixed text "No Service Pack Installed".
			if(apiOSVersionInfo.szCSDVersion == str)
				return "No Service Pack Installed"; 
			else
				return apiOSVersionInfo.szCSDVersion;

		}
	}
}
