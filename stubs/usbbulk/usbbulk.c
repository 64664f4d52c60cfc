/*
 * Stand-in for USBBulk.dll, the driver library of a USB bulk device, which these machines lack.
 * It exports the functions of 013_Renrozo/src/NativeMethods.cs that the simulation's USB channel
 * reaches, and carries the bulk reads and writes over the line that the environment variable
 * USBBULK_PORT names (the path of a pseudo-terminal, such as the stand-in panel's): while it is
 * set, one device (index 0) is present, whose serial number is that path. A handle is the open
 * line's file descriptor plus one, so that 0 stays the failure value.
 */
#include <fcntl.h>
#include <poll.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <termios.h>
#include <unistd.h>

#define READ_MAX_TRANSFER_SIZE 512

typedef void (*UsbBulkNotificationFunc)(void *context, unsigned int deviceIndex, int eventOccurred);

typedef struct
{
    unsigned short VendorId;
    unsigned short ProductId;
    char acSN[256];
    char acDevName[255];
    unsigned char InterfaceNo;
} UsbBulkDevInfo;

static const char *Port(void)
{
    const char *port = getenv("USBBULK_PORT");
    return port != NULL && *port != '\0' ? port : NULL;
}

/* Reports the device as added when a line is named. */
void USBBULK_Init(UsbBulkNotificationFunc notification, void *context)
{
    if (Port() != NULL)
        notification(context, 0, 0);
}

unsigned int USBBULK_GetDriverCompileDate(char *s, unsigned int size)
{
    return (unsigned int)snprintf(s, size, "%s", __DATE__);
}

int USBBULK_Open(unsigned int devIndex)
{
    struct termios settings;
    int fd;

    if (devIndex != 0 || Port() == NULL || (fd = open(Port(), O_RDWR | O_NOCTTY)) < 0)
        return 0;
    if (tcgetattr(fd, &settings) == 0)
    {
        cfmakeraw(&settings);
        tcsetattr(fd, TCSANOW, &settings);
    }
    /* A device starts from an empty line, as a real port's close drops what was left on it. */
    tcflush(fd, TCIOFLUSH);
    return fd + 1;
}

void USBBULK_Close(int hDevice)
{
    close(hDevice - 1);
}

unsigned int USBBULK_GetSN(int hDevice, char *pBuffer, unsigned int bufferSize)
{
    return (unsigned int)snprintf(pBuffer, bufferSize, "%s", Port());
}

/* A configuration descriptor of one interface, self-powered. */
int USBBULK_GetConfigDescriptor(int hDevice, unsigned char *pBuffer, int bufferSize)
{
    const unsigned char descriptor[] = { 9, 2, 9, 0, 1, 1, 0, 0xC0, 0 };

    if (bufferSize < (int)sizeof descriptor)
        return 0;
    memcpy(pBuffer, descriptor, sizeof descriptor);
    return sizeof descriptor;
}

void USBBULK_GetDevInfo(int hDevice, UsbBulkDevInfo *pDevInfo)
{
    memset(pDevInfo, 0, sizeof *pDevInfo);
    snprintf(pDevInfo->acSN, sizeof pDevInfo->acSN, "%s", Port());
    snprintf(pDevInfo->acDevName, sizeof pDevInfo->acDevName, "USB bulk stand-in");
}

unsigned int USBBULK_GetReadMaxTransferSize(int hDevice)
{
    return READ_MAX_TRANSFER_SIZE;
}

/* What has arrived, up to BytesToRead, after waiting up to ms for it; 0 when nothing came. */
int USBBULK_ReadTimed(int hDevice, void *pBuffer, int BytesToRead, unsigned int ms)
{
    struct pollfd line = { hDevice - 1, POLLIN, 0 };
    int ready = poll(&line, 1, (int)ms);

    if (ready <= 0)
        return ready;
    return (int)read(hDevice - 1, pBuffer, (size_t)BytesToRead);
}

int USBBULK_Write(int hDevice, const void *pBuffer, int BytesToWrite)
{
    int written = 0;
    ssize_t count;

    while (written < BytesToWrite)
    {
        count = write(hDevice - 1, (const char *)pBuffer + written, (size_t)(BytesToWrite - written));
        if (count <= 0)
            return written;
        written += (int)count;
    }
    return written;
}
