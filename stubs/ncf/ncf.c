/*
 * Stand-in for ncf.dll, the native reader of NCF panel configuration projects, which can't be had.
 * It exports the four functions that FileServiceNCF declares, over a plain project layout of its
 * own:
 *   - an .ncf project is a text file; its lines up to the first line "[name]" form the record file
 *     SITE, and each line "[name]" starts the record file "name" (one "<NodeName>.pcf" per node);
 *   - a record file holds one record a line: the record id, a blank, then the record's JSON text.
 * OpenProject writes the record files into the destination folder; the others read them. Paths
 * come as Windows writes them, so a backslash stands for a slash.
 */
#define _GNU_SOURCE
#include <dirent.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define MAX_RECORD_FILES 16

static FILE *recordFiles[MAX_RECORD_FILES];

static char *LocalPath(const char *folder, const char *name)
{
    char *path;
    char *c;

    if (asprintf(&path, name == NULL ? "%s" : "%s/%s", folder, name) < 0)
        return NULL;
    for (c = path; *c != '\0'; c++)
        if (*c == '\\')
            *c = '/';
    return path;
}

static FILE *OpenLocal(const char *folder, const char *name, const char *mode)
{
    char *path = LocalPath(folder, name);
    FILE *file = fopen(path, mode);

    free(path);
    return file;
}

void OpenProject(const char *sourceFileName, const char *destinationPath)
{
    FILE *source = OpenLocal(sourceFileName, NULL, "r");
    FILE *target;
    char *line = NULL;
    size_t size = 0;
    ssize_t length;
    DIR *folder;
    struct dirent *entry;
    char *destination = LocalPath(destinationPath, NULL);

    /* The record files of an earlier project go first. */
    if ((folder = opendir(destination)) != NULL)
    {
        while ((entry = readdir(folder)) != NULL)
        {
            char *path = LocalPath(destination, entry->d_name);
            if (entry->d_type != DT_DIR)
                remove(path);
            free(path);
        }
        closedir(folder);
    }
    target = OpenLocal(destination, "SITE", "w");
    while (source != NULL && target != NULL && (length = getline(&line, &size, source)) > 0)
    {
        while (length > 0 && (line[length - 1] == '\n' || line[length - 1] == '\r'))
            line[--length] = '\0';
        if (length > 2 && line[0] == '[' && line[length - 1] == ']')
        {
            line[length - 1] = '\0';
            fclose(target);
            target = OpenLocal(destination, line + 1, "w");
        }
        else
        {
            fprintf(target, "%s\n", line);
        }
    }
    if (target != NULL)
        fclose(target);
    if (source != NULL)
        fclose(source);
    free(line);
    free(destination);
}

/* The handle is the record file's slot plus one; it is left as it is when the file can't be read. */
void OpenRecordFile(int *fileHandle, const char *fileName)
{
    int slot;

    for (slot = 0; slot < MAX_RECORD_FILES; slot++)
    {
        if (recordFiles[slot] == NULL)
        {
            recordFiles[slot] = OpenLocal(fileName, NULL, "r");
            if (recordFiles[slot] != NULL)
                *fileHandle = slot + 1;
            return;
        }
    }
}

void CloseRecordFile(int fileHandle)
{
    if (fileHandle > 0 && fileHandle <= MAX_RECORD_FILES && recordFiles[fileHandle - 1] != NULL)
    {
        fclose(recordFiles[fileHandle - 1]);
        recordFiles[fileHandle - 1] = NULL;
    }
}

/*
 * The caller's StringBuilder comes by reference as a pointer to its buffer: the buffer is handed
 * back holding the record's JSON text, whatever its length, and the caller frees it.
 */
int GetJSONStringForNextRecord(int fileHandle, int *recordId, char **buffer)
{
    FILE *file = (fileHandle > 0 && fileHandle <= MAX_RECORD_FILES) ? recordFiles[fileHandle - 1] : NULL;
    char *line = NULL;
    char *json;
    size_t size = 0;
    ssize_t length;

    do
    {
        if (file == NULL || (length = getline(&line, &size, file)) < 0)
        {
            free(line);
            return 0;
        }
        while (length > 0 && (line[length - 1] == '\n' || line[length - 1] == '\r'))
            line[--length] = '\0';
    } while (length == 0);
    *recordId = (int)strtol(line, &json, 10);
    json += strspn(json, " ");
    free(*buffer);
    *buffer = strdup(json);
    free(line);
    return 1;
}
