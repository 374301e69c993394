/*
 * Stand-in for the Windows profile API of kernel32 (GetPrivateProfileStringA and
 * WritePrivateProfileStringA), which IniFile calls through [DllImport("kernel32")]. Built into
 * libkernel32.so beside RemoteControlTool.exe, where Mono looks for it.
 *
 * Like Windows, it treats '\' as a path separator, matches section and key names regardless of
 * case, trims spaces around '=' and stores text as Windows-1252 (the ANSI code page): Mono hands
 * strings over as UTF-8, so values, defaults and names are converted before they are stored or
 * copied out.
 */
#define _GNU_SOURCE
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>

/* Unicode code points of the Windows-1252 bytes 0x80 to 0x9F; 0 where the byte is unassigned. */
static const unsigned short cp1252_high[32] = {
    0x20AC, 0, 0x201A, 0x0192, 0x201E, 0x2026, 0x2020, 0x2021,
    0x02C6, 0x2030, 0x0160, 0x2039, 0x0152, 0, 0x017D, 0,
    0, 0x2018, 0x2019, 0x201C, 0x201D, 0x2022, 0x2013, 0x2014,
    0x02DC, 0x2122, 0x0161, 0x203A, 0x0153, 0, 0x017E, 0x0178
};

/* Converts UTF-8 text into a new Windows-1252 string; what 1252 lacks becomes '?'. */
static char *to_ansi(const char *utf8)
{
    const unsigned char *s = (const unsigned char *)utf8;
    char *out = malloc(strlen(utf8) + 1), *o = out;
    while (*s) {
        unsigned int cp;
        int extra;
        if (*s < 0x80) { cp = *s; extra = 0; }
        else if ((*s & 0xE0) == 0xC0) { cp = *s & 0x1F; extra = 1; }
        else if ((*s & 0xF0) == 0xE0) { cp = *s & 0x0F; extra = 2; }
        else if ((*s & 0xF8) == 0xF0) { cp = *s & 0x07; extra = 3; }
        else { cp = '?'; extra = 0; }
        s++;
        for (; extra > 0 && (*s & 0xC0) == 0x80; extra--)
            cp = (cp << 6) | (*s++ & 0x3F);
        if (extra > 0)
            cp = '?';
        if (cp < 0x80 || (cp >= 0xA0 && cp < 0x100)) {
            *o++ = (char)cp;
        } else {
            int b = 0;
            while (b < 32 && cp1252_high[b] != cp)
                b++;
            *o++ = b < 32 ? (char)(0x80 + b) : '?';
        }
    }
    *o = 0;
    return out;
}

typedef struct {
    char **lines;
    size_t count;
} ini_t;

static char *unix_path(const char *file)
{
    char *path = strdup(file), *p;
    for (p = path; *p; p++)
        if (*p == '\\')
            *p = '/';
    return path;
}

static void insert_line(ini_t *ini, size_t at, char *line)
{
    ini->lines = realloc(ini->lines, (ini->count + 1) * sizeof(char *));
    memmove(ini->lines + at + 1, ini->lines + at, (ini->count - at) * sizeof(char *));
    ini->lines[at] = line;
    ini->count++;
}

static void remove_lines(ini_t *ini, size_t from, size_t to)
{
    size_t i;
    for (i = from; i < to; i++)
        free(ini->lines[i]);
    memmove(ini->lines + from, ini->lines + to, (ini->count - to) * sizeof(char *));
    ini->count -= to - from;
}

static void load(ini_t *ini, const char *path)
{
    FILE *f = fopen(path, "rb");
    char *line = NULL;
    size_t cap = 0;
    ssize_t len;
    ini->lines = NULL;
    ini->count = 0;
    if (!f)
        return;
    while ((len = getline(&line, &cap, f)) != -1) {
        while (len > 0 && (line[len - 1] == '\n' || line[len - 1] == '\r'))
            line[--len] = 0;
        insert_line(ini, ini->count, strdup(line));
    }
    free(line);
    fclose(f);
}

static int save(ini_t *ini, const char *path)
{
    FILE *f = fopen(path, "wb");
    size_t i;
    if (!f)
        return 0;
    for (i = 0; i < ini->count; i++)
        fprintf(f, "%s\r\n", ini->lines[i]);
    return fclose(f) == 0;
}

static void release(ini_t *ini)
{
    remove_lines(ini, 0, ini->count);
    free(ini->lines);
}

/* The section name of a "[name]" line, trimmed, with its length; NULL for any other line. */
static const char *header_name(const char *line, size_t *len)
{
    const char *end;
    while (isspace((unsigned char)*line))
        line++;
    if (*line != '[' || !(end = strchr(line, ']')))
        return NULL;
    line++;
    while (line < end && isspace((unsigned char)*line))
        line++;
    while (end > line && isspace((unsigned char)end[-1]))
        end--;
    *len = (size_t)(end - line);
    return line;
}

