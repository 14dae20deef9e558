/* Stand-in for the Dalvenex font/barcode library (DalvenexFontAndBarcode.dll): loads no printer fonts; draws plain glyphs and bars from the given text and data. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <ctype.h>
#include "fontbarcode.h"

/* Parameter structs as DalvenexFontAndBarcodeAPI marshals them. */
typedef struct { int32_t iNumber, bHalfComma, iStyle, iWidth, iHeight, iWidthRatio, iHeightRatio, iCharInterval, iLineInterval; } FB_FONT;
typedef struct { int32_t iHeight, iModuleWidth; float fRatio; int32_t iCD, iCodeBarStart, iCodeBarStop, bQuietZoneEnable, bEANPrintGreaterMark, bCode128ExtendEnable, bITF25BearerBarsEnable; } FB_BARCODE;
typedef struct { int32_t iHRIPosition, iHRIAlignment; FB_FONT tFont; } FB_HRI;
typedef struct { int32_t iSymbolType, iModuleWidthX, iModuleWidthY, iModulesX, iModulesY; float fHeightWidthRatio; int32_t iErrorLevel, iErrorPercentage; } FB_PDF417;
typedef struct { int32_t iModelNO, iCellSize, iErrorLevel, iMaskNO, iVersion, iUseGS1; } FB_QR;
typedef struct { int32_t iSymbolType, iModuleWidth, iModulesX, iHeight, iCD; } FB_RSS;
/* One GetFontList record (72 bytes). */
typedef struct { int32_t iFontNumber; uint8_t sFontName[32]; int32_t iCodePage; float fWindowsFontSize; int32_t bIsOutline, iFontAttribute, iBold, iItalic, iFileSize, iFontWidth, iFontHeight; } FB_FONTINFO;

typedef struct { int id; const char *name; int outline, w, h, attr, ascii; } FB_BUILTIN;
static const FB_BUILTIN builtin[] = {
    {1, "LCD", 0, 12, 24, 1, 1}, {2, "HRI-2", 0, 12, 24, 1, 1}, {3, "HRI-3", 0, 12, 24, 1, 1},
    {100, "Num 12x18", 0, 12, 18, 1, 1}, {101, "Num 16x28", 0, 16, 28, 1, 1}, {102, "Num 32x48", 0, 32, 48, 1, 1},
    {103, "Num 48x64", 0, 48, 64, 1, 1}, {104, "ASCII 16x16", 0, 16, 16, 1, 1}, {105, "ASCII 24x24", 0, 24, 24, 1, 1},
    {133, "Price", 0, 24, 48, 6, 1}, {1000, "Outline B", 1, 36, 36, 2, 0}, {1001, "Outline R", 1, 36, 36, 2, 0},
    {1100, "Gothic 16x16", 0, 16, 16, 2, 0}, {1101, "Gothic 22x22", 0, 22, 22, 2, 0}, {1102, "Gothic 24x24", 0, 24, 24, 2, 0},
    {1103, "Mincho 22x22", 0, 22, 22, 2, 0}, {1104, "Mincho 24x24", 0, 24, 24, 2, 0}, {1105, "Gothic 32x32", 0, 32, 32, 2, 0},
    {1106, "Mincho 32x32", 0, 32, 32, 2, 0}};
#define NBUILTIN ((int)(sizeof builtin / sizeof *builtin))

/* 5x7 glyphs for ASCII 0x21..0x7E, one byte per column, bit 0 at the top. */
static const uint8_t FONT5X7[94][5] = {
    {0x00,0x00,0x5F,0x00,0x00},{0x00,0x07,0x00,0x07,0x00},{0x14,0x7F,0x14,0x7F,0x14},{0x24,0x2A,0x7F,0x2A,0x12},
    {0x23,0x13,0x08,0x64,0x62},{0x36,0x49,0x55,0x22,0x50},{0x00,0x05,0x03,0x00,0x00},{0x00,0x1C,0x22,0x41,0x00},
    {0x00,0x41,0x22,0x1C,0x00},{0x14,0x08,0x3E,0x08,0x14},{0x08,0x08,0x3E,0x08,0x08},{0x00,0x50,0x30,0x00,0x00},
    {0x08,0x08,0x08,0x08,0x08},{0x00,0x60,0x60,0x00,0x00},{0x20,0x10,0x08,0x04,0x02},{0x3E,0x51,0x49,0x45,0x3E},
    {0x00,0x42,0x7F,0x40,0x00},{0x42,0x61,0x51,0x49,0x46},{0x21,0x41,0x45,0x4B,0x31},{0x18,0x14,0x12,0x7F,0x10},
    {0x27,0x45,0x45,0x45,0x39},{0x3C,0x4A,0x49,0x49,0x30},{0x01,0x71,0x09,0x05,0x03},{0x36,0x49,0x49,0x49,0x36},
    {0x06,0x49,0x49,0x29,0x1E},{0x00,0x36,0x36,0x00,0x00},{0x00,0x56,0x36,0x00,0x00},{0x08,0x14,0x22,0x41,0x00},
    {0x14,0x14,0x14,0x14,0x14},{0x00,0x41,0x22,0x14,0x08},{0x02,0x01,0x51,0x09,0x06},{0x32,0x49,0x79,0x41,0x3E},
    {0x7E,0x11,0x11,0x11,0x7E},{0x7F,0x49,0x49,0x49,0x36},{0x3E,0x41,0x41,0x41,0x22},{0x7F,0x41,0x41,0x22,0x1C},
    {0x7F,0x49,0x49,0x49,0x41},{0x7F,0x09,0x09,0x09,0x01},{0x3E,0x41,0x49,0x49,0x7A},{0x7F,0x08,0x08,0x08,0x7F},
    {0x00,0x41,0x7F,0x41,0x00},{0x20,0x40,0x41,0x3F,0x01},{0x7F,0x08,0x14,0x22,0x41},{0x7F,0x40,0x40,0x40,0x40},
    {0x7F,0x02,0x0C,0x02,0x7F},{0x7F,0x04,0x08,0x10,0x7F},{0x3E,0x41,0x41,0x41,0x3E},{0x7F,0x09,0x09,0x09,0x06},
    {0x3E,0x41,0x51,0x21,0x5E},{0x7F,0x09,0x19,0x29,0x46},{0x46,0x49,0x49,0x49,0x31},{0x01,0x01,0x7F,0x01,0x01},
    {0x3F,0x40,0x40,0x40,0x3F},{0x1F,0x20,0x40,0x20,0x1F},{0x3F,0x40,0x38,0x40,0x3F},{0x63,0x14,0x08,0x14,0x63},
    {0x07,0x08,0x70,0x08,0x07},{0x61,0x51,0x49,0x45,0x43},{0x00,0x7F,0x41,0x41,0x00},{0x02,0x04,0x08,0x10,0x20},
    {0x00,0x41,0x41,0x7F,0x00},{0x04,0x02,0x01,0x02,0x04},{0x40,0x40,0x40,0x40,0x40},{0x00,0x01,0x02,0x04,0x00},
    {0x20,0x54,0x54,0x54,0x78},{0x7F,0x48,0x44,0x44,0x38},{0x38,0x44,0x44,0x44,0x20},{0x38,0x44,0x44,0x48,0x7F},
    {0x38,0x54,0x54,0x54,0x18},{0x08,0x7E,0x09,0x01,0x02},{0x0C,0x52,0x52,0x52,0x3E},{0x7F,0x08,0x04,0x04,0x78},
    {0x00,0x44,0x7D,0x40,0x00},{0x20,0x40,0x44,0x3D,0x00},{0x7F,0x10,0x28,0x44,0x00},{0x00,0x41,0x7F,0x40,0x00},
    {0x7C,0x04,0x18,0x04,0x78},{0x7C,0x08,0x04,0x04,0x78},{0x38,0x44,0x44,0x44,0x38},{0x7C,0x14,0x14,0x14,0x08},
    {0x08,0x14,0x14,0x18,0x7C},{0x7C,0x08,0x04,0x04,0x08},{0x48,0x54,0x54,0x54,0x20},{0x04,0x3F,0x44,0x40,0x20},
    {0x3C,0x40,0x40,0x20,0x7C},{0x1C,0x20,0x40,0x20,0x1C},{0x3C,0x40,0x30,0x40,0x3C},{0x44,0x28,0x10,0x28,0x44},
    {0x0C,0x50,0x50,0x50,0x3C},{0x44,0x64,0x54,0x4C,0x44},{0x00,0x08,0x36,0x41,0x00},{0x00,0x00,0x7F,0x00,0x00},
    {0x00,0x41,0x36,0x08,0x00},{0x08,0x04,0x08,0x10,0x08}};

