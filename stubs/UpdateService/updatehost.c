/*
 * Stands in for the Windows calls of the update service (034) on a Linux host, loaded through Mono's dllmap
 * (Dorvodor.UpdateService.exe.config): userenv GetProfilesDirectory, advapi32 RegLoadKey/RegUnLoadKey and
 * CreateProcessAsUser, wtsapi32 WTSQueryUserToken, kernel32 WTSGetActiveConsoleSessionId, CloseHandle and
 * GetNamedPipeClientProcessId, wintrust WinVerifyTrust. Build: gcc -shared -fPIC -pthread -o libupdatehost.so updatehost.c
 */
#define _GNU_SOURCE
#include <errno.h>
#include <pthread.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <sys/stat.h>
#include <sys/wait.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))

/* UTF-16 (Windows wide string) to UTF-8; the caller frees. */
static char *utf8(const uint16_t *w)
{
    size_t n = 0, i = 0;
    if (!w) return NULL;
    while (w[n]) n++;
    char *s = malloc(n * 3 + 1), *p = s;
    for (; i < n; i++) {
        uint16_t c = w[i];
        if (c < 0x80) *p++ = (char)c;
        else if (c < 0x800) { *p++ = 0xC0 | (c >> 6); *p++ = 0x80 | (c & 0x3F); }
        else { *p++ = 0xE0 | (c >> 12); *p++ = 0x80 | ((c >> 6) & 0x3F); *p++ = 0x80 | (c & 0x3F); }
    }
    *p = 0;
    return s;
}

/* The host's profiles folder is /home (or $DORVODOR_PROFILES_DIR). */
EXPORT int GetProfilesDirectory(char *path, int *size)
{
    const char *dir = getenv("DORVODOR_PROFILES_DIR") ? getenv("DORVODOR_PROFILES_DIR") : "/home";
    int needed = (int)strlen(dir) + 1;
    if (!path || *size < needed) { *size = needed; errno = 122; /* ERROR_INSUFFICIENT_BUFFER */ return 0; }
    strcpy(path, dir);
    *size = needed;
    return 1;
}

/* A hive file must be a registry hive ("regf"); Mono's registry can't mount one, so a valid hive is not loaded either. */
EXPORT int RegLoadKeyW(void *key, const uint16_t *subKey, const uint16_t *file)
{
    char *name = utf8(file), magic[4] = { 0 };
    FILE *f = fopen(name, "rb");
    free(name);
    if (!f) return 2;                           /* ERROR_FILE_NOT_FOUND */
    size_t read = fread(magic, 1, 4, f);
    fclose(f);
    return read == 4 && memcmp(magic, "regf", 4) == 0 ? 50 /* ERROR_NOT_SUPPORTED */ : 1009 /* ERROR_BADDB */;
}
EXPORT int RegLoadKey(void *key, const uint16_t *subKey, const uint16_t *file) { return RegLoadKeyW(key, subKey, file); }
EXPORT int RegUnLoadKeyW(void *key, const uint16_t *subKey) { return 0; }
EXPORT int RegUnLoadKey(void *key, const uint16_t *subKey) { return 0; }

/* The console session is the service's own session; a token is the uid of the session's leader. */
EXPORT uint32_t WTSGetActiveConsoleSessionId(void) { return (uint32_t)getsid(0); }

EXPORT int WTSQueryUserToken(uint32_t session, intptr_t *token)
{
    char path[32];
    struct stat st;
    snprintf(path, sizeof path, "/proc/%u", session);
    if (stat(path, &st) != 0) { errno = 7022; /* ERROR_NO_TOKEN */ return 0; }
    *token = 0x10000 + (intptr_t)st.st_uid;
    return 1;
}

EXPORT int CloseHandle(intptr_t handle) { return 1; }

/* Reaps the started process when it ends, as Mono waits only for the processes it started itself. */
static void *reap(void *pid) { waitpid((pid_t)(intptr_t)pid, NULL, 0); return NULL; }

typedef struct { intptr_t hProcess, hThread; int32_t dwProcessId, dwThreadId; } PROCESS_INFORMATION;

