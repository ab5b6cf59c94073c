/*
 * Loads role icons and player avatars as textures and saves avatar photos as PNG files. Avatars
 * are decoded from a file when one exists at the given path and otherwise loaded from Resources.
 */
using UnityEngine;

/// <summary>
/// 图片管理器：角色图在Resources/GameUI/RoleIcon/下；玩家头像是资源路径（系统头像）或本地照片文件
/// </summary>
public class TextrueManager : TSingleton<TextrueManager>
{
    private const string RoleIconPath = "GameUI/RoleIcon/";

    public Texture GetRoleIcon(string icon, bool isBig = false)
    {
        return ResourceTool.LoadObject(RoleIconPath + icon) as Texture;
    }

    /// <summary>
    /// The photo string is tried first as a file path on disk and then as a Resources path, so one
    /// Photo field covers both kinds of avatar.
    /// </summary>
    public Texture GetPlayerIcon(string photo, bool isBig = false)
    {
        //相册或相机的照片保存在persistentDataPath下
        if (FileTool.FileExist(photo))
        {
            byte[] data = FileTool.ReadFile(photo);
            if (data == null)
            {
                return null;
            }
            // LoadImage resizes the texture to the decoded image, so 200x300 is only a starting
            // size.
            Texture2D tex = new Texture2D(200, 300, TextureFormat.RGB24, false);
            tex.LoadImage(data);
            return tex;
        }
        return ResourceTool.LoadObject(photo) as Texture;
    }

    public void SavePlayerIcon(string path, Texture2D tex)
    {
        if (tex == null)
        {
            return;
        }
        // The bytes are always PNG, whatever extension the path has.
        FileTool.WriteFile(path, tex.EncodeToPNG());
    }
}
