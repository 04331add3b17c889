/*
 * Holds the version string as a const, which callers compile inline.
 */
using System;

public static class RevisionClass
{
    public const string Version = "2.300.5.27";
}
