// Stand-in for the Google Play services Java bindings: Status, PendingResult and GoogleApiClient.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }

    // The Java type restricts R to Result; that interface lives in src/, so the stand-in cannot.
    public class PendingResult<R>
    {
    }

    public class GoogleApiClient
    {
    }
}
