/* Stand-in for QECAlgorithm (the controller's native quadrant error compensation library, not available).
 * One object per handle. It writes the circle programs it is asked for (start at the centre, lead-in half
 * circle of radius R/2 to (cx+R, cy), six clockwise quarter circles, lead-out half circle back to the centre;
 * the backlash frame), takes the recorded feed positions (x, y pairs in mm) and measures them against the
 * circle of the current radius round the start point:
 *   - the lap is the full turn from the first bottom point (angle -90 deg, well past the lead-in) on;
 *   - its four error areas are the quarter turns that follow each axis reversal. Index 0: horizontal axis
 *     at its minimum (turns to +), 1: horizontal at its maximum (turns to -), 2: vertical at its minimum,
 *     3: vertical at its maximum. Eigen values and parameter groups use this order;
 *   - the error of a sample is its distance to the centre less the radius (mm); per area: max, min, and
 *     the peak/valley of its first and second half.
 * Learning: the first run (with speed data) finds the four reversals in the commanded speed, the delay is
 * the number of cycles until the feedback speed turns the same way, and the areas count as found. Each
 * later run raises CompValue of every area whose reversal spike (the signed extreme of its first half) is
 * above the target sharp error by ratio * spike / target, until all spikes are within the target or the
 * learning time (number of runs) is used up. */
#include <stdarg.h>
#include <stdbool.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <math.h>

typedef struct { double LeftCoor, RightCoor, ThirdCoor; } Point3D;
typedef struct { double DeltaError, SharpError; } TargetError;
typedef struct { double FirstPeekErr, MaxErr, MinErr, SndPeekErr, FirstValleyErr, SndValleyErr; } EigenValue;
typedef struct {
    double CompLength;
    double DelayTime;
    int32_t Delay;
    int32_t RiseType;
    int32_t RiseTime;
    int32_t KeepTime;
    double CompValue;
    double AttenuationCoeff;
    double AttenuationTConst;
} ParamGroup;

enum { USER_PHOENIX = 0, USER_NK300 = 1 };
enum { COLLECT_APOS = 0x4, COLLECT_APOS_SPEED = 0x8 };

typedef struct {
    double t;                 /* control cycle, s */
    int algorithmType;
    int learnTimes;
    double ratio;
    TargetError target;
    Point3D start;
    int dataType;
    double radius, speed;
    int collectType;
    double *feed;
    unsigned feedCount;       /* pairs */
    double *send;
    unsigned sendCount;
    int found;                /* error areas found (from the speed data) */
    int mainStep, curStep;
    EigenValue eigen[4];
    int haveEigen;
    ParamGroup params[4];
} Qec;

void *C_GetQECAlgorithm(void)
{
    Qec *q = calloc(1, sizeof(Qec));
    q->t = 0.001;
    q->learnTimes = 10;
    q->ratio = 0.1;
    q->target.SharpError = 0.005;
    q->collectType = COLLECT_APOS_SPEED;
    return q;
}

void C_SetT(void *h, double t) { if (h) ((Qec *)h)->t = t; }
void C_SetStudyAlgorichmType(void *h, int type) { if (h) ((Qec *)h)->algorithmType = type; }
void C_SetQECSelfLearningTime(void *h, int times) { if (h) ((Qec *)h)->learnTimes = times; }
void C_SetQECSelfLearningRatio(void *h, double ratio) { if (h) ((Qec *)h)->ratio = ratio; }

void C_InitStudyParam(void *h, TargetError *target, Point3D *start, double *backlash, int backlashSize,
                      double *backlashTime, int backlashTimeSize, int type)
{
    Qec *q = h;
    (void)backlash; (void)backlashSize; (void)backlashTime; (void)backlashTimeSize;
    if (!q)
        return;
    if (target)
        q->target = *target;
    if (start)
        q->start = *start;
    q->dataType = type;
    q->found = 0;
    q->mainStep = q->curStep = 0;
}

/* The arc speed allowed at a radius when refArcSpeed is the one allowed at radius 5 (same acceleration). */
double C_CaluArcLimitSpeed(void *h, double radius, double refArcSpeed)
{
    (void)h;
    return sqrt(refArcSpeed * refArcSpeed / 5.0 * radius);
}

bool C_SetCurStudyRadiusAndSpeed(void *h, double radius, double speed)
{
    Qec *q = h;
    if (!q || radius <= 0 || speed <= 0)
        return false;
    q->radius = radius;
    q->speed = speed;
    return true;
}

