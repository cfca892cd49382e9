// Stand-in for HALCON's HalconDotNet, which no package registry here serves: the tuple type, with
// the members that this project calls.
using System;
using System.Linq;

namespace HalconDotNet
{
    public class HTuple
    {
        private readonly object[] values;

        public HTuple() : this(new object[0])
        {
        }

        public HTuple(int value) : this(new object[] { value })
        {
        }

        public HTuple(double value) : this(new object[] { value })
        {
        }

        public HTuple(string value) : this(new object[] { value })
        {
        }

        public HTuple(IntPtr value) : this(new object[] { value })
        {
        }

        public HTuple(HTuple tuple) : this(tuple.values)
        {
        }

        internal HTuple(object[] values)
        {
            this.values = values;
        }

        public int Length => values.Length;

        public HTuple this[int index] => new HTuple(new[] { values[index] });

        public double D => Convert.ToDouble(values[0]);

        internal string S => Convert.ToString(values[0]);

        internal IntPtr IP => (IntPtr)values[0];

        public string[] SArr => values.Select(v => Convert.ToString(v)).ToArray();

        public HTuple TupleLength() => new HTuple(Length);

        /// <summary>
        /// Compares only the first elements, as numbers; HALCON's tuple_greater compares whole
        /// tuples, strings included.
        /// </summary>
        public HTuple TupleGreater(HTuple other) => new HTuple(D > other.D ? 1 : 0);

        public static implicit operator HTuple(int value) => new HTuple(value);

        public static implicit operator HTuple(double value) => new HTuple(value);

        public static implicit operator HTuple(string value) => new HTuple(value);

        public static implicit operator HTuple(IntPtr value) => new HTuple(value);

        public static explicit operator int(HTuple tuple) => Convert.ToInt32(tuple.values[0]);
    }
}
