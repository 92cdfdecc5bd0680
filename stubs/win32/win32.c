/*
 * A stand-in for the user32 and gdi32 functions that Spark calls, for Mono on Linux, where
 * those libraries do not exist. Spark.dll.config maps user32.dll and gdi32.dll to the library
 * built from this file (libsparkwin32.so).
 *
 * It does not composite windows: the device contexts are dummies that only remember the
 * object selected into them, and UpdateLayeredWindow reports success without showing anything.
 * Under Mono, Bitmap.GetHbitmap returns a libgdiplus image, so DeleteObject disposes it through
 * libgdiplus.
 */
#include <dlfcn.h>
#include <stdlib.h>

typedef struct {
	void *selected;
} dc_t;

static dc_t screen_dc;

void *GetDC(void *hwnd)
{
	(void) hwnd;
	return &screen_dc;
}

int ReleaseDC(void *hwnd, void *hdc)
{
	(void) hwnd; (void) hdc;
	return 1;
}

void *CreateCompatibleDC(void *hdc)
{
	(void) hdc;
	return calloc(1, sizeof(dc_t));
}

int DeleteDC(void *hdc)
{
	if (hdc != &screen_dc)
		free(hdc);
	return 1;
}

void *SelectObject(void *hdc, void *obj)
{
	dc_t *dc = hdc;
	void *old = dc->selected;
	dc->selected = obj;
	return old;
}

int DeleteObject(void *obj)
{
	static int (*dispose)(void *);
	if (dispose == NULL) {
		void *gdiplus = dlopen("libgdiplus.so.0", RTLD_LAZY | RTLD_NOLOAD);
		if (gdiplus != NULL)
			dispose = (int (*)(void *)) dlsym(gdiplus, "GdipDisposeImage");
	}
	if (dispose != NULL && obj != NULL)
		dispose(obj);
	return 1;
}

/* The caption button size of Windows at 96 dpi; other metrics are not asked for. */
int GetSystemMetrics(int index)
{
	switch (index) {
	case 30: /* SM_CXSIZE */
		return 36;
	case 31: /* SM_CYSIZE */
		return 22;
	default:
		return 0;
	}
}

int UpdateLayeredWindow(void *hwnd, void *hdcDst, void *pptDst, void *psize, void *hdcSrc,
	void *pptSrc, unsigned int crKey, void *pblend, unsigned int dwFlags)
{
	(void) hwnd; (void) hdcDst; (void) pptDst; (void) psize; (void) hdcSrc;
	(void) pptSrc; (void) crKey; (void) pblend; (void) dwFlags;
	return 1;
}