void C_ResetQECAdjustFlag(void *h)
{
    Qec *q = h;
    if (!q)
        return;
    q->found = 0;
    q->curStep = 0;
    q->haveEigen = 0;
    memset(q->params, 0, sizeof(q->params));
}

void C_InitMainAndCurStep(void *h)
{
    Qec *q = h;
    if (q)
        q->mainStep = q->curStep = 0;
}

double C_GetStudyRadioInfo(void *h, int32_t *mainStep, int32_t *curStepTimes)
{
    Qec *q = h;
    if (!q)
        return 0;
    if (mainStep)
        *mainStep = q->mainStep;
    if (curStepTimes)
        *curStepTimes = q->curStep;
    return q->learnTimes > 0 ? (double)q->curStep / q->learnTimes : 0;
}

int32_t C_GetCurStepTimes(void *h) { return h ? ((Qec *)h)->curStep : 0; }
int C_GetCollectDataType(void *h) { return h ? ((Qec *)h)->collectType : 0; }
void C_SetCollectDataType(void *h, int type) { if (h) ((Qec *)h)->collectType = type; }
bool C_GetFindCompensateArea(void *h) { return h && ((Qec *)h)->found; }

static bool append(char *buf, size_t size, size_t *len, const char *fmt, ...)
    __attribute__((format(printf, 4, 5)));

static bool append(char *buf, size_t size, size_t *len, const char *fmt, ...)
{
    va_list ap;
    int n;
    if (*len >= size)
        return false;
    va_start(ap, fmt);
    n = vsnprintf(buf + *len, size - *len, fmt, ap);
    va_end(ap);
    if (n < 0 || (size_t)n >= size - *len)
        return false;
    *len += (size_t)n;
    return true;
}

/* The study circle round the start point, for the 1000-byte buffer the callers hand in. */
bool C_GenerateStudyGCode(void *h, char *code, int user)
{
    Qec *q = h;
    size_t len = 0, size = 1000;
    double cx, cy, r, f;
    double xs = -1, ys = -1;
    int i;
    bool ok;
    if (!q || !code || q->radius <= 0 || q->speed <= 0 || (user != USER_PHOENIX && user != USER_NK300))
        return false;
    cx = q->start.LeftCoor;
    cy = q->start.RightCoor;
    r = q->radius;
    f = q->speed;
    code[0] = 0;
    ok = append(code, size, &len, "\nG90G17\nG00X%.4fY%.4f\nG02X%.4fY%.4fR%.4fF%.1f", cx, cy, cx + r, cy, r / 2, f);
    for (i = 1; i <= 6 && ok; i++) {
        if (i % 2 == 1) {
            ok = append(code, size, &len, "\nG02X%.4fY%.4fR%.4f", cx, cy + r * ys, r);
            ys = -ys;
        } else {
            ok = append(code, size, &len, "\nG02X%.4fY%.4fR%.4f", cx + r * xs, cy, r);
            xs = -xs;
        }
    }
    ok = ok && append(code, size, &len, "\nG02X%.4fY%.4fR%.4f", cx, cy, r / 2);
    if (ok && user == USER_NK300)
        ok = append(code, size, &len, "\nM30");
    if (!ok)
        code[0] = 0;
    return ok;
}

/* The backlash frame round the start point, for the 500-byte buffer: each axis out and back on its own,
 * or the square of half side maxRadius. */
bool C_GenerateFrameGCode(void *h, double maxRadius, double speed, Point3D *start, int singleAxis, char *code, int user)
{
    size_t len = 0, size = 500;
    double cx, cy, r = maxRadius;
    bool ok;
    if (!h || !start || !code || maxRadius <= 0 || speed <= 0 || (user != USER_PHOENIX && user != USER_NK300))
        return false;
    cx = start->LeftCoor;
    cy = start->RightCoor;
    code[0] = 0;
    ok = append(code, size, &len, "\nG90G17\nG00X%.4fY%.4f", cx, cy);
    if (singleAxis)
        ok = ok && append(code, size, &len, "\nG01X%.4fF%.1f\nG01X%.4f\nG01X%.4f\nG01Y%.4f\nG01Y%.4f\nG01Y%.4f",
                          cx + r, speed, cx - r, cx, cy + r, cy - r, cy);
    else
        ok = ok && append(code, size, &len, "\nG01X%.4fY%.4fF%.1f\nG01Y%.4f\nG01X%.4f\nG01Y%.4f\nG01X%.4f\nG01X%.4fY%.4f",
                          cx + r, cy + r, speed, cy - r, cx - r, cy + r, cx + r, cx, cy);
    if (ok && user == USER_NK300)
        ok = append(code, size, &len, "\nM30");
    if (!ok)
        code[0] = 0;
    return ok;
}

