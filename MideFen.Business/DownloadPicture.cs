/*
 * Builds an in-memory zip archive of a task's pictures inside a folder named after the car's
 * licence plate. CreateZip loads the task, records the flag that HostPicture uses to choose the
 * image host, and picks a claim, full inspection or selected-type inspection layout. Each layout
 * asks TaskLogic or PicturePartLogic for picture records, numbers them, and passes each path to
 * addEntryZipFile or addEntryZipFileClaim, which download the image over HTTP and add it under a
 * generated file name. The plate and inspection reference are re-read through TaskLogic on each
 * call. The returned ZipFile is not saved here.
 */
using MideFen.Business.Master;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using MideFen.Library;
namespace MideFen.Business {
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Net;
	using System.Text;
	using Ionic.Zip;

	public class DownloadPicture {
		private string _taskId;
		private MideFen.DataAccess.Object.Authentication _auth;
		/// <summary>
		/// Set by CreateZip before any entry is added; every download URL depends on it, so the
		/// entry helpers must not run before CreateZip.
		/// </summary>
		private bool _isWinAppDownloadImage = false;
		public DownloadPicture(string id, MideFen.DataAccess.Object.Authentication auth = null) {
			_taskId = id;
			_auth = auth;
		}

		public Ionic.Zip.ZipFile CreateZip(string[] pictureType = null) {
			//select by type
			var taskLogic = new TaskLogic();
			var task = taskLogic.GetTaskById(_taskId);

			//Check for Image Status In WH
			_isWinAppDownloadImage = task.IsWinAppDownloadImage.GetValueOrDefault(false);

			// Only inspection tasks ('INS') honour pictureType; any other task type always gets
			// the claim layout, ignoring the argument.
			if (task.taskTypeId == "INS" && pictureType != null) {
				return CreateZipImageInspectionByPictureType(pictureType);
			}

			if (task.taskTypeId == "INS") {
				return CreateZipInspection();
			} else {
				return CreateZipClaim();
			}
		}

		/// <summary>
		/// Claim layout: one subfolder per distinct PictureTypeId under the plate folder, and a
		/// single sequence that runs on across all types, so the first picture of the second type
		/// continues from the last number of the first.
		/// </summary>
		private Ionic.Zip.ZipFile CreateZipClaim() {
			ZipFile zip = new ZipFile();
			int seqNumber = 0;

			// Entry names that the default zip encoding cannot hold, such as plates in non-Latin
			// script, are written as UTF-8.
			zip.AlternateEncoding = System.Text.Encoding.GetEncoding("utf-8");
			zip.AlternateEncodingUsage = ZipOption.AsNecessary;

			string carLicenseNo = getCarLicenseNo();

			zip.AddDirectoryByName(carLicenseNo);

			var taskLogic = new TaskLogic();
			var taskPictures = taskLogic.GetTaskPicturesByTaskId(_taskId);

			//Create directory
			var pictureTypeIds = taskPictures.Select(s => s.PictureTypeId).Distinct().ToList();
			foreach (var p in pictureTypeIds) {
				zip.AddDirectoryByName(carLicenseNo + "/" + p);
			}

			//Claim
			List<TaskPicture> pictures;
			try {
				pictures = null;
				foreach (var type in pictureTypeIds) {
					pictures = taskPictures.Where(t => t.PictureTypeId == type).ToList();
					foreach (var picture in pictures) {
						// Records without a path are skipped and use up no sequence number.
						if (picture.PicturePath != null) {
							seqNumber++;
							// With plate AB1234, type PT01 and seqNumber 3, the entry name passed
							// is AB1234/PT01\AB1234_PT01_03.jpg.
							zip = addEntryZipFileClaim(zip, seqNumber, picture.PicturePath, type, carLicenseNo + "/" + type);
						}
					}
					pictures.Clear();
				}
			} catch {
				//List<PictureList> condition not to cause null. 
				throw;
			}

			return zip;
		}

