namespace EltaTo.Common.ResultMonad
{
    /// <summary>
    /// Outcome of an operation: its value on success, or the error that stopped it.
    /// </summary>
    public sealed class Result<T>
    {
        private Result(bool isSuccess, T value, string error)
        {
            IsSuccess = isSuccess;
            Value = value;
            Error = error;
        }

        public bool IsSuccess { get; }
        public T Value { get; }
        public string Error { get; }

        public static Result<T> Success(T value) => new Result<T>(true, value, null);

        public static Result<T> Failure(string error) => new Result<T>(false, default, error);
    }
}
