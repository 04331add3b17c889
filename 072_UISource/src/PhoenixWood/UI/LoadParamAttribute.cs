/*
 * Marker attribute with no members; any behavior comes from code that checks for it.
 */
using System;

namespace PhoenixWood.UI
{
    public class LoadParamAttribute : Attribute {
        
    }
}
