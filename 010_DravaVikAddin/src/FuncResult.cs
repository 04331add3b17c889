/*
 * Immutable pair of a success flag and an optional result that defaults to default(T).
 */
namespace DravaVik.Addin
{
    public class FuncResult<T>
    {

        public FuncResult(bool isSuccess, T res = default)
        {
            IsSuccess = isSuccess;
            Result = res;
        }

        public bool IsSuccess { get; }

        public T Result { get; }
    }
}
