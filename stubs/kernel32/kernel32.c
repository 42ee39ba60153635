/*
 * Stand-in for the profile API of the Windows kernel32.dll, which Linux does not have:
 * GetPrivateProfileString, GetPrivateProfileStringA, GetPrivateProfileInt and
 * WritePrivateProfileString, with just what ZenlaLor.Util.IniFileReaderWriter calls.
 * It reads and writes the ini file itself on each call: UTF-8 text, "[section]" lines,
 * "key=value" lines, names matched without case, and `\` in a path read as `/`.
 * Mono maps kernel32.dll to the process's own symbols, so this library is built with
 * `gcc -shared -fPIC -o stubs/kernel32/libkernel32.so stubs/kernel32/kernel32.c` and
 * preloaded with LD_PRELOAD.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>

typedef struct {
    char **line;
    int n;
} Ini;

static char *dupPath(const char *file)
{
    char *p = strdup(file), *c;
    for (c = p; *c; c++)
        if (*c == '\\') *c = '/';
    return p;
}

static void addLine(Ini *ini, int at, const char *text)
{
    ini->line = realloc(ini->line, sizeof(char *) * (ini->n + 1));
    memmove(ini->line + at + 1, ini->line + at, sizeof(char *) * (ini->n - at));
    ini->line[at] = strdup(text);
    ini->n++;
}

static void removeLines(Ini *ini, int from, int to)
{
    int i;
    for (i = from; i < to; i++) free(ini->line[i]);
    memmove(ini->line + from, ini->line + to, sizeof(char *) * (ini->n - to));
    ini->n -= to - from;
}

static void load(const char *file, Ini *ini)
{
    char *path = dupPath(file), *buf = NULL;
    size_t size = 0;
    ssize_t len;
    FILE *f = fopen(path, "r");
    ini->line = NULL;
    ini->n = 0;
    free(path);
    if (!f) return;
    while ((len = getline(&buf, &size, f)) >= 0) {
        while (len > 0 && (buf[len - 1] == '\n' || buf[len - 1] == '\r')) buf[--len] = 0;
        addLine(ini, ini->n, buf);
    }
    free(buf);
    fclose(f);
}

static int save(const char *file, Ini *ini)
{
    char *path = dupPath(file);
    FILE *f = fopen(path, "w");
    int i;
    free(path);
    if (!f) return 0;
    for (i = 0; i < ini->n; i++) fprintf(f, "%s\n", ini->line[i]);
    return fclose(f) == 0;
}

static void release(Ini *ini)
{
    removeLines(ini, 0, ini->n);
    free(ini->line);
}

/* Copies the trimmed text from s up to end into out, which holds size bytes. */
static void trimmed(const char *s, const char *end, char *out, size_t size)
{
    while (s < end && isspace((unsigned char)*s)) s++;
    while (end > s && isspace((unsigned char)end[-1])) end--;
    if ((size_t)(end - s) >= size) end = s + size - 1;
    memcpy(out, s, end - s);
    out[end - s] = 0;
}

/* The name of a "[section]" line into out, or 0 when the line is none. */
static int sectionName(const char *line, char *out, size_t size)
{
    const char *close;
    while (isspace((unsigned char)*line)) line++;
    if (*line != '[' || !(close = strchr(line, ']'))) return 0;
    trimmed(line + 1, close, out, size);
    return 1;
}

/* The key of a "key=value" line into out, and where its value starts, or NULL. */
static const char *keyName(const char *line, char *out, size_t size)
{
    const char *eq = strchr(line, '=');
    char sec[2];
    if (!eq || sectionName(line, sec, sizeof(sec))) return NULL;
    trimmed(line, eq, out, size);
    return (*out && *out != ';') ? eq + 1 : NULL;
}

/* The line of the section's header, or -1. */
static int findSection(Ini *ini, const char *app)
{
    char name[1024];
    int i;
    for (i = 0; i < ini->n; i++)
        if (sectionName(ini->line[i], name, sizeof(name)) && !strcasecmp(name, app)) return i;
    return -1;
}

/* The line after the section that starts at the header line s. */
static int sectionEnd(Ini *ini, int s)
{
    char name[1024];
    for (s++; s < ini->n; s++)
        if (sectionName(ini->line[s], name, sizeof(name))) break;
    return s;
}

