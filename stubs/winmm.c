/* Replacement for winmm.dll's buffered multimedia file I/O (the mmio functions that Module calls)
 * off Windows, working on real files for reading: one read position per handle, shared by
 * mmioRead, mmioSeek, the chunk functions and the 8 KB I/O buffer that mmioGetInfo, mmioAdvance
 * and mmioSetInfo expose. run.sh builds it 32-bit as libwinmm.so beside Game.exe, and
 * Game.exe.config maps winmm.dll to it. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define WINAPI __attribute__((stdcall))
#define MMIO_FINDCHUNK 0x10
#define MMIO_FINDRIFF 0x20
#define MMIO_FINDLIST 0x40
#define MMIOERR_CHUNKNOTFOUND 265
#define MMSYSERR_INVALHANDLE 5
#define BUFFER_SIZE 8192
#define FOURCC_RIFF 0x46464952u
#define FOURCC_LIST 0x5453494Cu

typedef struct { unsigned ckid, cksize, fccType, dwDataOffset, dwFlags; } MMCKINFO;
typedef struct {
    unsigned dwFlags, fccIOProc; void *pIOProc; unsigned wErrorRet; void *htask;
    int cchBuffer; char *pchBuffer, *pchNext, *pchEndRead, *pchEndWrite; int lBufOffset, lDiskOffset;
    unsigned adwInfo[3], dwReserved1, dwReserved2; void *hmmio;
} MMIOINFO;

/* The buffer holds filled bytes of the file from buffer_offset on; refill seeks the file itself. */
typedef struct { FILE *file; long buffer_offset; size_t filled; char *next; char buffer[BUFFER_SIZE]; } MMIO;

static long position(MMIO *h) { return h->buffer_offset + (h->next - h->buffer); }

/* Refills the buffer from the current position. */
static void refill(MMIO *h)
{
    h->buffer_offset = position(h);
    fseek(h->file, h->buffer_offset, SEEK_SET);
    h->filled = fread(h->buffer, 1, BUFFER_SIZE, h->file);
    h->next = h->buffer;
}

MMIO *WINAPI mmioOpenA(const char *name, MMIOINFO *info, unsigned flags)
{
    (void)info; (void)flags;
    FILE *file = fopen(name, "rb");
    MMIO *h = file ? calloc(1, sizeof *h) : NULL;
    if (!h) {
        if (file)
            fclose(file);
        return NULL;
    }
    h->file = file;
    h->next = h->buffer;
    return h;
}

unsigned WINAPI mmioClose(MMIO *h, unsigned flags)
{
    (void)flags;
    if (!h)
        return MMSYSERR_INVALHANDLE;
    fclose(h->file);
    free(h);
    return 0;
}

int WINAPI mmioRead(MMIO *h, char *dest, int count)
{
    int done = 0;
    if (!h || count < 0)
        return -1;
    while (done < count) {
        if (h->next == h->buffer + h->filled) {
            refill(h);
            if (h->filled == 0)
                break;
        }
        size_t part = (size_t)(h->buffer + h->filled - h->next);
        if (part > (size_t)(count - done))
            part = (size_t)(count - done);
        memcpy(dest + done, h->next, part);
        h->next += part;
        done += (int)part;
    }
    return done;
}

int WINAPI mmioSeek(MMIO *h, int offset, int origin)
{
    long base = origin == 0 ? 0 : origin == 1 ? position(h) : -1;
    if (origin == 2 && fseek(h->file, 0, SEEK_END) == 0)
        base = ftell(h->file);
    if (base < 0 || base + offset < 0)
        return -1;
    h->buffer_offset = base + offset;
    h->filled = 0;
    h->next = h->buffer;
    return (int)h->buffer_offset;
}

unsigned WINAPI mmioGetInfo(MMIO *h, MMIOINFO *info, unsigned flags)
{
    (void)flags;
    memset(info, 0, sizeof *info);
    info->cchBuffer = BUFFER_SIZE;
    info->pchBuffer = h->buffer;
    info->pchNext = h->next;
    info->pchEndRead = h->buffer + h->filled;
    info->lBufOffset = (int)h->buffer_offset;
    info->lDiskOffset = (int)(h->buffer_offset + (long)h->filled);
    info->hmmio = h;
    return 0;
}

unsigned WINAPI mmioAdvance(MMIO *h, MMIOINFO *info, unsigned flags)
{
    if (info)
        h->next = info->pchNext;
    refill(h);
    return info ? mmioGetInfo(h, info, flags) : 0;
}

unsigned WINAPI mmioSetInfo(MMIO *h, MMIOINFO *info, unsigned flags)
{
    (void)flags;
    h->next = info->pchNext;
    return 0;
}

unsigned WINAPI mmioDescend(MMIO *h, MMCKINFO *ck, const MMCKINFO *parent, unsigned flags)
{
    long end = parent ? (long)parent->dwDataOffset + (long)parent->cksize : -1;
    for (;;) {
        MMCKINFO found = { 0, 0, 0, 0, 0 };
        long start = position(h);
        if ((end >= 0 && start + 8 > end) || mmioRead(h, (char *)&found, 8) != 8)
            return MMIOERR_CHUNKNOTFOUND;
        found.dwDataOffset = (unsigned)(start + 8);
        int form = found.ckid == FOURCC_RIFF || found.ckid == FOURCC_LIST;
        if (form && mmioRead(h, (char *)&found.fccType, 4) != 4)
            return MMIOERR_CHUNKNOTFOUND;
        int match = (flags & MMIO_FINDCHUNK) ? found.ckid == ck->ckid
                  : (flags & MMIO_FINDRIFF) ? found.ckid == FOURCC_RIFF && found.fccType == ck->fccType
                  : (flags & MMIO_FINDLIST) ? found.ckid == FOURCC_LIST && found.fccType == ck->fccType
                  : 1;
        if (match) {
            *ck = found;
            return 0;
        }
        mmioSeek(h, (int)(found.dwDataOffset + found.cksize + (found.cksize & 1)), 0);
    }
}

unsigned WINAPI mmioAscend(MMIO *h, MMCKINFO *ck, unsigned flags)
{
    (void)flags;
    mmioSeek(h, (int)(ck->dwDataOffset + ck->cksize + (ck->cksize & 1)), 0);
    return 0;
}
