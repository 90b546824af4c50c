/*
 * Exception type that carries no message or data of its own.
 */
namespace Utils
{
    using System;

    public class NotActualException : Exception
    {
        public NotActualException()
            : base()
        { 
        }
    }
}