		/// <summary>
		/// Inspection layout: all pictures go flat into the plate folder in the fixed order ST, OT,
		/// damage, other damage, signature. ST, OT and damage each number from 1, while part code
		/// 35 pictures share seqNumberPictureEtc across the damage, other-damage and signature
		/// groups.
		/// </summary>
		private Ionic.Zip.ZipFile CreateZipInspection() {
			ZipFile zip = new ZipFile();
			PicturePartLogic picturePartLogic = new PicturePartLogic();

			var currentDAMAGENAME = "DAMAGENAME";
			//Picture list : ST-PICTURE TAKE SURROUNDING CAR-DLTnumber_Ref1_ST_Sequence.jpg
			int seqNumberPictureListTypeST = 0;
			//Pictures list : OT-PICTURE TAKE FROM COLLECTION ANYWHERE PRO APPLICATION-DLTnumber_Ref1_OT_Sequence.jpg
			int seqNumberPictureListTypeOT = 0;
			//Picture list : DM-PICTURE TAKE CAR DAMAGE-DLTnumber_Ref1_DM_Sequence.jpg
			int seqNumberPictureListTypeDM = 0;
			int seqNumberPictureEtc = 0;
			string compareCurrentPictureType = string.Empty;
			string imgKey = string.Empty;

			zip.AlternateEncoding = System.Text.Encoding.GetEncoding("utf-8");
			zip.AlternateEncodingUsage = ZipOption.AsNecessary;

			string carLicenseNo = getCarLicenseNo();

			//Create Numbering picture
			zip.AddDirectoryByName(carLicenseNo);

			try {
				//ST
				//01-อัปเดต แก้ไข หรือลบรูป ถ้าเป็นรูปที่ถ่ายเอง เพิ่มมาเอง ไม่ต้องเรียงรูป หากเป็รูปที่ถ่ายผ่าน แอพ ให้เริ่มเรียงจาก 1
				//02-ให้ขึ้นรูป ST สำหรับแอพ
				var pictureListTypeST = picturePartLogic.GetPictureListTypeST(_taskId);
				if (pictureListTypeST != null) {
					// ST pictures are ordered by PictureTypeId descending and numbered 01, 02 and
					// so on in that order.
					foreach (var picture in pictureListTypeST.OrderByDescending(t => t.PictureTypeId)) {
						if (picture.PicturePath != null) {
							imgKey = "ST";
							if (!String.Equals(compareCurrentPictureType, picture.PictureTypeId)) {
								compareCurrentPictureType = picture.PictureTypeId;
							}
							seqNumberPictureListTypeST++;
							zip = addEntryZipFile(zip, seqNumberPictureListTypeST, picture.PicturePath, imgKey, carLicenseNo);
						}
					}
					pictureListTypeST.Clear();
				}
				//OT
				//01-อัปเดต แก้ไข หรือลบรูป ถ้าเป็นรูปที่ถ่ายเอง เพิ่มมาเอง ไม่ต้องเรียงรูป หากเป็รูปที่ถ่ายผ่าน แอพ ให้เริ่มเรียงจาก 1
				//02-ให้ขึ้นรูป OT สำหรับแอพ
				var pictureListTypeOT = picturePartLogic.GetPictureListTypeOT(_taskId);
				if (pictureListTypeOT != null) {
					compareCurrentPictureType = string.Empty;
					seqNumberPictureListTypeOT = 0;
					// OT uses its own counter, ordered by type and then by name.
					foreach (var picture in pictureListTypeOT.OrderBy(t => t.PictureTypeId).ThenBy(p => p.PictureName)) {
						if (picture.PicturePath != null) {
							imgKey = "OT";
							seqNumberPictureListTypeOT++;
							zip = addEntryZipFile(zip, seqNumberPictureListTypeOT, picture.PicturePath, imgKey, carLicenseNo);
						}
					}
					pictureListTypeOT.Clear();
				}
				//PT03
				//01-อัปเดต แก้ไข หรือลบรูป ถ้าเป็นรูปที่ถ่ายเอง เพิ่มมาเอง ไม่ต้องเรียงรูป หากเป็รูปที่ถ่ายผ่าน แอพ ให้เริ่มเรียงจาก 1
				//02-ให้ขึ้นรูป DAMAGENAME สำหรับแอพ
				//03-ให้ขึ้นรูป NF กรณีเป็นรูปที่ถ่ายเอง
				var pictureListTypePT03 = picturePartLogic.GetPictureListTypeDM(_taskId);
				if (pictureListTypePT03 != null) {
					compareCurrentPictureType = string.Empty;
					seqNumberPictureListTypeDM = 0;

					// Ordering by PictureName keeps each damage together so the reset below works
					// per name.
					foreach (var picture in pictureListTypePT03.OrderBy(p => p.PictureName)) {
						if (picture.PicturePath != null) {
							// Pictures without a part code are filed under NF.
							imgKey = "NF";
							if (!string.IsNullOrEmpty(picture.PicturePartCode)) {
								imgKey = picture.PicturePartCode;
							}
							// The counter restarts at each new damage name among coded pictures,
							// while NF pictures never restart it. Example: coded names Door, Door,
							// Hood give 01, 02, 01.
							if (currentDAMAGENAME != picture.PictureName && imgKey != "NF") {
								currentDAMAGENAME = picture.PictureName;
								seqNumberPictureListTypeDM = 0;
							}
							// Part code 35 pictures also advance seqNumberPictureEtc, so the later
							// code 35 groups continue after them; two such damage pictures make
							// the first other-damage picture 03.
							if (String.Equals(picture.PicturePartCode, "35")) {
								seqNumberPictureEtc++;
							}
							seqNumberPictureListTypeDM++;
							zip = addEntryZipFile(zip, seqNumberPictureListTypeDM, picture.PicturePath, imgKey, carLicenseNo);
						}
					}
					pictureListTypePT03.Clear();
				}
				//PT02
				var picturePT02 = picturePartLogic.GetPictureListTypeOtherDM(_taskId);
				if (picturePT02 != null) {
					compareCurrentPictureType = string.Empty;
					seqNumberPictureListTypeDM = 0;

					foreach (var picture in picturePT02.OrderBy(t => t.PictureTypeId)) {
						if (picture.PicturePath != null) {
							// Other-damage pictures are all filed as part code 35 and numbered by
							// the shared counter, which is not restarted here.
							imgKey = "35";
							seqNumberPictureEtc++;
							zip = addEntryZipFile(zip, seqNumberPictureEtc, picture.PicturePath, imgKey, carLicenseNo);
						}
					}
					picturePT02.Clear();
				}
				//Signature
				var pictureSignature = picturePartLogic.GetPictureListTypeSignature(_taskId);
				if (pictureSignature != null) {
					compareCurrentPictureType = string.Empty;
					seqNumberPictureListTypeDM = 0;

					foreach (var picture in pictureSignature) {
						if (picture.PicturePath != null) {
							// Signatures continue the same 35 sequence after the other-damage
							// pictures.
							imgKey = "35";
							seqNumberPictureEtc++;
							zip = addEntryZipFile(zip, seqNumberPictureEtc, picture.PicturePath, imgKey, carLicenseNo);
						}
					}
					pictureSignature.Clear();
				}
			} catch {
				//List<PictureList> condition not to cause null. 
				throw;
			}
			return zip;
		}

