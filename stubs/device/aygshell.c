/*
 * Stand-in for the handheld's aygshell (Windows CE shell helpers), for running the program off the
 * device. It holds only the entry point the program calls: SHRecognizeGesture
 * (DeviceTools.DeviceHelper.ShowContextMenuAt). Built by App/App.csproj as libaygshell.so.
 */

#include <stdint.h>

/* SHRGINFO as DeviceHelper.RecognizerInfo lays it out (sequential, natural alignment). */
typedef struct {
    int32_t size;       /* cbSize: the caller's Marshal.SizeOf */
    void *window;       /* hwndClient */
    int32_t x, y;       /* ptDown, screen coordinates */
    int32_t action;     /* dwFlags */
} RecognizerInfo;

/*
 * The device tracks the stylus from the given point to see whether it is held down (tap-and-hold).
 * There is no stylus here, so no gesture is ever recognised: 0, never GN_CONTEXTMENU (1000).
 */
int SHRecognizeGesture(RecognizerInfo *info)
{
    (void)info;
    return 0;
}
