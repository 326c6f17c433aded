// Part of the simulated recorder: one stretch of a channel's recordings and what kind it is.
using System;

namespace SimRecorder
{
    public class Range
    {
        public Range(DateTime start, DateTime end, string type)
        {
            Start = start;
            End = end;
            Type = type;
        }

        public DateTime Start { get; private set; }
        public DateTime End { get; private set; }
        public string Type { get; private set; }
    }
}