		private void setPictureListSignature(List<DownloadPictureList> pictureListSignature) {
		}

		/// <summary>
		/// Builds the inspection file name plate_reference_code_seq.jpg; with plate AB1234,
		/// reference R1, code ST and seq 3 the entry name is AB1234\AB1234_R1_ST_03.jpg.
		/// </summary>
		private Ionic.Zip.ZipFile addEntryZipFile(ZipFile zip, int seqNumber, string picturePath, string partCode, string subDirectory) {
			string strSeqNumber = string.Empty;
			string strImageFileName = string.Empty;

			strSeqNumber = addZeroInFrontOfSeq(seqNumber);
			
			// The download happens before the try, so an unreachable image throws out of the whole
			// archive build; only failures of AddEntry itself, such as a name already in the
			// archive, are swallowed and the picture dropped.
			string fullPath = MideFen.DataAccess.Object.Configurator.HostPicture(_isWinAppDownloadImage) + picturePath;
			byte[] image = getPicture(fullPath);
			strImageFileName = getCarLicenseNo() + "_" + getInspectionReferent() + "_" + partCode + "_" + strSeqNumber + ".jpg";
			try {
				zip.AddEntry(subDirectory + "\\" + strImageFileName, image);
			} catch (Exception) {

			}

			return zip;
		}

