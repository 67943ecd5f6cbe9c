// One page of tasks waiting for assignment, as the SEIC task service returns it (see SEICAPI).
using System.Collections.Generic;

namespace MideFen.Intergration.APIResponse
{
    public class TaskAssignmentResponse
    {
        public int total_record { get; set; }
        public List<TaskAssignment> Tasks { get; set; }
    }
}
