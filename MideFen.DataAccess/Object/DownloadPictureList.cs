/*
 * Describes one picture to download by path, file name, type id and part code, all kept as
 * strings.
 */
using System;

namespace MideFen.DataAccess.Object
{
    public class DownloadPictureList
    {
        public string PicturePath { get; set; }
        public string PictureName { get; set; }
        public string PictureTypeId { get; set; }
        public string PicturePartCode { get; set; }
    }
}
