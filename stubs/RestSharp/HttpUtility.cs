// Replacement for RestSharp.Contrib's HttpUtility: query parsing hands on to System.Web.HttpUtility.
using System.Collections.Specialized;

namespace RestSharp.Contrib
{
    public class HttpUtility
    {
        public static NameValueCollection ParseQueryString(string query)
        {
            return System.Web.HttpUtility.ParseQueryString(query);
        }
    }
}
