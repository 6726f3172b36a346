/* Stand-in for winmm.dll's wave input, the microphone device, for NAudio under Mono on Linux.
   One input device with the channels that MIC_CHANNELS gives (else two). Open, prepare, add buffer,
   start, stop, unprepare and close succeed; on waveInReset every queued buffer comes back done and
   recorded, filled from the raw file that the MIC_INPUT environment variable names (48 kHz, 24-bit
   little-endian, the device's channels) in the channels it was opened with, as the system's audio
   engine hands a mono microphone to a stereo caller; silent without it. Built by
   004_WindowsMicAudio's project; mapped by NAudio.dll.config. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define WHDR_DONE 0x01
#define WHDR_PREPARED 0x02
#define WHDR_INQUEUE 0x10
#define MMSYSERR_INVALHANDLE 5
#define MMSYSERR_NOMEM 7
#define QUEUE_SIZE 64

typedef struct {
    char *data;
    uint32_t length;
    uint32_t recorded;
    void *user;
    uint32_t flags;
    uint32_t loops;
    void *next;
    void *reserved;
} wave_header;

typedef struct {
    FILE *input;
    int channels;
    wave_header *queue[QUEUE_SIZE];
    int queued;
} device;

int waveInGetNumDevs(void) { return 1; }

static int device_channels(void)
{
    const char *channels = getenv("MIC_CHANNELS");
    return channels && atoi(channels) > 0 ? atoi(channels) : 2;
}

/* WAVEINCAPS: manufacturer, product, driver version, a 32-character name, formats, channels.
   Mono on Linux marshals its name as 8-bit characters, whatever size it passes. */
int waveInGetDevCaps(intptr_t id, char *caps, int size)
{
    memset(caps, 0, size);
    strcpy(caps + 8, "Stand-in microphone");
    *(int16_t *)(caps + 8 + 32 + 4) = device_channels();
    return 0;
}

int waveInOpen(device **handle, intptr_t id, void *format, intptr_t callback, intptr_t instance, int flags)
{
    const char *path = getenv("MIC_INPUT");
    device *dev = calloc(1, sizeof(device));
    if (!dev)
        return MMSYSERR_NOMEM;
    dev->input = path && *path ? fopen(path, "rb") : NULL;
    /* WAVEFORMATEX: the format tag, then the channel count. */
    dev->channels = ((int16_t *)format)[1];
    *handle = dev;
    return 0;
}

int waveInPrepareHeader(device *dev, wave_header *header, int size)
{
    header->flags |= WHDR_PREPARED;
    return 0;
}

int waveInUnprepareHeader(device *dev, wave_header *header, int size)
{
    header->flags &= ~WHDR_PREPARED;
    return 0;
}

int waveInAddBuffer(device *dev, wave_header *header, int size)
{
    if (dev->queued == QUEUE_SIZE)
        return MMSYSERR_NOMEM;
    header->flags = (header->flags & ~WHDR_DONE) | WHDR_INQUEUE;
    header->recorded = 0;
    dev->queue[dev->queued++] = header;
    return 0;
}

int waveInStart(device *dev) { return dev ? 0 : MMSYSERR_INVALHANDLE; }

int waveInStop(device *dev) { return dev ? 0 : MMSYSERR_INVALHANDLE; }

int waveInReset(device *dev)
{
    int i;
    if (!dev)
        return MMSYSERR_INVALHANDLE;
    for (i = 0; i < dev->queued; i++) {
        wave_header *header = dev->queue[i];
        int inputs = device_channels(), c;
        char frame[3 * 16];
        size_t read = 0;
        /* Each frame of the device's channels fills the opened channels; a missing one repeats
           the device's last. */
        while (dev->input && inputs <= 16 && read + 3 * dev->channels <= header->length
               && fread(frame, 3 * inputs, 1, dev->input) == 1) {
            for (c = 0; c < dev->channels; c++)
                memcpy(header->data + read + 3 * c, frame + 3 * (c < inputs ? c : inputs - 1), 3);
            read += 3 * dev->channels;
        }
        memset(header->data + read, 0, header->length - read);
        header->recorded = header->length;
        header->flags = (header->flags & ~WHDR_INQUEUE) | WHDR_DONE;
    }
    dev->queued = 0;
    return 0;
}

int waveInClose(device *dev)
{
    if (!dev)
        return MMSYSERR_INVALHANDLE;
    if (dev->input)
        fclose(dev->input);
    free(dev);
    return 0;
}
