/*
 * Stand-in for the part of coredll.dll, the Windows CE system library of the data-collection
 * terminal, that the client Marshrut calls: CreateMutex and ReleaseMutex. A named mutex is a lock
 * (flock) on a file of that name in the temporary folder; where another holder has the lock,
 * CreateMutex sets the last error to 183 (ERROR_ALREADY_EXISTS), as Windows CE does.
 * Built with: gcc -shared -fPIC -o libcoredll.so coredll.c (Mono loads it for "coredll.dll").
 */
#include <errno.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <sys/file.h>

#define ERROR_ALREADY_EXISTS 183

intptr_t CreateMutex(void *attr, int own, const char *name)
{
    char path[4096];
    const char *dir = getenv("TMPDIR");
    snprintf(path, sizeof path, "%s/%s.mutex", dir ? dir : "/tmp", name);
    int fd = open(path, O_RDWR | O_CREAT, 0666);
    if (fd < 0)
        return 0;
    errno = flock(fd, LOCK_EX | LOCK_NB) == 0 ? 0 : ERROR_ALREADY_EXISTS;
    return fd;
}

int ReleaseMutex(intptr_t mutex)
{
    return flock((int)mutex, LOCK_UN) == 0;
}
