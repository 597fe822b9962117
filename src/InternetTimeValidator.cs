using System;
using System.Net.Http;
using System.Threading.Tasks;

/// <summary>
/// The time from a web time source; null when it cannot be reached.
/// </summary>
public static class InternetTimeValidator
{
    private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

    /// <summary>
    /// A setting: any web server will do, as the time is read from the Date header of its answer;
    /// the host points it at its time source.
    /// </summary>
    public static string TimeSourceUrl { get; set; } = "http://localhost/";

    public static DateTime? GetTheTime()
    {
        try
        {
            using (HttpResponseMessage response = client.Send(new HttpRequestMessage(HttpMethod.Head, TimeSourceUrl)))
            {
                return response.Headers.Date?.UtcDateTime;
            }
        }
        catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException)
        {
            return null;
        }
    }
}
