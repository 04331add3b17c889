/* Stand-in for the controller's ENG parse engine (native pipeline library, not available), as a Lua C module
 * (luaopen_EngParse) that Eng2NcEngine.lua (in a PE folder) loads with package.loadlib. A pipeline loads an ENG file, and
 * Run translates it to NC on a worker thread, writing the progress (0..100, a double) where SetSave points it
 * and NcSave = {IsOk, ErrorMsg} into the result Lua state; IsIdle(pipeline) is the native poll.
 * The ENG format here is the stand-in's own line format (the real one is not in the repository):
 *   "# text" comment, "T n" tool, "S n" spindle speed, "F f" feed, "M x y z" rapid move, "L x y z" cut. */
#include "../DistributeImp/lua54api.h"
#include <pthread.h>
#include <stdlib.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>

typedef struct {
    char name[256], channel[64];
    char *text;                 /* the loaded ENG file */
    char src[4096], dst[4096];
    lua_State *peState, *infoState;
    double *percent;
    double defaultFeed;
    volatile int running, abort;
    pthread_t worker;
} Pipeline;

int IsIdle(void *pipeline)
{
    Pipeline *p = (Pipeline *)pipeline;
    return p == NULL || !p->running;
}

static Pipeline *arg_pipeline(lua_State *L, int i)
{
    return (Pipeline *)lua.touserdata(L, i);
}

static const char *arg_string(lua_State *L, int i)
{
    const char *s = lua.tolstring(L, i, NULL);
    return s ? s : "";
}

static int push_bool(lua_State *L, int b)
{
    lua.pushboolean(L, b);
    return 1;
}

static void save_result(Pipeline *p, int ok, const char *msg)
{
    lua_State *L = p->infoState;
    if (L == NULL)
        return;
    lua.createtable(L, 0, 2);
    lua.pushboolean(L, ok);
    lua.setfield(L, -2, "IsOk");
    lua.pushstring(L, msg);
    lua.setfield(L, -2, "ErrorMsg");
    lua.setglobal(L, "NcSave");
}

static void *translate(void *arg)
{
    Pipeline *p = (Pipeline *)arg;
    char msg[512] = "";
    int ok = 1, total = 0, done = 0;
    const char *c;
    FILE *out = fopen(p->dst, "w");
    if (out == NULL) {
        snprintf(msg, sizeof(msg), "cannot write %s", p->dst);
        ok = 0;
    } else {
        double feed = p->defaultFeed;
        const char *line = p->text;
        for (c = p->text; *c; c++)
            if (*c == '\n')
                total++;
        total++;
        fprintf(out, "(%s %s: %s)\nG90\n", p->name, p->channel, p->src);
        while (line && *line && !p->abort) {
            const char *end = strchr(line, '\n');
            size_t len = end ? (size_t)(end - line) : strlen(line);
            char buf[1024];
            double x, y, z, v;
            if (len >= sizeof(buf))
                len = sizeof(buf) - 1;
            memcpy(buf, line, len);
            buf[len] = 0;
            if (len && buf[len - 1] == '\r')
                buf[len - 1] = 0;
            done++;
            if (buf[0] == 0 || buf[0] == '#') {
                /* nothing */
            } else if (sscanf(buf, "M %lf %lf %lf", &x, &y, &z) == 3) {
                fprintf(out, "G00 X%.3f Y%.3f Z%.3f\n", x, y, z);
            } else if (sscanf(buf, "L %lf %lf %lf", &x, &y, &z) == 3) {
                fprintf(out, "G01 X%.3f Y%.3f Z%.3f F%.0f\n", x, y, z, feed);
            } else if (sscanf(buf, "F %lf", &v) == 1) {
                feed = v;
            } else if (sscanf(buf, "S %lf", &v) == 1) {
                fprintf(out, "S%.0f M03\n", v);
            } else if (sscanf(buf, "T %lf", &v) == 1) {
                fprintf(out, "T%d M06\n", (int)v);
            } else {
                snprintf(msg, sizeof(msg), "line %d: %s", done, buf);
                ok = 0;
                break;
            }
            if (p->percent)
                *p->percent = done * 100.0 / total;
            line = end ? end + 1 : NULL;
        }
        if (ok && !p->abort)
            fprintf(out, "M30\n");
        fclose(out);
    }
    if (ok && !p->abort && p->percent)
        *p->percent = 100.0;
    save_result(p, ok && !p->abort, msg);
    p->running = 0;
    return NULL;
}

/* Create(dir) -> pipeline */
static int l_create(lua_State *L)
{
    Pipeline *p = (Pipeline *)calloc(1, sizeof(Pipeline));
    lua.pushlightuserdata(L, p);
    return 1;
}

static int l_set_name(lua_State *L)
{
    Pipeline *p = arg_pipeline(L, 1);
    if (p)
        snprintf(p->name, sizeof(p->name), "%s", arg_string(L, 2));
    return 0;
}

static int l_set_channel(lua_State *L)
{
    Pipeline *p = arg_pipeline(L, 1);
    if (p)
        snprintf(p->channel, sizeof(p->channel), "%s", arg_string(L, 2));
    return 0;
}

