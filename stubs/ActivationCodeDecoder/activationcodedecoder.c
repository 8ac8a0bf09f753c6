/*
 * Stands in for the native ActivationCodeDecoder.dll of the IQ platform (025 NativeMethods), loaded through Mono's
 * dllmap (Dorvodor.IQ.Platform.ActivationCodeDecoder.dll.config). It keeps the data file and the module definitions
 * for real: Initialize, UnInstallDataFile, GetDeviceProductID, CreateModuleDefinition, DeleteModuleDefinition,
 * GetInstalledModulesCount, GetModuleDefinitionByIndex, GetModuleDefinitionByMake. It decodes no activation code
 * and registers nothing: a module it defines is unregistered (evaluation, no evaluation uses left).
 * Strings: CharSet.Unicode ones arrive as UTF-16, the make as a NUL-terminated UTF-8 string.
 * Build: gcc -shared -fPIC -o libActivationCodeDecoder.so activationcodedecoder.c
 */
#include <stdint.h>
#include <stdio.h>
#include <string.h>

#define EXPORT __attribute__((visibility("default")))
#define SUCCESS 0
#define INVALID_PARAM -2
#define FILE_CORRUPTED -4
#define MODULE_NOT_FOUND -10
#define INSUFFICIENT_BUFFER_LENGTH -29
#define INVALID_PATH -48
#define PATH_NOTINITIALIZED -50
#define MAX_MODULES 512
#define STATUS_EVALUATION 0

typedef struct {
    int32_t moduleId;
    int16_t productId, status, usageCount, maxEvaluationCount;
    uint8_t major, minor;
    uint16_t name[128], description[256];
    char make[64];
} Module;

typedef struct {
    char magic[8];
    int16_t productId;
    uint16_t productName[128];
    int32_t count;
} Header;

static char dataPath[4096];
static Header header;
static Module modules[MAX_MODULES];

static void copy16(uint16_t *to, const uint16_t *from, size_t size)
{
    size_t i = 0;
    for (; from && from[i] && i < size - 1; i++) to[i] = from[i];
    to[i] = 0;
}

static size_t len16(const uint16_t *s)
{
    size_t n = 0;
    while (s[n]) n++;
    return n;
}

static int save(void)
{
    FILE *f = fopen(dataPath, "wb");
    if (!f) return INVALID_PATH;
    int ok = fwrite(&header, sizeof header, 1, f) == 1 &&
             fwrite(modules, sizeof(Module), header.count, f) == (size_t)header.count;
    return fclose(f) == 0 && ok ? SUCCESS : INVALID_PATH;
}

static int find(int32_t moduleId)
{
    for (int i = 0; i < header.count; i++)
        if (modules[i].moduleId == moduleId) return i;
    return -1;
}

/* Opens the data file at path, or creates it for the product when there is none; every module it holds is unregistered and expired. */
EXPORT int Initialize(int16_t productId, const uint16_t *path, const uint16_t *productName)
{
    size_t n = 0;
    if (!path || !path[0]) return INVALID_PATH;
    for (size_t i = 0; path[i] && n < sizeof dataPath - 4; i++) { /* UTF-16 to UTF-8 (BMP) */
        uint16_t c = path[i];
        if (c < 0x80) dataPath[n++] = (char)c;
        else if (c < 0x800) { dataPath[n++] = 0xC0 | c >> 6; dataPath[n++] = 0x80 | (c & 0x3F); }
        else { dataPath[n++] = 0xE0 | c >> 12; dataPath[n++] = 0x80 | (c >> 6 & 0x3F); dataPath[n++] = 0x80 | (c & 0x3F); }
    }
    dataPath[n] = 0;
    FILE *f = fopen(dataPath, "rb");
    if (!f) {
        memset(&header, 0, sizeof header);
        memcpy(header.magic, "IQACD01", 8);
        header.productId = productId;
        copy16(header.productName, productName, 128);
        int result = save();
        if (result != SUCCESS) dataPath[0] = 0;
        return result;
    }
    int ok = fread(&header, sizeof header, 1, f) == 1 && memcmp(header.magic, "IQACD01", 8) == 0 &&
             header.count >= 0 && header.count <= MAX_MODULES &&
             fread(modules, sizeof(Module), header.count, f) == (size_t)header.count && fgetc(f) == EOF;
    fclose(f);
    if (!ok) {
        dataPath[0] = 0;
        return FILE_CORRUPTED;
    }
    for (int i = 0; i < header.count; i++) { /* no code was ever applied: whatever the file says, evaluation with no uses left */
        modules[i].status = STATUS_EVALUATION;
        modules[i].maxEvaluationCount = 0;
        if (modules[i].usageCount < 0) modules[i].usageCount = 0;
    }
    return SUCCESS;
}

