/* Test helper, preloaded into the test host. Mono's serial port code reads and sets the modem lines
 * (TIOCMGET, TIOCMSET) when it opens a port; a pseudo-terminal has no modem lines and this kernel
 * refuses both calls with ENOTTY, so SerialPort.Open fails on the socat pty pair that the scale
 * test uses. For those two calls on such a device this answers as a port whose lines are all
 * clear and ignore changes; every other call goes through unchanged. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *) = 0;
    va_list args;
    va_start(args, request);
    void *arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    int result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY && (request == TIOCMGET || request == TIOCMSET))
    {
        if (request == TIOCMGET)
            *(int *)arg = 0;
        result = 0;
    }
    return result;
}