		/// <summary>
		/// Same as addEntryZipFile, but the name omits the inspection reference and has the form
		/// plate_type_seq.jpg.
		/// </summary>
		private Ionic.Zip.ZipFile addEntryZipFileClaim(ZipFile zip, int seqNumber, string picturePath, string partCode, string subDirectory) {
			string strSeqNumber = string.Empty;
			string strImageFileName = string.Empty;

			strSeqNumber = addZeroInFrontOfSeq(seqNumber);

			string fullPath = MideFen.DataAccess.Object.Configurator.HostPicture(_isWinAppDownloadImage) + picturePath;
			byte[] image = getPicture(fullPath);
			strImageFileName = getCarLicenseNo() + "_" + partCode + "_" + strSeqNumber + ".jpg";
			try {
				zip.AddEntry(subDirectory + "\\" + strImageFileName, image);
			} catch (Exception) {

			}

			return zip;
		}

		private string addZeroInFrontOfSeq(int seqNumber) {
			string strSeqNumber = string.Empty;
			// Pads to at least two digits: 7 gives 07, while 12 and 123 stay as they are.
			if (seqNumber < 10) {
				strSeqNumber = seqNumber.ToString("D2");
			} else {
				strSeqNumber = seqNumber.ToString();
			}
			return strSeqNumber;
		}

		private byte[] getPicture(string imageUrl) {
			byte[] bytes;
			// One synchronous HTTP request per picture; a non-success status makes GetResponse
			// throw a WebException.
			var req = (HttpWebRequest)HttpWebRequest.Create(imageUrl);
			var res = req.GetResponse();
			var stream = res.GetResponseStream();
			using (BinaryReader br = new BinaryReader(stream)) {
				bytes = ReadAllBytes(br);
				br.Close();
			}
			return bytes;
		}

