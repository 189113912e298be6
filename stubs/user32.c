/* Stand-in for user32.dll (and kernel32's GetModuleHandleA) off Windows. It is not a window
 * manager: it keeps the registered classes and the created windows in small tables, hands out
 * messages from a queue and from lines of standard input ("MSG WPARAM LPARAM" in decimal), and
 * prints each window it creates and each message it dispatches. Only what Module calls is here.
 * run.sh builds it 32-bit as libuser32.so beside Game.exe, and Game.exe.config maps to it. */
#include <poll.h>
#include <stdio.h>
#include <string.h>
#include <unistd.h>

#define WINAPI __attribute__((stdcall))
#define WM_CLOSE 16
#define WM_QUIT 18
#define TABLE 16

typedef int (WINAPI *WNDPROC)(void *hwnd, unsigned msg, unsigned wParam, int lParam);
typedef struct { void *hwnd; unsigned message, wParam; int lParam; unsigned time; int x, y; } MSG;
typedef struct {
    unsigned cbSize, style; WNDPROC lpfnWndProc; int cbClsExtra, cbWndExtra;
    void *hInstance, *hIcon, *hCursor, *hbrBackground; const char *lpszMenuName, *lpszClassName; void *hIconSm;
} WNDCLASSEXA;

static struct { char name[64]; WNDPROC proc; } classes[TABLE];
static struct { int used; WNDPROC proc; } windows[TABLE];
static void *last_window;
static MSG queue[64];
static unsigned head, count;
static char line[256];
static size_t line_length;
static int input_ended;
static int desktop, module;

static void post(void *hwnd, unsigned message, unsigned wParam, int lParam)
{
    if (count < 64) {
        MSG m = { hwnd, message, wParam, lParam, 0, 0, 0 };
        queue[(head + count++) % 64] = m;
    }
}

void *WINAPI GetModuleHandleA(const char *name) { (void)name; return &module; }
void *WINAPI GetDesktopWindow(void) { return &desktop; }
int WINAPI ShowWindow(void *hwnd, int show) { (void)hwnd; (void)show; return 0; }
int WINAPI UpdateWindow(void *hwnd) { (void)hwnd; return 1; }
int WINAPI TranslateMessage(const MSG *msg) { (void)msg; return 0; }
int WINAPI DefWindowProcA(void *hwnd, unsigned msg, unsigned wParam, int lParam)
{
    (void)hwnd; (void)msg; (void)wParam; (void)lParam;
    return 0;
}
void WINAPI PostQuitMessage(int code) { post(NULL, WM_QUIT, (unsigned)code, 0); }

unsigned short WINAPI RegisterClassExA(const WNDCLASSEXA *wc)
{
    for (int i = 0; i < TABLE; i++)
        if (!classes[i].proc) {
            snprintf(classes[i].name, sizeof classes[i].name, "%s", wc->lpszClassName);
            classes[i].proc = wc->lpfnWndProc;
            return (unsigned short)(i + 1);
        }
    return 0;
}

int WINAPI UnregisterClassA(const char *name, void *instance)
{
    (void)instance;
    for (int i = 0; i < TABLE; i++)
        if (classes[i].proc && strcmp(classes[i].name, name) == 0) {
            classes[i].proc = NULL;
            return 1;
        }
    return 0;
}

void *WINAPI CreateWindowExA(unsigned exStyle, const char *className, const char *title, unsigned style,
                             int x, int y, int width, int height, void *parent, void *menu, void *instance, void *param)
{
    (void)exStyle; (void)style; (void)x; (void)y; (void)parent; (void)menu; (void)instance; (void)param;
    for (int c = 0; c < TABLE; c++)
        if (classes[c].proc && strcmp(classes[c].name, className) == 0)
            for (int i = 0; i < TABLE; i++)
                if (!windows[i].used) {
                    windows[i].used = 1;
                    windows[i].proc = classes[c].proc;
                    printf("window class=%s title=%s size=%dx%d\n", className, title ? title : "", width, height);
                    fflush(stdout);
                    return last_window = &windows[i];
                }
    return NULL;
}

/* Takes one line of standard input, waiting up to 20 ms for it; 1 when a line was taken. */
static int read_line(char *out)
{
    char *end;
    while (!(end = memchr(line, '\n', line_length))) {
        struct pollfd fd = { 0, POLLIN, 0 };
        if (input_ended || poll(&fd, 1, 20) <= 0)
            return 0;
        ssize_t got = read(0, line + line_length, sizeof line - 1 - line_length);
        if (got <= 0) {
            input_ended = 1;
            if (line_length == 0)
                return 0;
            end = line + line_length;
            break;
        }
        line_length += (size_t)got;
        if (line_length == sizeof line - 1 && !memchr(line, '\n', line_length))
            line_length = 0; /* a line too long to read is skipped */
    }
    size_t taken = (size_t)(end - line), used = taken < line_length ? taken + 1 : taken;
    memcpy(out, line, taken);
    out[taken] = 0;
    line_length -= used;
    memmove(line, line + used, line_length);
    return 1;
}

int WINAPI PeekMessageA(MSG *msg, void *hwnd, unsigned first, unsigned last, unsigned remove)
{
    (void)hwnd; (void)first; (void)last; (void)remove;
    char text[256];
    unsigned message, wParam;
    int lParam;
    if (count == 0 && !input_ended && read_line(text) && sscanf(text, "%u %u %d", &message, &wParam, &lParam) == 3)
        post(last_window, message, wParam, lParam);
    if (count == 0 && input_ended && last_window) {
        post(last_window, WM_CLOSE, 0, 0);
        last_window = NULL; /* WM_CLOSE is sent once */
    }
    if (count == 0) {
        if (input_ended)
            usleep(10000);
        return 0;
    }
    *msg = queue[head];
    head = (head + 1) % 64;
    count--;
    return 1;
}

int WINAPI DispatchMessageA(const MSG *msg)
{
    for (int i = 0; i < TABLE; i++)
        if (windows[i].used && msg->hwnd == &windows[i]) {
            int result = windows[i].proc(msg->hwnd, msg->message, msg->wParam, msg->lParam);
            printf("message %u wParam %u lParam %d returned %d\n", msg->message, msg->wParam, msg->lParam, result);
            fflush(stdout);
            return result;
        }
    return 0;
}
