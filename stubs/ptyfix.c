/*
 * Stands in for a serial port's modem lines. Loaded with LD_PRELOAD, it wraps ioctl so that
 * Mono's SerialPort.Open, which sets DTR and RTS, works on a pty (such as the one socat joins to
 * an instrument stand-in): a pty refuses the modem-line requests with ENOTTY, and here those four
 * then succeed, with no line set. Every other request goes to the real ioctl unchanged.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <stddef.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
	static int (*real_ioctl)(int, unsigned long, ...);
	va_list args;
	void *arg;
	int result;
	va_start(args, request);
	arg = va_arg(args, void *);
	va_end(args);
	if (real_ioctl == NULL)
		real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
	result = real_ioctl(fd, request, arg);
	if (result == -1 && errno == ENOTTY &&
	    (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
		if (request == TIOCMGET)
			*(int *)arg = 0;
		errno = 0;
		return 0;
	}
	return result;
}