static int g_codePage = 1200, g_hriGap = 6;
static char g_fontDir[1024];
static FB_FONTINFO g_loaded[256];
static int g_nLoaded;
static __thread FB_IMAGE *t_last;
static __thread uint8_t t_data[4096];
static __thread int t_dataLen = -1;

/* ---------- images ---------- */

static FB_IMAGE *img_new(int w, int h)
{
    FB_IMAGE *im;
    if (w <= 0 || h <= 0 || (int64_t)w * h > 64 * 1024 * 1024) return NULL;
    im = malloc(sizeof(FB_IMAGE) + (size_t)w * h * 4);
    if (!im) return NULL;
    im->magic = FB_MAGIC; im->width = w; im->height = h; im->stride = w * 4;
    memset(im->px, 0xFF, (size_t)w * h * 4);
    return im;
}

static void img_fill(FB_IMAGE *im, int x, int y, int w, int h)
{
    for (int j = y < 0 ? 0 : y; j < y + h && j < im->height; j++)
        for (int i = x < 0 ? 0 : x; i < x + w && i < im->width; i++) im->px[j * im->width + i] = 0xFF000000u;
}

static void img_invert(FB_IMAGE *im, int x, int y, int w, int h)
{
    for (int j = y < 0 ? 0 : y; j < y + h && j < im->height; j++)
        for (int i = x < 0 ? 0 : x; i < x + w && i < im->width; i++) im->px[j * im->width + i] ^= 0x00FFFFFFu;
}

static void img_blit(FB_IMAGE *dst, const FB_IMAGE *src, int x, int y)
{
    for (int j = 0; j < src->height; j++)
        for (int i = 0; i < src->width; i++)
            if (src->px[j * src->width + i] != 0xFFFFFFFFu) img_fill(dst, x + i, y + j, 1, 1);
}

static void *keep(FB_IMAGE *im)
{
    free(t_last);
    t_last = im;
    return im;
}

/* ---------- text ---------- */

typedef struct { uint32_t cp; int off, len; } FB_CH;
typedef struct { int cw, ch, full, halfComma, gap, lineGap, style; } FB_MET;

/* Splits bytes of the configured code page into characters; double-byte characters get 0x10000 | code. */
static int decode(const uint8_t *s, int n, FB_CH *o)
{
    int k = 0, i = 0;
    while (s && i < n) {
        uint32_t cp = s[i];
        int l = 1;
        if (g_codePage == 1200) {
            if (i + 1 >= n) break;
            cp = s[i] | s[i + 1] << 8; l = 2;
        } else if (g_codePage == 932) {
            if (((cp >= 0x81 && cp <= 0x9F) || (cp >= 0xE0 && cp <= 0xFC)) && i + 1 < n) { cp = 0x10000 | cp << 8 | s[i + 1]; l = 2; }
            else if (cp >= 0xA1 && cp <= 0xDF) cp = 0xFF61 + cp - 0xA1;
        } else if (g_codePage == 936 && cp >= 0x81 && cp <= 0xFE && i + 1 < n) {
            cp = 0x10000 | cp << 8 | s[i + 1]; l = 2;
        }
        o[k].cp = cp; o[k].off = i; o[k].len = l;
        k++; i += l;
    }
    return k;
}

static const FB_BUILTIN *find_builtin(int id)
{
    for (int i = 0; i < NBUILTIN; i++) if (builtin[i].id == id) return &builtin[i];
    return NULL;
}

static FB_FONTINFO *find_loaded(int id)
{
    for (int i = 0; i < g_nLoaded; i++) if (g_loaded[i].iFontNumber == id) return &g_loaded[i];
    return NULL;
}

static int clampi(int v, int lo, int hi) { return v < lo ? lo : v > hi ? hi : v; }

/* Cell size: outline and bitmap fonts arrive already scaled; loaded (user) fonts send the cell and the ratios. */
static void metrics(const FB_FONT *f, FB_MET *m)
{
    const FB_BUILTIN *b = find_builtin(f->iNumber);
    FB_FONTINFO *u = b ? NULL : find_loaded(f->iNumber);
    int rw = clampi(f->iWidthRatio, 1, 16), rh = clampi(f->iHeightRatio, 1, 16);
    m->cw = f->iWidth; m->ch = f->iHeight;
    if (u) { m->cw *= rw; m->ch *= rh; }
    if (m->cw <= 0 || m->ch <= 0) {
        m->cw = (b ? b->w : u && u->iFontWidth > 0 ? u->iFontWidth : 24) * rw;
        m->ch = (b ? b->h : u && u->iFontHeight > 0 ? u->iFontHeight : 24) * rh;
    }
    m->cw = clampi(m->cw, 1, 4000); m->ch = clampi(m->ch, 1, 4000);
    m->full = b && b->ascii;
    m->halfComma = f->bHalfComma; m->gap = f->iCharInterval; m->lineGap = f->iLineInterval; m->style = f->iStyle;
}

static int adv(const FB_MET *m, uint32_t cp)
{
    int a;
    if (cp < 0x20) return 0;
    a = (m->full || !(cp < 0x100 || (cp >= 0xFF61 && cp <= 0xFF9F))) ? m->cw : (m->cw + 1) / 2;
    if (m->halfComma && (cp == ',' || cp == '.')) a = (a + 1) / 2;
    return a < 1 ? 1 : a;
}

/* Distance from one character to the next: its advance plus the interval, at least 1 dot. */
static int step(const FB_MET *m, int a, int extra)
{
    int s = a + m->gap + extra;
    return s < 1 ? 1 : s;
}

static int run_width(const FB_MET *m, const FB_CH *c, int k, int extra)
{
    int x = 0, w = 0, prev = -1;
    for (int i = 0; i < k; i++) {
        if (c[i].cp < 0x20) continue;
        if (prev >= 0) x += step(m, prev, extra);
        prev = adv(m, c[i].cp);
        w = x + prev;
    }
    return w;
}

