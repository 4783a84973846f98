/*
 * Stand-in for the few Windows API calls the program makes (kernel32 LoadLibrary,
 * GetProcAddress, FreeLibrary, GetLastError and Shell32 SHGetKnownFolderPath), for running
 * under Mono on Linux. It is not Windows: the library calls go to dlopen/dlsym/dlclose, and
 * the only known folder it answers is the user's Downloads folder. The program's App.config
 * maps kernel32.dll and Shell32.dll here with <dllmap>.
 */
#include <dlfcn.h>
#include <stdint.h>
#include <stdlib.h>
#include <stdio.h>
#include <string.h>
#include <sys/stat.h>

static int last_error;

void *LoadLibrary(const char *path)
{
    void *handle = dlopen(path, RTLD_NOW | RTLD_LOCAL);
    last_error = handle ? 0 : 126; /* ERROR_MOD_NOT_FOUND */
    return handle;
}

void *GetProcAddress(void *module, const char *name)
{
    void *proc = module ? dlsym(module, name) : NULL;
    last_error = proc ? 0 : 127; /* ERROR_PROC_NOT_FOUND */
    return proc;
}

int FreeLibrary(void *module)
{
    return module && dlclose(module) == 0;
}

int GetLastError(void)
{
    return last_error;
}

/* Answers every folder id with $HOME/Downloads, made if missing, as a UTF-16 string from malloc. */
int SHGetKnownFolderPath(const void *rfid, unsigned flags, void *token, uint16_t **path)
{
    const char *home = getenv("HOME");
    size_t i, n;
    char buf[4096];
    (void)rfid; (void)flags; (void)token;
    if (!home)
        return -1;
    n = (size_t)snprintf(buf, sizeof buf, "%s/Downloads", home);
    mkdir(buf, 0755);
    *path = malloc((n + 1) * sizeof(uint16_t));
    if (!*path)
        return -1;
    for (i = 0; i <= n; i++)
        (*path)[i] = (unsigned char)buf[i];
    return 0;
}
