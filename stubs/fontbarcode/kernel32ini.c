/* Stand-in for KERNEL32's WritePrivateProfileString/GetPrivateProfileString under Mono: reads and writes the .ini file itself. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>
#include <stdint.h>

typedef struct { char **l; int n; } INI;

static void ini_path(const char *in, char *out, size_t size)
{
    snprintf(out, size, "%s", in);
    for (char *p = out; *p; p++) if (*p == '\\') *p = '/';
    if (isalpha((unsigned char)out[0]) && out[1] == ':') memmove(out, out + 2, strlen(out + 2) + 1);
}

static char *trim(char *s)
{
    char *e;
    while (isspace((unsigned char)*s)) s++;
    e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1])) *--e = 0;
    return s;
}

static void ini_insert(INI *f, int at, char *line)
{
    char **l = realloc(f->l, sizeof *l * (size_t)(f->n + 1));
    if (!l) { free(line); return; }
    f->l = l;
    memmove(l + at + 1, l + at, sizeof *l * (size_t)(f->n - at));
    l[at] = line;
    f->n++;
}

static void ini_remove(INI *f, int at)
{
    free(f->l[at]);
    memmove(f->l + at, f->l + at + 1, sizeof *f->l * (size_t)(f->n - at - 1));
    f->n--;
}

static void ini_free(INI *f)
{
    for (int i = 0; i < f->n; i++) free(f->l[i]);
    free(f->l);
}

/* Lines of the file without their CR/LF; an absent file reads as empty. */
static void ini_load(const char *file, INI *f)
{
    char path[4096], *buf, *p;
    long size;
    FILE *fp;
    f->l = NULL; f->n = 0;
    ini_path(file, path, sizeof path);
    if (!(fp = fopen(path, "rb"))) return;
    fseek(fp, 0, SEEK_END);
    size = ftell(fp);
    fseek(fp, 0, SEEK_SET);
    if (size >= 0 && (buf = malloc((size_t)size + 1))) {
        buf[fread(buf, 1, (size_t)size, fp)] = 0;
        for (p = buf; *p;) {
            char *e = strchr(p, '\n'), *line;
            size_t l = e ? (size_t)(e - p) : strlen(p);
            if (l && p[l - 1] == '\r') l--;
            if ((line = malloc(l + 1))) { memcpy(line, p, l); line[l] = 0; ini_insert(f, f->n, line); }
            p = e ? e + 1 : p + strlen(p);
        }
        free(buf);
    }
    fclose(fp);
}

static int ini_save(const char *file, const INI *f)
{
    char path[4096];
    FILE *fp;
    int ok = 1;
    ini_path(file, path, sizeof path);
    if (!(fp = fopen(path, "wb"))) return 0;
    for (int i = 0; i < f->n; i++) ok &= fprintf(fp, "%s\r\n", f->l[i]) >= 0;
    return fclose(fp) == 0 && ok;
}

/* -1: not a section header; 1: the header of sec; 0: another section. */
static int sec_line(const char *line, const char *sec)
{
    char buf[4096], *s, *e;
    snprintf(buf, sizeof buf, "%s", line);
    s = trim(buf);
    if ((unsigned char)s[0] == 0xEF && (unsigned char)s[1] == 0xBB && (unsigned char)s[2] == 0xBF) s += 3;
    if (*s != '[' || !(e = strchr(s, ']'))) return -1;
    *e = 0;
    return strcasecmp(trim(s + 1), sec) == 0;
}

/* The value part when line is "key=value" for this key. */
static char *key_val(char *line, const char *key)
{
    char k[4096], *eq = strchr(line, '=');
    size_t l = eq ? (size_t)(eq - line) : 0;
    if (!eq || l >= sizeof k) return NULL;
    memcpy(k, line, l); k[l] = 0;
    return strcasecmp(trim(k), key) == 0 ? eq + 1 : NULL;
}

/* Finds the section: its header line (or -1) and the end of its body; the key line within it (or -1). */
static int ini_find(const INI *f, const char *sec, const char *key, int *end, int *keyLine)
{
    int hs = -1, i;
    *end = f->n; *keyLine = -1;
    for (i = 0; i < f->n && hs < 0; i++) if (sec_line(f->l[i], sec) == 1) hs = i;
    if (hs < 0) return -1;
    for (i = hs + 1; i < f->n && sec_line(f->l[i], sec) == -1; i++)
        if (key && *keyLine < 0 && key_val(f->l[i], key)) *keyLine = i;
    *end = i;
    return hs;
}

static char *join(const char *key, const char *val)
{
    char *s = malloc(strlen(key) + strlen(val) + 2);
    if (s) sprintf(s, "%s=%s", key, val);
    return s;
}

static int blank(const char *s)
{
    while (isspace((unsigned char)*s)) s++;
    return !*s;
}

int64_t WritePrivateProfileString(const char *sec, const char *key, const char *val, const char *file)
{
    INI f;
    int hs, end, kl, ok;
    if (!file) return 0;
    if (!sec) return 1;
    ini_load(file, &f);
    hs = ini_find(&f, sec, key, &end, &kl);
    if (!key) {
        while (hs >= 0 && end > hs) ini_remove(&f, --end);
    } else if (hs < 0) {
        if (val) {
            char *h = malloc(strlen(sec) + 3);
            if (h) { sprintf(h, "[%s]", sec); ini_insert(&f, f.n, h); }
            ini_insert(&f, f.n, join(key, val));
        }
    } else if (kl >= 0) {
        if (val) { free(f.l[kl]); f.l[kl] = join(key, val); }
        else ini_remove(&f, kl);
    } else if (val) {
        while (end > hs + 1 && blank(f.l[end - 1])) end--;
        ini_insert(&f, end, join(key, val));
    }
    for (int i = 0; i < f.n; i++) if (!f.l[i]) ini_remove(&f, i--);
    ok = ini_save(file, &f);
    ini_free(&f);
    return ok;
}

int GetPrivateProfileString(const char *sec, const char *key, const char *def, char *buf, int size, const char *file)
{
    INI f;
    int end, kl, n = 0;
    char *v = NULL, *val = NULL;
    if (!buf || size <= 0) return 0;
    if (sec && key && file) {
        ini_load(file, &f);
        if (ini_find(&f, sec, key, &end, &kl) >= 0 && kl >= 0) {
            v = trim(key_val(f.l[kl], key));
            n = (int)strlen(v);
            if (n >= 2 && (v[0] == '"' || v[0] == '\'') && v[n - 1] == v[0]) { v[n - 1] = 0; v++; }
            val = strdup(v);
        }
        ini_free(&f);
    }
    snprintf(buf, (size_t)size, "%s", val ? val : def ? def : "");
    free(val);
    return (int)strlen(buf);
}