/* ASCII (and full-width ASCII) from the 5x7 table scaled to the cell; any other character is a box with a pattern of its code. */
static void draw_glyph(FB_IMAGE *im, int x0, int y0, int w, int h, uint32_t cp, int style)
{
    const uint8_t *g = NULL;
    int bold = (style & 1) ? (w / 12 > 0 ? w / 12 : 1) : 0;
    if (cp >= 0xFF01 && cp <= 0xFF5E) cp -= 0xFEE0;
    if (cp == ' ' || cp == 0x3000) return;
    if (cp > 0x20 && cp < 0x7F) g = FONT5X7[cp - 0x21];
    for (int y = 0; y < h; y++) {
        int sh = (style & 2) ? (h - 1 - y) * w / (h * 5) : 0;
        for (int x = 0; x < w; x++) {
            int on;
            if (g) {
                int gx = x * 6 / w, gy = y * 8 / h;
                on = gx < 5 && gy < 7 && (g[gx] >> gy & 1);
            } else {
                int bx = x * 8 / w, by = y * 8 / h;
                on = bx >= 1 && bx <= 6 && by >= 1 && by <= 6 &&
                     (bx == 1 || bx == 6 || by == 1 || by == 6 || (cp >> ((by - 2) * 4 + bx - 2) & 1));
            }
            if (on) img_fill(im, x0 + x + sh, y0 + y, 1 + bold, 1);
        }
    }
}

/* Style bits: 1 bold, 2 italic (in draw_glyph), 8 reverse, 0x10 mirror, 0x20 underline, 0x40 border. */
static void text_effects(FB_IMAGE *im, int x, int y, int w, int h, int style)
{
    int t = h / 16 > 0 ? h / 16 : 1;
    if (style & 0x20) img_fill(im, x, y + h - t, w, t);
    if (style & 0x40) { img_fill(im, x, y, w, t); img_fill(im, x, y + h - t, w, t); img_fill(im, x, y, t, h); img_fill(im, x + w - t, y, t, h); }
    if (style & 0x10)
        for (int j = y < 0 ? 0 : y; j < y + h && j < im->height; j++)
            for (int a = x < 0 ? 0 : x, b = (x + w < im->width ? x + w : im->width) - 1; a < b; a++, b--) {
                uint32_t p = im->px[j * im->width + a];
                im->px[j * im->width + a] = im->px[j * im->width + b]; im->px[j * im->width + b] = p;
            }
    if (style & 0x08) img_invert(im, x, y, w, h);
}

static void draw_line(FB_IMAGE *im, const FB_MET *m, const FB_CH *c, int k, int x, int y, int extra)
{
    for (int i = 0, prev = -1; i < k; i++) {
        if (c[i].cp < 0x20) continue;
        if (prev >= 0) x += step(m, prev, extra);
        prev = adv(m, c[i].cp);
        draw_glyph(im, x, y, prev, m->ch, c[i].cp, m->style);
    }
}

/* One line of text; NULL (with the size still given) when nothing is drawable. */
static FB_IMAGE *text_image(const FB_MET *m, const FB_CH *c, int k, int extra, int *w, int *h)
{
    FB_IMAGE *im;
    int tw = run_width(m, c, k, extra);
    *w = tw > 0 ? tw : 0; *h = m->ch;
    if (tw <= 0) return NULL;
    im = img_new(tw, m->ch);
    if (im) { draw_line(im, m, c, k, 0, 0, extra); text_effects(im, 0, 0, tw, m->ch, m->style); }
    return im;
}

typedef struct { int a, b, w, end; } FB_LINE;

/* Breaks at CR/LF and wraps before a character that would pass maxw; end = index after the line and its break. */
static int layout(const FB_MET *m, const FB_CH *c, int k, int maxw, FB_LINE *ln)
{
    int nl = 0, i = 0;
    while (i < k) {
        int a = i, x = 0, w = 0, prev = -1;
        while (i < k && c[i].cp != '\r' && c[i].cp != '\n') {
            int ca = adv(m, c[i].cp), nx = prev >= 0 ? x + step(m, prev, 0) : 0;
            if (c[i].cp < 0x20) { i++; continue; }
            if (prev >= 0 && nx + ca > maxw) break;
            x = nx; w = x + ca; prev = ca; i++;
        }
        ln[nl].a = a; ln[nl].b = i; ln[nl].w = w;
        if (i < k && c[i].cp == '\r') i++;
        if (i < k && c[i].cp == '\n') i++;
        ln[nl++].end = i;
    }
    return nl;
}

static void *text_box(const FB_FONT *f, const uint8_t *s, int n, int bw, int bh, int ha, int va, int *made, int reverse)
{
    FB_MET m;
    FB_IMAGE *im = img_new(bw, bh);
    FB_CH *c = malloc((n + 1) * sizeof *c);
    FB_LINE *ln = malloc((n + 1) * sizeof *ln);
    int k, nl, fit = 0, tot, y = 0, step;
    *made = 0;
    if (!im || !c || !ln) { free(im); free(c); free(ln); return NULL; }
    metrics(f, &m);
    k = decode(s, n, c);
    nl = layout(&m, c, k, bw, ln);
    while (fit < nl && (fit + 1) * m.ch + fit * m.lineGap <= bh) fit++;
    if (fit > 0) *made = ln[fit - 1].end < k ? c[ln[fit - 1].end].off : n;
    tot = fit * m.ch + (fit > 0 ? (fit - 1) * m.lineGap : 0);
    step = m.ch + m.lineGap;
    if (va == 1) y = bh - tot;
    else if (va == 2 || ((va == 3 || va == 4) && fit == 1)) y = (bh - tot) / 2;
    else if ((va == 3 || va == 4) && fit > 1) step = m.ch + (bh - fit * m.ch) / (fit - 1);
    for (int l = 0; l < fit; l++, y += step) {
        int cnt = 0, x = 0, extra = 0, w = ln[l].w;
        for (int i = ln[l].a; i < ln[l].b; i++) cnt += c[i].cp >= 0x20;
        if (ha == 1) x = bw - w;
        else if (ha == 2) x = (bw - w) / 2;
        else if ((ha == 3 || ha == 4) && cnt > 1 && w < bw) extra = (bw - w) / (cnt - 1);
        draw_line(im, &m, c + ln[l].a, ln[l].b - ln[l].a, x, y, extra);
        if (cnt) text_effects(im, x, y, w + extra * (cnt - 1), m.ch, m.style);
    }
    if (reverse) img_invert(im, 0, 0, bw, bh);
    free(c); free(ln);
    return keep(im);
}

static int text_size(int *w, int *h, const FB_FONT *f, const uint8_t *s, int n, int maxw)
{
    FB_MET m;
    FB_CH *c = malloc((n + 1) * sizeof *c);
    FB_LINE *ln = malloc((n + 1) * sizeof *ln);
    int k, nl;
    *w = *h = 0;
    if (!c || !ln || !f) { free(c); free(ln); return 0; }
    metrics(f, &m);
    k = decode(s, n, c);
    if (maxw <= 0) { *w = run_width(&m, c, k, 0); *h = m.ch; }
    else {
        nl = layout(&m, c, k, maxw, ln);
        for (int l = 0; l < nl; l++) if (ln[l].w > *w) *w = ln[l].w;
        *h = nl * m.ch + (nl > 0 ? (nl - 1) * m.lineGap : 0);
    }
    free(c); free(ln);
    return 1;
}

