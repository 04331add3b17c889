internal static class RevisionClass
{
    public const string Major = "1";
    public const string Minor = "200";
    public const string Build = "5";
    public const string Revision = "60";
    public const string CopyRight = "Copyright © 2018 - 2026 Example Tech Co., Ltd. All rights reserved.";
}