/* Runs the command line (Windows quoting) as the token's user in a new session; PE images run through mono. */
EXPORT int CreateProcessAsUserW(intptr_t token, const uint16_t *application, const uint16_t *commandLine, void *pa, void *ta,
    int inherit, int flags, void *environment, const uint16_t *directory, void *startupInfo, PROCESS_INFORMATION *info)
{
    char *line = utf8(commandLine), *cwd = utf8(directory), *argv[66], *p = line, *out;
    int argc = 1;
    while (*p && argc < 65) {
        while (*p == ' ') p++;
        if (!*p) break;
        int quoted = 0;
        argv[argc++] = out = p;
        for (; *p && (quoted || *p != ' '); p++) {
            if (*p == '"') quoted = !quoted; else *out++ = *p;
        }
        if (*p) p++;
        *out = 0;
    }
    argv[argc] = NULL;
    char *program = application ? utf8(application) : argv[1], magic[2] = { 0 };
    int fd = open(program, O_RDONLY);
    if (fd < 0) { errno = 2; return 0; }
    read(fd, magic, 2);
    close(fd);
    char **args = argv + 1;
    if (magic[0] == 'M' && magic[1] == 'Z') { argv[0] = "mono"; args = argv; argv[1] = program; }

    pid_t pid = fork();
    if (pid < 0) return 0;
    if (pid == 0) {
        setsid();
        if (cwd && *cwd) chdir(cwd);
        uid_t uid = (uid_t)(token - 0x10000);
        if (getuid() != uid && setuid(uid) != 0) _exit(126);
        execvp(args[0], args);
        _exit(127);
    }
    pthread_t reaper;
    if (pthread_create(&reaper, NULL, reap, (void *)(intptr_t)pid) == 0) pthread_detach(reaper);
    info->hProcess = info->hThread = pid;
    info->dwProcessId = info->dwThreadId = pid;
    return 1;
}
EXPORT int CreateProcessAsUser(intptr_t token, const uint16_t *application, const uint16_t *commandLine, void *pa, void *ta,
    int inherit, int flags, void *environment, const uint16_t *directory, void *startupInfo, PROCESS_INFORMATION *info)
{
    return CreateProcessAsUserW(token, application, commandLine, pa, ta, inherit, flags, environment, directory, startupInfo, info);
}

/* Mono's named pipes are Unix sockets: the client's process is the socket peer. */
EXPORT int GetNamedPipeClientProcessId(intptr_t pipe, int32_t *processId)
{
    struct ucred cred;
    socklen_t length = sizeof cred;
    if (getsockopt((int)pipe, SOL_SOCKET, SO_PEERCRED, &cred, &length) != 0) return 0;
    *processId = cred.pid;
    return 1;
}

typedef struct { uint32_t cbStruct; const uint16_t *pcwszFilePath; void *hFile; void *pgKnownSubject; } WINTRUST_FILE_INFO;
typedef struct {
    uint32_t cbStruct; void *pPolicyCallbackData, *pSIPClientData; uint32_t dwUIChoice, fdwRevocationChecks, dwUnionChoice;
    WINTRUST_FILE_INFO *pFile; uint32_t dwStateAction; void *hWVTStateData, *pwszURLReference; uint32_t dwProvFlags, dwUIContext; void *pSignatureSettings;
} WINTRUST_DATA;

#define TRUST_E_NOSIGNATURE ((int32_t)0x800B0100)
#define TRUST_E_SUBJECT_FORM_UNKNOWN ((int32_t)0x800B0003)

/* Trusts a file that carries an embedded signature: a PE image's certificate table holding a PKCS#7 WIN_CERTIFICATE,
 * or an installer database (compound file) holding a \005DigitalSignature stream. The certificate chain is not checked. */
EXPORT int32_t WinVerifyTrust(void *window, void *action, WINTRUST_DATA *data)
{
    if (data->dwStateAction == 2) return 0;     /* WTD_STATEACTION_CLOSE */
    if (data->dwUnionChoice != 1 || !data->pFile) return TRUST_E_SUBJECT_FORM_UNKNOWN;
    char *name = utf8(data->pFile->pcwszFilePath);
    FILE *f = fopen(name, "rb");
    free(name);
    if (!f) return (int32_t)0x80070002;         /* file not found */
    fseek(f, 0, SEEK_END);
    long size = ftell(f);
    unsigned char *b = malloc(size > 0 ? size : 1);
    fseek(f, 0, SEEK_SET);
    size = (long)fread(b, 1, size, f);
    fclose(f);
    int32_t result = TRUST_E_SUBJECT_FORM_UNKNOWN;
    if (size > 0x40 && b[0] == 'M' && b[1] == 'Z') {
        uint32_t pe = *(uint32_t *)(b + 0x3C);
        result = TRUST_E_NOSIGNATURE;
        if (pe + 0x18 + 2 <= (uint32_t)size) {
            uint16_t magic = *(uint16_t *)(b + pe + 0x18);
            uint32_t dir = pe + 0x18 + (magic == 0x20B ? 112 : 96) + 4 * 8;     /* data directory 4: certificate table */
            if (dir + 8 <= (uint32_t)size) {
                uint32_t offset = *(uint32_t *)(b + dir), length = *(uint32_t *)(b + dir + 4);
                if (length >= 8 && offset + length <= (uint32_t)size && *(uint16_t *)(b + offset + 6) == 2) result = 0;
            }
        }
    } else if (size > 8 && memcmp(b, "\xD0\xCF\x11\xE0\xA1\xB1\x1A\xE1", 8) == 0) {
        static const char stream[] = "\005\0D\0i\0g\0i\0t\0a\0l\0S\0i\0g\0n\0a\0t\0u\0r\0e\0";
        result = memmem(b, size, stream, sizeof stream - 1) ? 0 : TRUST_E_NOSIGNATURE;
    }
    free(b);
    return result;
}
