/*
 * Tests AssignTokenLogic's automatic assignment of a claim task. This covers offers stored as
 * assign tokens with one detail per surveyor, the push and MQTT messages that announce an offer,
 * acceptance, withdrawal when a new offer replaces an open one, validity checks and the distance
 * filter. MqttListener is a minimal MQTT 3.1.1 subscriber written directly on TCP. A test
 * subscribes before triggering the logic, so the subscription is in place when the message goes
 * out, and then reads the first message published on that topic. PushStandIn records push requests
 * and GoogleMapsStandIn answers distance lookups, and the constructor starts both.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using MideFen.Business;
using MideFen.Business.Master;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using MideFen.WebStandIns;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MideFen.Tests
{
    [Trait("Category", "Database")]
    public class NotifyAssignTests : IClassFixture<DatabaseFixture>
    {
        public NotifyAssignTests()
        {
            PushStandIn.Shared.Start();
            GoogleMapsStandIn.Shared.Start();
        }

        /// <summary>
        /// Builds an offer entry at a fixed position with the given distance. DistanceText is the
        /// number followed by a fixed suffix, so 7.25 gives "7.25 กม.".
        /// </summary>
        private static AssignTokenSurveyorDto Offer(Guid accId, double km)
        {
            return new AssignTokenSurveyorDto { AccId = accId, Latitude = "13.75", Longitude = "100.50", Distance = km, DistanceText = km + " กม." };
        }

        /// <summary>
        /// A subscriber on the test broker: CONNECT and SUBSCRIBE (QoS 0) over TCP, then the payload
        /// of the first PUBLISH on the topic.
        /// </summary>
        private class MqttListener : IDisposable
        {
            /// <summary>
            /// ReceiveTimeout makes a read throw after 5 seconds instead of blocking forever when
            /// nothing is published.
            /// </summary>
            private readonly TcpClient _tcp = new TcpClient(Configurator.MqttBrokerAddress, Convert.ToInt32(Configurator.MqttPort)) { ReceiveTimeout = 5000 };
            private readonly Stream _stream;

            public MqttListener(string topic)
            {
                _stream = _tcp.GetStream();
                // CONNECT (0x10) sends the protocol name "MQTT", level 4, flags 2 for a clean
                // session, keep-alive 0, then a client id made unique per listener so two
                // listeners never share a session. The CONNACK reply is read and discarded.
                Send(0x10, Str("MQTT").Concat(new byte[] { 4, 2, 0, 0 }).Concat(Str("listener" + Guid.NewGuid().ToString("N"))));
                Read();
                // SUBSCRIBE (0x82, with its required flag bits set) sends packet id 1, the topic
                // filter and requested QoS 0. The SUBACK is read and discarded before the
                // constructor returns, so the subscription exists before any test step publishes.
                Send(0x82, new byte[] { 0, 1 }.Concat(Str(topic)).Concat(new byte[] { 0 }));
                Read();
            }

            public JObject Next()
            {
                // A QoS 0 PUBLISH body is a length-prefixed topic followed directly by the
                // payload, with no packet id. A 20-byte topic, for example, means the JSON starts
                // at offset 22.
                byte[] body = Read();
                int topicLength = body[0] << 8 | body[1];
                return JObject.Parse(Encoding.UTF8.GetString(body, 2 + topicLength, body.Length - 2 - topicLength));
            }

            private static IEnumerable<byte> Str(string s)
            {
                // Encodes an MQTT string as a two-byte big-endian length followed by the UTF-8
                // bytes, so "MQTT" becomes 0, 4 and then its four bytes.
                byte[] b = Encoding.UTF8.GetBytes(s);
                return new[] { (byte)(b.Length >> 8), (byte)b.Length }.Concat(b);
            }

            private void Send(byte type, IEnumerable<byte> body)
            {
                byte[] b = body.ToArray();
                var packet = new List<byte> { type };
                // Encodes the remaining length in MQTT's variable-length form: seven bits per
                // byte, with 0x80 marking that more bytes follow. For example, 200 gives 0xC8 (72
                // with the flag set) and then 0x01.
                for (int n = b.Length; ; ) { packet.Add((byte)(n % 128 | (n >= 128 ? 0x80 : 0))); n /= 128; if (n == 0) break; }
                packet.AddRange(b);
                _stream.Write(packet.ToArray(), 0, packet.Count);
            }

            // body of the next packet
            private byte[] Read()
            {
                // Discards the fixed-header byte holding type and flags, because each caller knows
                // which packet it expects.
                _stream.ReadByte();
                int length = 0;
                // Decodes the remaining length lowest seven bits first, so 0xC8 0x01 gives 72 + 1
                // * 128 = 200.
                for (int shift = 0, b; ; shift += 7) { b = _stream.ReadByte(); length |= (b & 0x7F) << shift; if ((b & 0x80) == 0) break; }
                byte[] body = new byte[length];
                // Stream.Read may return fewer bytes than asked for, so reading repeats until the
                // whole body has arrived.
                for (int n = 0; n < length; ) n += _stream.Read(body, n, length - n);
                return body;
            }

            public void Dispose() { _tcp.Close(); }
        }

        [Fact]
        public void AutoAssignOffersTheTaskThenTheFirstSurveyorAccepts()
        {
            var department = Seed.CompanyWithDepartment();
            // far is seeded with an ios device. other is never offered the task and serves as the
            // outsider.
            Guid owner = Seed.Surveyor(department), near = Seed.Surveyor(department), far = Seed.Surveyor(department, "ios"), other = Seed.Surveyor(department);
            var taskId = Seed.ClaimTask(owner);
            PushStandIn.Shared.Clear();

            // A surveyor's waiting-task topic is the available topic with /available/ replaced by
            // /waitingtask/ and the surveyor id appended. It is subscribed before AutoAssignClaim
            // so the offer message is caught.
            using (var waiting = new MqttListener(AssignTokenLogic.TopicDomainAvailable.Replace("/available/", "/waitingtask/") + far))
            {
                // Offers are passed far first, with comment id 5. far's message carries the task
                // id and far's own distance text.
                new AssignTokenLogic().AutoAssignClaim(taskId, new List<AssignTokenSurveyorDto> { Offer(far, 7.25), Offer(near, 1.5) }, 5, null);
                var offered = waiting.Next();
                Assert.Equal(taskId, (string)offered["task_id"]);
                Assert.Equal("7.25 กม.", (string)offered["distance"]);
            }
            // A single push reaches the devices of both offered surveyors. The tokens are compared
            // sorted so their order in registration_ids does not matter.
            var push = JObject.Parse(PushStandIn.Shared.WaitForRequests(1, TimeSpan.FromSeconds(5)).Single().Body);
            Assert.Equal(new[] { "ad-token-" + near, "ios-token-" + far }.OrderBy(t => t), push["registration_ids"].Select(t => (string)t).OrderBy(t => t));
            Assert.Equal(1010, (int)push["data"]["tType"]);
            Assert.Equal("(Claim) คุณมีงาน Auto Assign เข้ามาใหม่: 1AB 1234 ", (string)push["notification"]["body"]);

            var token = new AssignTokenLogic().GetAssignTokenByTaskID(taskId);
            Assert.Equal(5, token.CommentID);
            Assert.Equal(token.AssignTokenID, new AssignTokenLogic().GetAssignTokenIsActiveByID(token.AssignTokenID.ToString()).AssignTokenID);
            // The details come back near first, then far, the reverse of the order given. far has
            // the token waiting for acceptance, and the outsider is not valid for the task.
            Assert.Equal(new[] { near, far }, new AssignTokenLogic().GetAssignTokenByCommentID(5).AssignTokenDetails.Select(d => d.AccId));
            Assert.Equal(new[] { token.AssignTokenID }, new AssignTokenLogic().GetAssignTokenIDBySurveyorIDForWaitingAccept(far.ToString()));
            Assert.True(new AssignTokenLogic().IsValidAssignToken(taskId, near));
            Assert.False(new AssignTokenLogic().IsValidAssignToken(taskId, other));

            // Accepting publishes on the task's available topic that the task is no longer
            // available, with surveyor_name set to the acceptor's first name followed by " S".
            using (var available = new MqttListener(AssignTokenLogic.TopicDomainAvailable + taskId))
            {
                Assert.True(new AssignTokenLogic().UpdateAcceptTaskTokenAndPublishMQTT(taskId, near.ToString()).Result);
                var taken = available.Next();
                Assert.False((bool)taken["is_available"]);
                Assert.Equal(new AccountProfileLogic().getAccountProfileById(near.ToString()).first_name + " S", (string)taken["surveyor_name"]);
            }
            // After acceptance, AcceptBy is near, only near's detail is marked accepted, and far's
            // waiting list is empty.
            var accepted = new AssignTokenLogic().GetAssignTokenByTaskID(taskId, false);
            Assert.Equal(near, accepted.AcceptBy);
            Assert.Equal(new bool?[] { true, false }, accepted.AssignTokenDetails.OrderBy(d => d.Distance).Select(d => d.IsAccept));
            Assert.Empty(new AssignTokenLogic().GetAssignTokenIDBySurveyorIDForWaitingAccept(far.ToString()));
        }

        [Fact]
        public void ANewOfferWithdrawsTheOpenOne()
        {
            var department = Seed.CompanyWithDepartment();
            Guid owner = Seed.Surveyor(department), first = Seed.Surveyor(department), second = Seed.Surveyor(department);
            var taskId = Seed.ClaimTask(owner);
            // The first offer goes to first with comment id 1. Its token id is kept so it can be
            // inspected after the replacement.
            new AssignTokenLogic().AutoAssignClaim(taskId, new List<AssignTokenSurveyorDto> { Offer(first, 2) }, 1, null);
            var firstToken = new AssignTokenLogic().GetAssignTokenByTaskID(taskId).AssignTokenID;

            using (var available = new MqttListener(AssignTokenLogic.TopicDomainAvailable + taskId))
            {
                // A second offer for the same task withdraws the open one. The available topic
                // gets is_available false with an empty surveyor_name, since nobody accepted.
                new AssignTokenLogic().AutoAssignClaim(taskId, new List<AssignTokenSurveyorDto> { Offer(second, 3) }, 2, null);
                var withdrawn = available.Next();
                Assert.False((bool)withdrawn["is_available"]);
                Assert.Equal("", (string)withdrawn["surveyor_name"]);
            }
            // The withdrawn token and its only detail are left unaccepted and inactive. The task's
            // current token lists only second, and first is no longer valid for the task.
            var old = new AssignTokenLogic().GetAssignTokenByID(firstToken, false);
            Assert.Equal(new bool?[] { false, false, false }, new[] { old.IsAccept, old.AssignTokenDetails.Single().IsAccept, old.AssignTokenDetails.Single().IsActive });
            Assert.Equal(second, new AssignTokenLogic().GetAssignTokenByTaskID(taskId).AssignTokenDetails.Single().AccID);
            Assert.False(new AssignTokenLogic().IsValidAssignToken(taskId, first));

            // An unknown task or surveyor changes nothing.
            Assert.False(new AssignTokenLogic().ClearAssignTokenAndPublishMQTTByTaskID("no-such-task", null).Result);
            // A surveyor outside the offer cannot accept, and the failed accept leaves the current
            // token active.
            Assert.False(new AssignTokenLogic().UpdateAcceptTaskTokenAndPublishMQTT(taskId, Guid.NewGuid().ToString()).Result);
            Assert.True(new AssignTokenLogic().GetAssignTokenByTaskID(taskId).IsActive);
        }

        [Fact]
        public void AnOfferIsValidOnlyWhileActiveAndUnexpired()
        {
            var department = Seed.CompanyWithDepartment();
            Guid owner = Seed.Surveyor(department), surveyor = Seed.Surveyor(department), assigned = Seed.Surveyor(department);
            var taskId = Seed.ClaimTask(owner, assignAccId: assigned);
            // A task never offered is open to anyone; its assignee always passes.
            Assert.True(new AssignTokenLogic().IsValidAssignToken(taskId, surveyor));

            // Once a token exists, validity follows it. The offered surveyor passes until
            // ExpireDate, set one second in the past directly in the database, makes the check
            // fail and removes the token from the waiting list. The assignee passes either way.
            var token = new AssignTokenLogic().AddAssignToken(new AssignToken { TaskID = taskId, AssignTokenDetails = new List<AssignTokenDetail> { new AssignTokenDetail { AccID = surveyor } } }, null);
            Assert.True(new AssignTokenLogic().IsValidAssignToken(taskId, surveyor));
            using (var context = new MyContext())
            {
                new Repository<AssignToken>(context).Single(t => t.AssignTokenID == token.AssignTokenID).ExpireDate = DateTime.Now.AddSeconds(-1);
                context.SaveChanges();
            }
            Assert.False(new AssignTokenLogic().IsValidAssignToken(taskId, surveyor));
            Assert.Empty(new AssignTokenLogic().GetAssignTokenIDBySurveyorIDForWaitingAccept(surveyor.ToString()));
            Assert.True(new AssignTokenLogic().IsValidAssignToken(taskId, assigned));
        }

        [Fact]
        public void SurveyorsFartherThan20KmByRoadAreDropped()
        {
            // 17 surveyors due north of the schedule at 1..16 km and 25 km: the distances come in
            // batches (1, 15, 1) and each must still land on its own surveyor.
            double originLat = 13.7563, originLng = 100.5018;
            // A latitude offset of k / 6371 radians, converted to degrees, moves a point about k
            // km north on a sphere of the Earth's mean radius. Formatting with "R" keeps the value
            // exact through the string.
            var km = Enumerable.Range(1, 16).Select(k => (double)k).Concat(new[] { 25.0 }).ToList();
            var surveyors = km.Select(k => new AssignTokenSurveyorDto { AccId = Guid.NewGuid(), Latitude = (originLat + k / 6371.0 * 180 / Math.PI).ToString("R", System.Globalization.CultureInfo.InvariantCulture), Longitude = originLng.ToString(System.Globalization.CultureInfo.InvariantCulture) }).ToList();

            // The origin strings match originLat and originLng, so each distance is measured from
            // the same point the surveyors were placed from.
            var kept = new AssignTokenLogic().FilterSurveyorDistance(surveyors, "13.7563", "100.5018");

            // Only the 25 km surveyor is dropped. The kept surveyors stay in input order with
            // distances 1 to 16, so the third reads "3 กม.".
            Assert.Equal(surveyors.Take(16).Select(s => s.AccId), kept.Select(s => s.AccId));
            Assert.Equal(km.Take(16), kept.Select(s => s.Distance));
            Assert.Equal("3 กม.", kept[2].DistanceText);
        }
    }
}
