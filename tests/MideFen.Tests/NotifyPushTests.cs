/*
 * Tests FCMNotification's pushes and NotificationLogic's task notices. PushStandIn, started by the
 * constructor, records each push request so its path and JSON body can be checked. Pushes can
 * arrive after the call returns, so tests wait for the expected count with WaitForRequests. They
 * clear the record first, so earlier traffic such as the pushes sent when a task is assigned is
 * not counted.
 */
using System;
using System.Linq;
using MideFen.Business;
using MideFen.Business.Master;
using MideFen.Business.Utility;
using MideFen.DataAccess.Entity;
using MideFen.WebStandIns;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MideFen.Tests
{
    [Trait("Category", "Database")]
    public class NotifyPushTests : IClassFixture<DatabaseFixture>
    {
        public NotifyPushTests()
        {
            PushStandIn.Shared.Start();
        }

        private static JObject Body(PushStandIn.RecordedRequest request) { return JObject.Parse(request.Body); }

        [Fact]
        public void PushReachesEveryDeviceOfTheAssignee()
        {
            var department = Seed.CompanyWithDepartment();
            // The assignee has two devices, ad and ios. Assigning the task already sends two
            // pushes, which are awaited and cleared before the push under test.
            Guid owner = Seed.Surveyor(department), surveyor = Seed.Surveyor(department, "ad", "ios");
            var task = new TaskLogic().GetTaskById(Seed.ClaimTask(owner, assignAccId: surveyor));
            PushStandIn.Shared.WaitForRequests(2, TimeSpan.FromSeconds(5));
            PushStandIn.Shared.Clear();

            // Badge and TotalAssign set on the sender appear in both bodies as badge and total,
            // next to type 1002 for ApproveImage.
            new FCMNotification { Badge = 2, TotalAssign = 3 }.Push(task, FCMNotification.EPushType.ApproveImage);

            var requests = PushStandIn.Shared.WaitForRequests(2, TimeSpan.FromSeconds(5));
            // Android through FCM as a data message; iOS through the push service (_isIOSFireBase is "false").
            var android = Body(requests.Single(r => r.Path == "/fcm/send"));
            Assert.Equal("ad-token-" + surveyor, (string)android["to"]);
            Assert.Equal("(Claim) งานของท่านได้รับการอนุมัติแล้ว: 1AB 1234 ", (string)android["data"]["body"]);
            Assert.Equal(new[] { 1002, 2, 3 }, new[] { (int)android["data"]["tSts"], (int)android["data"]["badge"], (int)android["data"]["total"] });
            Assert.Null(android["notification"]);
            var ios = Body(requests.Single(r => r.Path == "/push"));
            // The iOS request names the task by id with jobtype CC, and repeats the type, badge
            // and total at the top level.
            Assert.Equal(new[] { "ios-token-" + surveyor, "ios", task.taskId, "CC" }, new[] { (string)ios["token"], (string)ios["device"], (string)ios["id"], (string)ios["jobtype"] });
            Assert.Equal(new[] { 1002, 2, 3 }, new[] { (int)ios["tType"], (int)ios["badge"], (int)ios["total"] });
        }

        [Fact]
        public void AnIosPushShowsANotificationAndADeviceOfNoKnownTypeGetsNothing()
        {
            PushStandIn.Shared.Clear();
            var model = new FCMNotification.PushModel { DeviceToken = "t1", AlertMessage = FCMNotification.PushMessage.NoteForSurveyor, TaskId = "T1", TaskTypeId = "INS", CarRegis = "1AB 1234", CarBrandName = "Brand", Type = FCMNotification.EPushType.NoteForSurveyor };

            // A device type of None must produce no request, so the IOS push that follows is the
            // only one expected.
            new FCMNotification().Push(new FCMNotification.PushModel { DeviceToken = "t0", AlertMessage = "x", DeviceType = FCMNotification.EDevice.None });
            model.DeviceType = FCMNotification.EDevice.IOS;
            new FCMNotification { Badge = 1 }.Push(model);

            var ios = Body(PushStandIn.Shared.WaitForRequests(1, TimeSpan.FromSeconds(5)).Single());
            Assert.Equal("t1", (string)ios["to"]);
            // The body is built from the message text, a prefix for task type INS, the car
            // registration and the brand.
            Assert.Equal("(Inspection) คุณมี Note ใหม่จาก: 1AB 1234 Brand", (string)ios["notification"]["body"]);
            Assert.Equal(1, (int)ios["notification"]["badge"]);
            Assert.Equal(1009, (int)ios["data"]["tType"]);
            // The pause gives any late request from the None push time to arrive before the count
            // is checked.
            System.Threading.Thread.Sleep(300);
            Assert.Single(PushStandIn.Shared.Requests);
        }

        [Fact]
        public void ATopicNoticeGoesToTheTopic()
        {
            PushStandIn.Shared.Clear();
            // The topic is used as given, without the suffix that an announcement push through
            // AnnouncementLogic adds. News is type 1008, and the announcement's Id, ShortDesc and
            // Title fill the body.
            var sent = new FCMNotification().SendNotificationTopic(new Announcement { Id = 9, Topic = "news", Title = "Title", ShortDesc = "Short" }, FCMNotification.EPushType.News, "ios");

            Assert.True(sent.Successful);
            var body = Body(PushStandIn.Shared.Requests.Single());
            Assert.Equal("/topics/news", (string)body["to"]);
            Assert.Equal(new object[] { 9, 1008, "Short", "Title" }, new object[] { (int)body["data"]["id"], (int)body["data"]["type"], (string)body["notification"]["body"], (string)body["notification"]["title"] });
        }

        [Fact]
        public void TheOwnerIsToldOfEachFlaggedTaskOnce()
        {
            var department = Seed.CompanyWithDepartment();
            Guid owner = Seed.Surveyor(department), stranger = Seed.Surveyor(department);
            // The owner's three tasks differ in notifyStatus, and the second is also scheduled for
            // tomorrow at 15:00. Only that second task is expected as a notice.
            Seed.ClaimTask(owner, notifyStatus: 1);
            var tomorrow = Seed.ClaimTask(owner, notifyStatus: 2, scheduleDate: DateTime.Now.Date.AddDays(1).AddHours(15));
            Seed.ClaimTask(owner, notifyStatus: 0);

            // notifyType matches the task's status and the title joins registration and province.
            // A second call returns nothing, so each notice is given only once, and another
            // surveyor gets none.
            var notices = new NotificationLogic(owner).Notify();

            Assert.Equal(new[] { tomorrow }, notices.Select(n => n.taskID));
            Assert.Equal(new int?[] { 2 }, notices.Select(n => n.notifyType));
            Assert.Equal("1AB 1234 Bangkok", notices[0].title);
            Assert.Empty(new NotificationLogic(owner).Notify());
            Assert.Empty(new NotificationLogic(stranger).Notify());
        }
    }
}
