// Part of the simulated recorder: a request it refuses, with the code of its "ERR" answer.
using System;

namespace SimRecorder
{
    public class RecorderException : Exception
    {
        public RecorderException(string code, string message)
            : base(message)
        {
            Code = code;
        }

        public string Code { get; private set; }
    }
}