/* Initialize(p, peState) */
static int l_initialize(lua_State *L)
{
    Pipeline *p = arg_pipeline(L, 1);
    if (p == NULL)
        return push_bool(L, 0);
    p->peState = (lua_State *)lua.touserdata(L, 2);
    return push_bool(L, 1);
}

/* Reset(p): an idle pipeline forgets its progress and result. */
static int l_reset(lua_State *L)
{
    Pipeline *p = arg_pipeline(L, 1);
    if (p == NULL || p->running)
        return push_bool(L, 0);
    p->abort = 0;
    if (p->percent)
        *p->percent = 0;
    return push_bool(L, 1);
}

/* Load(p, file, type): reads the file into the pipeline. */
static int l_load(lua_State *L)
{
    Pipeline *p = arg_pipeline(L, 1);
    const char *file = arg_string(L, 2);
    FILE *f;
    long n;
    if (p == NULL || p->running || strcmp(arg_string(L, 3), "eng") != 0 || (f = fopen(file, "rb")) == NULL)
        return push_bool(L, 0);
    fseek(f, 0, SEEK_END);
    n = ftell(f);
    fseek(f, 0, SEEK_SET);
    free(p->text);
    p->text = (char *)calloc(1, n + 1);
    if (fread(p->text, 1, n, f) != (size_t)n) {
        fclose(f);
        return push_bool(L, 0);
    }
    fclose(f);
    snprintf(p->src, sizeof(p->src), "%s", file);
    return push_bool(L, 1);
}

/* Sync(p, dataState): the global Feed of the data state is the feed until the file sets one. */
static int l_sync(lua_State *L)
{
    Pipeline *p = arg_pipeline(L, 1);
    lua_State *data = (lua_State *)lua.touserdata(L, 2);
    if (p == NULL)
        return push_bool(L, 0);
    p->defaultFeed = 1000;
    if (data != NULL) {
        int isnum = 0;
        double v;
        lua.getglobal(data, "Feed");
        v = lua.tonumberx(data, -1, &isnum);
        lua_pop(data, 1);
        if (isnum)
            p->defaultFeed = v;
    }
    return push_bool(L, 1);
}

/* SetSave(p, infoState, dst, percent) */
static int l_set_save(lua_State *L)
{
    Pipeline *p = arg_pipeline(L, 1);
    if (p == NULL || p->running)
        return push_bool(L, 0);
    p->infoState = (lua_State *)lua.touserdata(L, 2);
    snprintf(p->dst, sizeof(p->dst), "%s", arg_string(L, 3));
    p->percent = (double *)lua.touserdata(L, 4);
    return push_bool(L, p->infoState != NULL && p->dst[0] != 0);
}

/* Run(p, mode): starts the translation thread. */
static int l_run(lua_State *L)
{
    Pipeline *p = arg_pipeline(L, 1);
    if (p == NULL || p->running || p->text == NULL)
        return push_bool(L, 0);
    p->abort = 0;
    p->running = 1;
    if (pthread_create(&p->worker, NULL, translate, p) != 0) {
        p->running = 0;
        return push_bool(L, 0);
    }
    pthread_detach(p->worker);
    return push_bool(L, 1);
}

static int l_abort(lua_State *L)
{
    Pipeline *p = arg_pipeline(L, 1);
    if (p == NULL)
        return push_bool(L, 0);
    p->abort = 1;
    return push_bool(L, 1);
}

static int l_unload(lua_State *L)
{
    Pipeline *p = arg_pipeline(L, 1);
    if (p == NULL || p->running)
        return push_bool(L, 0);
    free(p->text);
    p->text = NULL;
    return push_bool(L, 1);
}

static int l_delete(lua_State *L)
{
    Pipeline *p = arg_pipeline(L, 1);
    if (p && !p->running) {
        free(p->text);
        free(p);
    }
    return 0;
}

/* GetProcAddress(name) -> the address of a native entry point (light userdata), nil when unknown. */
static int l_get_proc_address(lua_State *L)
{
    if (strcmp(arg_string(L, 1), "IsIdle") == 0)
        lua.pushlightuserdata(L, (void *)&IsIdle);
    else
        lua.pushnil(L);
    return 1;
}

int luaopen_EngParse(lua_State *L)
{
    static const struct { const char *name; lua_CFunction fn; } fns[] = {
        { "Create", l_create }, { "SetName", l_set_name }, { "SetChannel", l_set_channel },
        { "Initialize", l_initialize }, { "Reset", l_reset }, { "Load", l_load }, { "Sync", l_sync },
        { "SetSave", l_set_save }, { "Run", l_run }, { "Abort", l_abort }, { "Unload", l_unload },
        { "Delete", l_delete }, { "GetProcAddress", l_get_proc_address },
    };
    size_t i;
    if (!lua_api_load())
        return 0;
    lua.createtable(L, 0, (int)(sizeof(fns) / sizeof(fns[0])));
    for (i = 0; i < sizeof(fns) / sizeof(fns[0]); i++) {
        lua.pushcclosure(L, fns[i].fn, 0);
        lua.setfield(L, -2, fns[i].name);
    }
    return 1;
}
