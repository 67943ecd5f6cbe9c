/*
 * Builds the master-data payload that clients sync: reference tables read through a set of
 * per-table logic classes, plus fixed lists and configuration values added in code. Every
 * database-backed logic object gets the one MyContext created in this class's constructor, so all
 * reads in a call go through a single EF context. GetMasterData reads an optional change timestamp
 * and company id from the request and passes them to each table query. It then adds MQTT and popup
 * settings from Configurator and the in-code reject reasons and sketch images, and stamps a new
 * timestamp. GetAmphurData and GetDistrictData are separate lookups that map region rows into sync
 * DTOs.
 */
using MideFen.DataAccess;
using MideFen.DataAccess.Object;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Globalization;

namespace MideFen.Business.Master
{
    /// <summary>
    /// Each instance owns its own context, so one instance can serve many calls, and every call
    /// shares that context's change tracker.
    /// </summary>
    public class MasterDataLogic
    {
        /// <summary>
        /// Set once in the constructor and handed to every logic object built below, except the
        /// accounting service-type logic.
        /// </summary>
        private MyContext _context = null;

        /// <summary>
        /// Creating the class opens no query. Work starts when one of the public Get methods runs.
        /// </summary>
        public MasterDataLogic()
        {
            _context = new MyContext();
            // With lazy loading and proxy creation off, EF returns plain entity types. Navigation
            // properties are filled only when a query loads them explicitly, so nothing reaches
            // the database while the DTOs are being read.
            _context.Configuration.LazyLoadingEnabled = false;
            _context.Configuration.ProxyCreationEnabled = false;
        }

        /// <summary>
        /// Builds the fixed list of reasons for rejecting a job in code; nothing is read from the
        /// database. The list is rebuilt on each call, so callers may change it freely.
        /// </summary>
        private List<SyncReasonReject> ReasonRejects()
        {
            var result = new List<SyncReasonReject>();

            // Ids are strings. Sort counts down from 99 in the order of insertion, so the first
            // entry gets 99 and the seventh gets 93.
            result.Add(new SyncReasonReject() { ReasonRejectId = "1", ReasonRejectName = "ระยะทางของจุดนัดหมายไกลเกินไป", Sort = 99, IsActive = true });
            result.Add(new SyncReasonReject() { ReasonRejectId = "2", ReasonRejectName = "ไม่สามารถเดินทางไปทันตามเวลานัดหมายที่กำหนด", Sort = 98, IsActive = true });
            result.Add(new SyncReasonReject() { ReasonRejectId = "3", ReasonRejectName = "กำลังจะออกจากกะเวลาการทำงาน", Sort = 97, IsActive = true });
            result.Add(new SyncReasonReject() { ReasonRejectId = "5", ReasonRejectName = "กำลังปฏิบัติหน้าที่ไม่สามารถรับงานซ้อนได้", Sort = 96, IsActive = true });
            result.Add(new SyncReasonReject() { ReasonRejectId = "6", ReasonRejectName = "อยู่นอกเขตพื้นที่งานที่รับผิดชอบ", Sort = 95, IsActive = true });
            result.Add(new SyncReasonReject() { ReasonRejectId = "7", ReasonRejectName = "สภาพการจราจรหรือสภาพอากาศไม่เอื้ออำนวยต่อการปฏิบัติหน้าที่", Sort = 94, IsActive = true });
            // This entry is inserted last with the lowest Sort (93), even though its id "4" falls
            // between "3" and "5". Order by list position and order by Sort agree; order by id
            // does not.
            result.Add(new SyncReasonReject() { ReasonRejectId = "4", ReasonRejectName = "อื่นๆ", Sort = 93, IsActive = true, });

            return result;
        }

