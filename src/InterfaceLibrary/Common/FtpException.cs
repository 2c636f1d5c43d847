/*
 * Exception for FTP failures, with a message and, optionally, the exception that caused it.
 */
using System;

namespace roaster_core.InterfaceLibrary.Common
{
    public class FtpException : Exception
    {
        public FtpException(string message) : base(message) { }
        
        public FtpException(string message, Exception innerException) : base (message, innerException) { }
    }
}