static bool store(double **dst, unsigned *dstCount, const double *src, unsigned count)
{
    free(*dst);
    *dst = NULL;
    *dstCount = 0;
    if (!src || count == 0)
        return false;
    *dst = malloc(sizeof(double) * 2 * count);
    memcpy(*dst, src, sizeof(double) * 2 * count);
    *dstCount = count;
    return true;
}

bool C_SetQECFeedPos(void *h, double *pos, unsigned count)
{
    Qec *q = h;
    return q && store(&q->feed, &q->feedCount, pos, count);
}

bool C_SetQECSendPos(void *h, double *pos, unsigned count)
{
    Qec *q = h;
    return q && store(&q->send, &q->sendCount, pos, count);
}

/* Crossing angle of each area on the clockwise lap (index order as above). */
static const double crossing[4] = { -M_PI, -2 * M_PI, -M_PI / 2, -3 * M_PI / 2 };

/* The unwrapped angle of every sample more than R/2 from the centre (NAN for the others). */
static double *unwrap(const Qec *q)
{
    double *u = malloc(sizeof(double) * (q->feedCount ? q->feedCount : 1));
    double prev = 0, acc = 0;
    int started = 0;
    unsigned i;
    for (i = 0; i < q->feedCount; i++) {
        double dx = q->feed[2 * i] - q->start.LeftCoor, dy = q->feed[2 * i + 1] - q->start.RightCoor;
        double a;
        u[i] = NAN;
        if (hypot(dx, dy) <= q->radius / 2)
            continue;
        a = atan2(dy, dx);
        if (!started) {
            acc = a;
            started = 1;
        } else {
            double d = a - prev;
            while (d > M_PI) d -= 2 * M_PI;
            while (d <= -M_PI) d += 2 * M_PI;
            acc += d;
        }
        prev = a;
        u[i] = acc;
    }
    return u;
}

/* First sample of each area, and the eigen values of the areas; false when the lap is not complete. */
static bool measure(Qec *q, int32_t *areaPoint, EigenValue *eigen)
{
    double *u;
    int k;
    bool ok = true;
    if (!q->feed || q->feedCount == 0 || q->radius <= 0)
        return false;
    u = unwrap(q);
    for (k = 0; k < 4 && ok; k++) {
        double hi = crossing[k], lo = crossing[k] - M_PI / 2, mid = crossing[k] - M_PI / 4;
        EigenValue e = { -INFINITY, -INFINITY, INFINITY, -INFINITY, INFINITY, INFINITY };
        int first = -1, n1 = 0, n2 = 0, reached = 0;
        unsigned i;
        for (i = 0; i < q->feedCount; i++) {
            double err;
            if (isnan(u[i]))
                continue;
            if (u[i] <= lo)
                reached = 1;
            if (u[i] > hi || u[i] <= lo)
                continue;
            if (first < 0)
                first = (int)i;
            err = hypot(q->feed[2 * i] - q->start.LeftCoor, q->feed[2 * i + 1] - q->start.RightCoor) - q->radius;
            if (err > e.MaxErr) e.MaxErr = err;
            if (err < e.MinErr) e.MinErr = err;
            if (u[i] > mid) {
                n1++;
                if (err > e.FirstPeekErr) e.FirstPeekErr = err;
                if (err < e.FirstValleyErr) e.FirstValleyErr = err;
            } else {
                n2++;
                if (err > e.SndPeekErr) e.SndPeekErr = err;
                if (err < e.SndValleyErr) e.SndValleyErr = err;
            }
        }
        if (!reached || n1 == 0 || n2 == 0) {
            ok = false;
            break;
        }
        if (areaPoint)
            areaPoint[k] = first;
        if (eigen)
            eigen[k] = e;
    }
    free(u);
    return ok;
}

bool C_FindQuardrantsErrorArea(void *h, int32_t *areaPoint)
{
    Qec *q = h;
    return q && areaPoint && measure(q, areaPoint, NULL);
}

