// Stand-in for the model service client, which cannot be had here: GetDataObjectModel fetches a
// data object's model XML over HTTP from the model service (stubs/models served by python3 -m http.server).
using System;
using System.Net;
using System.Text;

namespace DataCommunications
{
    public class DataCommunication
    {
        static readonly DataCommunication _instance = new DataCommunication();

        public static DataCommunication GetInstance()
        {
            return _instance;
        }

        /// <summary>
        /// Returns the response body, or the failure's message, which is not model XML.
        /// </summary>
        public string GetDataObjectModel(string ip, string server, string port, string xtid, string id, string appcode)
        {
            try
            {
                using (var client = new WebClient { Encoding = Encoding.UTF8 })
                {
                    return client.DownloadString("http://" + ip + ":" + port + "/" + server + "/" + xtid + "/" + id + "?appcode=" + appcode);
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
