/*
 * Empty option: HasValue is always false and reading Value throws InvalidOperationException, so
 * callers must test HasValue first.
 */
using System;
using Common.Contracts;

namespace Common.Types {
    public sealed class None<TValue> : IOption<TValue> {
        public bool HasValue {
            get { return false; }
        }

        public TValue Value {
            get { throw new InvalidOperationException("None holds no value."); }
        }
    }
}