        /// <summary>
        /// Builds the flat list of sketch stamps in code, grouped by GroupName: carInsure,
        /// carParty, road, arrow, environment and text. Each entry carries its group's display name
        /// and cover image, so a client can group the items itself. GetMasterData sends this list
        /// as SketchImages.
        /// </summary>
        private List<SyncSketchImage> SketchImages()
        {
            var result = new List<SyncSketchImage>();
            // Every image path below is appended to this prefix. For example, the first entry's
            // ImageUrl becomes HostAPI + "category_sketch/owner/bike.png"; no separator is added
            // between HostAPI and the prefix.
            var url = Configurator.HostAPI + "category_sketch/";

            // Insured-vehicle images come from the owner/ folder. Every carInsure entry shares the
            // cover cover/cover_car_onwer.png, and that path must match the file name on the host
            // exactly.
            result.Add(new SyncSketchImage() { Id = "1", Name = "รถจักรยาน", Sort = 92, GroupName = "carInsure", GroupNameDisplay = "รถประกัน", ImageUrl = url + "owner/bike.png", IsActive = true, ImageCover = url + "cover/cover_car_onwer.png" });
            result.Add(new SyncSketchImage() { Id = "2", Name = "รถโดยสารประจำทาง", Sort = 95, GroupName = "carInsure", GroupNameDisplay = "รถประกัน", ImageUrl = url + "owner/bus.png", IsActive = true, ImageCover = url + "cover/cover_car_onwer.png" });
            result.Add(new SyncSketchImage() { Id = "3", Name = "รถมอเตอร์ไซ", Sort = 97, GroupName = "carInsure", GroupNameDisplay = "รถประกัน", ImageUrl = url + "owner/motorcycle.png", IsActive = true, ImageCover = url + "cover/cover_car_onwer.png" });
            result.Add(new SyncSketchImage() { Id = "4", Name = "รถกระบะ", Sort = 98, GroupName = "carInsure", GroupNameDisplay = "รถประกัน", ImageUrl = url + "owner/pickup.png", IsActive = true, ImageCover = url + "cover/cover_car_onwer.png" });
            result.Add(new SyncSketchImage() { Id = "5", Name = "รถเก๋ง", Sort = 99, GroupName = "carInsure", GroupNameDisplay = "รถประกัน", ImageUrl = url + "owner/sedan.png", IsActive = true, ImageCover = url + "cover/cover_car_onwer.png" });
            result.Add(new SyncSketchImage() { Id = "6", Name = "รถบรรทุก", Sort = 94, GroupName = "carInsure", GroupNameDisplay = "รถประกัน", ImageUrl = url + "owner/truck.png", IsActive = true, ImageCover = url + "cover/cover_car_onwer.png" });
            result.Add(new SyncSketchImage() { Id = "7", Name = "รถตู้", Sort = 97, GroupName = "carInsure", GroupNameDisplay = "รถประกัน", ImageUrl = url + "owner/van.png", IsActive = true, ImageCover = url + "cover/cover_car_onwer.png" });
            // Id "33" follows "7" in the list. Ids are unique across all groups but not sequential
            // within a group. Ids 3 and 7 both have Sort 97, so Sort alone does not decide their
            // order.
            result.Add(new SyncSketchImage() { Id = "33", Name = "รถสามล้อ", Sort = 93, GroupName = "carInsure", GroupNameDisplay = "รถประกัน", ImageUrl = url + "owner/tooktook.png", IsActive = true, ImageCover = url + "cover/cover_car_onwer.png" });

            // Counterpart-vehicle entries repeat the insured list's names, with ids 8–14 and 34.
            // Their images come from third_party/, and they use a separate cover image.
            result.Add(new SyncSketchImage() { Id = "8", Name = "รถจักรยาน", Sort = 92, GroupName = "carParty", GroupNameDisplay = "รถคู่กรณี", ImageUrl = url + "third_party/bike.png", IsActive = true, ImageCover = url + "cover/cover_car_party.png" });
            result.Add(new SyncSketchImage() { Id = "9", Name = "รถโดยสารประจำทาง", Sort = 95, GroupName = "carParty", GroupNameDisplay = "รถคู่กรณี", ImageUrl = url + "third_party/bus.png", IsActive = true, ImageCover = url + "cover/cover_car_party.png" });
            result.Add(new SyncSketchImage() { Id = "10", Name = "รถมอเตอร์ไซ", Sort = 97, GroupName = "carParty", GroupNameDisplay = "รถคู่กรณี", ImageUrl = url + "third_party/motorcycle.png", IsActive = true, ImageCover = url + "cover/cover_car_party.png" });
            result.Add(new SyncSketchImage() { Id = "11", Name = "รถกระบะ", Sort = 98, GroupName = "carParty", GroupNameDisplay = "รถคู่กรณี", ImageUrl = url + "third_party/pickup.png", IsActive = true, ImageCover = url + "cover/cover_car_party.png" });
            result.Add(new SyncSketchImage() { Id = "12", Name = "รถเก๋ง", Sort = 99, GroupName = "carParty", GroupNameDisplay = "รถคู่กรณี", ImageUrl = url + "third_party/sedan.png", IsActive = true, ImageCover = url + "cover/cover_car_party.png" });
            result.Add(new SyncSketchImage() { Id = "13", Name = "รถบรรทุก", Sort = 94, GroupName = "carParty", GroupNameDisplay = "รถคู่กรณี", ImageUrl = url + "third_party/truck.png", IsActive = true, ImageCover = url + "cover/cover_car_party.png" });
            result.Add(new SyncSketchImage() { Id = "14", Name = "รถตู้", Sort = 96, GroupName = "carParty", GroupNameDisplay = "รถคู่กรณี", ImageUrl = url + "third_party/van.png", IsActive = true, ImageCover = url + "cover/cover_car_party.png" });
            result.Add(new SyncSketchImage() { Id = "34", Name = "รถสามล้อ", Sort = 93, GroupName = "carParty", GroupNameDisplay = "รถคู่กรณี", ImageUrl = url + "third_party/tooktook.png", IsActive = true, ImageCover = url + "cover/cover_car_party.png" });

            // Road Sort values (96, 99, 98, 94, 97, 95) do not follow insertion order. Ordered by
            // Sort descending, id "16" (99) comes first and id "18" (94) last.
            result.Add(new SyncSketchImage() { Id = "15", Name = "4 แยก", Sort = 96, GroupName = "road", GroupNameDisplay = "ถนน", ImageUrl = url + "road/Road-01.png", IsActive = true, ImageCover = url + "cover/cover_road.png" });
            result.Add(new SyncSketchImage() { Id = "16", Name = "2 เลน", Sort = 99, GroupName = "road", GroupNameDisplay = "ถนน", ImageUrl = url + "road/Road-02.png", IsActive = true, ImageCover = url + "cover/cover_road.png" });
            result.Add(new SyncSketchImage() { Id = "17", Name = "3 แยก", Sort = 98, GroupName = "road", GroupNameDisplay = "ถนน", ImageUrl = url + "road/Road-03.png", IsActive = true, ImageCover = url + "cover/cover_road.png" });
            result.Add(new SyncSketchImage() { Id = "18", Name = "วงเวียน", Sort = 94, GroupName = "road", GroupNameDisplay = "ถนน", ImageUrl = url + "road/Road-04.png", IsActive = true, ImageCover = url + "cover/cover_road.png" });
            result.Add(new SyncSketchImage() { Id = "19", Name = "4 เลน", Sort = 97, GroupName = "road", GroupNameDisplay = "ถนน", ImageUrl = url + "road/Road-05.png", IsActive = true, ImageCover = url + "cover/cover_road.png" });
            result.Add(new SyncSketchImage() { Id = "20", Name = "8 เลน", Sort = 95, GroupName = "road", GroupNameDisplay = "ถนน", ImageUrl = url + "road/Road-06.png", IsActive = true, ImageCover = url + "cover/cover_road.png" });

            // All five arrow entries share Sort 99, so Sort gives no order among them.
            result.Add(new SyncSketchImage() { Id = "21", Name = "ลูกศรลง", Sort = 99, GroupName = "arrow", GroupNameDisplay = "ลูกศร", ImageUrl = url + "arrow/down-arrow.png", IsActive = true, ImageCover = url + "cover/cover_arrow.png" });
            result.Add(new SyncSketchImage() { Id = "22", Name = "ลูกศรซ้าย", Sort = 99, GroupName = "arrow", GroupNameDisplay = "ลูกศร", ImageUrl = url + "arrow/left-arrow.png", IsActive = true, ImageCover = url + "cover/cover_arrow.png" });
            result.Add(new SyncSketchImage() { Id = "23", Name = "เส้นตรง", Sort = 99, GroupName = "arrow", GroupNameDisplay = "ลูกศร", ImageUrl = url + "arrow/line.png", IsActive = true, ImageCover = url + "cover/cover_arrow.png" });
            result.Add(new SyncSketchImage() { Id = "24", Name = "ลูกศรขวา", Sort = 99, GroupName = "arrow", GroupNameDisplay = "ลูกศร", ImageUrl = url + "arrow/right-arrow.png", IsActive = true, ImageCover = url + "cover/cover_arrow.png" });
            result.Add(new SyncSketchImage() { Id = "25", Name = "ลูกศรขึ้น", Sort = 99, GroupName = "arrow", GroupNameDisplay = "ลูกศร", ImageUrl = url + "arrow/up-arrow.png", IsActive = true, ImageCover = url + "cover/cover_arrow.png" });

            // The image file names here (for example borad.png and pole_kilomet.png) are literal
            // paths and must match the files on the host character for character.
            result.Add(new SyncSketchImage() { Id = "26", Name = "ป้ายจราจร", Sort = 97, GroupName = "environment", GroupNameDisplay = "บริเวณท้องถนน", ImageUrl = url + "environment/borad.png", IsActive = true, ImageCover = url + "cover/cover_environment.png" });
            result.Add(new SyncSketchImage() { Id = "27", Name = "ไฟกิ่ง", Sort = 98, GroupName = "environment", GroupNameDisplay = "บริเวณท้องถนน", ImageUrl = url + "environment/lamp-post.png", IsActive = true, ImageCover = url + "cover/cover_environment.png" });
            result.Add(new SyncSketchImage() { Id = "28", Name = "หลักกิโล", Sort = 96, GroupName = "environment", GroupNameDisplay = "บริเวณท้องถนน", ImageUrl = url + "environment/pole_kilomet.png", IsActive = true, ImageCover = url + "cover/cover_environment.png" });
            result.Add(new SyncSketchImage() { Id = "29", Name = "เสา", Sort = 95, GroupName = "environment", GroupNameDisplay = "บริเวณท้องถนน", ImageUrl = url + "environment/pole.png", IsActive = true, ImageCover = url + "cover/cover_environment.png" });
            result.Add(new SyncSketchImage() { Id = "30", Name = "ไฟสัญญาณจราจร", Sort = 99, GroupName = "environment", GroupNameDisplay = "บริเวณท้องถนน", ImageUrl = url + "environment/traffic-light.png", IsActive = true, ImageCover = url + "cover/cover_environment.png" });
            result.Add(new SyncSketchImage() { Id = "31", Name = "ต้นไม้", Sort = 94, GroupName = "environment", GroupNameDisplay = "บริเวณท้องถนน", ImageUrl = url + "environment/tree-silhouette.png", IsActive = true, ImageCover = url + "cover/cover_environment.png" });

            // The text group has a single entry, and its image and its cover both sit under their
            // own folders.
            result.Add(new SyncSketchImage() { Id = "32", Name = "ข้อความ", Sort = 99, GroupName = "text", GroupNameDisplay = "ข้อความ", ImageUrl = url + "text/text.png", IsActive = true, ImageCover = url + "cover/cover_text.png" });


            return result;
        }

