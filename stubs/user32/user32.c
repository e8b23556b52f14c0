/*
 * Stand-in for user32.dll under Mono on X11 (this project does not hold Windows): only the two
 * calls that MyPanel makes. GetWindowDC gives a libgdiplus graphics on the control's whole X
 * window (the parent of its client window, which holds the border), which Graphics.FromHdc takes;
 * ReleaseDC frees it and flushes the drawing to the X server. Mapped in src/App.config.
 */
#include <X11/Xlib.h>
#include <dlfcn.h>
#include <stddef.h>

typedef int (*CreateFromXDrawable) (Drawable drawable, Display *display, void **graphics);
typedef int (*DeleteGraphics) (void *graphics);

static Display *display;
static CreateFromXDrawable create_graphics;
static DeleteGraphics delete_graphics;

static int
load (void)
{
	if (!display)
		display = XOpenDisplay (NULL);
	if (!create_graphics) {
		void *gdiplus = dlopen ("libgdiplus.so.0", RTLD_LAZY);
		if (!gdiplus)
			gdiplus = dlopen ("libgdiplus.so", RTLD_LAZY);
		if (gdiplus) {
			create_graphics = (CreateFromXDrawable) dlsym (gdiplus, "GdipCreateFromXDrawable_linux");
			delete_graphics = (DeleteGraphics) dlsym (gdiplus, "GdipDeleteGraphics");
		}
	}
	return display && create_graphics && delete_graphics;
}

void *
GetWindowDC (void *hwnd)
{
	Window window = (Window) hwnd, root, parent, *children = NULL;
	unsigned int count;
	void *graphics = NULL;

	if (!load ())
		return NULL;
	if (XQueryTree (display, window, &root, &parent, &children, &count) && parent != root)
		window = parent;
	if (children)
		XFree (children);
	if (create_graphics (window, display, &graphics) != 0)
		return NULL;
	return graphics;
}

int
ReleaseDC (void *hwnd, void *hdc)
{
	if (!hdc || !load ())
		return 0;
	delete_graphics (hdc);
	XFlush (display);
	return 1;
}
