/*
 * Stand-in for winscard.dll and the smart-card readers, which this machine does not have. It
 * offers the calls that SCReaderLogic makes, in the 64-bit forms that WinSCard.cs declares
 * (context and card handles of 64 bits), and is mapped to winscard.dll by
 * Solmetix.MediaController.HardwareLogic.dll.config.
 *
 * The readers come from the environment variable STUB_SCARD_READERS, read at each call: entries
 * separated by ';', each "name|type|card file", where type is EZTAGG or SPRINGER_MICROSD. A
 * reader holds a card while its card file exists; the file is the card's memory, so what is
 * written is read back, by another process too.
 *
 * An EZTAGG reader takes its commands through SCardTransmit, a SPRINGER_MICROSD reader through
 * SCardControl with code 0x31001C. A command is 0x01, a byte count, and the address low byte
 * first: alone it reads that many bytes from the address; followed by that many bytes it writes
 * them there.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <fcntl.h>
#include <unistd.h>

#define SCARD_S_SUCCESS             0x00000000u
#define SCARD_E_INVALID_HANDLE      0x80100003u
#define SCARD_E_INVALID_PARAMETER   0x80100004u
#define SCARD_E_NO_MEMORY           0x80100006u
#define SCARD_E_INSUFFICIENT_BUFFER 0x80100008u
#define SCARD_E_UNKNOWN_READER      0x80100009u
#define SCARD_E_UNSUPPORTED_FEATURE 0x80100022u
#define SCARD_W_REMOVED_CARD        0x80100069u

#define SCARD_STATE_CHANGED 0x2u
#define SCARD_STATE_EMPTY   0x10u
#define SCARD_STATE_PRESENT 0x20u

#define ATTR_READER_TYPE    0x20110u
#define CONTROL_CARD_IO     0x31001Cu
#define READER_TYPE_EZTAGG           1
#define READER_TYPE_SPRINGER_MICROSD 2

#define MAX_HANDLES 64
#define MAX_TEXT    4096

typedef struct
{
    const char *szReader;
    void *pvUserData;
    uint32_t dwCurrentState;
    uint32_t dwEventState;
    uint32_t cbAtr;
    uint8_t rgbAtr[36];
} SCARD_READERSTATE;

typedef struct
{
    char name[256];
    int type;
    char card_file[MAX_TEXT];
} reader_t;

static uint64_t contexts[MAX_HANDLES];
static uint64_t cards[MAX_HANDLES];
static char card_readers[MAX_HANDLES][256];
static uint64_t last_handle = 0x1000;

/* Calls visit(reader, arg) for each configured reader until it returns non-zero. */
static int for_each_reader(int (*visit)(const reader_t *, void *), void *arg)
{
    const char *setting = getenv("STUB_SCARD_READERS");
    char text[MAX_TEXT];
    char *entry, *save = NULL;

    if (setting == NULL || strlen(setting) >= sizeof(text))
        return 0;
    strcpy(text, setting);
    for (entry = strtok_r(text, ";", &save); entry != NULL; entry = strtok_r(NULL, ";", &save))
    {
        reader_t reader;
        char *type = strchr(entry, '|');
        char *card_file = type ? strchr(type + 1, '|') : NULL;

        if (card_file == NULL || type - entry >= (long)sizeof(reader.name))
            continue;
        *type++ = '\0';
        *card_file++ = '\0';
        strcpy(reader.name, entry);
        reader.type = strcmp(type, "EZTAGG") == 0 ? READER_TYPE_EZTAGG
                    : strcmp(type, "SPRINGER_MICROSD") == 0 ? READER_TYPE_SPRINGER_MICROSD : 0;
        snprintf(reader.card_file, sizeof(reader.card_file), "%s", card_file);
        if (visit(&reader, arg))
            return 1;
    }
    return 0;
}

typedef struct
{
    const char *name;
    reader_t found;
} find_t;

static int match_name(const reader_t *reader, void *arg)
{
    find_t *find = arg;
    if (strcmp(reader->name, find->name) != 0)
        return 0;
    find->found = *reader;
    return 1;
}

