/*
 * Holds one static string key naming an id field for ad extra data.
 */
namespace AppodealAds.Unity.Api
{
    public class ExtraData
    {
        public ExtraData()
        {

        }

        public static string APPSFLYER_ID = "appsflyer_id";
    }
}
