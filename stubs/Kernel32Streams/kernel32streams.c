/*
 * Stand-in for the Windows file system's alternate data streams: the kernel32 entry points that
 * DALLAVAN's MotwHelper calls (FindFirstStreamW, FindNextStreamW, FindClose, CreateFileW,
 * WriteFile), which Mono lacks on Linux. It answers as a volume without stream support does:
 * no stream is found and no stream can be opened, so every file counts as unmarked.
 * DALLAVAN/DALLAVAN.csproj builds it with gcc; DALLAVAN.dll.config maps kernel32.dll to it.
 */
#include <stdint.h>
#include <string.h>

#define INVALID_HANDLE_VALUE ((intptr_t)-1)
#define MAX_STREAM_PATH 296

typedef struct
{
    int64_t StreamSize;
    uint16_t cStreamName[MAX_STREAM_PATH];
} WIN32_FIND_STREAM_DATA;

intptr_t FindFirstStreamW(const uint16_t *fileName, int32_t infoLevel, WIN32_FIND_STREAM_DATA *findStreamData, uint32_t flags)
{
    (void)fileName; (void)infoLevel; (void)flags;
    if (findStreamData) memset(findStreamData, 0, sizeof *findStreamData);
    return INVALID_HANDLE_VALUE;
}

int32_t FindNextStreamW(intptr_t findStream, WIN32_FIND_STREAM_DATA *findStreamData)
{
    (void)findStream;
    if (findStreamData) memset(findStreamData, 0, sizeof *findStreamData);
    return 0;
}

int32_t FindClose(intptr_t findFile)
{
    return findFile != INVALID_HANDLE_VALUE;
}

intptr_t CreateFileW(const uint16_t *fileName, uint32_t desiredAccess, uint32_t shareMode, void *securityAttributes,
                     uint32_t creationDisposition, uint32_t flagsAndAttributes, intptr_t templateFile)
{
    (void)fileName; (void)desiredAccess; (void)shareMode; (void)securityAttributes;
    (void)creationDisposition; (void)flagsAndAttributes; (void)templateFile;
    return INVALID_HANDLE_VALUE;
}

int32_t WriteFile(intptr_t file, const void *buffer, int32_t bytesToWrite, int32_t *bytesWritten, void *overlapped)
{
    (void)file; (void)buffer; (void)bytesToWrite; (void)overlapped;
    if (bytesWritten) *bytesWritten = 0;
    return 0;
}
