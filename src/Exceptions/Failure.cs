namespace Exceptions
{
    /// <summary>
    /// The error codes of a failed request, such as "INVALID_CREDENTIALS" or "OFFLINE".
    /// </summary>
    public class Failure
    {
        public Failure(string[] errors)
        {
            Errors = errors;
        }

        public string[] Errors { get; private set; }
    }
}
