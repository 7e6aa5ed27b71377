/*
 * Stand-in for the serial adapter's modem lines. Mono's SerialPort sets the RTS and DTR lines
 * with ioctls that a pseudo-terminal refuses (ENOTTY); preloaded into the program
 * (LD_PRELOAD), this makes those ioctls succeed on a pseudo-terminal, keeping the line state
 * that was set, so a pseudo-terminal can stand in for the serial adapter. On the adapter, bytes
 * written have left when the program flushes its output (DiscardOutBuffer, tcflush TCOFLUSH);
 * on a pseudo-terminal that flush would drop what the device stand-in has not read yet, so there
 * it keeps them (an input flush is unchanged).
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <string.h>
#include <sys/ioctl.h>
#include <termios.h>
#include <unistd.h>

static int lines = TIOCM_DTR | TIOCM_RTS | TIOCM_CTS | TIOCM_DSR | TIOCM_CAR;

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list ap;
    void *arg;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");

    int result = real_ioctl(fd, request, arg);
    if (result == -1 && (errno == ENOTTY || errno == EINVAL)) {
        switch (request) {
        case TIOCMGET: *(int *)arg = lines; return 0;
        case TIOCMSET: lines = *(int *)arg; return 0;
        case TIOCMBIS: lines |= *(int *)arg; return 0;
        case TIOCMBIC: lines &= ~*(int *)arg; return 0;
        }
    }
    return result;
}

int tcflush(int fd, int queue)
{
    static int (*real_tcflush)(int, int);
    const char *name = ttyname(fd);

    if (!real_tcflush)
        real_tcflush = (int (*)(int, int))dlsym(RTLD_NEXT, "tcflush");
    if (queue != TCIFLUSH && name && strncmp(name, "/dev/pts/", 9) == 0) {
        if (queue == TCOFLUSH)
            return 0;
        queue = TCIFLUSH;
    }
    return real_tcflush(fd, queue);
}
