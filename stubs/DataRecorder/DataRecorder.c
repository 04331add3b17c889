/* Stand-in for DataRecorder (the controller's native reader of monitor collect files, not available).
 * LoadZipFile reads the collect file that the monitor stand-in (ControllerApp.Monitor.StopCollect) writes:
 * one text line per recorded axis, "axis pos pos pos ...", one position (mm) per monitor cycle. GetData hands
 * out one axis' record as 32-bit counter samples with the factor that turns counts back into mm:
 *   MON_FEED, MON_SEND, MON_TPOS: the position in counts of RESOLUTION mm (the counter wraps at 32 bits);
 *   MON_FSPD: the speed, counts moved per second between two samples (0 for the first sample).
 * The monitor records the one position the runtime gives, so feedback, sent and target positions are alike. */
#include <stdbool.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <math.h>

#define RESOLUTION 0.0001   /* mm per count */
#define CYCLE_S 0.001       /* one monitor cycle, s */

enum { MON_UNUSED = 0, MON_FEED = 1, MON_SEND = 2, MON_TPOS = 3, MON_FSPD = 4 };

typedef struct {
    int axis;
    int count;
    double *pos;
} AxisRecord;

typedef struct {
    int loaded;
    int axisCount;
    AxisRecord *axes;
} Recorder;

static void unload(Recorder *r)
{
    int i;
    for (i = 0; i < r->axisCount; i++)
        free(r->axes[i].pos);
    free(r->axes);
    r->axes = NULL;
    r->axisCount = 0;
    r->loaded = 0;
}

void *GetAxesDataRecoder(void)
{
    return calloc(1, sizeof(Recorder));
}

/* Reads a whole line of any length; returns NULL at the end of the file. */
static char *read_line(FILE *f)
{
    size_t cap = 256, len = 0;
    char *buf = malloc(cap);
    int c;
    while ((c = fgetc(f)) != EOF && c != '\n') {
        if (len + 1 >= cap) {
            cap *= 2;
            buf = realloc(buf, cap);
        }
        buf[len++] = (char)c;
    }
    if (c == EOF && len == 0) {
        free(buf);
        return NULL;
    }
    buf[len] = 0;
    return buf;
}

bool LoadZipFile(void *handle, const char *whadrFile)
{
    Recorder *r = handle;
    FILE *f;
    char *line;
    if (!r || !whadrFile)
        return false;
    unload(r);
    f = fopen(whadrFile, "r");
    if (!f)
        return false;
    while ((line = read_line(f)) != NULL) {
        char *p = line, *end;
        long axis = strtol(p, &end, 10);
        if (end != p) {
            AxisRecord rec;
            int cap = 1024;
            rec.axis = (int)axis;
            rec.count = 0;
            rec.pos = malloc(sizeof(double) * cap);
            p = end;
            for (;;) {
                double v = strtod(p, &end);
                if (end == p)
                    break;
                if (rec.count == cap) {
                    cap *= 2;
                    rec.pos = realloc(rec.pos, sizeof(double) * cap);
                }
                rec.pos[rec.count++] = v;
                p = end;
            }
            r->axes = realloc(r->axes, sizeof(AxisRecord) * (r->axisCount + 1));
            r->axes[r->axisCount++] = rec;
        }
        free(line);
    }
    fclose(f);
    r->loaded = r->axisCount > 0;
    return r->loaded;
}

static int32_t counts(double mm)
{
    return (int32_t)(uint32_t)(int64_t)llround(mm / RESOLUTION);
}

bool GetData(void *handle, int axis, int option, int32_t **data, int *dataNum, double *factor)
{
    Recorder *r = handle;
    AxisRecord *rec = NULL;
    int32_t *out;
    int i;
    if (!r || !r->loaded || !data || !dataNum || !factor)
        return false;
    for (i = 0; i < r->axisCount; i++)
        if (r->axes[i].axis == axis)
            rec = &r->axes[i];
    if (!rec || rec->count == 0)
        return false;
    if (option != MON_FEED && option != MON_SEND && option != MON_TPOS && option != MON_FSPD)
        return false;
    out = malloc(sizeof(int32_t) * rec->count);
    for (i = 0; i < rec->count; i++) {
        if (option == MON_FSPD)
            out[i] = i == 0 ? 0 : (int32_t)llround((rec->pos[i] - rec->pos[i - 1]) / RESOLUTION / CYCLE_S);
        else
            out[i] = counts(rec->pos[i]);
    }
    *data = out;
    *dataNum = rec->count;
    *factor = RESOLUTION;
    return true;
}

void FreeData(void *handle, int32_t *data)
{
    (void)handle;
    free(data);
}

bool UnLoadZipFile(void *handle)
{
    Recorder *r = handle;
    if (!r)
        return false;
    unload(r);
    return true;
}
