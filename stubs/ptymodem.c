/*
 * Stand-in for the modem control lines (RTS, DTR, CTS...) of a real serial port, for the SM902
 * carousel stand-in (carousel.sh). A pseudo-terminal has no such lines: Linux answers
 * TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC on it with ENOTTY, and Mono's SerialPort.Open sets RTS that
 * way, so it fails on the socat pseudo-terminal. Loaded with LD_PRELOAD into the program, this
 * answers those four requests as "done, no line set" when the device refuses them; every other
 * ioctl goes to the C library unchanged.
 * Build: cc -shared -fPIC -o /tmp/zenrero-ptymodem.so stubs/ptymodem.c -ldl (carousel.sh does it).
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <stddef.h>
#include <sys/ioctl.h>

int ioctl(int x_fd, unsigned long x_request, ...)
{
    static int (*s_realIoctl)(int, unsigned long, void *);
    va_list l_args;
    void *l_arg;
    int l_ret;

    va_start(l_args, x_request);
    l_arg = va_arg(l_args, void *);
    va_end(l_args);
    if (s_realIoctl == NULL)
        s_realIoctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    l_ret = s_realIoctl(x_fd, x_request, l_arg);
    if (l_ret == -1 && errno == ENOTTY
        && (x_request == TIOCMGET || x_request == TIOCMSET || x_request == TIOCMBIS || x_request == TIOCMBIC))
    {
        if (x_request == TIOCMGET && l_arg != NULL)
            *(int *)l_arg = 0;
        return 0;
    }
    return l_ret;
}
