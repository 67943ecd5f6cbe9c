using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MideFen.DataAccess.Object
{
    /// <summary>
    /// Tasks offered to a surveyor for auto assignment.
    /// </summary>
    [DataContract]
    public class APIPolicyAutoAssignListResponse
    {
        [DataMember(Name = "tasks")]
        public List<APIPolicyInfoAutoAssign> Tasks { get; set; }
    }
}