/* ---------- fonts ---------- */

static void fix_path(const char *in, char *out, size_t size)
{
    char tmp[1024];
    snprintf(tmp, sizeof tmp, "%s", in ? in : "");
    for (char *p = tmp; *p; p++) if (*p == '\\') *p = '/';
    in = (isalpha((unsigned char)tmp[0]) && tmp[1] == ':') ? tmp + 2 : tmp;
    if (in[0] != '/' && g_fontDir[0]) snprintf(out, size, "%s/%s", g_fontDir, in);
    else snprintf(out, size, "%s", in);
}

static void put_name(uint8_t *dst, const char *ascii)
{
    memset(dst, 0, 32);
    for (int i = 0; ascii[i] && i < (g_codePage == 1200 ? 15 : 31); i++) dst[g_codePage == 1200 ? i * 2 : i] = (uint8_t)ascii[i];
}

int InitFontAndBarcode(void) { return 1; }

void UnloadFontAndBarcode(void)
{
    g_nLoaded = 0;
    keep(NULL);
}

int SetFontDir(const char *dir)
{
    g_fontDir[0] = 0;
    fix_path(dir, g_fontDir, sizeof g_fontDir);
    size_t l = strlen(g_fontDir);
    while (l > 1 && g_fontDir[l - 1] == '/') g_fontDir[--l] = 0;
    return 1;
}

/* A stand-in .fnt file: the 64-byte head FontManager.GetFontInfo/SetFontFileId read and write (name in the code page at 0,
   id as big-endian uint32 at 56, width/height as big-endian uint16 at 60/62; 32..55 hold code page, size, outline flag,
   attribute, bold and italic), then the font's characters. */
#define FNT_HEAD 64

int LoadFont(const char *file)
{
    char p[2100];
    uint8_t hd[FNT_HEAD];
    FB_FONTINFO fi, *old;
    FILE *fp;
    size_t r;
    fix_path(file, p, sizeof p);
    if (!(fp = fopen(p, "rb"))) return 0;
    r = fread(hd, 1, sizeof hd, fp);
    fseek(fp, 0, SEEK_END);
    memset(&fi, 0, sizeof fi);
    fi.iFileSize = (int32_t)ftell(fp);
    fclose(fp);
    if (r != sizeof hd) return 0;
    memcpy(fi.sFontName, hd, 32);
    memcpy(&fi.iCodePage, hd + 32, 24);
    fi.iFontNumber = (int32_t)((uint32_t)hd[56] << 24 | hd[57] << 16 | hd[58] << 8 | hd[59]);
    fi.iFontWidth = hd[60] << 8 | hd[61];
    fi.iFontHeight = hd[62] << 8 | hd[63];
    if (fi.iFontNumber <= 0 || fi.iFontNumber > 65535 || fi.iFontWidth <= 0 || fi.iFontWidth > 4000 ||
        fi.iFontHeight <= 0 || fi.iFontHeight > 4000) return 0;
    if ((old = find_loaded(fi.iFontNumber))) *old = fi;
    else if (g_nLoaded < (int)(sizeof g_loaded / sizeof *g_loaded)) g_loaded[g_nLoaded++] = fi;
    else return 0;
    return fi.iFontNumber;
}

int UnLoadFont(int no)
{
    for (int i = 0; i < g_nLoaded; i++)
        if (g_loaded[i].iFontNumber == no) { g_loaded[i] = g_loaded[--g_nLoaded]; return 1; }
    return 0;
}

int GetFontList(uint8_t *buf, int *count)
{
    int total = NBUILTIN + g_nLoaded;
    *count = total;
    for (int i = 0; buf && i < total; i++) {
        FB_FONTINFO fi;
        if (i < NBUILTIN) {
            const FB_BUILTIN *b = &builtin[i];
            memset(&fi, 0, sizeof fi);
            fi.iFontNumber = b->id; put_name(fi.sFontName, b->name);
            fi.iCodePage = b->ascii ? 20127 : 932; fi.fWindowsFontSize = b->h * 3.125f;
            fi.bIsOutline = b->outline; fi.iFontAttribute = b->attr; fi.iFontWidth = b->w; fi.iFontHeight = b->h;
        } else fi = g_loaded[i - NBUILTIN];
        memcpy(buf + i * sizeof fi, &fi, sizeof fi);
    }
    return total * (int)sizeof(FB_FONTINFO);
}

/* Writes a stand-in .fnt (see LoadFont) named after the family of the GDI+ font if one is given, its size as the cell. */
int CreateFont(const char *file, void *hfont, float size, int codePage, int no, int reserveNo, int attr, int bold, int italic,
               const uint8_t *chars, int len)
{
    char p[2100], name[32] = "User";
    uint8_t hd[FNT_HEAD] = {0};
    int32_t v[6] = {codePage, 0, 0, attr, bold, italic};
    int cell = size < 1 ? 1 : size > 4000 ? 4000 : (int)(size + 0.5f), ok;
    FILE *fp;
    void *fam = NULL;
    int (*getFamily)(void *, void **) = fb_gdip("GdipGetFamily");
    int (*familyName)(void *, uint16_t *, int) = fb_gdip("GdipGetFamilyName");
    int (*deleteFamily)(void *) = fb_gdip("GdipDeleteFontFamily");
    uint16_t wname[32] = {0};
    (void)reserveNo;
    if (hfont && getFamily && familyName && getFamily(hfont, &fam) == 0) {
        if (familyName(fam, wname, 0) == 0)
            for (int i = 0; i < 31 && wname[i]; i++) name[i] = wname[i] < 0x80 ? (char)wname[i] : '?', name[i + 1] = 0;
        if (deleteFamily) deleteFamily(fam);
    }
    put_name(hd, name);
    memcpy(&v[1], &size, 4);
    memcpy(hd + 32, v, sizeof v);
    hd[56] = (uint8_t)(no >> 24); hd[57] = (uint8_t)(no >> 16); hd[58] = (uint8_t)(no >> 8); hd[59] = (uint8_t)no;
    hd[60] = hd[62] = (uint8_t)(cell >> 8); hd[61] = hd[63] = (uint8_t)cell;
    fix_path(file, p, sizeof p);
    if (!(fp = fopen(p, "wb"))) return 0;
    ok = fwrite(hd, sizeof hd, 1, fp) == 1 && (!chars || len <= 0 || fwrite(chars, (size_t)len, 1, fp) == 1);
    return fclose(fp) == 0 && ok ? 1 : 0;
}

void *MakeText(const FB_FONT *f, const uint8_t *s, int n, int *w, int *h)
{
    FB_MET m;
    FB_CH *c = malloc((n + 1) * sizeof *c);
    FB_IMAGE *im = NULL;
    *w = *h = 0;
    if (c && f) { metrics(f, &m); im = text_image(&m, c, decode(s, n, c), 0, w, h); }
    free(c);
    return keep(im);
}

