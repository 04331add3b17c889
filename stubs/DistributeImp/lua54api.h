/* Stand-in support (no Lua headers here): the few Lua 5.4 C API calls the native stand-ins make, taken from
 * the liblua54.so that KeraLua loaded beside this library, so both work on the same Lua states. */
#ifndef LUA54API_H
#define LUA54API_H
#define _GNU_SOURCE
#include <dlfcn.h>
#include <string.h>
#include <stdio.h>

typedef struct lua_State lua_State;
typedef long long lua_Integer;
typedef double lua_Number;
typedef int (*lua_CFunction)(lua_State *L);

#define LUA_TNIL 0
#define LUA_TBOOLEAN 1
#define LUA_TLIGHTUSERDATA 2
#define LUA_TNUMBER 3
#define LUA_TSTRING 4
#define LUA_TTABLE 5
#define LUA_REGISTRYINDEX (-1000000 - 1000)

static struct {
    int loaded;
    int (*gettop)(lua_State *);
    void (*settop)(lua_State *, int);
    int (*type)(lua_State *, int);
    int (*rawgeti)(lua_State *, int, lua_Integer);
    int (*getfield)(lua_State *, int, const char *);
    void (*setfield)(lua_State *, int, const char *);
    int (*getglobal)(lua_State *, const char *);
    void (*setglobal)(lua_State *, const char *);
    lua_Integer (*tointegerx)(lua_State *, int, int *);
    lua_Number (*tonumberx)(lua_State *, int, int *);
    int (*toboolean)(lua_State *, int);
    const char *(*tolstring)(lua_State *, int, size_t *);
    void *(*touserdata)(lua_State *, int);
    void (*pushnil)(lua_State *);
    void (*pushboolean)(lua_State *, int);
    void (*pushinteger)(lua_State *, lua_Integer);
    void (*pushnumber)(lua_State *, lua_Number);
    const char *(*pushstring)(lua_State *, const char *);
    void (*pushlightuserdata)(lua_State *, void *);
    void (*pushcclosure)(lua_State *, lua_CFunction, int);
    void (*createtable)(lua_State *, int, int);
} lua;

static void lua_api_anchor(void) {}

/* Resolves the calls from liblua54.so (the one Mono already loaded). */
static int lua_api_load(void)
{
    if (lua.loaded)
        return 1;
    Dl_info info;
    char path[4096] = "liblua54.so";
    if (dladdr((void *)&lua_api_anchor, &info) && info.dli_fname) {
        const char *slash = strrchr(info.dli_fname, '/');
        if (slash && (size_t)(slash - info.dli_fname) + 13 < sizeof(path)) {
            memcpy(path, info.dli_fname, slash - info.dli_fname + 1);
            strcpy(path + (slash - info.dli_fname + 1), "liblua54.so");
        }
    }
    /* the library KeraLua already loaded (found by its soname), else the one in this library's folder */
    void *h = dlopen("liblua54.so", RTLD_NOW | RTLD_NOLOAD);
    if (!h)
        h = dlopen(path, RTLD_NOW);
    if (!h) {
        fprintf(stderr, "lua54api: %s\n", dlerror());
        return 0;
    }
#define SYM(field, name) *(void **)(&lua.field) = dlsym(h, name)
    SYM(gettop, "lua_gettop"); SYM(settop, "lua_settop"); SYM(type, "lua_type");
    SYM(rawgeti, "lua_rawgeti"); SYM(getfield, "lua_getfield"); SYM(setfield, "lua_setfield");
    SYM(getglobal, "lua_getglobal"); SYM(setglobal, "lua_setglobal");
    SYM(tointegerx, "lua_tointegerx"); SYM(tonumberx, "lua_tonumberx"); SYM(toboolean, "lua_toboolean");
    SYM(tolstring, "lua_tolstring"); SYM(touserdata, "lua_touserdata");
    SYM(pushnil, "lua_pushnil"); SYM(pushboolean, "lua_pushboolean"); SYM(pushinteger, "lua_pushinteger");
    SYM(pushnumber, "lua_pushnumber"); SYM(pushstring, "lua_pushstring");
    SYM(pushlightuserdata, "lua_pushlightuserdata"); SYM(pushcclosure, "lua_pushcclosure");
    SYM(createtable, "lua_createtable");
#undef SYM
    lua.loaded = 1;
    return 1;
}

#define lua_pop(L, n) lua.settop(L, -(n)-1)
#endif
