/*
 * Caches entity-award prize images in two layers. A lookup first checks the player's in-memory
 * EntityAwardMgr, then falls back to a file in an EntityAward folder under persistent data, and
 * records the texture it read back into that manager. Saving writes the file and updates the same
 * in-memory entry, so later lookups skip the disk. A separate fixed-name file in a LotteryBg
 * folder holds the lottery background image.
 */
using System;
using UnityEngine;
using System.IO;

public class EntityAwardCache
{
    static string ImageCacheDirector = Application.persistentDataPath + "/EntityAward";
    static string ImageLotteryBg = Application.persistentDataPath + "/LotteryBg";
    static string LoadLotteryBg = "lotteryBg";
    /// <summary>
    /// With a player present, a cached texture is returned at once, and whatever the file read
    /// gives is stored for the ID. Without a player nothing is cached, so every call reads the
    /// file. width and height are only passed on to the file read.
    /// </summary>
    public static Texture2D getImageFromLocal(int entityID, int width, int height)
    {
        Texture2D retTex = null;
        PlayerStats player = GameProfile.SharedInstance.Player;
        if (player != null)
        {
            retTex = player.mEntityAwardMgr.GetEntityTex(entityID);
            if (retTex != null)
            {
                return retTex;
            }
        }
        
        {
            string savePath = GetFullSaveFilePath(entityID.ToString());
            retTex = ImageCacheMgr.getImageFromLocal(savePath, width, height);
            if (player != null)
            {
                player.mEntityAwardMgr.AddEntityAward(entityID, retTex);
            }
        }

        return retTex;
    }

    public static void saveImageToLocal(Texture2D tex, int entityID)
    {
        string savePath = GetFullSaveFilePath(entityID.ToString());
        ImageCacheMgr.saveImageToLocal(tex, savePath, ImageCacheDirector);
        PlayerStats player = GameProfile.SharedInstance.Player;
        if (player != null)
        {
            player.mEntityAwardMgr.AddEntityAward(entityID, tex);
        }
    }

    /// <summary>
    /// Keeps only the text after the last '/', so "a/b/12" becomes the directory plus "/12". An ID
    /// string has no slash, so LastIndexOf gives -1 and Substring(0) keeps it whole.
    /// </summary>
    private static string GetFullSaveFilePath(string url)
    {
        url = url.Substring(url.LastIndexOf("/") + 1);
        string fullSavePath = ImageCacheDirector + Path.DirectorySeparatorChar + url;
        return fullSavePath;
    }

    /// <summary>
    /// Deletes each top-level file and then the folder. This Directory.Delete overload is
    /// non-recursive, so it succeeds only when no subfolders remain.
    /// </summary>
    public static void deleteAnnouncementImageCache()
    {
        if (Directory.Exists(ImageCacheDirector))
        {
            string[] files = Directory.GetFiles(ImageCacheDirector);

            foreach (string f in files)
            {
                File.Delete(f);
            }
            Directory.Delete(ImageCacheDirector);
        }
    }

    private static string GetLoadEntityBgFullSaveFilePath(string url)
    {
        url = url.Substring(url.LastIndexOf("/") + 1);
        string fullSavePath = ImageLotteryBg + Path.DirectorySeparatorChar + url;
        return fullSavePath;
    }

    /// <summary>
    /// Always reads the single "lotteryBg" file at 512x398, the same path SaveLotteryBg writes.
    /// </summary>
    public static Texture2D LoadLotteyBg()
    {
        string url = LoadLotteryBg;
        string savePath = GetLoadEntityBgFullSaveFilePath(url);
        Texture2D retTex = ImageCacheMgr.getImageFromLocal(savePath, 512, 398);
        return retTex;
    }

    public static void SaveLotteryBg(Texture2D tex)
    {
        string url = LoadLotteryBg;
        string savePath = GetLoadEntityBgFullSaveFilePath(url);
        ImageCacheMgr.saveImageToLocal(tex, savePath, ImageLotteryBg);
    }
}