		/// <summary>
		/// Copies the reader in 4096-byte chunks until Read returns 0, so images of any size are
		/// read whole.
		/// </summary>
		public byte[] ReadAllBytes(BinaryReader reader) {
			using (var ms = new MemoryStream()) {
				byte[] buffer = new byte[4096];
				int read;
				while ((read = reader.Read(buffer, 0, buffer.Length)) != 0) ms.Write(buffer, 0, read);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// Fetches the task again through a new TaskLogic on every call.
		/// </summary>
		private APITaskList getTaskList() {
			var taskLogic = new TaskLogic();

			var taskList = new APITaskList();
			taskList.Tasks.Add(taskLogic.GetTaskById(_taskId));

			return taskList;
		}
		/// <summary>
		/// Uses the inspection's ispRef1 and falls back to the task ID when it is null; returns an
		/// empty string when no task is found.
		/// </summary>
		public string getInspectionReferent() {
			string inspectionReferent = string.Empty;
			var task = getTaskList().Tasks.SingleOrDefault();
			if (task != null) {
				if (task.Inspection.ispRef1 != null) {
					inspectionReferent = task.Inspection.ispRef1;
				} else {
					inspectionReferent = task.taskId;
				}
			}
			return inspectionReferent;
		}
		public string removeSpaceOrDash(string str) {
			// Strips spaces, dashes, tabs and dots, so 'AB-12 34.' becomes 'AB1234'.
			return str.Replace(" ", "").Replace("-", "").Replace("\t", "").Replace(".", "");
		}
		/// <summary>
		/// Unlike getInspectionReferent, a missing task or car info throws NullReferenceException
		/// here.
		/// </summary>
		public string getCarLicenseNo() {
			var task = getTaskList().Tasks.SingleOrDefault();
			return removeSpaceOrDash(task.CarInfo.carRegis);
		}
		public string getArchiveName() {
			string archiveName = string.Empty;
			// The plate plus .zip, for example AB1234.zip.
			archiveName = string.Format(getCarLicenseNo() + ".zip");
			return archiveName;
		}

		/// <summary>
		/// Selected-type layout: each code in pictureType adds one group, in array order. PT04 is
		/// ST, PT06 is OT-named pictures, PT03 is damage, PT02 is other damage and PT05 is
		/// signatures; unknown codes add nothing. Counters live outside the loop, so a repeated
		/// PT04, PT02 or PT05 keeps counting on. The 35 sequence also depends on order: PT02 before
		/// PT03 numbers other damage from 01 instead of after the damage pictures with code 35.
		/// </summary>
		private Ionic.Zip.ZipFile CreateZipImageInspectionByPictureType(string[] pictureType) {
			ZipFile zip = new ZipFile();
			PicturePartLogic picturePartLogic = new PicturePartLogic();

			var currentDAMAGENAME = "DAMAGENAME";
			//Picture list : ST-PICTURE TAKE SURROUNDING CAR-DLTnumber_Ref1_ST_Sequence.jpg
			int seqNumberPictureListTypeST = 0;
			//Pictures list : OT-PICTURE TAKE FROM COLLECTION ANYWHERE PRO APPLICATION-DLTnumber_Ref1_OT_Sequence.jpg
			int seqNumberPictureListTypeOT = 0;
			//Picture list : DM-PICTURE TAKE CAR DAMAGE-DLTnumber_Ref1_DM_Sequence.jpg
			int seqNumberPictureListTypeDM = 0;
			int seqNumberPictureEtc = 0;
			string compareCurrentPictureType = string.Empty;
			string imgKey = string.Empty;

			zip.AlternateEncoding = System.Text.Encoding.GetEncoding("utf-8");
			zip.AlternateEncodingUsage = ZipOption.AsNecessary;

			string carLicenseNo = getCarLicenseNo();

			//Create Numbering picture
			zip.AddDirectoryByName(carLicenseNo);



			for (int j = 0; j < pictureType.Length; j++) {

				try {
					
					//ST
					if (pictureType[j] == "PT04") {
						//01-อัปเดต แก้ไข หรือลบรูป ถ้าเป็นรูปที่ถ่ายเอง เพิ่มมาเอง ไม่ต้องเรียงรูป หากเป็รูปที่ถ่ายผ่าน แอพ ให้เริ่มเรียงจาก 1
						//02-ให้ขึ้นรูป ST สำหรับแอพ
						var pictureListTypeST = picturePartLogic.GetPictureListTypeST(_taskId);
						if (pictureListTypeST != null) {

							foreach (var picture in pictureListTypeST.OrderByDescending(t => t.PictureTypeId)) {
								if (picture.PicturePath != null) {
									imgKey = "ST";
									if (!String.Equals(compareCurrentPictureType, picture.PictureTypeId)) {
										compareCurrentPictureType = picture.PictureTypeId;
									}
									seqNumberPictureListTypeST++;
									zip = addEntryZipFile(zip, seqNumberPictureListTypeST, picture.PicturePath, imgKey, carLicenseNo);
								}
							}
							pictureListTypeST.Clear();
						}

					} else if (pictureType[j] == "PT06") {
						//PT06
						//01-อัปเดต แก้ไข หรือลบรูป ถ้าเป็นรูปที่ถ่ายเอง เพิ่มมาเอง ไม่ต้องเรียงรูป หากเป็รูปที่ถ่ายผ่าน แอพ ให้เริ่มเรียงจาก 1
						var pictureListTypePT06 = picturePartLogic.GetPictureListTypePT06(_taskId);
						if (pictureListTypePT06 != null) {
							compareCurrentPictureType = string.Empty;
							seqNumberPictureListTypeDM = 0;

							// PT06 pictures are named with key OT but numbered by the damage
							// counter, which is reset to 0 just above.
							foreach (var picture in pictureListTypePT06.OrderBy(p => p.PictureTypeId).ThenBy(p => p.PictureName)) {
								if (picture.PicturePath != null) {
									imgKey = "OT";
									seqNumberPictureListTypeDM++;
									zip = addEntryZipFile(zip, seqNumberPictureListTypeDM, picture.PicturePath, imgKey, carLicenseNo);
								}
							}
							pictureListTypePT06.Clear();
						}

					} else if (pictureType[j] == "PT03") {

						//PT03
						//01-อัปเดต แก้ไข หรือลบรูป ถ้าเป็นรูปที่ถ่ายเอง เพิ่มมาเอง ไม่ต้องเรียงรูป หากเป็รูปที่ถ่ายผ่าน แอพ ให้เริ่มเรียงจาก 1
						//02-ให้ขึ้นรูป DAMAGENAME สำหรับแอพ
						//03-ให้ขึ้นรูป NF กรณีเป็นรูปที่ถ่ายเอง
						var pictureListTypePT03 = picturePartLogic.GetPictureListTypeDM(_taskId);
						if (pictureListTypePT03 != null) {
							compareCurrentPictureType = string.Empty;
							seqNumberPictureListTypeDM = 0;

							foreach (var picture in pictureListTypePT03.OrderBy(p => p.PictureName)) {
								if (picture.PicturePath != null) {
									imgKey = "NF";
									if (!string.IsNullOrEmpty(picture.PicturePartCode)) {
										imgKey = picture.PicturePartCode;
									}
									if (currentDAMAGENAME != picture.PictureName && imgKey != "NF") {
										currentDAMAGENAME = picture.PictureName;
										seqNumberPictureListTypeDM = 0;
									}
									if (String.Equals(picture.PicturePartCode, "35")) {
										seqNumberPictureEtc++;
									}
									seqNumberPictureListTypeDM++;
									zip = addEntryZipFile(zip, seqNumberPictureListTypeDM, picture.PicturePath, imgKey, carLicenseNo);
								}
							}
							pictureListTypePT03.Clear();
						}
					}
					else if (pictureType[j] == "PT02") {
						//PT02
						var picturePT02 = picturePartLogic.GetPictureListTypeOtherDM(_taskId);
						if (picturePT02 != null) {
							compareCurrentPictureType = string.Empty;
							seqNumberPictureListTypeDM = 0;

							foreach (var picture in picturePT02.OrderBy(t => t.PictureTypeId)) {
								if (picture.PicturePath != null) {
									imgKey = "35";
									seqNumberPictureEtc++;
									zip = addEntryZipFile(zip, seqNumberPictureEtc, picture.PicturePath, imgKey, carLicenseNo);
								}
							}
							picturePT02.Clear();
						}
					}
					else if (pictureType[j] == "PT05") {
						//Signature
						var pictureSignature = picturePartLogic.GetPictureListTypeSignature(_taskId);
						if (pictureSignature != null) {
							compareCurrentPictureType = string.Empty;
							seqNumberPictureListTypeDM = 0;

							foreach (var picture in pictureSignature) {
								if (picture.PicturePath != null) {
									imgKey = "35";
									seqNumberPictureEtc++;
									zip = addEntryZipFile(zip, seqNumberPictureEtc, picture.PicturePath, imgKey, carLicenseNo);
								}
							}
							pictureSignature.Clear();
						}

					}
				} catch {
					throw;
				}
			}

			return zip;
		}
	}
}
