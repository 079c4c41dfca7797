/// <summary>
/// A challenge received as a Facebook app request: who sent it, its text and its data (the challenge as JSON).
/// </summary>
public class MultiplayerRequest
{
    public string requestID;
    public string fromID;
    public string fromName;
    public string message;
    public string data;

    /// <summary>
    /// The challenge data sent with a request, e.g. {"type":"ScoreRuns","target":100,"balls":10,...}.
    /// </summary>
    public static string ConvertToJSON(string type, int target, int balls, int wickets, int fours, int sixes, int overs)
    {
        return string.Format("{{\"type\":\"{0}\",\"target\":{1},\"balls\":{2},\"wickets\":{3},\"fours\":{4},\"sixes\":{5},\"overs\":{6}}}",
            type.Replace("\\", "\\\\").Replace("\"", "\\\""), target, balls, wickets, fours, sixes, overs);
    }
}
