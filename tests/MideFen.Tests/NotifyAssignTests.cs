using System;
using System.Collections.Generic;
using System.Linq;
using MideFen.Business;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using Xunit;

namespace MideFen.Tests
{
    [Trait("Category", "Database")]
    public class NotifyAssignTests : IClassFixture<DatabaseFixture>
    {
        private static AssignTokenSurveyorDto Offer(Guid accId, double km)
        {
            return new AssignTokenSurveyorDto { AccId = accId, Latitude = "13.75", Longitude = "100.50", Distance = km, DistanceText = km + " กม." };
        }

        [Fact]
        public void AutoAssignOffersTheTaskThenTheFirstSurveyorAccepts()
        {
            var department = Seed.CompanyWithDepartment();
            Guid owner = Seed.Surveyor(department), near = Seed.Surveyor(department), far = Seed.Surveyor(department), other = Seed.Surveyor(department);
            var taskId = Seed.ClaimTask(owner);

            new AssignTokenLogic().AutoAssignClaim(taskId, new List<AssignTokenSurveyorDto> { Offer(far, 7.25), Offer(near, 1.5) }, 5, null);

            var token = new AssignTokenLogic().GetAssignTokenByTaskID(taskId);
            Assert.Equal(5, token.CommentID);
            Assert.Equal(token.AssignTokenID, new AssignTokenLogic().GetAssignTokenIsActiveByID(token.AssignTokenID.ToString()).AssignTokenID);
            Assert.Equal(new[] { near, far }, new AssignTokenLogic().GetAssignTokenByCommentID(5).AssignTokenDetails.Select(d => d.AccId));

            Assert.Equal(new[] { token.AssignTokenID }, new AssignTokenLogic().GetAssignTokenIDBySurveyorIDForWaitingAccept(far.ToString()));
            Assert.True(new AssignTokenLogic().IsValidAssignToken(taskId, near));
            Assert.False(new AssignTokenLogic().IsValidAssignToken(taskId, other));

            Assert.True(new AssignTokenLogic().UpdateAcceptTaskTokenAndPublishMQTT(taskId, near.ToString()).Result);
            var accepted = new AssignTokenLogic().GetAssignTokenByTaskID(taskId, false);
            Assert.Equal(near, accepted.AcceptBy);
            Assert.Equal(new bool?[] { true, false }, accepted.AssignTokenDetails.OrderBy(d => d.Distance).Select(d => d.IsAccept));
            Assert.Empty(new AssignTokenLogic().GetAssignTokenIDBySurveyorIDForWaitingAccept(far.ToString()));
        }
    }
}
