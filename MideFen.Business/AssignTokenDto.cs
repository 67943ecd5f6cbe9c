/*
 * Data carriers for token assignment. AssignTokenSurveyorDto holds one surveyor candidate's
 * position and distance, with DistanceText alongside the numeric Distance. AssignTokenDto groups
 * AssignTokenDetailDto rows under one AssignTokenId. AssignTokenTaskAndDistance pairs a task id
 * with a distance that may be absent.
 */
using MideFen.DataAccess.Entity;
using System;
using System.Collections.Generic;

namespace MideFen.Business
{
    public class AssignTokenSurveyorDto
    {
        public Guid AccId { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public double Distance { get; set; }
        public string DistanceText { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }

    }

    public class AssignTokenDto
    {
        /// <summary>
        /// Starting with an empty list lets callers append details at once without a null check,
        /// though the setter can still replace it with any list or null.
        /// </summary>
        public AssignTokenDto()
        {
            AssignTokenDetails = new List<AssignTokenDetailDto>();
        }
        public Guid AssignTokenId { get; set; }
        public List<AssignTokenDetailDto> AssignTokenDetails { get; set; }
    }

    public class AssignTokenDetailDto {

        public Guid AccId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public double Distance { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }

        /// <summary>
        /// Joined with one space, and C# concatenation treats a null part as empty, so FirstName
        /// "Ana" with a null LastName gives "Ana ".
        /// </summary>
        public String FullName
        {
            get
            {
                return FirstName + " " + LastName;
            }
        }
    }

    public class AssignTokenTaskAndDistance {
        public string TaskId { get; set; }
        /// <summary>
        /// Nullable, so a task can be carried without any known distance.
        /// </summary>
        public double? Distance { get; set; }
    }
}
