// Stand-in for the Facebook Unity SDK: result interfaces, callback delegates and HttpMethod.
namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    public interface IResult
    {
        string Error { get; }

        bool Cancelled { get; }

        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IAppRequestResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
    }

    public interface IShareResult : IResult
    {
    }

    // Every answer of this stand-in: a failure carries its reason in Error, a success its JSON in RawResult.
    internal class LocalResult : ILoginResult, IAppRequestResult, IGraphResult, IShareResult
    {
        public LocalResult(string error, string rawResult)
        {
            Error = error;
            RawResult = rawResult;
        }

        public string Error { get; private set; }

        public bool Cancelled
        {
            get { return false; }
        }

        public string RawResult { get; private set; }
    }
}
