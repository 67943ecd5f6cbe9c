/*
 * Transfer states stored as integers: processing 0, success 1, error 2.
 */
using System;

namespace MideFen.DataAccess.Object
{
    public enum TransferStatusEnum : int
    {
        processing = 0
        , success = 1
        , error = 2
    }
}
