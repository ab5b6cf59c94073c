using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 图片管理器：角色图在Resources/GameUI/RoleIcon/下；玩家头像是资源路径（系统头像）或本地照片文件
/// </summary>
public class TextrueManager : TSingleton<TextrueManager>
{
    private const string RoleIconPath = "GameUI/RoleIcon/";

    //资源图缓存（找不到的也记下，只打印一次）
    private Dictionary<string, Texture> m_cache = new Dictionary<string, Texture>();

    public Texture GetRoleIcon(string icon, bool isBig = false)
    {
        if (string.IsNullOrEmpty(icon))
        {
            return null;
        }
        return loadRes(RoleIconPath + icon);
    }

    public Texture GetPlayerIcon(string photo, bool isBig = false)
    {
        if (string.IsNullOrEmpty(photo))
        {
            return null;
        }
        //相册或相机的照片保存在persistentDataPath下
        if (FileTool.FileExist(photo))
        {
            byte[] data = FileTool.ReadFile(photo);
            if (data == null)
            {
                return null;
            }
            Texture2D tex = new Texture2D(200, 300, TextureFormat.RGB24, false);
            tex.LoadImage(data);
            return tex;
        }
        return loadRes(photo);
    }

    public void SavePlayerIcon(string path, Texture2D tex)
    {
        if (tex == null)
        {
            return;
        }
        FileTool.CreateDirectory(System.IO.Path.GetDirectoryName(path));
        FileTool.WriteFile(path, tex.EncodeToPNG());
    }

    private Texture loadRes(string path)
    {
        Texture tex;
        if (!m_cache.TryGetValue(path, out tex))
        {
            tex = ResourceTool.LoadObject(path) as Texture;
            m_cache[path] = tex;
        }
        return tex;
    }
}
