using System;
using System.Text;

namespace RaldaNo.Global.Classes
{
  public static class GlobalTools
  {
    /// <summary>
    /// The exception's message followed by those of its inner exceptions.
    /// </summary>
    public static string GetExceptionMessage(Exception exception)
    {
      var message = new StringBuilder();
      for (var current = exception; current != null; current = current.InnerException)
      {
        if (message.Length > 0) message.Append(" -> ");
        message.Append(current.Message);
      }

      return message.ToString();
    }
  }
}