void *MakeTextMF(const FB_FONT *f, const uint8_t *s, int n, int *w, int *h) { return MakeText(f, s, n, w, h); }

void *MakeTextBox(const FB_FONT *f, const uint8_t *s, int n, int bw, int bh, int ha, int va, int *made)
{
    return text_box(f, s, n, bw, bh, ha, va, made, 0);
}

void *MakeTextBoxEx(const FB_FONT *f, const uint8_t *s, int n, int bw, int bh, int ha, int va, int *made)
{
    return text_box(f, s, n, bw, bh, ha, va, made, 1);
}

void *MakeTextBoxMF(const FB_FONT *f, const uint8_t *s, int n, int bw, int bh, int ha, int va, int *made, int reverse)
{
    return text_box(f, s, n, bw, bh, ha, va, made, reverse);
}

int GetTextSize(int *w, int *h, const FB_FONT *f, const uint8_t *s, int n, const void *p1, const void *p2, const void *p3)
{
    (void)p1; (void)p2; (void)p3;
    return text_size(w, h, f, s, n, 0);
}

int GetTextSizeMF(int *w, int *h, const FB_FONT *f, const uint8_t *s, int n, const void *p1, const void *p2, const void *p3)
{
    return GetTextSize(w, h, f, s, n, p1, p2, p3);
}

int GetTextBoxSize(int *w, int *h, const FB_FONT *f, const uint8_t *s, int n, int maxw, const void *p1, const void *p2, const void *p3)
{
    (void)p1; (void)p2; (void)p3;
    return text_size(w, h, f, s, n, maxw > 0 ? maxw : 1);
}

int GetTextBoxSizeMF(int *w, int *h, const FB_FONT *f, const uint8_t *s, int n, int maxw, const void *p1, const void *p2, const void *p3)
{
    return GetTextBoxSize(w, h, f, s, n, maxw, p1, p2, p3);
}

/* ---------- barcodes ---------- */

typedef struct { uint8_t *c; int n, cap; } FB_ROW;

static void row_put(FB_ROW *r, int bar, int px)
{
    if (!r || px <= 0) return;
    if (r->n + px > r->cap) {
        uint8_t *c = realloc(r->c, (size_t)(r->cap = (r->n + px) * 2));
        if (!c) return;
        r->c = c;
    }
    memset(r->c + r->n, bar, (size_t)px);
    r->n += px;
}

/* Modules '1' bar / '0' space, each mw wide. */
static void row_mods(FB_ROW *r, const char *m, int mw) { for (; *m; m++) row_put(r, *m == '1', mw); }

/* Elements alternating bar/space from a bar: 'n' narrow, 'w' wide, or a digit = that many modules. */
static void row_elems(FB_ROW *r, const char *e, int nw, int ww, int mw)
{
    for (int bar = 1; *e; e++, bar ^= 1) row_put(r, bar, *e == 'w' ? ww : *e == 'n' ? nw : (*e - '0') * mw);
}

static int all_digits(const char *d, int n)
{
    for (int i = 0; i < n; i++) if (!isdigit((unsigned char)d[i])) return 0;
    return n > 0;
}

static char gs1_cd(const char *d, int n)
{
    int s = 0;
    for (int i = 0; i < n; i++) s += (d[n - 1 - i] - '0') * (i % 2 == 0 ? 3 : 1);
    return (char)('0' + (10 - s % 10) % 10);
}

static const char *EL[10] = {"0001101", "0011001", "0010011", "0111101", "0100011", "0110001", "0101111", "0111011", "0110111", "0001011"};

static void ean_digit(char *m, char d, char set)
{
    const char *l = EL[d - '0'];
    char t[8];
    for (int i = 0; i < 7; i++) t[i] = set == 'L' ? l[i] : set == 'R' ? (char)(l[i] ^ 1) : (char)(l[6 - i] ^ 1);
    t[7] = 0;
    strcat(m, t);
}

static void ean_modules(int type, const char *x, char *m)
{
    static const char *P13[10] = {"LLLLLL", "LLGLGG", "LLGGLG", "LLGGGL", "LGLLGG", "LGGLLG", "LGGGLL", "LGLGLG", "LGLGGL", "LGGLGL"};
    static const char *PE[10] = {"GGGLLL", "GGLGLL", "GGLLGL", "GGLLLG", "GLGGLL", "GLLGGL", "GLLLGG", "GLGLGL", "GLGLLG", "GLLGLG"};
    char e[16];
    strcpy(m, "101");
    if (type == 2) { e[0] = '0'; strcpy(e + 1, x); x = e; type = 0; }
    if (type == 0) {
        for (int i = 0; i < 6; i++) ean_digit(m, x[1 + i], P13[x[0] - '0'][i]);
        strcat(m, "01010");
        for (int i = 0; i < 6; i++) ean_digit(m, x[7 + i], 'R');
        strcat(m, "101");
    } else if (type == 1) {
        for (int i = 0; i < 4; i++) ean_digit(m, x[i], 'L');
        strcat(m, "01010");
        for (int i = 0; i < 4; i++) ean_digit(m, x[4 + i], 'R');
        strcat(m, "101");
    } else {
        for (int i = 0; i < 6; i++) {
            char s = PE[x[7] - '0'][i];
            ean_digit(m, x[1 + i], x[0] == '1' ? (s == 'L' ? 'G' : 'L') : s);
        }
        strcat(m, "010101");
    }
}

/* UPC-E number system + 6 digits -> the 11 digits of the UPC-A it stands for. */
static void upce_expand(const char *x, char *a)
{
    const char *d = x + 1;
    char l = d[5];
    a[0] = x[0];
    if (l <= '2') sprintf(a + 1, "%c%c%c0000%c%c%c", d[0], d[1], l, d[2], d[3], d[4]);
    else if (l == '3') sprintf(a + 1, "%c%c%c00000%c%c", d[0], d[1], d[2], d[3], d[4]);
    else if (l == '4') sprintf(a + 1, "%c%c%c%c00000%c", d[0], d[1], d[2], d[3], d[4]);
    else sprintf(a + 1, "%c%c%c%c%c0000%c", d[0], d[1], d[2], d[3], d[4], l);
}

static const char C39[] = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%*";
static const uint16_t C39P[44] = {
    0x034, 0x121, 0x061, 0x160, 0x031, 0x130, 0x070, 0x025, 0x124, 0x064, 0x109, 0x049, 0x148, 0x019, 0x118,
    0x058, 0x00D, 0x10C, 0x04C, 0x01C, 0x103, 0x043, 0x142, 0x013, 0x112, 0x052, 0x007, 0x106, 0x046, 0x016,
    0x181, 0x0C1, 0x1C0, 0x091, 0x190, 0x0D0, 0x085, 0x184, 0x0C4, 0x0A8, 0x0A2, 0x08A, 0x02A, 0x094};
static const char CB[] = "0123456789-$:/.+ABCD";
static const char *CBP[20] = {"0000011", "0000110", "0001001", "1100000", "0010010", "1000010", "0100001",
                              "0100100", "0110000", "1001000", "0001100", "0011000", "1000101", "1010001",
                              "1010100", "0010101", "0011010", "0101001", "0001011", "0001110"};
