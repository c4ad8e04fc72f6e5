/*
 * Holds process-wide, mutable connection settings as static properties; AnalysisDataSource reads
 * them on each data-model fetch, so a change applies only to later fetches.
 */
namespace OptionChartCustomTools
{
    public static class Connection
    {
        static string _ip = "10.72.6.137";
        static string _server = "KMServiceA2SCBB";
        static string _port = "9080";
        static string _xtid = "1";
        /// <summary>
        /// No initializer, so AppCode is null until assigned.
        /// </summary>
        static string _appcode;

        public static string IP
        {
            get
            {
                return _ip;
            }

            set
            {
                _ip = value;
            }
        }

        public static string Server
        {
            get
            {
                return _server;
            }

            set
            {
                _server = value;
            }
        }

        public static string Port
        {
            get
            {
                return _port;
            }

            set
            {
                _port = value;
            }
        }

        public static string Xtid
        {
            get
            {
                return _xtid;
            }

            set
            {
                _xtid = value;
            }
        }

        public static string AppCode { get => _appcode; set => _appcode = value; }
    }
}
