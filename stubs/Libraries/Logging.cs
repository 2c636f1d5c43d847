// Stand-in for the maker's logging library, which no registry serves: one logger behind every
// namespace form the files import. It writes level, time and message to standard error.
using System;

namespace Ralrinor.Logging
{
    /// <summary> The one logger: writes "LEVEL time message" lines. </summary>
    public sealed class LogWriter : LoringLogging.ILoringLogger
    {
        public static readonly LogWriter Instance = new LogWriter();

        private static void Write(Loring.Logging.LogLevel level, string message, Exception ex = null)
        {
            lock (Instance)
                Console.Error.WriteLine($"{level.ToString().ToUpperInvariant()} {DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {message}{(ex == null ? "" : " " + ex.Message)}");
        }

        public void Debug(string message) => Write(Loring.Logging.LogLevel.Debug, message);
        public void Debug(string message, Exception ex) => Write(Loring.Logging.LogLevel.Debug, message, ex);
        public void Debug(string format, params object[] args) => Write(Loring.Logging.LogLevel.Debug, string.Format(format, args));
        public void Info(string message) => Write(Loring.Logging.LogLevel.Info, message);
        public void Info(string message, Exception ex) => Write(Loring.Logging.LogLevel.Info, message, ex);
        public void Info(string format, params object[] args) => Write(Loring.Logging.LogLevel.Info, string.Format(format, args));
        public void Warn(string message) => Write(Loring.Logging.LogLevel.Warn, message);
        public void Warn(string message, Exception ex) => Write(Loring.Logging.LogLevel.Warn, message, ex);
        public void Warn(string format, params object[] args) => Write(Loring.Logging.LogLevel.Warn, string.Format(format, args));
        public void Error(string message) => Write(Loring.Logging.LogLevel.Error, message);
        public void Error(string message, Exception ex) => Write(Loring.Logging.LogLevel.Error, message, ex);
        public void Error(string format, params object[] args) => Write(Loring.Logging.LogLevel.Error, string.Format(format, args));
    }
}

namespace Ralrinor.Logging.Static
{
    public static class LLog { public static LoringLogging.ILoringLogger AppLog => Ralrinor.Logging.LogWriter.Instance; }
}

namespace RalrinorLoggingStatic
{
    public static class LLog { public static LoringLogging.ILoringLogger AppLog => Ralrinor.Logging.LogWriter.Instance; }
}

namespace LoringLoggingStatic
{
    public static class LLog { public static LoringLogging.ILoringLogger AppLog => Ralrinor.Logging.LogWriter.Instance; }
}

namespace Loring.Logging
{
    public enum LogLevel { Debug, Info, Warn, Error }
}

namespace LoringLogging
{
    public interface ILoringLogger
    {
        void Debug(string message);
        void Debug(string message, Exception ex);
        void Debug(string format, params object[] args);
        void Info(string message);
        void Info(string message, Exception ex);
        void Info(string format, params object[] args);
        void Warn(string message);
        void Warn(string message, Exception ex);
        void Warn(string format, params object[] args);
        void Error(string message);
        void Error(string message, Exception ex);
        void Error(string format, params object[] args);
    }

    namespace LoringLoggingStatic
    {
        public static class LLog { public static ILoringLogger AppLog => Ralrinor.Logging.LogWriter.Instance; }
    }
}
