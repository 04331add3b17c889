/*
 * Kinds of value a model's nullable DataType property can report.
 */
using System;

namespace MCodeConfig
{
    public enum DataType
    {
        Double,
        Int,
        Boolean,
        Bool,
        String,
        Item,
        Index
    }
}
