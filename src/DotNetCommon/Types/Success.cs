/*
 * A Try result that marks success by setting IsSuccess and carries no value or error.
 */
using System.Runtime.CompilerServices;
using Common.Util;

namespace Common.Types
{
    public sealed class Success : Try
    {
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Success()
        {
            IsSuccess = true;
        }
    }
}
