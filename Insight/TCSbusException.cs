/*
 * Exception for bus failures that may carry an ObdavioErrorCode; constructors without that
 * argument leave errorCode at the enum's default.
 */
using System;

namespace Insight
{
    class TCSbusException : Exception
    {
        public ObdavioErrorCode errorCode;
        public TCSbusException() { }
        public TCSbusException(string message) : base(message) { }
        public TCSbusException(string message, ObdavioErrorCode errorCode) : base(message) { this.errorCode = errorCode; }
        public TCSbusException(string message, Exception inner) : base(message, inner) { }
    }
}
