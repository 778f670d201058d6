/*
 * Forwards each ILogWrapper member unchanged to the log4net ILog passed in, so callers depend only
 * on the interface.
 */
using System;
using log4net;

namespace RaldaNo.Logger
{
  /// <summary>
  /// Hands every call on to a log4net logger.
  /// </summary>
  internal class LogWrapper : ILogWrapper
  {
    private readonly ILog m_Log;

    /// <summary>
    /// LogWrapperManager supplies the logger from LogManager.GetLogger.
    /// </summary>
    public LogWrapper(ILog log)
    {
      m_Log = log;
    }

    public bool IsDebugEnabled => m_Log.IsDebugEnabled;

    public void Debug(object message, Exception exception) => m_Log.Debug(message, exception);

    public void DebugFormat(string format, params object[] args) => m_Log.DebugFormat(format, args);

    public void ErrorFormat(string format, params object[] args) => m_Log.ErrorFormat(format, args);
  }
}
