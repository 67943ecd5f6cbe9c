/*
 * Task process steps with fixed ids that skip numbers, so each value must match its stored id
 * exactly.
 */
using System;

namespace MideFen.DataAccess.Object
{
    public enum TaskProcessEnum : int
    {
        accept = 1002
        , start = 1003
        , arrived = 1004
        , send_job = 1005
        , reject = 1012
    }

}