        /// <summary>
        /// Builds the same stamps already nested by group: each SyncSketchGroupImage holds its
        /// items in SyncSketchImage. These lists differ from the flat list. Every Sort is 99, and
        /// each item's ImageCover is the first image in its group rather than a cover/ file. The
        /// vehicle groups also hold only ids 1–7 and 8–14.
        /// </summary>
        private List<SyncSketchGroupImage> SketchGroupImages()
        {
            var result = new List<SyncSketchGroupImage>();
            // Same prefix as in the flat list, so the two lists resolve to the same image files
            // for the same relative paths.
            var url = Configurator.HostAPI + "category_sketch/";

            // All seven insured entries use url + "owner/bike.png" as ImageCover. That is the
            // first entry's ImageUrl, and it is also the cover used for this group at the bottom
            // of the method.
            List<SyncSketchImage> carInsures = new List<SyncSketchImage>();
            carInsures.Add(new SyncSketchImage() { Id = "1", Name = "รถจักรยาน", Sort = 99, GroupName = "carInsure", GroupNameDisplay = "รถประกัน", ImageUrl = url + "owner/bike.png", IsActive = true, ImageCover = url + "owner/bike.png" });
            carInsures.Add(new SyncSketchImage() { Id = "2", Name = "รถโดยสารประจำทาง", Sort = 99, GroupName = "carInsure", GroupNameDisplay = "รถประกัน", ImageUrl = url + "owner/bus.png", IsActive = true, ImageCover = url + "owner/bike.png" });
            carInsures.Add(new SyncSketchImage() { Id = "3", Name = "รถมอเตอร์ไซ", Sort = 99, GroupName = "carInsure", GroupNameDisplay = "รถประกัน", ImageUrl = url + "owner/motorcycle.png", IsActive = true, ImageCover = url + "owner/bike.png" });
            carInsures.Add(new SyncSketchImage() { Id = "4", Name = "รถกระบะ", Sort = 99, GroupName = "carInsure", GroupNameDisplay = "รถประกัน", ImageUrl = url + "owner/pickup.png", IsActive = true, ImageCover = url + "owner/bike.png" });
            carInsures.Add(new SyncSketchImage() { Id = "5", Name = "รถเก๋ง", Sort = 99, GroupName = "carInsure", GroupNameDisplay = "รถประกัน", ImageUrl = url + "owner/sedan.png", IsActive = true, ImageCover = url + "owner/bike.png" });
            carInsures.Add(new SyncSketchImage() { Id = "6", Name = "รถบรรทุก", Sort = 99, GroupName = "carInsure", GroupNameDisplay = "รถประกัน", ImageUrl = url + "owner/truck.png", IsActive = true, ImageCover = url + "owner/bike.png" });
            carInsures.Add(new SyncSketchImage() { Id = "7", Name = "รถตู้", Sort = 99, GroupName = "carInsure", GroupNameDisplay = "รถประกัน", ImageUrl = url + "owner/van.png", IsActive = true, ImageCover = url + "owner/bike.png" });

            // The counterpart group follows the same pattern: ImageCover on every item is the bike
            // image from third_party/.
            List<SyncSketchImage> carParties = new List<SyncSketchImage>();
            carParties.Add(new SyncSketchImage() { Id = "8", Name = "รถจักรยาน", Sort = 99, GroupName = "carParty", GroupNameDisplay = "รถคู่กรณี", ImageUrl = url + "third_party/bike.png", IsActive = true, ImageCover = url + "third_party/bike.png" });
            carParties.Add(new SyncSketchImage() { Id = "9", Name = "รถโดยสารประจำทาง", Sort = 99, GroupName = "carParty", GroupNameDisplay = "รถคู่กรณี", ImageUrl = url + "third_party/bus.png", IsActive = true, ImageCover = url + "third_party/bike.png" });
            carParties.Add(new SyncSketchImage() { Id = "10", Name = "รถมอเตอร์ไซ", Sort = 99, GroupName = "carParty", GroupNameDisplay = "รถคู่กรณี", ImageUrl = url + "third_party/motorcycle.png", IsActive = true, ImageCover = url + "third_party/bike.png" });
            carParties.Add(new SyncSketchImage() { Id = "11", Name = "รถกระบะ", Sort = 99, GroupName = "carParty", GroupNameDisplay = "รถคู่กรณี", ImageUrl = url + "third_party/pickup.png", IsActive = true, ImageCover = url + "third_party/bike.png" });
            carParties.Add(new SyncSketchImage() { Id = "12", Name = "รถเก๋ง", Sort = 99, GroupName = "carParty", GroupNameDisplay = "รถคู่กรณี", ImageUrl = url + "third_party/sedan.png", IsActive = true, ImageCover = url + "third_party/bike.png" });
            carParties.Add(new SyncSketchImage() { Id = "13", Name = "รถบรรทุก", Sort = 99, GroupName = "carParty", GroupNameDisplay = "รถคู่กรณี", ImageUrl = url + "third_party/truck.png", IsActive = true, ImageCover = url + "third_party/bike.png" });
            carParties.Add(new SyncSketchImage() { Id = "14", Name = "รถตู้", Sort = 99, GroupName = "carParty", GroupNameDisplay = "รถคู่กรณี", ImageUrl = url + "third_party/van.png", IsActive = true, ImageCover = url + "third_party/bike.png" });

            // Id "18" has a different Name here than in the flat list but points at the same file,
            // road/Road-04.png.
            List<SyncSketchImage> roads = new List<SyncSketchImage>();
            roads.Add(new SyncSketchImage() { Id = "15", Name = "4 แยก", Sort = 99, GroupName = "road", GroupNameDisplay = "ถนน", ImageUrl = url + "road/Road-01.png", IsActive = true, ImageCover = url + "road/Road-01.png" });
            roads.Add(new SyncSketchImage() { Id = "16", Name = "2 เลน", Sort = 99, GroupName = "road", GroupNameDisplay = "ถนน", ImageUrl = url + "road/Road-02.png", IsActive = true, ImageCover = url + "road/Road-01.png" });
            roads.Add(new SyncSketchImage() { Id = "17", Name = "3 แยก", Sort = 99, GroupName = "road", GroupNameDisplay = "ถนน", ImageUrl = url + "road/Road-03.png", IsActive = true, ImageCover = url + "road/Road-01.png" });
            roads.Add(new SyncSketchImage() { Id = "18", Name = "แยกวงเวียน", Sort = 99, GroupName = "road", GroupNameDisplay = "ถนน", ImageUrl = url + "road/Road-04.png", IsActive = true, ImageCover = url + "road/Road-01.png" });
            roads.Add(new SyncSketchImage() { Id = "19", Name = "4 เลน", Sort = 99, GroupName = "road", GroupNameDisplay = "ถนน", ImageUrl = url + "road/Road-05.png", IsActive = true, ImageCover = url + "road/Road-01.png" });
            roads.Add(new SyncSketchImage() { Id = "20", Name = "8 เลน", Sort = 99, GroupName = "road", GroupNameDisplay = "ถนน", ImageUrl = url + "road/Road-06.png", IsActive = true, ImageCover = url + "road/Road-01.png" });

            // The arrow group's cover is the down-arrow image, the first item in the group.
            List<SyncSketchImage> arrows = new List<SyncSketchImage>();
            arrows.Add(new SyncSketchImage() { Id = "21", Name = "ลูกศรลง", Sort = 99, GroupName = "arrow", GroupNameDisplay = "ลูกศร", ImageUrl = url + "arrow/down-arrow.png", IsActive = true, ImageCover = url + "arrow/down-arrow.png" });
            arrows.Add(new SyncSketchImage() { Id = "22", Name = "ลูกศรซ้าย", Sort = 99, GroupName = "arrow", GroupNameDisplay = "ลูกศร", ImageUrl = url + "arrow/left-arrow.png", IsActive = true, ImageCover = url + "arrow/down-arrow.png" });
            arrows.Add(new SyncSketchImage() { Id = "23", Name = "เส้นตรง", Sort = 99, GroupName = "arrow", GroupNameDisplay = "ลูกศร", ImageUrl = url + "arrow/line.png", IsActive = true, ImageCover = url + "arrow/down-arrow.png" });
            arrows.Add(new SyncSketchImage() { Id = "24", Name = "ลูกศรขวา", Sort = 99, GroupName = "arrow", GroupNameDisplay = "ลูกศร", ImageUrl = url + "arrow/right-arrow.png", IsActive = true, ImageCover = url + "arrow/down-arrow.png" });
            arrows.Add(new SyncSketchImage() { Id = "25", Name = "ลูกศรขึ้น", Sort = 99, GroupName = "arrow", GroupNameDisplay = "ลูกศร", ImageUrl = url + "arrow/up-arrow.png", IsActive = true, ImageCover = url + "arrow/down-arrow.png" });

            // The environment group's cover is borad.png, the first item's image.
            List<SyncSketchImage> environments = new List<SyncSketchImage>();
            environments.Add(new SyncSketchImage() { Id = "26", Name = "ป้ายจราจร", Sort = 99, GroupName = "environment", GroupNameDisplay = "บริเวณท้องถนน", ImageUrl = url + "environment/borad.png", IsActive = true, ImageCover = url + "environment/borad.png" });
            environments.Add(new SyncSketchImage() { Id = "27", Name = "ไฟกิ่ง", Sort = 99, GroupName = "environment", GroupNameDisplay = "บริเวณท้องถนน", ImageUrl = url + "environment/lamp-post.png", IsActive = true, ImageCover = url + "environment/borad.png" });
            environments.Add(new SyncSketchImage() { Id = "28", Name = "หลักกิโล", Sort = 99, GroupName = "environment", GroupNameDisplay = "บริเวณท้องถนน", ImageUrl = url + "environment/pole_kilomet.png", IsActive = true, ImageCover = url + "environment/borad.png" });
            environments.Add(new SyncSketchImage() { Id = "29", Name = "เสา", Sort = 99, GroupName = "environment", GroupNameDisplay = "บริเวณท้องถนน", ImageUrl = url + "environment/pole.png", IsActive = true, ImageCover = url + "environment/borad.png" });
            environments.Add(new SyncSketchImage() { Id = "30", Name = "ไฟสัญญาณจราจร", Sort = 99, GroupName = "environment", GroupNameDisplay = "บริเวณท้องถนน", ImageUrl = url + "environment/traffic-light.png", IsActive = true, ImageCover = url + "environment/borad.png" });
            environments.Add(new SyncSketchImage() { Id = "31", Name = "ต้นไม้", Sort = 99, GroupName = "environment", GroupNameDisplay = "บริเวณท้องถนน", ImageUrl = url + "environment/tree-silhouette.png", IsActive = true, ImageCover = url + "environment/borad.png" });

            // This list has one element, so the text group's cover and its only item share the
            // same URL.
            List<SyncSketchImage> texts = new List<SyncSketchImage>();
            texts.Add(new SyncSketchImage() { Id = "32", Name = "ข้อความ", Sort = 99, GroupName = "text", GroupNameDisplay = "ข้อความ", ImageUrl = url + "text/text.png", IsActive = true, ImageCover = url + "text/text.png" });


            // Group entries are added in a fixed order and all carry Sort 99. A consumer sees only
            // the insertion order; Sort does not tell the groups apart.
            result.Add(new SyncSketchGroupImage() { GroupName = "carInsure", GroupNameDisplay = "รถประกัน", IsActive = true, Sort = 99, ImageCover = url + "owner/bike.png", SyncSketchImage = carInsures });
            result.Add(new SyncSketchGroupImage() { GroupName = "carParty", GroupNameDisplay = "รถคู่กรณี", IsActive = true, Sort = 99, ImageCover = url + "third_party/bike.png", SyncSketchImage = carParties });
            result.Add(new SyncSketchGroupImage() { GroupName = "road", GroupNameDisplay = "ถนน", IsActive = true, Sort = 99, ImageCover = url + "road/Road-01.png", SyncSketchImage = roads });
            result.Add(new SyncSketchGroupImage() { GroupName = "arrow", GroupNameDisplay = "ลูกศร", IsActive = true, Sort = 99, ImageCover = url + "arrow/down-arrow.png", SyncSketchImage = arrows });
            result.Add(new SyncSketchGroupImage() { GroupName = "environment", GroupNameDisplay = "บริเวณท้องถนน", IsActive = true, Sort = 99, ImageCover = url + "environment/borad.png", SyncSketchImage = environments });
            result.Add(new SyncSketchGroupImage() { GroupName = "text", GroupNameDisplay = "ข้อความ", IsActive = true, Sort = 99, ImageCover = url + "text/text.png", SyncSketchImage = texts });

            return result;
        }

