/*
 * Stand-in for the Windows system library kernel32.dll under Mono on Linux (built by gcc as
 * libkernel32.so, which Mono loads for DllImport("kernel32.Dll")). It holds only GetVersionEx,
 * the one entry point PelvaBex.Util.KOSVersion calls: it fills the OSVERSIONINFO structure from
 * uname(2) (kernel release as major.minor.build) with an empty service-pack text, and answers 0
 * when the structure size it is given is too small.
 */
#include <stdio.h>
#include <string.h>
#include <sys/utsname.h>

typedef struct
{
	int dwOSVersionInfoSize;
	int dwMajorVersion;
	int dwMinorVersion;
	int dwBuildNumber;
	int dwPlatformId;
	char szCSDVersion[128];
} OSVERSIONINFOA;

/* PlatformID.Unix of .NET: this is no Windows platform */
#define PLATAFORMA_UNIX 4

short GetVersionEx(OSVERSIONINFOA *pInfo)
{
	struct utsname u;
	int iMaior = 0, iMenor = 0, iBuild = 0;

	if (pInfo == NULL || pInfo->dwOSVersionInfoSize < (int)sizeof(OSVERSIONINFOA))
		return 0;

	if (uname(&u) == 0)
		sscanf(u.release, "%d.%d.%d", &iMaior, &iMenor, &iBuild);

	pInfo->dwMajorVersion = iMaior;
	pInfo->dwMinorVersion = iMenor;
	pInfo->dwBuildNumber = iBuild;
	pInfo->dwPlatformId = PLATAFORMA_UNIX;
	memset(pInfo->szCSDVersion, 0, sizeof(pInfo->szCSDVersion));
	return 1;
}
