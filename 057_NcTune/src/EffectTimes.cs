namespace NcTune
{
    /// <summary>
    /// When a changed parameter takes effect (the EFFECT_* tags of the parameter).
    /// </summary>
    public enum EffectTimes
    {
        Now,
        Reloaded,
        Restart,
        RestartPower
    }
}
