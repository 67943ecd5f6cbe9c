/*
 * Tests a task's pictures through TaskLogic, the master-data logic classes and DownloadPicture,
 * against the class's shared database. The constructor runs before every test, but it adds picture
 * types and picture parts only once per database, guarded by a lookup of PT01. The helper Picture
 * saves a picture, checks that the save succeeded and returns it with its new id. The zip tests
 * start PictureHost, which serves picture bytes over HTTP at the configured picture host while
 * CreateZip fetches them. ZipEntries then writes the archive and reads it back as a map from entry
 * name to text content.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using MideFen.Business;
using MideFen.Business.Master;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using Xunit;

namespace MideFen.Tests
{
    /// <summary>A task's pictures: save, list, approve, delete, download as a zip, the desktop tool's download list, and the copy of a task.</summary>
    [Trait("Category", "Database")]
    public class DetailPictureTests : IClassFixture<DatabaseFixture>
    {
        /// <summary>
        /// Account that owns the seeded tasks.
        /// </summary>
        private readonly AccountProfile _surveyor;
        /// <summary>
        /// Caller passed to saveTaskPicture. Its acc_id is the surveyor's.
        /// </summary>
        private readonly Authentication _auth;

        public DetailPictureTests()
        {
            _surveyor = Seed.DetailAccount();
            _auth = new Authentication { acc_id = _surveyor.acc_id.ToString(), first_name = "Somchai", last_name = "S" };
            using (var context = new MyContext())
            {
                var types = new Repository<PictureType>(context);
                // The fixture database lives for the whole class, so without this guard a second
                // test would insert the same type ids again.
                if (!types.Find(t => t.pictureTypeId == "PT01").Any())
                {
                    types.Add(new PictureType { pictureTypeId = "CLM01", pictureType = "Claim", taskTypeId = "CLM", isActive = true, createDate = new DateTime(2024, 1, 1) });
                    types.Add(new PictureType { pictureTypeId = "PT01", pictureType = "Accessory", taskTypeId = "INS", isActive = true, createDate = new DateTime(2024, 1, 1) });
                    types.Add(new PictureType { pictureTypeId = "PT03", pictureType = "Damage", taskTypeId = "INS", isActive = true, createDate = new DateTime(2024, 1, 1) });
                    foreach (var id in new[] { "PT02", "PT04", "PT05", "PT06" })
                        types.Add(new PictureType { pictureTypeId = id, pictureType = id, taskTypeId = "INS", isActive = true, createDate = new DateTime(2024, 1, 1) });
                    // PT03A is the only type with a parent (PT03), which lets the list tests tell
                    // top-level types from child types.
                    types.Add(new PictureType { pictureTypeId = "PT03A", pictureType = "Damage front", taskTypeId = "INS", parentPictureTypeId = "PT03", isActive = true, createDate = new DateTime(2024, 1, 1) });
                    // PT09 is inactive and has an updateDate later than its createDate. It is
                    // hidden from the full list but returned by a since-sync query.
                    types.Add(new PictureType { pictureTypeId = "PT09", pictureType = "Old", taskTypeId = "INS", isActive = false, createDate = new DateTime(2024, 1, 1), updateDate = new DateTime(2024, 6, 1) });
                    var parts = new Repository<PicturePart>(context);
                    // Radio is the only accessory part. Rear wheel is the only "bike" part, the
                    // only one with Sort 2 and the only one with an updateDate.
                    parts.Add(new PicturePart { PicturePartId = 1, PicturePartName = "Front bumper", PicturePartGroup = "damage", PicturePartCode = "01", CarTypePart = "car", IsActive = true, Sort = 1, createDate = new DateTime(2024, 1, 1) });
                    parts.Add(new PicturePart { PicturePartId = 2, PicturePartName = "Radio", PicturePartGroup = "accessory", PicturePartCode = "90", CarTypePart = "car", IsActive = true, Sort = 1, createDate = new DateTime(2024, 1, 1) });
                    parts.Add(new PicturePart { PicturePartId = 3, PicturePartName = "Rear wheel", PicturePartGroup = "damage", PicturePartCode = "02", CarTypePart = "bike", IsActive = true, Sort = 2, createDate = new DateTime(2024, 1, 1), updateDate = new DateTime(2024, 6, 1) });
                    context.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Saves an active picture and stores the returned id on the object, so a test can later
        /// update or delete it. The default name matches part 1's PicturePartName, which the
        /// inspection zip uses to pick the part code.
        /// </summary>
        private TaskPicture Picture(string taskId, string type, string path, bool? approve = null, string name = "Front bumper")
        {
            var picture = new TaskPicture { TaskId = taskId, PictureTypeId = type, PicturePath = path, PictureName = name, PictureApprove = approve, isActive = true };
            // Result is the new picture id. It is copied onto the object below.
            var saved = new TaskLogic().saveTaskPicture(picture, _auth);
            Assert.Equal("200", saved.StatusCode);
            picture.PictureId = saved.Result;
            return picture;
        }

        [Fact]
        public void SaveTaskPictureThenGetUpdateAndDelete()
        {
            var task = Seed.ClaimTask(_surveyor);
            var first = Picture(task.taskId, "CLM01", "a.jpg");
            Picture(task.taskId, "CLM01", "b.jpg");
            var other = Picture(task.taskId, "PT01", "c.jpg");
            Assert.True(first.PictureId > 0);

            // GetTaskPictures returns all pictures of one type (2 here). GetTaskPicture returns
            // one picture of a type. GetTaskPicturesByTaskId returns every picture of the task (3
            // here).
            Assert.Equal(2, new TaskLogic().GetTaskPictures(task.taskId, "CLM01").Count);
            Assert.Equal("c.jpg", new TaskLogic().GetTaskPicture(task.taskId, "PT01").PicturePath);
            Assert.Equal(3, new TaskLogic().GetTaskPicturesByTaskId(task.taskId).Count);

            // An update changes only the fields it is given.
            Assert.Equal(other.PictureId, new TaskLogic().saveTaskPicture(new TaskPicture { PictureId = other.PictureId, TaskId = task.taskId, PictureDesc = "dashboard", isActive = true }, null, "Web").Result);
            // The path from the first save survives the update, and UpdateBy takes the third
            // argument because no Authentication was given.
            var updated = new TaskLogic().GetTaskPicture(task.taskId, "PT01");
            Assert.Equal("dashboard", updated.PictureDesc);
            Assert.Equal("c.jpg", updated.PicturePath);
            Assert.Equal("Web", updated.UpdateBy);

            // DeleteImage takes the acc_id string. After it, 2 pictures remain, and a second
            // delete gives "403".
            Assert.True(new TaskLogic().DeleteImage(first.PictureId, _surveyor.acc_id.ToString()).Result);
            Assert.Equal(2, new TaskLogic().GetTaskPicturesByTaskId(task.taskId).Count);
            Assert.Equal("403", new TaskLogic().DeleteImage(first.PictureId, _surveyor.acc_id.ToString()).StatusCode);
        }

        [Fact]
        public void UpdatePictureApproveApprovesOnlyPendingPictures()
        {
            var task = Seed.ClaimTask(_surveyor);
            // With no approve value, a.jpg is pending. b.jpg is explicitly rejected (false).
            Picture(task.taskId, "CLM01", "a.jpg");
            Picture(task.taskId, "CLM01", "b.jpg", false);

            // Returns a bool directly rather than an envelope. Afterwards a.jpg is approved and
            // b.jpg stays false.
            Assert.True(new TaskLogic().UpdatePictureApprove(task.taskId, "Approver"));
            var pictures = new TaskLogic().GetTaskPictures(task.taskId, "CLM01");
            Assert.True(pictures.Single(p => p.PicturePath == "a.jpg").PictureApprove);
            Assert.False(pictures.Single(p => p.PicturePath == "b.jpg").PictureApprove);
        }

        [Fact]
        public void PictureTypesAndPartsForTheApps()
        {
            // With no sync time, only active types come back, so PT01 is present and PT09 is not.
            var all = new TaskLogic().GetPictureTypes(null);
            Assert.Contains(all, t => t.PictureTypeId == "PT01");
            Assert.DoesNotContain(all, t => t.PictureTypeId == "PT09");
            // Since a sync time, types changed after it come, inactive ones too.
            Assert.Equal("PT09", Assert.Single(new TaskLogic().GetPictureTypes(new DateTime(2024, 3, 1))).PictureTypeId);

            // A claim task takes the claim (CLM) types; without a type id only the top-level types.
            Assert.Equal("CLM01", Assert.Single(new PictureTypeLogic().getPictureTypeList(null, "DRY")).pictureTypeId);
            // Without a parent id, only top-level types are listed, so the child PT03A is left
            // out.
            Assert.DoesNotContain(new PictureTypeLogic().getPictureTypeList(null, "INS"), t => t.pictureTypeId == "PT03A");
            // Asked for children of PT03, the list returns only PT03A.
            Assert.Equal("PT03A", Assert.Single(new PictureTypeLogic().getPictureTypeListByParent("PT03")).pictureTypeId);

            // The expected order puts Rear wheel (Sort 2, id 3) ahead of Front bumper (Sort 1, id
            // 1). The accessory part Radio is excluded.
            Assert.Equal(new[] { "Rear wheel", "Front bumper" }, new PicturePartLogic().GetDamageParts(null).Select(p => p.PicturePartName));
            // Filtering by car type "car" leaves only Front bumper among the damage parts.
            Assert.Equal("Front bumper", Assert.Single(new PicturePartLogic().GetDamageParts(null, "car")).PicturePartName);
            // Rear wheel is the only part updated after the sync time.
            Assert.Equal("Rear wheel", Assert.Single(new PicturePartLogic().GetDamageParts(new DateTime(2024, 3, 1))).PicturePartName);
            Assert.Equal("Radio", Assert.Single(new PicturePartLogic().GetAccessoryParts(null)).PicturePartName);
            // Yields one entry per car type: the three parts cover two types.
            Assert.Equal(new[] { "car", "bike" }, new PicturePartLogic().GetCarTypeParts(null).Select(p => p.CarTypePart));
            // The name lookup ignores case: "radio" finds "Radio", whose id is 2.
            Assert.Equal(2, new PicturePartLogic().GetPicturePartByName("radio").PicturePartId);
            Assert.Null(new PicturePartLogic().GetPicturePartByName("no such part"));
        }

        [Fact]
        public void CreateZipOfAClaimTaskHoldsItsPicturesByType()
        {
            var task = Seed.ClaimTask(_surveyor);
            Picture(task.taskId, "CLM01", "zip/a.jpg");
            Picture(task.taskId, "PT01", "zip/b.jpg");
            // Keys are URL paths. The "/winapp/" copies hold different bytes, so the test can see
            // which host path each zip entry came from.
            var files = new Dictionary<string, byte[]> { { "/zip/a.jpg", new byte[] { 1 } }, { "/zip/b.jpg", new byte[] { 2 } }, { "/winapp/zip/a.jpg", new byte[] { 3 } }, { "/winapp/zip/b.jpg", new byte[] { 4 } } };

            Dictionary<string, string> zip, afterDesktopDownload;
            // The host serves files only inside this using block, and disposing it closes the
            // listener.
            using (PictureHost(files))
            {
                // Before the desktop tool's download is marked, CreateZip reads the plain paths,
                // giving bytes 1 and 2.
                zip = ZipEntries(new DownloadPicture(task.taskId).CreateZip());
                // Once the desktop tool has the pictures, they are read from its host.
                new TaskLogic().SetTaskDownloadSuccess(task.taskId);
                // After SetTaskDownloadSuccess, CreateZip reads the "/winapp/" paths, giving bytes
                // 3 and 4.
                afterDesktopDownload = ZipEntries(new DownloadPicture(task.taskId).CreateZip());
            }
            // The car's registration without spaces or dashes names the folder and the files; a folder per picture type.
            Assert.Equal(new Dictionary<string, string> { { "1AB1234/CLM01/1AB1234_CLM01_01.jpg", "\u0001" }, { "1AB1234/PT01/1AB1234_PT01_02.jpg", "\u0002" } }, zip);
            Assert.Equal(new Dictionary<string, string> { { "1AB1234/CLM01/1AB1234_CLM01_01.jpg", "\u0003" }, { "1AB1234/PT01/1AB1234_PT01_02.jpg", "\u0004" } }, afterDesktopDownload);
            // The archive is named after the cleaned registration.
            Assert.Equal("1AB1234.zip", new DownloadPicture(task.taskId).getArchiveName());
        }

        [Fact]
        public void CreateZipOfAnInspectionNamesPicturesByTheirPart()
        {
            // Called before saveTask, which is given TaskLogic.NEWID as the id. The saved task's
            // real id is read back from the result.
            Seed.TaskRunning();
            var inspection = new Task
            {
                taskId = TaskLogic.NEWID, taskTypeId = TaskLogic.TASK_TYPE_INS, InsTaskTypeId = TaskLogic.TASK_TYPE_INS, taskOwnerId = _surveyor.acc_id, taskProcessId = TaskLogic.StatusOpenTask,
                informerName = "Informer", informerTel = "0811111111", insId = "IN0999",
                CarInfo = new CarInfo { carRegis = "2 QR-45" }, Inspection = new Inspection { ispRef1 = "REF1" },
            };
            // The third argument is null here, and the assigned id comes back in
            // Result.Task.taskId.
            var taskId = new TaskLogic().saveTask(inspection, _auth, null).Result.Task.taskId;
            // The approved PT04 picture becomes ST. The pending PT04 picture below has no file on
            // the host and no entry in the expected zip.
            Picture(taskId, "PT04", "i/st.jpg", true);
            Picture(taskId, "PT04", "i/st-pending.jpg");
            // PT01 named Radio becomes OT. PT03 named Front bumper takes part 1's code, 01. PT02
            // and PT05 both become 35 and are numbered 01 and 02.
            Picture(taskId, "PT01", "i/ot.jpg", true, "Radio");
            Picture(taskId, "PT03", "i/dm.jpg", true, "Front bumper");
            Picture(taskId, "PT02", "i/doc.jpg", true, "Document");
            Picture(taskId, "PT05", "i/sign.jpg", null, "Signature");
            // Each file's content is its short name in ASCII, so every zip entry can be matched to
            // its source picture.
            var files = new[] { "st", "ot", "dm", "doc", "sign" }.ToDictionary(n => "/i/" + n + ".jpg", n => System.Text.Encoding.ASCII.GetBytes(n));

            Dictionary<string, string> all, damageOnly;
            using (PictureHost(files))
            {
                all = ZipEntries(new DownloadPicture(taskId).CreateZip());
                // With a type filter, only the PT03 damage picture is archived.
                damageOnly = ZipEntries(new DownloadPicture(taskId).CreateZip(new[] { "PT03" }));
            }
            // Registration without spaces and dashes, the inspection's reference, the part (ST, OT, the damaged part's code, 35 for the rest), a number.
            Assert.Equal(new Dictionary<string, string>
            {
                { "2QR45/2QR45_REF1_ST_01.jpg", "st" },
                { "2QR45/2QR45_REF1_OT_01.jpg", "ot" },
                { "2QR45/2QR45_REF1_01_01.jpg", "dm" },
                { "2QR45/2QR45_REF1_35_01.jpg", "doc" },
                { "2QR45/2QR45_REF1_35_02.jpg", "sign" },
            }, all);
            Assert.Equal(new Dictionary<string, string> { { "2QR45/2QR45_REF1_01_01.jpg", "dm" } }, damageOnly);
        }

        /// <summary>
        /// Writes the archive to memory and disposes it, then rewinds and reads it back, so the
        /// contents checked are the ones actually saved. Without the rewind, Read would start at
        /// the end of the stream. Directory entries are skipped.
        /// </summary>
        private static Dictionary<string, string> ZipEntries(Ionic.Zip.ZipFile created)
        {
            var saved = new MemoryStream();
            using (created) created.Save(saved);
            saved.Position = 0;
            using (var zip = Ionic.Zip.ZipFile.Read(saved))
                return zip.Entries.Where(e => !e.IsDirectory).ToDictionary(e => e.FileName, e => { var s = new MemoryStream(); e.Extract(s); return System.Text.Encoding.ASCII.GetString(s.ToArray()); });
        }

        [Fact]
        public void DesktopToolListsPicturesNotDownloadedUntilTheTaskIsMarked()
        {
            // Only this task has the ApproveImage status. The open task's picture must not be
            // listed.
            var approved = Seed.ClaimTask(_surveyor, t => t.taskProcessId = TaskLogic.StatusApproveImage);
            var open = Seed.ClaimTask(_surveyor);
            Picture(approved.taskId, "CLM01", "w/a.jpg");
            Picture(open.taskId, "CLM01", "w/b.jpg");
            var today = DateTime.Now.ToString("dd/MM/yyyy");

            // Both dates are today as dd/MM/yyyy strings.
            var listed = new TaskLogic().GetTaskDownloadImageForWinApp(today, today, "10").Result.Tasks;
            Assert.Equal(approved.taskId, Assert.Single(listed).TaskId);
            Assert.Equal("w/a.jpg", Assert.Single(listed[0].Pictures).PicturePath);

            Assert.True(new TaskLogic().SetTaskDownloadSuccess(approved.taskId).Result);
            // Once the only listed task is marked, the Result is null rather than an empty list.
            Assert.Null(new TaskLogic().GetTaskDownloadImageForWinApp(today, today, "10").Result);
            Assert.True(new TaskLogic().GetTaskById(approved.taskId).IsWinAppDownloadImage);
            Assert.Equal("403", new TaskLogic().SetTaskDownloadSuccess("NO-TASK").StatusCode);
        }

        [Fact]
        public void DuplicateTaskCopiesInsurerApprovedPictureFiles()
        {
            var task = Seed.ClaimTask(_surveyor);
            var root = MideFen.DataAccess.Object.Configurator.ImageInspection;
            // Writes real bytes under the inspection image root and returns the path that is
            // stored on the picture.
            var source = MideFen.Library.Upload.UploadImage.Upload(new byte[] { 7, 8, 9 }, task.taskId, "CLM01", root, "ImageInspection/");
            new TaskLogic().saveTaskPicture(new TaskPicture { TaskId = task.taskId, PictureTypeId = "CLM01", PicturePath = source, PictureName = "p", PictureInsurerApprove = true, isActive = true }, _auth);
            // This picture has no insurer approval, so it is not copied, and the copy ends up with
            // exactly one picture.
            Picture(task.taskId, "CLM01", "not-approved-by-insurer.jpg");

            // Returns the copy's task id, or "" when the source task is not found (checked at the
            // end).
            var copyId = new TaskLogic().DuplicateTask(task.taskId, _surveyor.acc_id.ToString());
            Assert.NotEqual("", copyId);
            var copied = Assert.Single(new TaskLogic().GetTaskPicturesByTaskId(copyId));
            // The copied picture gets a new path under the new task's folder, prefixed by its
            // type.
            Assert.StartsWith("ImageInspection/" + copyId + "/CLM01_", copied.PicturePath);
            // The bytes are copied to the new file, so 7, 8, 9 can be read back from the new path.
            Assert.Equal(new byte[] { 7, 8, 9 }, File.ReadAllBytes(Path.Combine(root, copied.PicturePath)));
            // RefTaskId links the copy back to its source task.
            Assert.Equal(task.taskId, new TaskLogic().GetTaskById(copyId).RefTaskId);

            Assert.Equal("", new TaskLogic().DuplicateTask("NO-TASK", _surveyor.acc_id.ToString()));
        }

        /// <summary>Serves the given files at the HostPicture address (127.0.0.1) while the test runs.</summary>
        private static IDisposable PictureHost(Dictionary<string, byte[]> files)
        {
            // The listener prefix is Configurator.HostPicture(), the same host that
            // DownloadPicture reads from.
            var listener = new HttpListener();
            listener.Prefixes.Add(MideFen.DataAccess.Object.Configurator.HostPicture());
            listener.Start();
            // The loop serves one request at a time until the listener is closed.
            var thread = new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    // GetContext throws once Close is called from Stop.Dispose, and returning here
                    // ends the thread.
                    try { context = listener.GetContext(); } catch { return; }
                    byte[] body;
                    // Unknown paths get 404 with no body, while known paths get 200 and their
                    // bytes.
                    context.Response.StatusCode = files.TryGetValue(context.Request.Url.AbsolutePath, out body) ? 200 : 404;
                    if (body != null) context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            }) { IsBackground = true };
            thread.Start();
            return new Stop(listener);
        }

        /// <summary>
        /// Disposable handle that closes the listener, which also ends the serving thread.
        /// </summary>
        private class Stop : IDisposable
        {
            private readonly HttpListener _listener;
            public Stop(HttpListener listener) { _listener = listener; }
            public void Dispose() { _listener.Close(); }
        }
    }
}
