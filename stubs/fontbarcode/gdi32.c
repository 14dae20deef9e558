/* Stand-in for gdi32's BitBlt/DeleteObject/GetDeviceCaps under Mono: BitBlt copies a font/barcode stand-in image onto the libgdiplus Graphics behind Graphics.GetHdc(). */
#include <dlfcn.h>
#include <stddef.h>
#include "fontbarcode.h"

void *fb_gdip(const char *name)
{
    static void *lib;
    if (!lib) lib = dlopen("libgdiplus.so.0", RTLD_NOW);
    if (!lib) lib = dlopen("libgdiplus.so", RTLD_NOW);
    return lib ? dlsym(lib, name) : NULL;
}

/* Under Mono the HDC of Graphics.GetHdc() is the GpGraphics itself: it is released for the draw and taken again. */
int BitBlt(void *hdcDest, int x, int y, int w, int h, void *hdcSrc, int sx, int sy, int rop)
{
    const FB_IMAGE *im = hdcSrc;
    int (*create)(int, int, int, int, void *, void **) = fb_gdip("GdipCreateBitmapFromScan0");
    int (*draw)(void *, void *, int, int, int, int, int, int, int, int, int, void *, void *, void *) = fb_gdip("GdipDrawImageRectRectI");
    int (*getDC)(void *, void **) = fb_gdip("GdipGetDC");
    int (*releaseDC)(void *, void *) = fb_gdip("GdipReleaseDC");
    int (*dispose)(void *) = fb_gdip("GdipDisposeImage");
    void *bmp = NULL, *dc = NULL;
    int ok = 0;
    (void)rop;
    if (!hdcDest || !im || im->magic != FB_MAGIC || !create || !draw || !getDC || !releaseDC || !dispose) return 0;
    if (sx < 0 || sy < 0) return 0;
    if (sx + w > im->width) w = im->width - sx;
    if (sy + h > im->height) h = im->height - sy;
    if (w <= 0 || h <= 0) return 1;
    if (create(im->width, im->height, im->stride, 0x26200A /* PixelFormat32bppARGB */, (void *)im->px, &bmp) != 0) return 0;
    if (releaseDC(hdcDest, hdcDest) == 0) {
        ok = draw(hdcDest, bmp, x, y, w, h, sx, sy, w, h, 2 /* UnitPixel */, NULL, NULL, NULL) == 0;
        getDC(hdcDest, &dc);
    }
    dispose(bmp);
    return ok;
}

/* The images belong to the stand-in library, which replaces them on the next call. */
int DeleteObject(void *obj)
{
    (void)obj;
    return 1;
}

/* Screen size from the X display (HORZRES 8, VERTRES 10, DESKTOPVERTRES 117, DESKTOPHORZRES 118), 96 dpi, 32 bits. */
int GetDeviceCaps(void *hdc, int index)
{
    static int sw, sh;
    (void)hdc;
    if (!sw) {
        void *x11 = dlopen("libX11.so.6", RTLD_NOW);
        void *(*open)(const char *) = x11 ? dlsym(x11, "XOpenDisplay") : NULL;
        int (*width)(void *, int) = x11 ? dlsym(x11, "XDisplayWidth") : NULL;
        int (*height)(void *, int) = x11 ? dlsym(x11, "XDisplayHeight") : NULL;
        int (*screen)(void *) = x11 ? dlsym(x11, "XDefaultScreen") : NULL;
        int (*close)(void *) = x11 ? dlsym(x11, "XCloseDisplay") : NULL;
        void *d = open && width && height && screen && close ? open(NULL) : NULL;
        sw = 1920; sh = 1080;
        if (d) { sw = width(d, screen(d)); sh = height(d, screen(d)); close(d); }
    }
    switch (index) {
    case 8: case 118: return sw;
    case 10: case 117: return sh;
    case 88: case 90: return 96;
    case 12: return 32;
    default: return 0;
    }
}
