/* Stand-in shared header: the image handle layout that the font/barcode stand-in returns and the gdi32 stand-in BitBlt reads. */
#ifndef FONTBARCODE_H
#define FONTBARCODE_H
#include <stdint.h>

#define FB_MAGIC 0x4D494246u /* "FBIM" */

/* A handle returned by MakeText/MakeTextBox/MakeBarcode points at this: 16-byte header, then top-down rows of
   32bpp ARGB pixels (white 0xFFFFFFFF background, black 0xFF000000 ink), stride = width * 4 bytes.
   The library owns it; it stays valid until the same thread's next Make call. */
typedef struct {
    uint32_t magic;
    int32_t width, height, stride;
    uint32_t px[];
} FB_IMAGE;

void *fb_gdip(const char *name); /* libgdiplus function lookup (gdi32.c) */

#endif
