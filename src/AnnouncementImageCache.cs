/*
 * Maps an image URL to a file in an AnnounceImage folder under the persistent data path and hands
 * loading and saving to ImageCacheMgr; it also offers a call that wipes that folder.
 */
using System.IO;

using UnityEngine;

public class AnnouncementImageCache
{
    static string ImageCacheDirector = Application.persistentDataPath + "/AnnounceImage";

    public static Texture2D getImageFromLocal(string url, int width, int height)
    {
        string url_file = GetFullSaveFilePath(url);
        return ImageCacheMgr.getImageFromLocal(url_file, width, height);
    }

    public static void saveImageToLocal(Texture2D tex, string url)
    {
        string url_file = GetFullSaveFilePath(url);
        ImageCacheMgr.saveImageToLocal(tex, url_file, ImageCacheDirector);
    }

    static string GetFullSaveFilePath(string url)
    {
        // Keeps only the text after the last slash, so "a/b/banner.png" becomes
        // ImageCacheDirector, a separator and "banner.png"; URLs with the same final segment share
        // one cache file.
        url = url.Substring(url.LastIndexOf("/") + 1);
        return ImageCacheDirector + Path.DirectorySeparatorChar + url;
    }

    public static void deleteAnnouncementImageCache()
    {
        if (Directory.Exists(ImageCacheDirector))//判断文件夹是否存在
        {
            // Files are deleted first so that the folder is empty when it is removed.
            string[] files = Directory.GetFiles(ImageCacheDirector);
            foreach (string filePath in files)
            {
                File.Delete(filePath);
            }
            Directory.Delete(ImageCacheDirector);
        }
    }
}
