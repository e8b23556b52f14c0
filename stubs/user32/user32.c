/*
 * Stand-in for user32.dll under Mono on X11 (this project does not hold Windows): only the two
 * calls that MyPanel makes. GetWindowDC gives a libgdiplus graphics on the control's whole X
 * window (the parent of its client window, which holds the border), which Graphics.FromHdc takes;
 * ReleaseDC frees it and flushes the drawing to the X server. Mono paints its own border on that
 * whole window when the X server exposes it, which can come after the control's paint, so a
 * thread per window waits for those exposures and, once Mono has had time to paint them, asks for
 * the client window to be painted again. Mapped in src/App.config.
 */
#include <X11/Xlib.h>
#include <dlfcn.h>
#include <pthread.h>
#include <stdint.h>
#include <stddef.h>
#include <string.h>
#include <unistd.h>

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

static Window watched[64];
static int watched_count;

/* Waits for exposures of the whole window and sends its client window an exposure of its own. */
static void *
watch (void *arg)
{
	Window client = (Window) (uintptr_t) arg, whole = 0, root, *children = NULL;
	unsigned int count;
	Display *own = XOpenDisplay (NULL);
	XEvent event;
	XWindowAttributes attributes;

	if (!own)
		return NULL;
	if (XQueryTree (own, client, &root, &whole, &children, &count) && children)
		XFree (children);
	XSelectInput (own, whole, ExposureMask | StructureNotifyMask);
	XSync (own, False);
	/* An exposure that came before the selection is answered at once. */
	event.type = Expose;
	event.xexpose.count = 0;
	do {
		if (event.type == DestroyNotify)
			break;
		if (event.type != Expose || event.xexpose.count != 0
		    || !XGetWindowAttributes (own, client, &attributes))
			continue;
		usleep (300000);
		if (XCheckTypedWindowEvent (own, whole, DestroyNotify, &event))
			break;
		memset (&event, 0, sizeof (event));
		event.type = Expose;
		event.xexpose.display = own;
		event.xexpose.window = client;
		event.xexpose.x = event.xexpose.y = 0;
		event.xexpose.width = attributes.width;
		event.xexpose.height = attributes.height;
		XSendEvent (own, client, False, ExposureMask, &event);
		XFlush (own);
	} while (XNextEvent (own, &event) == 0);
	XCloseDisplay (own);
	return NULL;
}

static void
watch_once (Window client)
{
	pthread_t thread;
	int i;

	for (i = 0; i < watched_count; i++)
		if (watched[i] == client)
			return;
	if (watched_count == sizeof (watched) / sizeof (watched[0]))
		return;
	watched[watched_count++] = client;
	if (pthread_create (&thread, NULL, watch, (void *) (uintptr_t) client) == 0)
		pthread_detach (thread);
}

void *
GetWindowDC (void *hwnd)
{
	Window window = (Window) hwnd, root, parent, *children = NULL;
	unsigned int count;
	void *graphics = NULL;

	if (!load ())
		return NULL;
	if (XQueryTree (display, window, &root, &parent, &children, &count) && parent != root) {
		watch_once (window);
		window = parent;
	}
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
