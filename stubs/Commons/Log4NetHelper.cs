// Stand-in for the maker's com.quadaro.commons logging helper: hands on to log4net.
using log4net;

namespace com.quadaro.commons
{
    public static class Log4NetHelper
    {
        public static readonly ILog LogInstance = LogManager.GetLogger(typeof(Log4NetHelper));
    }
}
