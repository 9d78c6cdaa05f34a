/*
 * Stand-in for the modem-control lines of a real serial port (LD_PRELOAD library).
 * Mono's SerialPort.Open sets RTS/DTR with TIOCMBIS/TIOCMBIC/TIOCMGET/TIOCMSET; a
 * pseudo-terminal has no such lines and answers "Inappropriate ioctl for device".
 * Where the real call fails, these four requests succeed here (TIOCMGET reports no
 * lines set), so the program can open the device stand-in's pseudo-terminal.
 * Build: gcc -shared -fPIC -o ptyfix.so ptyfix.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    void *arg;
    int rc;

    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);

    rc = real_ioctl(fd, request, arg);
    if (rc == -1 && (request == TIOCMBIS || request == TIOCMBIC || request == TIOCMSET || request == TIOCMGET)) {
        if (request == TIOCMGET && arg)
            *(int *)arg = 0;
        rc = 0;
    }
    return rc;
}
