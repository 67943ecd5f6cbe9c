using System;

namespace MideFen.DataAccess.Entity
{
    /// <summary>
    /// Flat inspection-report row with only plain values and no navigation properties, so nothing
    /// loads lazily. No column mapping is set here, so each property name is its column name by
    /// convention, and renaming one changes the column it binds to.
    /// </summary>
    public class TaskInspectionReport
    {
        public string task_id { get; set; }
        public string isp_ref1 { get; set; } //เลขตัวถัง
        public string car_regis { get; set; } //ทะเบียน
        public string informer_name { get; set; } //ผู้เอาประกัน
        public string informer_tel { get; set; } //เบอร์โทรผู้เอาประกัน
        public string brand_name { get; set; } // ยี่ห้อรถยนต์
        public string car_chassis { get; set; } //เลขตัวถัง
        public string service_area { get; set; } //พื้นที่บริการ
        public string task_process_name { get; set; } //สถานะ
        public string Ins_name { get; set; } //บริษัทประกัน
        public string PROVINCE_NAME { get; set; } //จังหวัด
        public string amphur_name { get; set; } //อำเภอ
        public string com_name { get; set; } //สาขา
        public Nullable<DateTime> sendTaskDate { get; set; } //วันที่พนักงาน สำรวจส่งกลับ
        /// <summary>
        /// Held as text, unlike sendTaskDate, so it is neither parsed nor ordered as a date here.
        /// </summary>
        public string returnTaskDate { get; set; } //วันที่ พนักงานสำรวจรับสำรวจต่อ
        public string reasonTaskReturn { get; set; } //สาเหตุ พนักงานสำรวจขอ งาน ขอกลับ (comment)
        public string carDefect { get; set; } //รถมี Defect
        public string carUserful { get; set; } //รถใช้งานได้
        public string accessories { get; set; } //อุปกรณ์เสริม
        public string detail { get; set; } //รายละเอียดการซ่อม
        public string remark1 { get; set; } //หมายเหตุ 1
        public string Surveyor { get; set; } //ผู้สำรวจภาคสนาม
        public string commentByIns { get; set; } //ข้อเสนอแนะของ บริษัทประกัน (comment)
        public Nullable<DateTime> update_date { get; set; } //update_date
        public string commentByCC { get; set; } //สาเหตของ Call Center ที่ตอบกลับ บ. ประกัน (comment)
        /// <summary>
        /// Also text, so comparing or sorting due dates needs parsing first.
        /// </summary>
        public string Duedate { get; set; } // Due Date การรับประกัน
        public string tasktype { get; set; } // ประเภทของงาน
        public string FolderName { get; set; } //ไฟน์ภาพถ่าย
        public Nullable<DateTime> schedule_date { get; set; } //วันเวลา นัด
        public string schedule_plance { get; set; } // ที่นัด
        public string remark2 { get; set; } // หมายเหตุ 2
        public string isp_policy_person { get; set; } //  Company
        public string contact1 { get; set; } //Contact 1
        public string contact2 { get; set; } //Contact 2
        public string contact3 { get; set; } //Contact 3
        public string contact4 { get; set; } //Contact 4
        public string contact5 { get; set; } //Contact 5
        /// <summary>
        /// pic1 to pic26 are fixed slots: each text value belongs to the picture kind given by its
        /// number, so renumbering a slot moves its content to another kind.
        /// </summary>
        public string pic1 { get; set; } // ก/ต/ถ/ท ป้ายภาษี 
        public string pic2 { get; set; } //ก/ต/ถ/ท ตัดชิ้นส่วนพ.ร.บ.
        public string pic3 { get; set; } // ก/ต/ถ/ท แสดงรถ หน้า
        public string pic4 { get; set; } //ก/ต/ถ/ท แสดงรถ หลัง
        public string pic5 { get; set; } // ก/ต/ถ/ท แสดงรถ ขวา
        public string pic6 { get; set; } //ก/ต/ถ/ท แสดงรถ ซ้าย
        public string pic7 { get; set; } //ก/ต/ถ/ท ไมล์ ( HyperLink-อายุรถ)
        public string pic8 { get; set; } //ก/ต/ถ/ท เลขเครื่อง
        public string pic9 { get; set; } //ก/ต/ถ/ท เลขตัวถัง
        public string pic10 { get; set; } //ก/ต/ถ/ท หน้าต่างของ
        public string pic11 { get; set; } //ก/ต/ถ/ท อุปกรณ์เสริม
        public string pic12 { get; set; } //ก/ต/ถ/ท ของแถม
        public string pic13 { get; set; } //ก/ต/ถ/ท น้ำหนัก / ชื่อ ร้าน
        public string pic14 { get; set; } //ก/ต/ถ/ท ภายนอก หน้า
        public string pic15 { get; set; } //ก/ต/ถ/ท ภายนอก หลัง
        public string pic16 { get; set; } //ก/ต/ถ/ท ภายนอก ขวา
        public string pic17 { get; set; } //ก/ต/ถ/ท ภายนอก ซ้าย
        public string pic18 { get; set; } //ก/ต/ถ/ท ภายใน หน้า
        public string pic19 { get; set; } //ก/ต/ถ/ท ภายใน หลัง
        public string pic20 { get; set; } //ต/ถ/ท ชิ้นส่วน 1
        public string pic21 { get; set; } //ต/ถ/ท ชิ้นส่วน 2
        public string pic22 { get; set; } //ต/ถ/ท ชิ้นส่วน 3
        public string pic23 { get; set; } //ต/ถ/ท ชิ้นส่วน 4
        public string pic24 { get; set; } //ต/ถ/ท ชิ้นส่วน 5
        public string pic25 { get; set; } //ต/ถ/ท ชิ้นส่วน 6
        public string pic26 { get; set; } //ถ/ท ใบเสนอราคา อู่ 1
    }
}