static const char *ITFP[10] = {"nnwwn", "wnnnw", "nwnnw", "wwnnn", "nnwnw", "wnwnn", "nwwnn", "nnnww", "wnnwn", "nwnwn"};
static const char *C128[107] = {
    "212222", "222122", "222221", "121223", "121322", "131222", "122213", "122312", "132212", "221213", "221312", "231212",
    "112232", "122132", "122231", "113222", "123122", "123221", "223211", "221132", "221231", "213212", "223112", "312131",
    "311222", "321122", "321221", "312212", "322112", "322211", "212123", "212321", "232121", "111323", "131123", "131321",
    "112313", "132113", "132311", "211313", "231113", "231311", "112133", "112331", "132131", "113123", "113321", "133121",
    "313121", "211331", "231131", "213113", "213311", "213131", "311123", "311321", "331121", "312113", "312311", "332111",
    "314111", "221411", "431111", "111224", "111422", "121124", "121421", "141122", "141221", "112214", "112412", "122114",
    "122411", "142112", "142211", "241211", "221114", "413111", "241112", "134111", "111242", "121142", "121241", "114212",
    "124112", "124211", "411212", "421112", "421211", "212141", "214121", "412121", "111143", "111341", "131141", "114113",
    "114311", "411113", "411311", "113141", "114131", "311141", "411131", "211412", "211214", "211232", "2331112"};

static void ratio_elems(const char *bits, int len, char *e)
{
    for (int i = 0; i < len; i++) e[i] = bits[i] == '1' ? 'w' : 'n';
    e[len] = 0;
}

/* Linear codes (types 0..8): checks the data, gives the data with its check digit (cd) and the HRI text, and the bars when r is set. */
static int linear(int type, const FB_BARCODE *p, const char *d, int n, char *cd, char *hri, FB_ROW *r)
{
    int mw = p->iModuleWidth > 0 ? p->iModuleWidth : 2, nw = mw;
    int ww = (int)(mw * (p->fRatio > 1 ? p->fRatio : 2.5f) + 0.5f);
    char *x = malloc((size_t)n + 8), e[16];
    int i, e2 = 0;
    if (ww <= nw) ww = nw + 1;
    if (!x) return -4;
    if (r && p->bQuietZoneEnable) row_put(r, 0, 10 * mw);
    switch (type) {
    case 0: case 1: case 2: case 3: {
        static const int need[4] = {13, 8, 12, 8};
        int L = need[type];
        char m[128];
        if (!all_digits(d, n)) { e2 = -3; break; }
        if (type == 3) {
            char a[16];
            if (n == 6) { x[0] = '0'; memcpy(x + 1, d, 6); }
            else if (n == 7 || n == 8) memcpy(x, d, (size_t)n);
            else { e2 = -3; break; }
            if (x[0] > '1') { e2 = -3; break; }
            upce_expand(x, a);
            if (n == 8 && x[7] != gs1_cd(a, 11)) { e2 = -1; break; }
            x[7] = gs1_cd(a, 11);
        } else if (n == L) {
            memcpy(x, d, (size_t)n);
            if (gs1_cd(x, L - 1) != x[L - 1]) { e2 = -1; break; }
        } else if (n == L - 1) {
            memcpy(x, d, (size_t)n);
            x[L - 1] = gs1_cd(x, L - 1);
        } else { e2 = -3; break; }
        x[L] = 0;
        strcpy(cd, x); strcpy(hri, x);
        if (r) { ean_modules(type, x, m); row_mods(r, m, mw); }
        break;
    }
    case 4:
        if (!all_digits(d, n)) { e2 = -3; break; }
        memcpy(x, d, (size_t)n); x[n] = 0;
        if (p->iCD) { x[n] = gs1_cd(x, n); x[++n] = 0; }
        strcpy(cd, x);
        if (n % 2) { memmove(x + 1, x, (size_t)n + 1); x[0] = '0'; n++; }
        strcpy(hri, x);
        if (!r) break;
        row_elems(r, "nnnn", nw, ww, mw);
        for (i = 0; i < n; i += 2) {
            for (int k = 0; k < 5; k++) { e[2 * k] = ITFP[x[i] - '0'][k]; e[2 * k + 1] = ITFP[x[i + 1] - '0'][k]; }
            e[10] = 0;
            row_elems(r, e, nw, ww, mw);
        }
        row_elems(r, "wnn", nw, ww, mw);
        break;
    case 5: {
        char st = (char)toupper(p->iCodeBarStart), sp = (char)toupper(p->iCodeBarStop);
        int s = 0, b = 0;
        if (n >= 2 && strchr("ABCD", toupper((unsigned char)d[0])) && strchr("ABCD", toupper((unsigned char)d[n - 1]))) {
            st = (char)toupper((unsigned char)d[0]); sp = (char)toupper((unsigned char)d[n - 1]); d++; n -= 2;
        }
        if (!st || !strchr("ABCD", st)) st = 'A';
        if (!sp || !strchr("ABCD", sp)) sp = 'A';
        for (i = 0; i < n; i++) if (!d[i] || !memchr(CB, d[i], 16)) break;
        if (n == 0 || i < n) { e2 = -3; break; }
        memcpy(x, d, (size_t)n); x[n] = 0;
        if (p->iCD) {
            s = (int)(strchr(CB, st) - CB) + (int)(strchr(CB, sp) - CB);
            for (i = 0; i < n; i++) s += (int)(strchr(CB, x[i]) - CB);
            x[n] = CB[(16 - s % 16) % 16]; x[++n] = 0;
        }
        strcpy(cd, x);
        sprintf(hri, "%c%s%c", st, x, sp);
        for (i = 0; r && hri[i]; i++, b = 1) {
            if (b) row_put(r, 0, nw);
            ratio_elems(CBP[strchr(CB, hri[i]) - CB], 7, e);
            row_elems(r, e, nw, ww, mw);
        }
        break;
    }
    case 6: {
        int s = 0;
        for (i = 0; i < n; i++) if (!d[i] || d[i] == '*' || !strchr(C39, d[i])) break;
        if (n == 0 || i < n) { e2 = -3; break; }
        memcpy(x, d, (size_t)n); x[n] = 0;
        if (p->iCD) {
            for (i = 0; i < n; i++) s += (int)(strchr(C39, x[i]) - C39);
            x[n] = C39[s % 43]; x[++n] = 0;
        }
        strcpy(cd, x);
        sprintf(hri, "*%s*", x);
        for (i = 0; r && hri[i]; i++) {
            int pat = C39P[strchr(C39, hri[i]) - C39];
            char bits[10];
            if (i) row_put(r, 0, nw);
            for (int k = 0; k < 9; k++) bits[k] = (pat >> (8 - k) & 1) ? '1' : '0';
            ratio_elems(bits, 9, e);
            row_elems(r, e, nw, ww, mw);
        }
        break;
    }
    case 7: case 8: {
        int *v = malloc(((size_t)n * 2 + 8) * sizeof *v), nv = 0, m = 0, s;
        if (!v) { e2 = -4; break; }
        for (i = 0; i < n; i++) if (type == 7 || (d[i] != '(' && d[i] != ')')) x[m++] = d[i];
        x[m] = 0;
        if (m == 0) { e2 = -3; free(v); break; }
        if (all_digits(x, m) && m % 2 == 0) {
            v[nv++] = 105;
            if (type == 8) v[nv++] = 102;
            for (i = 0; i < m; i += 2) v[nv++] = (x[i] - '0') * 10 + x[i + 1] - '0';
        } else {
            v[nv++] = 104;
            if (type == 8) v[nv++] = 102;
            for (i = 0; i < m; i++) {
                if (x[i] < 32) { v[nv++] = 98; v[nv++] = x[i] + 64; }
                else v[nv++] = x[i] - 32;
            }
        }
        for (s = v[0], i = 1; i < nv; i++) s += v[i] * i;
        v[nv++] = s % 103;
        v[nv++] = 106;
        memcpy(cd, d, (size_t)n); cd[n] = 0;
        strcpy(hri, cd);
        for (i = 0; r && i < nv; i++) row_elems(r, C128[v[i]], nw, ww, mw);
        free(v);
        break;
    }
    default:
        e2 = -2;
    }
    if (r && p->bQuietZoneEnable) row_put(r, 0, 10 * mw);
    free(x);
    return e2;
}

