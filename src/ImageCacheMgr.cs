/*
 * Reads cached image files into textures and writes textures out as PNG files, returning null or
 * doing nothing when the file is missing or an operation throws.
 */
using System;
using System.IO;

using UnityEngine;

public class ImageCacheMgr
{
    public static Texture2D getImageFromLocal(string url, int width, int height)
    {
        string fileName = url;
        if (!File.Exists(fileName))
        {
            return null;
        }

        byte[] bytes = File.ReadAllBytes(fileName);
        // The given size is only the starting size; LoadImage resizes the texture to the decoded
        // image.
        Texture2D tex2d = new Texture2D(width, height, TextureFormat.RGBA32, false);
        try
        {
            tex2d.LoadImage(bytes);
            tex2d.Apply();
        }
        catch (Exception)
        {
            return null;
        }
        return tex2d;
    }

    public static void saveImageToLocal(Texture2D tex, string url, string imageCacheDirector)
    {
        if (tex == null)
        {
            return;
        }
        // Creates the cache folder on the first save.
        if (!Directory.Exists(imageCacheDirector))//判断文件夹是否存在
        {
            Directory.CreateDirectory(imageCacheDirector);//创建文件夹
        }

        byte[] bytes = tex.EncodeToPNG();
        string fileName = url;
        try
        {
            FileStream fs = new FileStream(fileName, FileMode.OpenOrCreate);
            fs.Write(bytes, 0, bytes.Length);
            fs.Close();
            fs.Dispose();
        }
        catch (Exception)
        {
        }
    }
}
