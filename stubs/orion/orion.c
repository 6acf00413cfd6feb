/*
 * STAND-IN for orion.exe, the communication server that KInterfaceSiriusDLL.DispararExecucaoOrionExe
 * starts beside the driver. The driver stand-in (stubs/sirius/sirius.c) keeps its controllers in
 * its own process and needs no server, so this program only stays up, as the server would, until
 * EncerrarExecucaoOrionExe ends it. Built with gcc into orion.exe beside PelvaBex.dll.
 */
#include <unistd.h>

int main(void)
{
	for (;;)
		pause();
	return 0;
}
