/*
 * Stand-in for the handheld's coredll.dll (the Windows CE core API), for running the program off the
 * device. It holds only the entry points the program calls:
 *   KernelIoControl, GetActiveWindow            (DeviceTools.DeviceHelper)
 *   DrawText, GetDC, ReleaseDC, SelectObject,   (TextMeasurement.TextMeasurer)
 *   DeleteObject
 * Each answers from its arguments and this machine. Built by App/App.csproj as libcoredll.so.
 */

#include <ctype.h>
#include <dlfcn.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <unistd.h>

/* ---- KernelIoControl ------------------------------------------------------------------------- */

/* CTL_CODE(FILE_DEVICE_HAL 0x101, 21, METHOD_BUFFERED, FILE_ANY_ACCESS), as DeviceHelper builds it. */
#define IOCTL_HAL_GET_DEVICEID 0x01010054

/* Reads this machine's id into buf (text, whitespace and '-' dropped); returns its length, 0 if none. */
static size_t read_machine_id(char *buf, size_t size)
{
    static const char *const files[] = {
        "/etc/machine-id", "/var/lib/dbus/machine-id", "/proc/sys/kernel/random/boot_id" };
    for (size_t f = 0; f < sizeof files / sizeof files[0]; f++) {
        FILE *fp = fopen(files[f], "r");
        if (!fp)
            continue;
        size_t n = 0;
        int c;
        while ((c = fgetc(fp)) != EOF && n < size)
            if (!isspace(c) && c != '-')
                buf[n++] = (char)c;
        fclose(fp);
        if (n > 0)
            return n;
    }
    if (gethostname(buf, size) == 0) {
        buf[size - 1] = '\0';
        return strlen(buf);
    }
    return 0;
}

static int hex_value(char c)
{
    if (c >= '0' && c <= '9') return c - '0';
    if (c >= 'a' && c <= 'f') return c - 'a' + 10;
    if (c >= 'A' && c <= 'F') return c - 'A' + 10;
    return -1;
}

/* .NET marshals the bool result as a 4-byte BOOL and the byte[] as a pointer to its pinned data. */
int32_t KernelIoControl(int32_t code, void *in_buf, int32_t in_size,
                        unsigned char *out_buf, int32_t out_size, int32_t *bytes_returned)
{
    (void)in_buf; (void)in_size; /* the device-id request takes no input */
    char id[256];
    size_t n, i;
    int hex = 1;

    if (code != IOCTL_HAL_GET_DEVICEID || out_buf == NULL || out_size <= 0)
        return 0;
    n = read_machine_id(id, sizeof id);
    if (n == 0)
        return 0;

    /* A hex id (machine-id, boot_id) gives its bytes; anything else (a hostname) its text. */
    for (i = 0; i < n; i++)
        hex &= hex_value(id[i]) >= 0;
    if (hex && n % 2 == 0) {
        for (i = 0; i < n / 2; i++)
            id[i] = (char)(hex_value(id[2 * i]) << 4 | hex_value(id[2 * i + 1]));
        n /= 2;
    }
    if (n > (size_t)out_size)
        n = (size_t)out_size;
    memcpy(out_buf, id, n);
    if (bytes_returned)
        *bytes_returned = (int32_t)n;
    return 1;
}

/* ---- GetActiveWindow ------------------------------------------------------------------------- */

/* No window system to ask here: no window is active. */
void *GetActiveWindow(void)
{
    return NULL;
}

/* ---- DrawText -------------------------------------------------------------------------------- */

#define DT_WORDBREAK  0x00000010
#define DT_SINGLELINE 0x00000020
#define DT_CALCRECT   0x00000400

/* A fixed character cell: the handheld's system font measures a single line 13 pixels high. */
#define CELL_WIDTH  7
#define CELL_HEIGHT 13

typedef struct { int32_t left, top, right, bottom; } RECT;

/* Greedy line breaking, fed one character at a time so no text length limit applies. */
typedef struct {
    int max_cols;       /* characters a line may hold */
    int cols;           /* characters on the current line, trailing blanks included */
    int trail;          /* blanks at its end */
    int word;           /* characters of its last word */
    int head;           /* its width up to the last blank run, -1 if it has none */
    int wrapped;        /* the line was started by a wrap, so leading blanks are dropped */
    int lines, widest;
} Layout;

