namespace DravaVik.Addin
{
    /// <summary>
    /// The editor a property row of the parameter sub-table gets (TempSelector picks the template).
    /// </summary>
    public enum TemplateType
    {
        Text,
        MultiLineText,
        Number,
        Bool,
        ComBox,
        PrimaryGroupComBox,
        SecondGroupComBox,
        ID,
        CheckMode,
    }

    /// <summary>
    /// How a parameter's value is checked: a range (Check = "{LE = a,GE = b}"), a list of available
    /// values (Check = "{-1,0,1}") or a check function (Check = "function(v,o) ... end").
    /// </summary>
    public enum CheckMode
    {
        Range,
        Enum,
        Function,
    }

    /// <summary>
    /// The kind of DravaVik.mod extension a tree node stands for: the parameter extension
    /// (members with a Param attribute) or the port extension (members with a Port attribute).
    /// </summary>
    public enum DravaVikModExType
    {
        Param,
        Port,
    }
}