static uint32_t fnv(const uint8_t *s, int n)
{
    uint32_t h = 2166136261u;
    for (int i = 0; i < n; i++) h = (h ^ s[i]) * 16777619u;
    return h;
}

static int mix(uint32_t h, uint32_t i)
{
    h ^= i * 0x9E3779B9u; h ^= h >> 16; h *= 0x85EBCA6Bu; h ^= h >> 13;
    return (int)(h & 1);
}

/* GS1 DataBar: 14-digit GTIN for the omnidirectional/limited kinds, free data for the expanded ones; bars derived from the data. */
static int rss(const FB_RSS *p, const char *d, int n, char *cd, char *hri, FB_ROW *r)
{
    int t = p->iSymbolType, mods, mw = p->iModuleWidth > 0 ? p->iModuleWidth : 2;
    char x[16];
    if (t <= 4) {
        if (!all_digits(d, n) || (n != 13 && n != 14)) return -3;
        memcpy(x, d, (size_t)n);
        if (n == 14 && gs1_cd(x, 13) != x[13]) return -1;
        x[13] = gs1_cd(x, 13); x[14] = 0;
        if (t == 4 && x[0] > '1') return -3;
        strcpy(cd, x);
        sprintf(hri, "(01)%s", x);
        mods = t == 4 ? 74 : 96;
    } else {
        if (n <= 0 || n > 74) return -3;
        memcpy(cd, d, (size_t)n); cd[n] = 0;
        strcpy(hri, cd);
        mods = 34 + 17 * ((n + 1) / 2);
    }
    if (r) {
        uint32_t h = fnv((const uint8_t *)cd, (int)strlen(cd));
        row_mods(r, "01", mw);
        for (int i = 0; i < mods - 4; i++) row_put(r, mix(h, (uint32_t)i), mw);
        row_mods(r, "10", mw);
    }
    return 0;
}

/* Bars with the HRI text above or below (iHRIPosition 1 bottom, 2 top), aligned by iHRIAlignment (HorAlign). */
static FB_IMAGE *compose(const FB_ROW *r, int barH, const FB_HRI *hri, const char *text, int bearer)
{
    FB_IMAGE *im, *t = NULL;
    int tw = 0, th = 0, pos = hri ? hri->iHRIPosition : 0, al = hri ? hri->iHRIAlignment : 2, k = (int)strlen(text), W, H, gap, by;
    if ((pos == 1 || pos == 2) && k > 0) {
        FB_MET m;
        FB_CH *c = malloc((size_t)k * sizeof *c);
        if (c) {
            for (int i = 0; i < k; i++) { c[i].cp = (uint8_t)text[i]; c[i].off = i; c[i].len = 1; }
            metrics(&hri->tFont, &m);
            tw = run_width(&m, c, k, 0);
            t = text_image(&m, c, k, (al == 3 || al == 4) && k > 1 && tw < r->n ? (r->n - tw) / (k - 1) : 0, &tw, &th);
            free(c);
        }
    }
    gap = t ? g_hriGap : 0;
    W = r->n > tw ? r->n : tw;
    H = barH + (t ? th + gap : 0);
    if (!(im = img_new(W, H))) { free(t); return NULL; }
    by = pos == 2 && t ? th + gap : 0;
    for (int x = 0; x < r->n; x++) if (r->c[x]) img_fill(im, (W - r->n) / 2 + x, by, 1, barH);
    if (bearer > 0) { img_fill(im, (W - r->n) / 2, by, r->n, bearer); img_fill(im, (W - r->n) / 2, by + barH - bearer, r->n, bearer); }
    if (t) { img_blit(im, t, al == 0 ? 0 : al == 1 ? W - tw : (W - tw) / 2, pos == 2 ? 0 : barH + gap); free(t); }
    return im;
}

static FB_IMAGE *qr_image(const FB_QR *q, const uint8_t *s, int n, int *err)
{
    int v = q->iVersion, N, cell = q->iCellSize > 0 ? q->iCellSize : 4;
    uint32_t h = fnv(s, n);
    FB_IMAGE *im;
#define QRCAP(v) ((17 + 4 * (v)) * (17 + 4 * (v)) / 12 - 20)
    if (v < 1 || v > 40) for (v = 1; v < 40 && QRCAP(v) < n; v++) ;
    if (n <= 0 || QRCAP(v) < n) { *err = -3; return NULL; }
    N = 17 + 4 * v;
    if (!(im = img_new(N * cell, N * cell))) { *err = -5; return NULL; }
    for (int y = 0; y < N; y++)
        for (int x = 0; x < N; x++) {
            int on, tl = x < 8 && y < 8, tr = x >= N - 8 && y < 8, bl = x < 8 && y >= N - 8;
            if (tl || tr || bl) {
                int fx = x - (tr ? N - 7 : 0), fy = y - (bl ? N - 7 : 0);
                int dx = fx > 3 ? fx - 3 : 3 - fx, dy = fy > 3 ? fy - 3 : 3 - fy;
                on = fx >= 0 && fx <= 6 && fy >= 0 && fy <= 6 && (dx > dy ? dx : dy) != 2;
            } else if (x == 6 || y == 6) on = (x + y) % 2 == 0;
            else on = mix(h, (uint32_t)(y * N + x));
            if (on) img_fill(im, x * cell, y * cell, cell, cell);
        }
    return im;
}

static FB_IMAGE *pdf_image(const FB_PDF417 *p, const uint8_t *s, int n, int *err)
{
    int cols = p->iModulesX >= 1 && p->iModulesX <= 30 ? p->iModulesX : n < 30 ? 2 : n < 200 ? 4 : 8;
    int cw = n + (2 << clampi(p->iErrorLevel, 0, 8)) + 1, rows = (cw + cols - 1) / cols, X, Y, mods, row = 0;
    uint32_t h = fnv(s, n);
    FB_IMAGE *im;
    if (p->iModulesY >= 3 && p->iModulesY <= 90) { if (p->iModulesY * cols < cw) rows = 91; else rows = p->iModulesY; }
    if (rows < 3) rows = 3;
    if (n <= 0 || rows > 90) { *err = -3; return NULL; }
    X = p->iModuleWidthX > 0 ? p->iModuleWidthX : 2;
    Y = p->iModuleWidthY > 0 ? p->iModuleWidthY : 3 * X;
    mods = 69 + 17 * cols;
    if (!(im = img_new(mods * X, rows * Y))) { *err = -5; return NULL; }
    for (; row < rows; row++) {
        static const char st[] = "11111111010101000", sp[] = "111111101000101001";
        for (int m = 0; m < mods; m++) {
            int on;
            if (m < 17) on = st[m] == '1';
            else if (m >= mods - 18) on = sp[m - (mods - 18)] == '1';
            else { int q = (m - 17) % 17; on = q == 0 ? 1 : q == 16 ? 0 : mix(h, (uint32_t)(row * mods + m)); }
            if (on) img_fill(im, m * X, row * Y, X, Y);
        }
    }
    return im;
}

