/*
 * Response envelope: code and message live on Result, and Result<T> adds a typed data payload.
 */
namespace EvvaRia.Bimface
{
    public class Result<T> : Result
    {
        public T data { get; set; }
    }
    public class Result
    {
        public string code { get; set; }
        public string message { get; set; }
    }
}
