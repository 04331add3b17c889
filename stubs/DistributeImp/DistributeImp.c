/* Stand-in for DistributeImp (the controller's native axis-redistribution and laser speed/power library, not
 * available). Initiate reads the Distribute table on top of the Lua stack (Distribute[axis] = {follower, ...}),
 * the adjust routine copies each switched-on group's source command to its followers and negates the commands of
 * reversed axes; the speed/power part keeps the settings and the FP/FF/laser maps that it is handed. */
#include "lua54api.h"
#include <stdint.h>

#define MAX_AXES 32
#define MAX_FOLLOWERS 16
#define MAX_MAP 256

typedef struct {
    int src;
    int count;
    int dest[MAX_FOLLOWERS];
    int on;
} Group;

static Group groups[MAX_AXES];
static int groupCount;
static int reversed[MAX_AXES];
static void *mccHandle;

/* The command adjust routine the controller calls each cycle: commands[axis] for axisCount axes. */
static void Adjust(int64_t *commands, int axisCount)
{
    int g, i;
    for (g = 0; g < groupCount; g++) {
        if (!groups[g].on || groups[g].src >= axisCount)
            continue;
        for (i = 0; i < groups[g].count; i++)
            if (groups[g].dest[i] >= 0 && groups[g].dest[i] < axisCount)
                commands[groups[g].dest[i]] = commands[groups[g].src];
    }
    for (i = 0; i < axisCount && i < MAX_AXES; i++)
        if (reversed[i])
            commands[i] = -commands[i];
}

/* The Distribute table is on top of the stack: keys 0..31 are source axes, each a list of followers. */
int Initiate(lua_State *L, void *pMcc)
{
    int i, j;
    if (!lua_api_load() || L == NULL || lua.type(L, -1) != LUA_TTABLE)
        return 0;
    mccHandle = pMcc;
    groupCount = 0;
    for (i = 0; i < MAX_AXES; i++) {
        if (lua.rawgeti(L, -1, i) == LUA_TTABLE) {
            Group *g = &groups[groupCount++];
            g->src = i;
            g->count = 0;
            g->on = 1;
            for (j = 0; j < MAX_FOLLOWERS; j++) {
                int isnum = 0;
                int t = lua.rawgeti(L, -1, j + 1);
                lua_Integer v = lua.tointegerx(L, -1, &isnum);
                lua_pop(L, 1);
                if (t == LUA_TNIL || !isnum)
                    break;
                g->dest[g->count++] = (int)v;
            }
        }
        lua_pop(L, 1);
    }
    return 1;
}

void *GetAdjust(void)
{
    return (void *)&Adjust;
}

void SetSwitchSingle(int enable, int group)
{
    if (group >= 0 && group < groupCount)
        groups[group].on = enable != 0;
}

void SetSwitchAll(int enable)
{
    int g;
    for (g = 0; g < groupCount; g++)
        groups[g].on = enable != 0;
}

void SetReverseDir(int reverse, int index)
{
    if (index >= 0 && index < MAX_AXES)
        reversed[index] = reverse != 0;
}

/* ---- laser speed/power adjustment ---- */

static char projectPath[4096];
static int shield;
static int frequencyPortAddr, dutyCyclePortAddr;
static int resetCount;
static int mapCount[4];
static double maps[4][MAX_MAP];

void SpeedAdjust_Initialize(lua_State *L, const char *path)
{
    lua_api_load();
    snprintf(projectPath, sizeof(projectPath), "%s", path ? path : "");
}

/* The SpeedPowerAdjust settings table is on top of the stack; only the keys present are taken. */
void SpeedAdjust_ReadSetting(lua_State *L)
{
    int isnum, t;
    if (!lua_api_load() || L == NULL || lua.type(L, -1) != LUA_TTABLE)
        return;
    if (lua.getfield(L, -1, "Reset") != LUA_TNIL && lua.toboolean(L, -1)) {
        int k;
        for (k = 0; k < 4; k++)
            mapCount[k] = 0;
        resetCount++;
    }
    lua_pop(L, 1);
    if (lua.getfield(L, -1, "Shield") != LUA_TNIL)
        shield = lua.toboolean(L, -1);
    lua_pop(L, 1);
    t = lua.getfield(L, -1, "FrequencyPortAddr");
    if (t != LUA_TNIL) {
        lua_Integer v = lua.tointegerx(L, -1, &isnum);
        if (isnum)
            frequencyPortAddr = (int)v;
    }
    lua_pop(L, 1);
    t = lua.getfield(L, -1, "DutyCyclePortAddr");
    if (t != LUA_TNIL) {
        lua_Integer v = lua.tointegerx(L, -1, &isnum);
        if (isnum)
            dutyCyclePortAddr = (int)v;
    }
    lua_pop(L, 1);
}

/* A map (a list of numbers) is on top of the stack; nType 1 FP map, 2 FF map, 3 laser parameters. */
void SpeedAdjust_SetParam(lua_State *L, int nType)
{
    int i;
    if (!lua_api_load() || L == NULL || nType < 1 || nType > 3 || lua.type(L, -1) != LUA_TTABLE)
        return;
    mapCount[nType] = 0;
    for (i = 1; i <= MAX_MAP; i++) {
        int isnum = 0;
        int t = lua.rawgeti(L, -1, i);
        lua_Number v = lua.tonumberx(L, -1, &isnum);
        lua_pop(L, 1);
        if (t == LUA_TNIL || !isnum)
            break;
        maps[nType][mapCount[nType]++] = v;
    }
}

/* What the stand-in holds, for inspection: the map of nType (count returned, up to max values copied). */
int SpeedAdjust_GetParam(int nType, double *values, int max)
{
    int i;
    if (nType < 1 || nType > 3)
        return -1;
    for (i = 0; i < mapCount[nType] && i < max; i++)
        values[i] = maps[nType][i];
    return mapCount[nType];
}

/* settings[0..3] = resets seen, shield, frequency port address, duty-cycle port address. */
void SpeedAdjust_GetSetting(int *settings)
{
    settings[0] = resetCount;
    settings[1] = shield;
    settings[2] = frequencyPortAddr;
    settings[3] = dutyCyclePortAddr;
}
