/* Stand-in for SharpInfoManager.dll (the controller's native table of the #100-#999 macro variables, not available):
 * for each path (0 the machine-wide set, n channel n-1) and number it keeps the variable's read/write attribute
 * (READ 1, WRITE 2, READWRITE 3; READWRITE until set) and its key name (none until set). A key name starts with a
 * letter and holds letters, digits and underscores; an empty key is no name. */
#include <ctype.h>
#include <stdbool.h>
#include <string.h>

#define MAX_PATHS 17
#define FIRST 100
#define LAST 999
#define KEY_LEN 64

typedef struct {
    int nIndex;
    int nSpan;
    int nBase;
    int nKeyBase;
    int nType;
    int nAttribute;
    bool bShare;
    char *pszAddress;
    char *pszSave;
    char *pszKey;
    int nNumber;
} SharpInfo;

static int attrs[MAX_PATHS][LAST - FIRST + 1];
static char keys[MAX_PATHS][LAST - FIRST + 1][KEY_LEN];

static int in_range(int path, int number)
{
    return path >= 0 && path < MAX_PATHS && number >= FIRST && number <= LAST;
}

static int attr_of(int path, int number)
{
    int a = attrs[path][number - FIRST];
    return a == 0 ? 3 : a;
}

bool CheckCommonKey(const char *key)
{
    size_t i, n;
    if (key == NULL || key[0] == '\0')
        return true;
    n = strlen(key);
    if (n >= KEY_LEN || !isalpha((unsigned char)key[0]))
        return false;
    for (i = 1; i < n; i++)
        if (!isalnum((unsigned char)key[i]) && key[i] != '_')
            return false;
    return true;
}

bool SetCommonKey(int path, int number, const char *key)
{
    if (!in_range(path, number) || !CheckCommonKey(key))
        return false;
    strcpy(keys[path][number - FIRST], key == NULL ? "" : key);
    return true;
}

bool SetCommonAttr(int path, int number, int attr)
{
    if (!in_range(path, number) || attr < 1 || attr > 3)
        return false;
    attrs[path][number - FIRST] = attr;
    return true;
}

bool GetSharpInfoIndex(int path, int number, SharpInfo *info)
{
    if (!in_range(path, number) || info == NULL)
        return false;
    memset(info, 0, sizeof(*info));
    info->nIndex = number - FIRST;
    info->nSpan = 1;
    info->nBase = number;
    info->nAttribute = attr_of(path, number);
    info->pszKey = keys[path][number - FIRST][0] ? keys[path][number - FIRST] : NULL;
    info->nNumber = number;
    return true;
}
