/*
 * Stand-in for Importing.dll, the native task-file converter that AmlConversionManager calls.
 * The real converter cannot be had here. This plain library keeps the password list that
 * SetPasswords hands in and answers ImportFile as a converter that cannot convert: NoSuchFile for a
 * missing file, ConversionFailed for any other. It is built as libImporting.so, which Mono finds
 * for "Importing.dll". Strings arrive as UTF-16 (CharSet.Unicode); results follow
 * ConvertTaskResult_t in src/ConvertTaskResult_t.cs.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

/* Values of ConvertTaskResult_t used here. */
enum
{
    ConvertTask_NoSuchFile = 1,
    ConvertTask_ConversionFailed = 7
};

/* The last password list given to SetPasswords (UTF-16, zero-terminated), or NULL. */
static uint16_t* g_passwordList = NULL;

static size_t Utf16Length(const uint16_t* text)
{
    size_t length = 0;
    while (text[length] != 0)
    {
        length++;
    }
    return length;
}

/* Converts zero-terminated UTF-16 to newly allocated UTF-8; the caller frees it. */
static char* Utf16ToUtf8(const uint16_t* text)
{
    size_t length = Utf16Length(text);
    char* result = malloc(length * 3 + 1);
    size_t out = 0;
    if (result == NULL)
    {
        return NULL;
    }
    for (size_t index = 0; index < length; index++)
    {
        uint32_t code = text[index];
        if (code >= 0xD800 && code <= 0xDBFF && index + 1 < length
            && text[index + 1] >= 0xDC00 && text[index + 1] <= 0xDFFF)
        {
            code = 0x10000 + ((code - 0xD800) << 10) + (text[index + 1] - 0xDC00);
            index++;
        }
        else if (code >= 0xD800 && code <= 0xDFFF)
        {
            code = 0xFFFD;
        }
        if (code < 0x80)
        {
            result[out++] = (char)code;
        }
        else if (code < 0x800)
        {
            result[out++] = (char)(0xC0 | (code >> 6));
            result[out++] = (char)(0x80 | (code & 0x3F));
        }
        else if (code < 0x10000)
        {
            result[out++] = (char)(0xE0 | (code >> 12));
            result[out++] = (char)(0x80 | ((code >> 6) & 0x3F));
            result[out++] = (char)(0x80 | (code & 0x3F));
        }
        else
        {
            result[out++] = (char)(0xF0 | (code >> 18));
            result[out++] = (char)(0x80 | ((code >> 12) & 0x3F));
            result[out++] = (char)(0x80 | ((code >> 6) & 0x3F));
            result[out++] = (char)(0x80 | (code & 0x3F));
        }
    }
    result[out] = '\0';
    return result;
}

/* Keeps a copy of the password list; returns 1 when a non-empty list was given, else 0. */
int SetPasswords(const uint16_t* passwordList)
{
    free(g_passwordList);
    g_passwordList = NULL;
    if (passwordList == NULL || passwordList[0] == 0)
    {
        return 0;
    }
    size_t size = (Utf16Length(passwordList) + 1) * sizeof(uint16_t);
    g_passwordList = malloc(size);
    if (g_passwordList == NULL)
    {
        return 0;
    }
    memcpy(g_passwordList, passwordList, size);
    return 1;
}

/* Answers as a converter that cannot convert; the package and failed-name list are left as given. */
int ImportFile(const uint16_t* fileName, void** package, int promptUser, void** failedTaskNames)
{
    struct stat info;
    char* path;
    int exists;
    (void)package;
    (void)promptUser;
    (void)failedTaskNames;
    if (fileName == NULL)
    {
        return ConvertTask_NoSuchFile;
    }
    path = Utf16ToUtf8(fileName);
    if (path == NULL)
    {
        return ConvertTask_ConversionFailed;
    }
    exists = stat(path, &info) == 0 && S_ISREG(info.st_mode);
    free(path);
    return exists ? ConvertTask_ConversionFailed : ConvertTask_NoSuchFile;
}
