/*
 * Logging contract: a debug-enabled check, exception debug output, and formatted debug and error
 * output.
 */
using System;

namespace RaldaNo.Logger
{
  public interface ILogWrapper
  {
    bool IsDebugEnabled { get; }

    void Debug(object message, Exception exception);

    void DebugFormat(string format, params object[] args);

    void ErrorFormat(string format, params object[] args);
  }
}
