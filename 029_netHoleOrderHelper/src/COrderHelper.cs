/*
 * Reports whether a dictionary passed as an object holds a non-null value under the given key.
 */
using System.Collections.Generic;
namespace netHole.OrderHelper
{
    public partial class COrderHelper
    {
        /**
        * 判断是否有重复加载订单
        */
        private static bool IsHasItem(object keyValuePairs, string key)
        {
            // The argument must be a Dictionary<string, object>, or the cast throws.
            if (((Dictionary<string, object>)keyValuePairs).ContainsKey(key))
            {
                dynamic value = ((Dictionary<string, object>)keyValuePairs)[key];
                // A key stored with a null value counts as absent.
                if (value == null)
                    return false;
                else
                    return true;
            }
            else
            {
                return false;//查询不到
            }
        }
    }
}
