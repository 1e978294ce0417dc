/* Stand-in for Windows' COM runtime and the ActiveX control Download_buttonClass, so that
   Interop.DOWNLOAD_BUTTONLib runs under Mono on Linux (built as libole32.so, see README.md).
   It is not the control: DoClick fires Click on the connected sinks, and nothing more. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef struct { uint32_t a; uint16_t b, c; uint8_t d[8]; } GUID;
#define CONTROL_GUID(n) { 0x2F136720 + n, 0x5D01, 0x11D1, { 0x83, 0xFE, 0, 0xA0, 0xC9, 0x8C, 0xE9, 0xD9 } }
#define OLE_GUID(n) { n, 0, 0, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } }
#define CONNECT_GUID(n) { 0xB196B280 + n, 0xBAB4, 0x101A, { 0xB6, 0x9C, 0, 0xAA, 0, 0x34, 0x1D, 0x07 } }
static const GUID IID_IUnknown = OLE_GUID(0), IID_IDispatch = OLE_GUID(0x20400),
    IID_DDownload_button = CONTROL_GUID(1), IID_DDownload_buttonEvents = CONTROL_GUID(2),
    CLSID_Download_button = CONTROL_GUID(3),
    IID_IConnectionPointContainer = CONNECT_GUID(4), IID_IConnectionPoint = CONNECT_GUID(6);

#define E_NOTIMPL ((int) 0x80004001)
#define E_NOINTERFACE ((int) 0x80004002)
#define REGDB_E_CLASSNOTREG ((int) 0x80040154)
#define CONNECT_E_NOCONNECTION ((int) 0x80040200)
#define CONNECT_E_CANNOTCONNECT ((int) 0x80040202)

typedef struct Control Control;
/* One interface of the control: its vtable, and the control that it belongs to. */
typedef struct { void **vtbl; Control *control; } Interface;
struct Control
{
    Interface main, container, point;
    int refs, sink_count;
    void **sinks; /* the sink of cookie n is sinks[n - 1]; NULL once unadvised */
};

/* Calls the method in the given vtable slot of a COM pointer. */
#define CALL(p, slot, ...) (((int (*)()) (*(void ***) (p))[slot])(p, ##__VA_ARGS__))

static int is(const GUID *a, const GUID *b) { return !memcmp(a, b, sizeof(GUID)); }

static int NotImplemented(void) { return E_NOTIMPL; }

static int AddRef(Interface *self) { return ++self->control->refs; }

static int Release(Interface *self)
{
    Control *c = self->control;
    int refs = --c->refs;
    if (refs == 0)
    {
        for (int i = 0; i < c->sink_count; i++)
            if (c->sinks[i]) CALL(c->sinks[i], 2);
        free(c->sinks);
        free(c);
    }
    return refs;
}

/* The connection point is an object of its own (its IUnknown is itself), so that the runtime
   wraps it apart from the control. */
static int QueryInterface(Interface *self, const GUID *iid, void **out)
{
    Control *c = self->control;
    Interface *found = NULL;
    if (self == &c->point)
        found = is(iid, &IID_IUnknown) || is(iid, &IID_IConnectionPoint) ? self : NULL;
    else if (is(iid, &IID_IConnectionPoint))
        found = &c->point;
    else if (is(iid, &IID_IConnectionPointContainer))
        found = &c->container;
    else if (is(iid, &IID_IUnknown) || is(iid, &IID_IDispatch) || is(iid, &IID_DDownload_button))
        found = &c->main;
    *out = found;
    if (!found) return E_NOINTERFACE;
    AddRef(found);
    return 0;
}

/* The button is clicked: Click (slot 7 of _DDownload_buttonEvents) reaches every sink. */
static int DoClick(Interface *self)
{
    Control *c = self->control;
    for (int i = 0; i < c->sink_count; i++)
        if (c->sinks[i]) CALL(c->sinks[i], 7);
    return 0;
}

static int FindConnectionPoint(Interface *self, const GUID *iid, void **point)
{
    *point = NULL;
    if (!is(iid, &IID_DDownload_buttonEvents)) return CONNECT_E_NOCONNECTION;
    *point = &self->control->point;
    AddRef(self);
    return 0;
}

static int Advise(Interface *self, void *sink, uint32_t *cookie)
{
    Control *c = self->control;
    void *events;
    *cookie = 0;
    if (CALL(sink, 0, &IID_DDownload_buttonEvents, &events)) return CONNECT_E_CANNOTCONNECT;
    c->sinks = realloc(c->sinks, (c->sink_count + 1) * sizeof(void *));
    c->sinks[c->sink_count++] = events;
    *cookie = c->sink_count;
    return 0;
}

static int Unadvise(Interface *self, uint32_t cookie)
{
    Control *c = self->control;
    if (cookie < 1 || cookie > (uint32_t) c->sink_count || !c->sinks[cookie - 1])
        return CONNECT_E_NOCONNECTION;
    CALL(c->sinks[cookie - 1], 2);
    c->sinks[cookie - 1] = NULL;
    return 0;
}

static void *main_vtbl[] = { QueryInterface, AddRef, Release, NotImplemented, NotImplemented,
    NotImplemented, NotImplemented, DoClick };
static void *container_vtbl[] = { QueryInterface, AddRef, Release, NotImplemented,
    FindConnectionPoint };
static void *point_vtbl[] = { QueryInterface, AddRef, Release, NotImplemented, NotImplemented,
    Advise, Unadvise, NotImplemented };

int CoCreateInstance(const GUID *clsid, void *outer, uint32_t context, const GUID *iid, void **out)
{
    *out = NULL;
    if (!is(clsid, &CLSID_Download_button)) return REGDB_E_CLASSNOTREG;
    Control *c = calloc(1, sizeof(Control));
    c->main = (Interface) { main_vtbl, c };
    c->container = (Interface) { container_vtbl, c };
    c->point = (Interface) { point_vtbl, c };
    int result = QueryInterface(&c->main, iid, out);
    if (result) free(c);
    return result;
}