static void remember(const uint8_t *s, int n)
{
    if (!s || n < 0) return;
    t_dataLen = n < (int)sizeof t_data ? n : (int)sizeof t_data;
    memcpy(t_data, s, (size_t)t_dataLen);
}

/* MakeBarcode gets no length: it is the one of the same data last checked, else the text runs to a NUL character. */
static int data_len(const uint8_t *s)
{
    int n = 0, u = g_codePage == 1200 ? 2 : 1;
    if (!s) return 0;
    if (t_dataLen > 0 && memcmp(s, t_data, (size_t)t_dataLen) == 0) return t_dataLen;
    while (n < 4096 && (s[n] || (u == 2 && s[n + 1]))) n += u;
    return n;
}

/* The data as ASCII, or -1 when a character is outside 1..0x7F. */
static int to_ascii(const uint8_t *s, int n, char *out)
{
    FB_CH *c = malloc(((size_t)n + 1) * sizeof *c);
    int k = c ? decode(s, n, c) : -1;
    for (int i = 0; i < k; i++) {
        if (c[i].cp == 0 || c[i].cp > 0x7F) { k = -1; break; }
        out[i] = (char)c[i].cp;
    }
    if (k >= 0) out[k] = 0;
    free(c);
    return k;
}

static int is2d(int type) { return type == 200 || type == 202 || type == 203; }

static int prepare(int type, const void *para, const uint8_t *s, int n, char *cd, char *hri, FB_ROW *r)
{
    char *d;
    int k, e;
    if (!para) return -2;
    if (is2d(type)) return n > 0 && n <= 2953 ? 0 : -3;
    if (!(d = malloc((size_t)n + 1))) return -4;
    k = to_ascii(s, n, d);
    e = k < 0 ? -3 : type == 201 ? rss(para, d, k, cd, hri, r) : type >= 0 && type <= 8 ? linear(type, para, d, k, cd, hri, r) : -2;
    free(d);
    return e;
}

static int put_out(int type, const char *text, const uint8_t *s, int n, uint8_t *out, int size)
{
    int u = g_codePage == 1200 ? 2 : 1, l;
    if (!out) return -4;
    if (is2d(type)) {
        if (n + 2 > size) return -4;
        memcpy(out, s, (size_t)n); out[n] = out[n + 1] = 0;
        return 0;
    }
    l = (int)strlen(text);
    if ((l + 1) * u > size) return -4;
    memset(out, 0, (size_t)(l + 1) * u);
    for (int i = 0; i < l; i++) out[i * u] = (uint8_t)text[i];
    return 0;
}

static int cd_or_hri(int type, const void *para, const uint8_t *s, int n, uint8_t *out, int size, int wantHri)
{
    char *cd = malloc((size_t)n * 2 + 32), *hri = malloc((size_t)n * 2 + 32);
    int e = cd && hri ? 0 : -4;
    remember(s, n);
    if (e == 0) { cd[0] = hri[0] = 0; e = prepare(type, para, s, n, cd, hri, NULL); }
    if (e == 0 && out) e = put_out(type, wantHri ? hri : cd, s, n, out, size);
    free(cd); free(hri);
    return e;
}

void ConfigBarcode(int hriGap, int guideBarHeight, int codePage)
{
    (void)guideBarHeight;
    g_hriGap = hriGap;
    g_codePage = codePage;
}

int CheckBarcodeData(int type, const void *para, const uint8_t *s, int n)
{
    return cd_or_hri(type, para, s, n, NULL, 0, 0);
}

int SetBarcodeCD(int type, const void *para, const uint8_t *s, int n, uint8_t *out, int size)
{
    return cd_or_hri(type, para, s, n, out, size, 0);
}

int GetBarcodeHRI(int type, const void *para, const uint8_t *s, int n, uint8_t *out, int size)
{
    return cd_or_hri(type, para, s, n, out, size, 1);
}

void *MakeBarcode(int type, const void *para, const FB_HRI *hri, const uint8_t *s, int *w, int *h, int *err)
{
    int n = data_len(s);
    FB_IMAGE *im = NULL;
    *w = *h = 0; *err = 0;
    if (!para) *err = -2;
    else if (type == 200 || type == 203) im = qr_image(para, s, n, err);
    else if (type == 202) im = pdf_image(para, s, n, err);
    else {
        FB_ROW r = {0};
        char *cd = malloc((size_t)n * 2 + 32), *text = malloc((size_t)n * 2 + 32);
        *err = cd && text ? prepare(type, para, s, n, cd, text, &r) : -4;
        if (*err == 0) {
            int barH = type == 201 ? ((const FB_RSS *)para)->iHeight : ((const FB_BARCODE *)para)->iHeight;
            int mw = type == 201 ? ((const FB_RSS *)para)->iModuleWidth : ((const FB_BARCODE *)para)->iModuleWidth;
            int bearer = type == 4 && ((const FB_BARCODE *)para)->bITF25BearerBarsEnable ? 2 * (mw > 0 ? mw : 2) : 0;
            if (!(im = compose(&r, barH > 0 ? barH : 50, hri, text, bearer))) *err = -5;
        }
        free(r.c); free(cd); free(text);
    }
    if (im) { *w = im->width; *h = im->height; }
    return keep(im);
}

void *GetBarcodeSize(int type, const void *para, const FB_HRI *hri, const uint8_t *s, int *w, int *h, int *err)
{
    return MakeBarcode(type, para, hri, s, w, h, err);
}

/* Writes the last image of this thread as a 32-bit BMP. */
int SaveToFile(const char *file)
{
    char p[2100];
    uint8_t hd[54] = {'B', 'M'};
    FILE *fp;
    int ok;
    FB_IMAGE *im = t_last;
    if (!im) return 0;
    uint32_t v[] = {54 + (uint32_t)im->stride * im->height, 0, 54, 40, (uint32_t)im->width, (uint32_t)-im->height};
    memcpy(hd + 2, v, sizeof v);
    hd[26] = 1; hd[28] = 32;
    fix_path(file, p, sizeof p);
    if (!(fp = fopen(p, "wb"))) return 0;
    ok = fwrite(hd, sizeof hd, 1, fp) == 1 && fwrite(im->px, (size_t)im->stride * im->height, 1, fp) == 1;
    return fclose(fp) == 0 && ok ? 1 : 0;
}

int GetDllVersion(char *buf, int size)
{
    static const char v[] = "FontAndBarcode stand-in 1.0";
    if (buf && size > 0) snprintf(buf, (size_t)size, "%s", v);
    return (int)strlen(v);
}
