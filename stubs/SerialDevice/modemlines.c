/*
 * Part of the plain stand-in for the serial controller (see Program.cs): an LD_PRELOAD shim for
 * the game's process. Mono's SerialPort.Open sets DTR and RTS, which a pty refuses ("Inappropriate
 * ioctl for device") as it has no modem lines; when a terminal refuses TIOCMGET, TIOCMSET, TIOCMBIS
 * or TIOCMBIC, this answers as a port with every line up. Everything else goes to the real ioctl.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <sys/ioctl.h>
#include <unistd.h>
#include <stdarg.h>

int ioctl(int fd, unsigned long request, ...)
{
	static int (*real_ioctl)(int, unsigned long, ...);
	va_list ap;
	va_start(ap, request);
	void *arg = va_arg(ap, void *);
	va_end(ap);

	if (!real_ioctl)
		real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
	int result = real_ioctl(fd, request, arg);
	if (result == -1 && errno == ENOTTY && isatty(fd)) {
		if (request == TIOCMGET) {
			*(int *)arg = TIOCM_DTR | TIOCM_RTS | TIOCM_CTS | TIOCM_DSR | TIOCM_CD;
			return 0;
		}
		if (request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)
			return 0;
		errno = ENOTTY;
	}
	return result;
}
