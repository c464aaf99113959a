/* Stand-in for the three user32.dll functions the bot calls (FindWindow,
   GetWindowRect, PostMessage), on X11 with XTest, so the bot runs under Xvfb.
   Build: gcc -O2 -shared -fPIC -o libuser32.so user32.c -lX11 -lXtst */
#include <pthread.h>
#include <stdint.h>
#include <string.h>
#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <X11/extensions/XTest.h>

typedef struct { int left, top, right, bottom; } RECT;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static Display *dpy;
static int (*prev_handler)(Display *, XErrorEvent *);
static int failed;

static int on_error(Display *d, XErrorEvent *e)
{
    if (d != dpy)
        return prev_handler ? prev_handler(d, e) : 0;
    failed = 1;
    return 0;
}

static int begin(void)
{
    pthread_mutex_lock(&lock);
    if (!dpy && !(dpy = XOpenDisplay(NULL))) {
        pthread_mutex_unlock(&lock);
        return 0;
    }
    prev_handler = XSetErrorHandler(on_error);
    failed = 0;
    return 1;
}

static void end(void)
{
    XSync(dpy, False);
    XSetErrorHandler(prev_handler);
    pthread_mutex_unlock(&lock);
}

static int origin(Window w, XWindowAttributes *a, int *x, int *y)
{
    Window child;

    return XGetWindowAttributes(dpy, w, a) && !failed
        && XTranslateCoordinates(dpy, w, a->root, 0, 0, x, y, &child) && !failed;
}

static int matches(Window w, const char *cls, const char *title)
{
    char *name = NULL;
    XClassHint hint = { NULL, NULL };
    int ok = 1;

    if (title && *title) {
        ok = XFetchName(dpy, w, &name) && name && strcmp(name, title) == 0;
        XFree(name);
    }
    if (ok && cls && *cls) {
        ok = XGetClassHint(dpy, w, &hint)
            && ((hint.res_name && strcmp(hint.res_name, cls) == 0)
                || (hint.res_class && strcmp(hint.res_class, cls) == 0));
        XFree(hint.res_name);
        XFree(hint.res_class);
    }
    return ok;
}

/* Depth first, topmost sibling first; unviewable windows and their subtrees are skipped. */
static Window search(Window w, const char *cls, const char *title)
{
    Window root, parent, *kids = NULL, found = 0;
    XWindowAttributes a;
    unsigned int n, i;

    if (!XQueryTree(dpy, w, &root, &parent, &kids, &n))
        return 0;
    for (i = n; i-- > 0 && !found;) {
        if (!XGetWindowAttributes(dpy, kids[i], &a) || a.map_state != IsViewable)
            continue;
        found = matches(kids[i], cls, title) ? kids[i] : search(kids[i], cls, title);
    }
    XFree(kids);
    return found;
}

void *FindWindow(const char *cls, const char *title)
{
    Window w;

    if (!begin())
        return NULL;
    w = search(DefaultRootWindow(dpy), cls, title);
    end();
    return (void *)(uintptr_t)w;
}

void *FindWindowA(const char *cls, const char *title) __attribute__((alias("FindWindow")));

int GetWindowRect(void *h, RECT *r)
{
    XWindowAttributes a;
    int x, y, ok;

    if (!begin())
        return 0;
    ok = origin((Window)(uintptr_t)h, &a, &x, &y);
    end();
    if (ok)
        *r = (RECT){ x, y, x + a.width, y + a.height };
    return ok;
}

int PostMessage(void *h, unsigned int msg, intptr_t wparam, intptr_t lparam)
{
    XWindowAttributes a;
    int x, y, ok;

    if (!begin())
        return 0;
    ok = origin((Window)(uintptr_t)h, &a, &x, &y);
    if (ok) {
        XTestFakeMotionEvent(dpy, XScreenNumberOfScreen(a.screen),
            x + (int)(lparam & 0xFFFF), y + (int)((lparam >> 16) & 0xFFFF), CurrentTime);
        if (msg == 0x201 || msg == 0x202)
            XTestFakeButtonEvent(dpy, 1, msg == 0x201, CurrentTime);
    }
    end();
    return ok;
}