/* Index of the section's header line, or -1. */
static long find_section(ini_t *ini, const char *section)
{
    size_t i, len;
    for (i = 0; i < ini->count; i++) {
        const char *name = header_name(ini->lines[i], &len);
        if (name && len == strlen(section) && strncasecmp(name, section, len) == 0)
            return (long)i;
    }
    return -1;
}

/* Index of the line after the section's last line. */
static size_t section_end(ini_t *ini, long header)
{
    size_t i, len;
    for (i = (size_t)header + 1; i < ini->count; i++)
        if (header_name(ini->lines[i], &len))
            break;
    return i;
}

/* Index of the key's line in the section, or -1; value, when asked for, points behind the '='. */
static long find_key(ini_t *ini, long header, const char *key, const char **value)
{
    size_t i, end = section_end(ini, header);
    for (i = (size_t)header + 1; i < end; i++) {
        const char *line = ini->lines[i], *eq = strchr(line, '=');
        while (isspace((unsigned char)*line))
            line++;
        if (!eq)
            continue;
        while (eq > line && isspace((unsigned char)eq[-1]))
            eq--;
        if ((size_t)(eq - line) == strlen(key) && strncasecmp(line, key, eq - line) == 0) {
            if (value)
                *value = strchr(eq, '=') + 1;
            return (long)i;
        }
    }
    return -1;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *buffer, int size, const char *file)
{
    ini_t ini;
    char *path, *text, *ansi = NULL;
    size_t len = 0, i, n;
    int copied;
    if (!buffer || size <= 0)
        return 0;
    path = unix_path(file ? file : "");
    load(&ini, path);
    if (!section) {
        /* Every section name, each ending in NUL, with one more NUL at the end. */
        text = malloc(1);
        for (i = 0; i < ini.count; i++) {
            const char *name = header_name(ini.lines[i], &n);
            if (!name)
                continue;
            text = realloc(text, len + n + 2);
            memcpy(text + len, name, n);
            len += n;
            text[len++] = 0;
        }
        if (len + 1 <= (size_t)size) {
            memcpy(buffer, text, len);
            buffer[len] = 0;
            copied = (int)len;
        } else {
            copied = size >= 2 ? size - 2 : 0;
            memcpy(buffer, text, copied);
            buffer[copied] = 0;
            if (size >= 2)
                buffer[size - 1] = 0;
        }
        free(text);
    } else {
        const char *value = NULL;
        char *ansi_section = to_ansi(section), *ansi_key = to_ansi(key ? key : "");
        long header = find_section(&ini, ansi_section);
        if (key && header >= 0 && find_key(&ini, header, ansi_key, &value) >= 0) {
            const char *end;
            while (isspace((unsigned char)*value))
                value++;
            end = value + strlen(value);
            while (end > value && isspace((unsigned char)end[-1]))
                end--;
            len = (size_t)(end - value);
        } else {
            value = ansi = to_ansi(def ? def : "");
            len = strlen(value);
        }
        copied = len < (size_t)size ? (int)len : size - 1;
        memcpy(buffer, value, copied);
        buffer[copied] = 0;
        free(ansi_section);
        free(ansi_key);
    }
    free(ansi);
    release(&ini);
    free(path);
    return copied;
}

int WritePrivateProfileString(const char *section, const char *key, const char *value, const char *file)
{
    ini_t ini;
    char *path, *ansi_section, *ansi_key = NULL;
    long header, line = -1;
    int changed = 1, ok = 1;
    if (!section || !file)
        return 0;
    path = unix_path(file);
    ansi_section = to_ansi(section);
    load(&ini, path);
    header = find_section(&ini, ansi_section);
    if (key)
        ansi_key = to_ansi(key);
    if (key && header >= 0)
        line = find_key(&ini, header, ansi_key, NULL);
    if (!key) {
        /* A null key deletes the whole section. */
        if (header >= 0)
            remove_lines(&ini, (size_t)header, section_end(&ini, header));
        else
            changed = 0;
    } else if (!value) {
        /* A null value deletes the key. */
        if (line >= 0)
            remove_lines(&ini, (size_t)line, (size_t)line + 1);
        else
            changed = 0;
    } else {
        char *ansi_value = to_ansi(value);
        char *entry = malloc(strlen(ansi_key) + strlen(ansi_value) + 2);
        sprintf(entry, "%s=%s", ansi_key, ansi_value);
        free(ansi_value);
        if (line >= 0) {
            free(ini.lines[line]);
            ini.lines[line] = entry;
        } else if (header >= 0) {
            /* After the section's last entry, so blank lines stay before the next section. */
            size_t at = section_end(&ini, header);
            while (at > (size_t)header + 1 && ini.lines[at - 1][0] == 0)
                at--;
            insert_line(&ini, at, entry);
        } else {
            char *title = malloc(strlen(ansi_section) + 3);
            sprintf(title, "[%s]", ansi_section);
            insert_line(&ini, ini.count, title);
            insert_line(&ini, ini.count, entry);
        }
    }
    if (changed)
        ok = save(&ini, path);
    release(&ini);
    free(ansi_key);
    free(ansi_section);
    free(path);
    return ok;
}
