/*
 * Extension methods that copy fields from EF entities into API objects. Each one builds new
 * objects by plain field copying and never writes back to the entity or saves anything.
 */
using System.Collections.Generic;
using System.Linq;
using MideFen.DataAccess.Entity;

namespace MideFen.DataAccess.Object
{
    /// <summary>
    /// Turns loaded entities into their API objects.
    /// </summary>
    public static class EntityTransformExtensions
    {
        /// <summary>
        /// Maps each picture, in order, to a new APITaskPicture; an empty list gives an empty list.
        /// A null list throws, because Select is called on it.
        /// </summary>
        public static List<APITaskPicture> TransfromTaskPictureToAPITaskPicture(this List<TaskPicture> pictures)
        {
            return pictures.Select(p => new APITaskPicture
            {
                PictureId = p.PictureId,
                PictureParentId = p.PictureParentId,
                PictureTypeId = p.PictureTypeId,
                PicturePath = p.PicturePath,
                PictureName = p.PictureName,
                PictureDesc = p.PictureDesc,
                PictureApprove = p.PictureApprove,
                PictureNotApprove = p.PictureNotApprove,
                DamageLevelCode = p.DamageLevelCode,
                Sequence = p.Sequence,
                Latitude = p.Latitude,
                Longitude = p.Longitude
            }).ToList();
        }

        /// <summary>
        /// Claim tasks have no Inspection row, so null gives null.
        /// </summary>
        public static APITaskInspectionRequest TransfromTaskInspectionToAPITaskInspection(this Inspection inspection)
        {
            // Returning early spares every caller a separate test for the missing inspection.
            if (inspection == null)
                return null;
            // Each isp-prefixed field goes to the member named without the prefix; for example,
            // ispRef1 goes to Ref1.
            return new APITaskInspectionRequest
            {
                InsId = inspection.ispInsId,
                Ref1 = inspection.ispRef1,
                Ref2 = inspection.ispRef2,
                VPolicyNo = inspection.ispVPolicyNo,
                VPolicyStartDate = inspection.ispVPolicyStartDate,
                VPolicyEndDate = inspection.ispVPolicyEndDate,
                CPolicyNo = inspection.ispCPolicyNo,
                CPolicyStartDate = inspection.ispCPolicyStartDate,
                CPolicyEndDate = inspection.ispCPolicyEndDate,
                PolicyType = inspection.ispPolicyType,
                PolicyStatus = inspection.ispPolicyStatus,
                PolicyPerson = inspection.ispPolicyPerson,
                PolicyTel = inspection.ispPolicyTel
            };
        }

        /// <summary>
        /// The accident place of a claim; province, amphur and district stay null when not loaded.
        /// </summary>
        public static APILocationPlace ConvertTaskInfoToAccidentLocationPlace(this Na na)
        {
            // The place text is copied even when none of the three region navigations is set, so
            // the result is never null.
            var place = new APILocationPlace { Place = na.naAccidentPlance };
            // Each region is checked on its own, so a loaded amphur still appears when the
            // province is not loaded.
            if (na.naAccidentProvince != null)
                place.Province = new SyncProvince { ProvinceCode = na.naAccidentProvince.provinceCode, ProvinceName = na.naAccidentProvince.provinceName };
            if (na.naAccidentAumphur != null)
                place.Amphur = new SyncAmphur { AmphurCode = na.naAccidentAumphur.aumphurCode, AmphurName = na.naAccidentAumphur.aumphurName };
            if (na.naAccidentDistrict != null)
                place.District = new SyncDistrict { DistrictCode = na.naAccidentDistrict.districtCode, DistrictName = na.naAccidentDistrict.districtName };
            return place;
        }
    }
}
