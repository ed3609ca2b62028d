/* Stand-in for the vendor's native HID library: one Max mouse on USB, with a fixed firmware and
 * battery and no dongle. It keeps the DPI level that a performance report sets, shows it in its
 * status report, and appends every report it takes, as one line of hex, to hiddrive.log in the
 * working directory. It never reports a hot-plug or a key. */
#include <stdio.h>

#ifdef _WIN32
#define EXPORT __declspec(dllexport)
#else
#define EXPORT
#endif

typedef void (*hotplug_callback)(const char *text);
typedef void (*report_callback)(const unsigned char *data);

static hotplug_callback hotplug;
static report_callback key_report;
static report_callback status_report;
static int mouse_open;
static unsigned char level = 1;

EXPORT void SetCallBack(hotplug_callback hotplug_cb, report_callback msg_cb)
{
    hotplug = hotplug_cb;
    key_report = msg_cb;
}

EXPORT void SetStatusCallBack(report_callback status_cb)
{
    status_report = status_cb;
}

EXPORT int OpenMouse(int type_max)
{
    mouse_open = type_max != 0;
    return mouse_open;
}

EXPORT int OpenDongle(int type_max)
{
    return 0;
}

EXPORT int DongleExists(int type_max, char *ver, int len)
{
    if (len > 0)
    {
        ver[0] = 0;
    }
    return 0;
}

/* [1] link (2 = USB), [7] battery %, [10] DPI level (1-based), [14..16] firmware. */
EXPORT void gettlv(void)
{
    unsigned char report[64] = { 0 };
    if (mouse_open)
    {
        report[1] = 2;
        report[7] = 80;
        report[10] = level;
        report[14] = 1;
        report[15] = 2;
        report[16] = 3;
    }
    if (status_report)
    {
        status_report(report);
    }
}

EXPORT int settlv(const unsigned char *data, int len)
{
    if (!mouse_open || len < 1)
    {
        return 0;
    }
    if (data[0] == 1 && len > 2)
    {
        level = data[2];
    }
    FILE *log = fopen("hiddrive.log", "a");
    if (log)
    {
        for (int i = 0; i < len; i++)
        {
            fprintf(log, "%02x", data[i]);
        }
        fputc('\n', log);
        fclose(log);
    }
    return 1;
}
