using System;
using System.IO;

namespace MideFen.Library.Upload
{
    public static class UploadImage
    {
        /// <summary>
        /// Writes the image to rootPath/subFolder/taskId/{pictureTypeId}_{guid}.jpg and returns
        /// its path relative to rootPath ("subFolder/taskId/file"), as pictures are read back
        /// with rootPath + "/" + path.
        /// </summary>
        public static string Upload(byte[] bytes, string taskId, string pictureTypeId, string rootPath, string subFolder)
        {
            string path = Path.Combine(subFolder, taskId, pictureTypeId + "_" + Guid.NewGuid().ToString("N") + ".jpg").Replace('\\', '/');
            string fullPath = Path.Combine(rootPath, path);
            Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
            File.WriteAllBytes(fullPath, bytes);
            return path;
        }
    }
}
