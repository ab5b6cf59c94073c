/*
 * Reads JSON into objects with JsonUtility and writes objects back as JSON files. A missing
 * resource, an empty or missing save file, or a null parse result each give a new default T.
 */
using UnityEngine;

/// <summary>
/// 数据读写：配置从Resources的json文本读，玩家数据存为persistentDataPath下的json文件
/// </summary>
public class JsonInfoTool
{
    public static T LoadRes<T>(string resPath) where T : class, new()
    {
        TextAsset text = ResourceTool.LoadTextAsset(resPath);
        return text == null ? new T() : fromJson<T>(text.text);
    }

    public static T LoadSave<T>(string fileName) where T : class, new()
    {
        // Save files sit directly under persistentDataPath, so "ModeConfig.json" becomes
        // persistentDataPath + "/ModeConfig.json".
        string path = Application.persistentDataPath + "/" + fileName;
        string json = FileTool.ReadStringFile(path);
        return string.IsNullOrEmpty(json) ? new T() : fromJson<T>(json);
    }

    public static bool Save(string fileName, object data)
    {
        return FileTool.WriteFile(Application.persistentDataPath + "/" + fileName, JsonUtility.ToJson(data));
    }

    private static T fromJson<T>(string json) where T : class, new()
    {
        T data = JsonUtility.FromJson<T>(json);
        return data ?? new T();
    }
}