static int find_reader(const char *name, reader_t *reader)
{
    find_t find;
    find.name = name;
    if (name == NULL || !for_each_reader(match_name, &find))
        return 0;
    *reader = find.found;
    return 1;
}

static int has_card(const reader_t *reader)
{
    return access(reader->card_file, F_OK) == 0;
}

static int slot_of(const uint64_t *handles, uint64_t handle)
{
    int i;
    for (i = 0; handle != 0 && i < MAX_HANDLES; i++)
        if (handles[i] == handle)
            return i;
    return -1;
}

static int free_slot(const uint64_t *handles)
{
    int i;
    for (i = 0; i < MAX_HANDLES; i++)
        if (handles[i] == 0)
            return i;
    return -1;
}

/* The reader of a connected card, or 0 when the handle is not one. */
static int card_reader(uint64_t card, reader_t *reader)
{
    int slot = slot_of(cards, card);
    return slot >= 0 && find_reader(card_readers[slot], reader);
}

int32_t SCardEstablishContext(uint32_t scope, void *reserved1, void *reserved2, uint64_t *context)
{
    int slot = free_slot(contexts);
    if (slot < 0)
        return (int32_t)SCARD_E_NO_MEMORY;
    contexts[slot] = ++last_handle;
    *context = contexts[slot];
    return SCARD_S_SUCCESS;
}

int32_t SCardReleaseContext(uint64_t context)
{
    int slot = slot_of(contexts, context);
    if (slot < 0)
        return (int32_t)SCARD_E_INVALID_HANDLE;
    contexts[slot] = 0;
    return SCARD_S_SUCCESS;
}

typedef struct
{
    char *out;
    uint32_t length;
} names_t;

static int add_name(const reader_t *reader, void *arg)
{
    names_t *names = arg;
    uint32_t size = (uint32_t)strlen(reader->name) + 1;
    if (names->out != NULL)
        memcpy(names->out + names->length, reader->name, size);
    names->length += size;
    return 0;
}

int32_t SCardListReadersA(uint64_t context, const char *groups, char *readers, uint32_t *length)
{
    names_t names = { NULL, 0 };

    if (slot_of(contexts, context) < 0)
        return (int32_t)SCARD_E_INVALID_HANDLE;
    for_each_reader(add_name, &names);
    if (readers != NULL)
    {
        if (*length < names.length + 1)
            return (int32_t)SCARD_E_INSUFFICIENT_BUFFER;
        names.out = readers;
        names.length = 0;
        for_each_reader(add_name, &names);
        readers[names.length] = '\0';
    }
    *length = names.length + 1;
    return SCARD_S_SUCCESS;
}

int32_t SCardConnect(uint64_t context, const char *reader_name, uint32_t share_mode,
                     uint32_t preferred_protocols, uint64_t *card, uint32_t *active_protocol)
{
    reader_t reader;
    int slot;

    if (slot_of(contexts, context) < 0)
        return (int32_t)SCARD_E_INVALID_HANDLE;
    if (!find_reader(reader_name, &reader))
        return (int32_t)SCARD_E_UNKNOWN_READER;
    if (!has_card(&reader))
        return (int32_t)SCARD_W_REMOVED_CARD;
    slot = free_slot(cards);
    if (slot < 0)
        return (int32_t)SCARD_E_NO_MEMORY;
    cards[slot] = ++last_handle;
    strcpy(card_readers[slot], reader.name);
    *card = cards[slot];
    *active_protocol = preferred_protocols;
    return SCARD_S_SUCCESS;
}

int32_t SCardDisconnect(uint64_t card, uint32_t disposition)
{
    int slot = slot_of(cards, card);
    if (slot < 0)
        return (int32_t)SCARD_E_INVALID_HANDLE;
    cards[slot] = 0;
    return SCARD_S_SUCCESS;
}

int32_t SCardBeginTransaction(uint64_t card)
{
    return slot_of(cards, card) < 0 ? (int32_t)SCARD_E_INVALID_HANDLE : (int32_t)SCARD_S_SUCCESS;
}