static void end_line(Layout *l, int width, int wrapped, int cols)
{
    l->lines++;
    if (width > l->widest)
        l->widest = width;
    l->cols = l->word = cols;
    l->trail = 0;
    l->head = -1;
    l->wrapped = wrapped;
}

/* Ends a paragraph; a line left empty by a wrap just before it does not count. */
static void end_paragraph(Layout *l)
{
    if (l->wrapped && l->cols == 0)
        l->wrapped = 0;
    else
        end_line(l, l->cols, 0, 0);
}

static void add_blank(Layout *l)
{
    if (l->cols == 0 && l->wrapped)
        return;
    if (l->cols + 1 > l->max_cols) {     /* a blank past the edge is where the line breaks */
        end_line(l, l->cols - l->trail, 1, 0);
        return;
    }
    if (l->trail == 0 && l->cols > 0)
        l->head = l->cols;
    l->trail++;
    l->word = 0;
    l->cols++;
}

static void add_char(Layout *l)
{
    if (l->cols + 1 > l->max_cols) {
        if (l->trail > 0)                /* break at the blanks before this character */
            end_line(l, l->cols - l->trail, 1, 1);
        else if (l->head > 0)            /* move the last word down with it */
            end_line(l, l->head, 1, l->word + 1);
        else                             /* one word wider than the bounds: cut it at the edge */
            end_line(l, l->cols, 1, 1);
        return;
    }
    l->cols++;
    l->word++;
    l->trail = 0;
}

/*
 * Mono passes the string as UTF-8 while count is its UTF-16 length (-1: up to the terminator), so
 * characters are counted, not bytes. With DT_CALCRECT nothing is drawn: the rectangle is set to the
 * text's extent from its left/top. Without it there is no surface to draw on, so it only measures.
 * Returns the text height, 0 on bad arguments.
 */
int32_t DrawText(void *hdc, const char *text, int32_t count, RECT *rect, uint32_t format)
{
    Layout l = { 0x7fffffff, 0, 0, 0, -1, 0, 0, 0 };
    const unsigned char *p = (const unsigned char *)text;
    int units = 0;

    if (hdc == NULL || text == NULL || rect == NULL)
        return 0;
    if ((format & DT_WORDBREAK) && !(format & DT_SINGLELINE)) {
        l.max_cols = (rect->right - rect->left) / CELL_WIDTH;
        if (l.max_cols < 1)
            l.max_cols = 1;
    }

    for (;;) {
        int lead = *p, extra = lead >= 0xF0 ? 3 : lead >= 0xE0 ? 2 : lead >= 0xC0 ? 1 : 0;
        int size = extra == 3 ? 2 : 1;   /* UTF-16 units: a surrogate pair beyond the BMP */
        if (lead == '\0' || (count >= 0 && units + size > count))
            break;
        units += size;
        p++;
        while (extra-- > 0 && (*p & 0xC0) == 0x80)
            p++;
        if (!(format & DT_SINGLELINE) && (lead == '\n' || lead == '\r')) {
            if (lead == '\r' && *p == '\n' && (count < 0 || units < count)) {
                p++;
                units++;
            }
            end_paragraph(&l);
        } else if (lead == ' ' || lead == '\t') {
            add_blank(&l);
        } else {
            add_char(&l);
        }
    }
    end_paragraph(&l);

    if (format & DT_CALCRECT) {
        rect->right = rect->left + l.widest * CELL_WIDTH;
        rect->bottom = rect->top + l.lines * CELL_HEIGHT;
    }
    return l.lines * CELL_HEIGHT;
}

/* ---- GetDC / ReleaseDC / SelectObject / DeleteObject ----------------------------------------- */

/*
 * Mono's Graphics.FromHdc hands the HDC to libgdiplus, which takes it for one of its own Graphics
 * (GpGraphics*). So the DC given out is a libgdiplus Graphics on a small bitmap, made once for the
 * process and kept when it is released, from the libgdiplus that System.Drawing loaded.
 */
typedef int (*GdiplusStartupFn)(uintptr_t *, const void *, void *);
typedef int (*CreateBitmapFn)(int, int, int, int, unsigned char *, void **);
typedef int (*GetImageGraphicsFn)(void *, void **);

