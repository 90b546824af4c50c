/*
 * Exception type with only a parameterless constructor, so it carries the default message.
 */
using System;

namespace Utils
{
    public class FixMeException : Exception
    {
        public FixMeException() {  }
    }
}