/* The line of the key in the section, or -1. */
static int findKey(Ini *ini, int s, const char *key)
{
    char name[1024];
    int i, e = sectionEnd(ini, s);
    for (i = s + 1; i < e; i++)
        if (keyName(ini->line[i], name, sizeof(name)) && !strcasecmp(name, key)) return i;
    return -1;
}

/* Appends name and its NUL to the list in buf; 0 once it is full. */
static int addName(char *buf, unsigned size, unsigned *pos, const char *name)
{
    size_t len = strlen(name);
    if (*pos + len + 2 > size) {
        if (size >= 2) {
            memcpy(buf + *pos, name, size - 2 - *pos);
            buf[size - 2] = buf[size - 1] = 0;
            *pos = size - 2;
        }
        return 0;
    }
    memcpy(buf + *pos, name, len + 1);
    *pos += len + 1;
    return 1;
}

unsigned GetPrivateProfileString(const char *app, const char *key, const char *def,
                                 char *buf, unsigned size, const char *file)
{
    Ini ini;
    char name[1024], value[4096];
    unsigned pos = 0;
    int i, s, e, k;
    if (!buf || size == 0) return 0;
    load(file, &ini);
    s = app ? findSection(&ini, app) : -1;
    if (!app || !key) {
        /* the sections' names, or the keys of one section, each ended by NUL, and one more NUL */
        e = app ? (s < 0 ? s : sectionEnd(&ini, s)) : ini.n;
        for (i = app ? s + 1 : 0; i < e; i++) {
            if (app ? !keyName(ini.line[i], name, sizeof(name))
                    : !sectionName(ini.line[i], name, sizeof(name))) continue;
            if (!addName(buf, size, &pos, name)) break;
        }
        if (i >= e) {
            buf[pos] = 0;
            if (pos == 0 && size > 1) buf[1] = 0;
        }
        release(&ini);
        return pos;
    }
    k = s < 0 ? -1 : findKey(&ini, s, key);
    if (k >= 0) {
        const char *v = keyName(ini.line[k], name, sizeof(name));
        trimmed(v, v + strlen(v), value, sizeof(value));
    } else {
        snprintf(value, sizeof(value), "%s", def ? def : "");
    }
    release(&ini);
    snprintf(buf, size, "%s", value);
    return strlen(buf);
}

unsigned GetPrivateProfileStringA(const char *app, const char *key, const char *def,
                                  char *buf, unsigned size, const char *file)
{
    return GetPrivateProfileString(app, key, def, buf, size, file);
}

unsigned GetPrivateProfileInt(const char *app, const char *key, int def, const char *file)
{
    char value[64];
    GetPrivateProfileString(app, key, "", value, sizeof(value), file);
    return *value ? (unsigned)atoi(value) : (unsigned)def;
}

int WritePrivateProfileString(const char *app, const char *key, const char *str, const char *file)
{
    Ini ini;
    char *text;
    int s, k, changed = 0, ok = 1;
    if (!app) return !key && !str; /* three nulls only flush, and nothing is cached here */
    load(file, &ini);
    s = findSection(&ini, app);
    if (!key) {
        if (s >= 0) {
            removeLines(&ini, s, sectionEnd(&ini, s));
            changed = 1;
        }
    } else if (!str) {
        if (s >= 0 && (k = findKey(&ini, s, key)) >= 0) {
            removeLines(&ini, k, k + 1);
            changed = 1;
        }
    } else {
        if (s < 0) {
            text = malloc(strlen(app) + 3);
            sprintf(text, "[%s]", app);
            addLine(&ini, s = ini.n, text);
            free(text);
        }
        if ((k = findKey(&ini, s, key)) >= 0) {
            removeLines(&ini, k, k + 1);
        } else {
            /* after the section's last line that is not blank */
            for (k = sectionEnd(&ini, s); k > s + 1 && !*ini.line[k - 1]; k--) ;
        }
        text = malloc(strlen(key) + strlen(str) + 2);
        sprintf(text, "%s=%s", key, str);
        addLine(&ini, k, text);
        free(text);
        changed = 1;
    }
    if (changed) ok = save(file, &ini);
    release(&ini);
    return ok;
}
