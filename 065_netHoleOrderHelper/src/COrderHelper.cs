/*
 * Checks whether a dictionary passed as dynamic holds a non-null value under a given key.
 */
using System.Collections.Generic;

namespace netHole.OrderHelper
{        
    public partial class COrderHelper
    {
        private static bool IsHasItem(dynamic keyValuePairs, string key)
        {
            if(!((Dictionary<string, object>)keyValuePairs).ContainsKey(key))
            {
                return false;
            }
            dynamic constraint = ((Dictionary<string,object>)keyValuePairs)[key];
            // A key that is present but mapped to null counts as absent, so the caller gets false.
            if(constraint == null)
            {
                return false;
            }
            return true;
        }

    }
}
