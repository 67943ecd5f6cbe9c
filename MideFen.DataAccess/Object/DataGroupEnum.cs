/*
 * Numbers three task list groups from 0: open tasks, my tasks and task history.
 */
using System;

namespace MideFen.DataAccess.Object
{
    public enum DataGroupEnum : int
    {
        open_tasks = 0
        , my_tasks = 1
        , task_history = 2
    }
}
