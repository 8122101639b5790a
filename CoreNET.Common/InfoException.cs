using System;

namespace CoreNET.Common.Exceptions
{
    /// <summary>
    /// A notice that is not an error, such as "saved". The list controls show it in black: they
    /// tell it by its inner exception, whose message is "1".
    /// </summary>
    public class InfoException : Exception
    {
        public InfoException(string message) : base(message, new Exception("1"))
        {
        }
    }
}