bool C_GetEigenValue(void *h, EigenValue *eigen)
{
    Qec *q = h;
    if (!q || !eigen || !measure(q, NULL, q->eigen))
        return false;
    q->haveEigen = 1;
    memcpy(eigen, q->eigen, sizeof(q->eigen));
    return true;
}

int32_t C_GetCurEigenValue(void *h, EigenValue *eigen)
{
    Qec *q = h;
    if (!q || !eigen || !q->haveEigen)
        return 0;
    memcpy(eigen, q->eigen, sizeof(q->eigen));
    return 4;
}

/* First sample at which axis a's speed turns to + (k = 2a) or to - (k = 2a + 1), from sample 'from' on. */
static int reversal(const double *spd, unsigned count, int a, int toPositive, int from)
{
    int sign = 0;
    unsigned i;
    for (i = (unsigned)(from > 0 ? from : 0); i < count; i++) {
        double v = spd[2 * i + a];
        int s = v > 1e-9 ? 1 : (v < -1e-9 ? -1 : 0);
        if (s == 0)
            continue;
        if (sign != 0 && s != sign && (s > 0) == (toPositive != 0))
            return (int)i;
        sign = s;
    }
    return -1;
}

bool C_AdjustSpdFeedParam(void *h, ParamGroup *out, int32_t *allAdjustOk, double *cspd, unsigned cspdCount,
                          double *fspd, unsigned fspdCount)
{
    Qec *q = h;
    int k;
    if (!q || !out || !allAdjustOk)
        return false;
    *allAdjustOk = 0;
    if (!q->found) {
        /* The first run: find the reversals in the speed data and set the starting groups. */
        int c[4], f[4], all = 1;
        if (!cspd || !fspd || cspdCount == 0 || fspdCount == 0)
            return false;
        for (k = 0; k < 4; k++) {
            c[k] = reversal(cspd, cspdCount, k / 2, k % 2 == 0, 0);
            f[k] = c[k] < 0 ? -1 : reversal(fspd, fspdCount, k / 2, k % 2 == 0, c[k]);
            if (c[k] < 0 || f[k] < 0)
                all = 0;
        }
        for (k = 0; k < 4; k++) {
            ParamGroup *p = &q->params[k];
            memset(p, 0, sizeof(*p));
            p->Delay = all ? f[k] - c[k] : 0;
            p->DelayTime = p->Delay * q->t;
            p->RiseType = 1;
            p->RiseTime = 6;
            p->KeepTime = 3;
            p->AttenuationCoeff = 0.892;
            p->AttenuationTConst = 8.666;
        }
        q->found = all;
        q->mainStep = all ? 1 : 0;
        if (q->feed)
            q->haveEigen = measure(q, NULL, q->eigen);
        memcpy(out, q->params, sizeof(q->params));
        return true;
    }

    /* A learning run: measure the reversal spikes of the run just made. */
    {
        int within = 1;
        if (!measure(q, NULL, q->eigen))
            return false;
        q->haveEigen = 1;
        q->curStep++;
        for (k = 0; k < 4; k++) {
            const EigenValue *e = &q->eigen[k];
            double spike = fabs(e->FirstPeekErr) >= fabs(e->FirstValleyErr) ? e->FirstPeekErr : e->FirstValleyErr;
            if (fabs(spike) <= q->target.SharpError)
                continue;
            within = 0;
            if (q->target.SharpError > 0)
                q->params[k].CompValue += q->ratio * spike / q->target.SharpError;
        }
        if (within || q->curStep >= q->learnTimes) {
            *allAdjustOk = 1;
            q->mainStep = 2;
        }
        memcpy(out, q->params, sizeof(q->params));
        return true;
    }
}

/* Angle (rad) and radial error (mm) of each feed sample round the start point; the angle and error
 * buffers hold count values each. */
bool C_GetQuadrantsAreaError(void *h, double *sendPos, double *feedPos, int32_t count, double radius, Point3D *start,
                             double *angle, double *error, int32_t *dataCount)
{
    int i;
    (void)h; (void)sendPos;
    if (!feedPos || !start || !angle || !error || !dataCount || count <= 0 || radius <= 0)
        return false;
    for (i = 0; i < count; i++) {
        double dx = feedPos[2 * i] - start->LeftCoor, dy = feedPos[2 * i + 1] - start->RightCoor;
        angle[i] = atan2(dy, dx);
        error[i] = hypot(dx, dy) - radius;
    }
    *dataCount = count;
    return true;
}
