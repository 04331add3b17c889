/*
 * Declares a contract that exposes one read-only result as an untyped object.
 */
namespace NcTune.IMotion
{
    public interface IResult
    {
        object Result { get; }
    }
}