#define PIXEL_FORMAT_32BPP_ARGB 0x0026200A
#define GDIPLUS_NOT_INITIALIZED 18

static pthread_once_t dc_once = PTHREAD_ONCE_INIT;
static void *screen_dc;

static void create_dc(void)
{
    struct { uint32_t version; void *debug_callback; int32_t no_thread, no_codecs; } input = { 1, NULL, 0, 0 };
    void *lib = dlopen("libgdiplus.so.0", RTLD_NOW | RTLD_NOLOAD);
    void *bitmap = NULL, *graphics = NULL;
    uintptr_t token;

    if (!lib)
        lib = dlopen("libgdiplus.so.0", RTLD_NOW);
    if (!lib)
        lib = dlopen("libgdiplus.so", RTLD_NOW);
    if (!lib)
        return;
    CreateBitmapFn create_bitmap = (CreateBitmapFn)dlsym(lib, "GdipCreateBitmapFromScan0");
    GetImageGraphicsFn get_graphics = (GetImageGraphicsFn)dlsym(lib, "GdipGetImageGraphicsContext");
    GdiplusStartupFn startup = (GdiplusStartupFn)dlsym(lib, "GdiplusStartup");
    if (!create_bitmap || !get_graphics)
        return;
    int status = create_bitmap(16, 16, 0, PIXEL_FORMAT_32BPP_ARGB, NULL, &bitmap);
    if (status == GDIPLUS_NOT_INITIALIZED && startup && startup(&token, &input, NULL) == 0)
        status = create_bitmap(16, 16, 0, PIXEL_FORMAT_32BPP_ARGB, NULL, &bitmap);
    if (status == 0 && get_graphics(bitmap, &graphics) == 0)
        screen_dc = graphics;
}

/* Any window (or the whole screen for NULL) measures alike here, so all share the one DC. */
void *GetDC(void *hwnd)
{
    (void)hwnd;
    pthread_once(&dc_once, create_dc);
    return screen_dc;
}

/*
 * Remembers the object selected into each DC and answers the one it replaces: NULL at first, so
 * selecting that back restores the DC's start.
 */
#define MAX_DCS 16
static struct { void *dc, *selected; } selections[MAX_DCS];
static pthread_mutex_t selections_lock = PTHREAD_MUTEX_INITIALIZER;

void *SelectObject(void *hdc, void *obj)
{
    void *previous = NULL;
    int i, free_slot = -1;

    if (hdc == NULL)
        return NULL;
    pthread_mutex_lock(&selections_lock);
    for (i = 0; i < MAX_DCS; i++) {
        if (selections[i].dc == hdc)
            break;
        if (selections[i].dc == NULL && free_slot < 0)
            free_slot = i;
    }
    if (i == MAX_DCS)
        i = free_slot >= 0 ? free_slot : 0;
    else
        previous = selections[i].selected;
    selections[i].dc = hdc;
    selections[i].selected = obj;
    pthread_mutex_unlock(&selections_lock);
    return previous;
}

/* Releasing the DC forgets what was selected into it, so the next GetDC starts as the first did. */
int32_t ReleaseDC(void *hwnd, void *hdc)
{
    int i;

    (void)hwnd;
    if (hdc == NULL || hdc != screen_dc)
        return 0;
    pthread_mutex_lock(&selections_lock);
    for (i = 0; i < MAX_DCS; i++)
        if (selections[i].dc == hdc)
            selections[i].dc = selections[i].selected = NULL;
    pthread_mutex_unlock(&selections_lock);
    return 1;
}

/*
 * Under Mono, Font.ToHfont hands out the font's own libgdiplus object, which the Font frees when it
 * is disposed, so nothing is freed here. As on the device, an object still selected into a DC is
 * not deleted (0).
 */
int32_t DeleteObject(void *obj)
{
    int i, deleted = obj != NULL;

    pthread_mutex_lock(&selections_lock);
    for (i = 0; i < MAX_DCS; i++)
        if (selections[i].dc != NULL && selections[i].selected == obj)
            deleted = 0;
    pthread_mutex_unlock(&selections_lock);
    return deleted;
}
