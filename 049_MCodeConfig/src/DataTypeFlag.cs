/*
 * Fixed-numbered value types, each with a Description attribute holding a Chinese display label.
 */
using System;
using System.ComponentModel;

namespace MCodeConfig
{
    public enum DataTypeFlag
    {
        [Description("布尔")]
        Boolean = 0,
        [Description("整型")]
        Int = 1,
        [Description("浮点型")]
        Double = 2,
        [Description("字符串")]
        String = 3,
    }
}
