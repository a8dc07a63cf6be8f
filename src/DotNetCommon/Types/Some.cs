/*
 * Option that always holds a value; the constructor fixes it through the private setter, and a
 * null argument is stored as is while HasValue stays true.
 */
using System.Runtime.CompilerServices;
using Common.Contracts;

namespace Common.Types {
    public sealed class Some<TValue> : IOption<TValue> {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Some(TValue value) {

            Value = value;
        }

        public bool HasValue {
            get { return true; }
        }

        public TValue Value { get; private set; }
    }
}
