using System;
using log4net;

namespace RaldaNo.Logger
{
  public static class LogWrapperManager
  {
    /// <summary>
    /// A wrapper around the log4net logger named after the type; the library ships no log
    /// configuration, so the calling program decides where the output goes.
    /// </summary>
    public static ILogWrapper GetLogWrapper(Type type)
    {
      return new LogWrapper(LogManager.GetLogger(type));
    }
  }
}
