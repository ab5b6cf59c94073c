/*
 * Static wrappers over System.IO for local files: existence checks, creating and deleting
 * directories and files, and reading and writing bytes or text. Failures are not thrown; each
 * method logs the exception message with Debug.LogError and returns false or null. Create and
 * delete treat an already existing or already missing target as success, so they can be called
 * repeatedly. GetStringMd5 turns a string into an MD5 hex digest.
 */
using UnityEngine;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// 本地文件管理器
/// </summary>
public class FileTool
{

    /// <summary>
    /// 文件是否存在
    /// </summary>
    /// <param name="filePath"></param>
    /// <returns></returns>
    public static bool FileExist(string filePath)
    {
        return File.Exists(filePath);
    }

    /// <summary>
    /// 目录是否存在
    /// </summary>
    /// <param name="directory"></param>
    /// <returns></returns>
    public static bool DirectoryExist(string directory)
    {
        return Directory.Exists(directory);
    }

    /// <summary>
    /// 创建目录
    /// </summary>
    /// <param name="directory"></param>
    /// <returns></returns>
    public static bool CreateDirectory(string directory)
    {
        // An existing directory returns true without being touched; Directory.CreateDirectory also
        // creates any missing parent directories.
        if (DirectoryExist(directory))
        {
            return true;
        }
        try
        {
            Directory.CreateDirectory(directory);
            return true;
        }
        catch (Exception exception)
        {
            Debug.LogError("Create Directory " + directory + " Fail!Exception = " + exception.Message);
            return false;
        }
    }

    /// <summary>
    /// 删除目录
    /// </summary>
    /// <param name="directory"></param>
    /// <returns></returns>
    public static bool DeleteDirectory(string directory)
    {
        if (!DirectoryExist(directory))
        {
            return true;
        }
        try
        {
            // The non-recursive Directory.Delete throws on a directory that still has contents, so
            // a non-empty directory is logged and reported as false.
            Directory.Delete(directory);
            return true;
        }
        catch (Exception exception)
        {
            Debug.LogError("Delete Directory " + directory + " Fail!Exception = " + exception.Message);
            return false;
        }
    }

    /// <summary>
    /// 删除文件
    /// </summary>
    /// <param name="filePath"></param>
    /// <returns></returns>
    public static bool DeleteFile(string filePath)
    {
        // A file that is already gone counts as deleted and returns true.
        if (!FileExist(filePath))
        {
            return true;
        }
        try
        {
            File.Delete(filePath);
            return true;
        }
        catch (Exception exception)
        {
            Debug.LogError("Delete File " + filePath + " Fail!Exception = " + exception.Message);
            return false;
        }
    }


    /// <summary>
    /// 读取文件(二进制)
    /// </summary>
    /// <param name="filePath"></param>
    /// <returns></returns>
    public static byte[] ReadFile(string filePath)
    {
        // Null means either a missing file or a failed read; an empty existing file gives an empty
        // array, not null.
        if (!FileExist(filePath))
        {
            return null;
        }

        try
        {
            byte[] data = File.ReadAllBytes(filePath);
            return data;
        }
        catch (Exception exception)
        {
            Debug.LogError("Read File " + filePath + " Fail!Exception = " + exception.Message);
            return null;
        }
    }
    /// <summary>
    /// 读取文件(字符串)
    /// </summary>
    /// <param name="filePath"></param>
    /// <returns></returns>
    public static string ReadStringFile(string filePath)
    {
        // Same null rules as ReadFile; File.ReadAllText detects a byte order mark and otherwise
        // reads UTF-8.
        if (!FileExist(filePath))
        {
            return null;
        }

        try
        {
            string data = File.ReadAllText(filePath);
            return data;
        }
        catch (Exception exception)
        {
            Debug.LogError("Read File " + filePath + " Fail!Exception = " + exception.Message);
            return null;
        }
    }

    /// <summary>
    /// 写文件(二进制)
    /// </summary>
    /// <param name="filePath"></param>
    /// <param name="data"></param>
    /// <returns></returns>
    public static bool WriteFile(string filePath, byte[] data)
    {
        try
        {
            // Creates or overwrites the file, but the parent directory must already exist (see
            // CreateDirectory), or the write fails and false is returned.
            File.WriteAllBytes(filePath, data);
            return true;
        }
        catch (Exception exception)
        {
            Debug.LogError("Write File " + filePath + " Fail!Exception = " + exception.Message);
            return false;
        }
    }
    /// <summary>
    /// 写文件(字符串)
    /// </summary>
    /// <param name="filePath"></param>
    /// <param name="data"></param>
    /// <returns></returns>
    public static bool WriteFile(string filePath, string data)
    {
        try
        {
            // Overwrites any existing file and writes UTF-8 without a byte order mark.
            File.WriteAllText(filePath, data);
            return true;
        }
        catch (Exception exception)
        {
            Debug.LogError("Write File " + filePath + " Fail!Exception = " + exception.Message);
            return false;
        }
    }

    /// <summary>
    /// md5编码
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string GetStringMd5(string str)
    {
        MD5 md5 = new MD5CryptoServiceProvider();
        // The UTF-8 bytes are hashed to 16 bytes; BitConverter writes them as uppercase pairs
        // joined by dashes, and removing the dashes leaves a 32-character uppercase hex string.
        return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(str))).Replace("-", string.Empty);
    }
    /// <summary>
    /// AES加密
    /// </summary>
    /// <returns></returns>
    public static byte[] AESEncrypt(byte[] rawBytes, string Key)
    {
        return rawBytes;
    }

    /// <summary>
    /// AES解密
    /// </summary>
    /// <param name="rawBytes"></param>
    /// <param name="Key"></param>
    /// <returns></returns>
    public static byte[] AESDecrypt(byte[] rawBytes, string Key)
    {
        return rawBytes;
    }
}