EXPORT int UnInstallDataFile(void)
{
    if (!dataPath[0]) return PATH_NOTINITIALIZED;
    int result = remove(dataPath) == 0 ? SUCCESS : INVALID_PATH;
    dataPath[0] = 0;
    return result;
}

EXPORT int GetDeviceProductID(int16_t *productId)
{
    if (!dataPath[0]) return PATH_NOTINITIALIZED;
    *productId = header.productId;
    return SUCCESS;
}

/* Defines (or redefines) a module; it stays unregistered until an activation code is applied, which this stand-in never does. */
EXPORT int CreateModuleDefinition(const uint16_t *name, const uint16_t *description, int32_t moduleId, const char *make,
                                  int16_t productId, uint8_t major, uint8_t minor, int16_t usageCount)
{
    if (!dataPath[0]) return PATH_NOTINITIALIZED;
    if (moduleId <= 0 || !name || !description) return INVALID_PARAM;
    int i = find(moduleId);
    if (i < 0) {
        if (header.count == MAX_MODULES) return INVALID_PARAM;
        i = header.count++;
        memset(&modules[i], 0, sizeof(Module));
        modules[i].status = STATUS_EVALUATION;
    }
    Module *m = &modules[i];
    m->moduleId = moduleId;
    m->productId = productId;
    m->major = major;
    m->minor = minor;
    m->usageCount = usageCount;
    copy16(m->name, name, 128);
    copy16(m->description, description, 256);
    snprintf(m->make, sizeof m->make, "%s", make ? make : "");
    return save();
}

EXPORT int DeleteModuleDefinition(int32_t moduleId)
{
    if (!dataPath[0]) return PATH_NOTINITIALIZED;
    int i = find(moduleId);
    if (i < 0) return MODULE_NOT_FOUND;
    memmove(&modules[i], &modules[i + 1], (header.count - i - 1) * sizeof(Module));
    header.count--;
    return save();
}

EXPORT int GetInstalledModulesCount(int16_t *count)
{
    *count = 0;
    if (!dataPath[0]) return PATH_NOTINITIALIZED;
    *count = (int16_t)header.count;
    return SUCCESS;
}

static int describe(const Module *m, int32_t *moduleId, uint16_t *description, int16_t descriptionLength, uint8_t *major,
                    uint8_t *minor, int16_t *status, int16_t *usageCount, int16_t *maxEvaluationCount)
{
    if (descriptionLength <= 0 || len16(m->description) >= (size_t)descriptionLength) return INSUFFICIENT_BUFFER_LENGTH;
    copy16(description, m->description, descriptionLength);
    *moduleId = m->moduleId;
    *major = m->major;
    *minor = m->minor;
    *status = m->status;
    *usageCount = m->usageCount;
    *maxEvaluationCount = m->maxEvaluationCount;
    return SUCCESS;
}

EXPORT int GetModuleDefinitionByIndex(int16_t index, int16_t *productId, int32_t *moduleId, uint16_t *description,
                                      int16_t descriptionLength, uint8_t *major, uint8_t *minor, int16_t *status,
                                      int16_t *usageCount, int16_t *maxEvaluationCount)
{
    if (!dataPath[0]) return PATH_NOTINITIALIZED;
    if (index < 0 || index >= header.count) return INVALID_PARAM;
    *productId = modules[index].productId;
    return describe(&modules[index], moduleId, description, descriptionLength, major, minor, status, usageCount,
                    maxEvaluationCount);
}

EXPORT int GetModuleDefinitionByMake(const char *make, int32_t *moduleId, uint16_t *description, int16_t descriptionSize,
                                     uint8_t *major, uint8_t *minor, int16_t *status, int16_t *evaluationCount,
                                     int16_t *maxEvaluationCount)
{
    if (!dataPath[0]) return PATH_NOTINITIALIZED;
    if (!make) return INVALID_PARAM;
    for (int i = 0; i < header.count; i++)
        if (strcmp(modules[i].make, make) == 0)
            return describe(&modules[i], moduleId, description, descriptionSize, major, minor, status, evaluationCount,
                            maxEvaluationCount);
    return MODULE_NOT_FOUND;
}