int32_t SCardEndTransaction(uint64_t card, uint32_t disposition)
{
    return SCardBeginTransaction(card);
}

int32_t SCardGetAttrib(uint64_t card, uint32_t attribute, intptr_t *value, uint32_t *length)
{
    reader_t reader;

    if (!card_reader(card, &reader))
        return (int32_t)SCARD_E_INVALID_HANDLE;
    if (attribute != ATTR_READER_TYPE)
        return (int32_t)SCARD_E_UNSUPPORTED_FEATURE;
    *value = (intptr_t)reader.type << 16;
    *length = 4;
    return SCARD_S_SUCCESS;
}

int32_t SCardGetStatusChange(uint64_t context, uint32_t timeout, SCARD_READERSTATE *states, uint32_t count)
{
    uint32_t i;

    if (slot_of(contexts, context) < 0)
        return (int32_t)SCARD_E_INVALID_HANDLE;
    for (i = 0; i < count; i++)
    {
        reader_t reader;
        if (!find_reader(states[i].szReader, &reader))
            return (int32_t)SCARD_E_UNKNOWN_READER;
        states[i].dwEventState = has_card(&reader) ? SCARD_STATE_PRESENT : SCARD_STATE_EMPTY;
        if (states[i].dwEventState != states[i].dwCurrentState)
            states[i].dwEventState |= SCARD_STATE_CHANGED;
    }
    return SCARD_S_SUCCESS;
}

/* Carries out one read or write command on the card's memory; *returned is the bytes read. */
static int32_t card_command(const reader_t *reader, const uint8_t *command, uint32_t command_length,
                            uint8_t *out, uint32_t out_size, uint32_t *returned)
{
    uint32_t count, address;
    int file;
    ssize_t done;

    if (command == NULL || command_length < 4 || command[0] != 0x01)
        return (int32_t)SCARD_E_INVALID_PARAMETER;
    count = command[1];
    address = command[2] | ((uint32_t)command[3] << 8);
    if (command_length != 4 && command_length != 4 + count)
        return (int32_t)SCARD_E_INVALID_PARAMETER;
    if (command_length == 4 && (out == NULL || out_size < count))
        return (int32_t)SCARD_E_INSUFFICIENT_BUFFER;

    file = open(reader->card_file, command_length == 4 ? O_RDONLY : O_WRONLY);
    if (file < 0)
        return (int32_t)SCARD_W_REMOVED_CARD;
    if (command_length == 4)
    {
        done = pread(file, out, count, address);
        if (done >= 0)
        {
            memset(out + done, 0, count - done);
            *returned = count;
        }
    }
    else
    {
        done = pwrite(file, command + 4, count, address);
        *returned = 0;
    }
    close(file);
    return done < 0 ? (int32_t)SCARD_W_REMOVED_CARD : (int32_t)SCARD_S_SUCCESS;
}

int32_t SCardTransmit(uint64_t card, const void *send_pci, const uint8_t *send, uint32_t send_length,
                      void *receive_pci, uint8_t *receive, uint32_t *receive_length)
{
    reader_t reader;

    if (!card_reader(card, &reader))
        return (int32_t)SCARD_E_INVALID_HANDLE;
    if (reader.type != READER_TYPE_EZTAGG)
        return (int32_t)SCARD_E_UNSUPPORTED_FEATURE;
    return card_command(&reader, send, send_length, receive, *receive_length, receive_length);
}

int32_t SCardControl(uint64_t card, uint32_t control_code, const uint8_t *in, uint32_t in_size,
                     uint8_t *out, uint32_t out_size, uint32_t *returned)
{
    reader_t reader;

    if (!card_reader(card, &reader))
        return (int32_t)SCARD_E_INVALID_HANDLE;
    if (reader.type != READER_TYPE_SPRINGER_MICROSD || control_code != CONTROL_CARD_IO)
        return (int32_t)SCARD_E_UNSUPPORTED_FEATURE;
    return card_command(&reader, in, in_size, out, out_size, returned);
}