        /// <summary>
        /// Produces the full sync payload. The request, its Criteria and its comid are all
        /// optional. If the request is null, both criteria and the company id keep their defaults.
        /// </summary>
        public SyncMasterDataResponse GetMasterData(SyncMasterDataRequest request)
        {
            // Stays null unless Criteria parses. The same value, null or a timestamp, is passed to
            // every table query below.
            DateTime? criteria = null;
            DateTime date;
            // Used only by the insurer query. Every other table is read without a company filter.
            Guid comId = new Guid("13b00d32-d761-4eaa-9bb5-e6fe4905d04c");// COMID ค่าเริ่มต้น

            if (request != null)
            {
                // The parse is exact and culture-invariant, so the string must be exactly 19
                // characters in the given layout. For example, "2020-01-05 08:30:00" parses;
                // "2020-1-5 8:30" or an ISO "T" separator leaves criteria null without an error.
                if (DateTime.TryParseExact(request.Criteria, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                {
                    criteria = date;
                }

                // A present but malformed comid is not caught. The Guid constructor throws
                // FormatException on it, so the whole call fails before any query runs.
                if (request.comid != null)
                    comId = new Guid(request.comid);
            }

            var response = new SyncMasterDataResponse();

            // All logic objects are created on each call and share _context, so their queries run
            // one after another on one connection and one change tracker.
            CarBrandLogic carBrandLogic = new CarBrandLogic(_context);
            CarModelLogic carModelLogic = new CarModelLogic(_context);
            CarTypeLogic carTypeLogic = new CarTypeLogic(_context);
            CauseOfLossLogic causeOfLossLogic = new CauseOfLossLogic(_context);
            InsurerLogic insurerLogic = new InsurerLogic(_context);
            ProvinceLogic provinceLogic = new ProvinceLogic(_context);
            TaskLogic taskLogic = new TaskLogic(_context);
            DamageLevelLogic damageLevelLogic = new DamageLevelLogic(_context);
            PicturePartLogic picturePartLogic = new PicturePartLogic(_context);
            ResultCaseLogic resultCaseLogic = new ResultCaseLogic(_context);
            LicenseCardTypeLogic licenseCardTypeLogic = new LicenseCardTypeLogic(_context);
            // This one takes no constructor argument, so it is not given _context and reads
            // through whatever source it sets up itself.
            Accounting.ServiceTypeLogic serviceTypeLogic = new Accounting.ServiceTypeLogic();
            AccidentTypeLogic accidentTypeLogic = new AccidentTypeLogic(_context);
            WoundedTypeLogic woundedTypeLogic = new WoundedTypeLogic(_context);
            WoundedAccidentTypeLogic woundedAccidentTypeLogic = new WoundedAccidentTypeLogic(_context);
            CarLogic carLogic = new CarLogic(_context);
            RelationshipLogic relationshipLogic = new RelationshipLogic(_context);
            TitleNameLogic titleNameLogic = new TitleNameLogic(_context);

            // Each query gets the same criteria. The response fields are filled in this order, and
            // each one is assigned whatever its logic method returns.
            response.CarBrands = carBrandLogic.GetCarBrands(criteria);
            response.CarModels = carModelLogic.GetCarModels(criteria);
            response.CarTypes = carTypeLogic.GetCarTypes(criteria);
            response.CauseOfLosses = causeOfLossLogic.GetCauseOfLosses(criteria);
            // The only call that receives comId, so it is the only section that varies by company.
            response.Insurers = insurerLogic.GetInsurers(criteria, comId);
            response.Provinces = provinceLogic.GetProvinces(criteria);
            response.PictureType = taskLogic.GetPictureTypes(criteria);
            response.DamageLevel = damageLevelLogic.GetDamageLevel(criteria);
            response.DamageParts = picturePartLogic.GetDamageParts(criteria, "");
            response.AccessoryParts = picturePartLogic.GetAccessoryParts(criteria);
            response.ResultCases = resultCaseLogic.GetResultCases(criteria);
            response.LicenseCardTypes = licenseCardTypeLogic.GetLicenseCardTypes(criteria);
            response.AccidentTypes = accidentTypeLogic.GetAccidentTypes(criteria);
            response.WoundedTypes = woundedTypeLogic.GetWoundedTypes(criteria);
            response.WoundedAccidentTypes = woundedAccidentTypeLogic.GetWoundedAccidentTypes(criteria);
            response.CarColors = carLogic.GetCarColors(criteria);
            // carTypeLogic, built above, is reused for capacities as well as types.
            response.CarCapacities = carTypeLogic.GetCarCapacities(criteria);
            response.ServiceTypes = serviceTypeLogic.GetAPIServiceTypes(criteria);
            response.Relationships = relationshipLogic.GetRelationShips(criteria);
            response.TitleNames = titleNameLogic.GetTitleNames(criteria);

            // These two helpers only copy values from Configurator into the response. They do not
            // depend on criteria, so they are filled in full on every sync.
            transfromMqttServer(response);
            transfromPopupRecommend(response);

            // The stamp is written in the same "yyyy-MM-dd HH:mm:ss" layout the parser above
            // accepts, so it can be sent back unchanged as request.Criteria. It is local server
            // time, taken after all queries have run.
            response.Criteria = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            // Reject reasons and the flat sketch list are rebuilt in code each time and are not
            // filtered by criteria.
            response.ReasonRejects = this.ReasonRejects();
            response.SketchImages = this.SketchImages();

            return response;
        }

        /// <summary>
        /// Maps the amphurs returned for one province code into sync DTOs. The code is passed to
        /// the region logic unchanged.
        /// </summary>
        public SyncAmphurDataResponse GetAmphurData(string provinceCode)
        {
            var response = new SyncAmphurDataResponse();

            RegionLogic regionLogic = new RegionLogic(_context);

            // The second argument is passed as true, and its filtering is left to RegionLogic.
            var amphers = regionLogic.getAumphur(provinceCode, true);

            // If the lookup returns null, Amphurs is never assigned and the response is returned
            // as constructed. An empty result gives an empty list instead.
            if (amphers != null)
            {
                response.Amphurs = new List<SyncAmphur>();

                foreach (var amph in amphers)
                {
                    // Names are trimmed before they are returned. A null aumphurName would throw
                    // NullReferenceException at Trim and fail the whole call.
                    response.Amphurs.Add(new SyncAmphur()
                    {
                        AmphurCode = amph.aumphurCode,
                        AmphurName = amph.aumphurName.Trim(),
                        isActive = amph.isActive,
                        Sort = amph.sort
                    });
                }
            }

            return response;
        }

        /// <summary>
        /// Same pattern as GetAmphurData, one level down: maps the districts of one amphur code
        /// into sync DTOs.
        /// </summary>
        public SyncDistrictsDataResponse GetDistrictData(string amphurCode)
        {
            var response = new SyncDistrictsDataResponse();

            RegionLogic regionLogic = new RegionLogic(_context);

            // The true argument is forwarded as is, as in the amphur lookup.
            var districts = regionLogic.getDistrict(amphurCode, true);
            // A null result leaves Districts unassigned, while an empty result yields an empty
            // list, so callers must tell the two apart.
            if (districts != null)
            {
                response.Districts = new List<SyncDistrict>();

                foreach (var dist in districts)
                {
                    // districtName is trimmed, so a null name throws here, as it does in the
                    // amphur mapping.
                    response.Districts.Add(new SyncDistrict()
                    {
                        DistrictCode = dist.districtCode,
                        DistrictName = dist.districtName.Trim(),
                        isActive = dist.isActive,
                        Sort = dist.sort
                    });
                }
            }

            return response;
        }

        #region TransformDTO

        /// <summary>
        /// Replaces dto.MQTT with a new object each time, filled from four Configurator values read
        /// at call time.
        /// </summary>
        private static void transfromMqttServer(SyncMasterDataResponse dto)
        {
            // The values are copied as Configurator returns them, with no parsing or checks, so an
            // empty or missing setting reaches the client unchanged.
            dto.MQTT = new SyncMQTTServer()
            {
                Domain = Configurator.MqttServerDomain,
                Password = Configurator.MqttServerPassword,
                Port = Configurator.MqttServerPort,
                Username = Configurator.MqttServerUsername
            };
        }

        /// <summary>
        /// Replaces dto.PopupRecommend with the popup display flag and image URL from
        /// configuration.
        /// </summary>
        private static void transfromPopupRecommend(SyncMasterDataResponse dto)
        {
            // Only the exact string "1" turns the popup on. "true", " 1", null or any other value
            // gives false.
            dto.PopupRecommend = new SyncPopupRecommend()
            {
                IsDisplay = Configurator.PopupRecommendIsDisplay == "1" ? true : false,
                UrlImageDisplay = Configurator.PopupRecommendUrlImageDisplay
            };
        }

        #endregion TransformDTO
    }
}
