// Test helper: each test starts the game from the example host's start scene, with its own
// persistent data folder, TIME_SERVER=127.0.0.1 and the time server stand-in running.
using System;
using System.IO;
using System.Linq;
using Assets.Scripts.GameFrame.GameData;
using Assets.Scripts.GameFrame.GameUI;
using Assets.Scripts.GameFrame.InfoManager;
using TimeServerStandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string DataPath;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("TIME_SERVER", "127.0.0.1");
        Environment.SetEnvironmentVariable("ALBUM_PHOTO", null);
        DataPath = Directory.CreateTempSubdirectory("werewolf-").FullName;
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
        DaytimeServer.Start();
        Restart();
    }

    /// <summary>
    /// Closes the game and starts it again on the same saved data.
    /// </summary>
    protected void Restart()
    {
        EngineHost.Reset();
        TSingleton<UIPanelManager>.DestroyInstance();
        TSingleton<UILogicEventListener>.DestroyInstance();
        TSingleton<GameDataManager>.DestroyInstance();
        TSingleton<AudioManager>.DestroyInstance();
        TSingleton<TextrueManager>.DestroyInstance();
        TSingleton<LuckInfoManager>.DestroyInstance();
        TSingleton<LogicTestInfoManager>.DestroyInstance();
        TSingleton<ModeConfigInfoManager>.DestroyInstance();
        TSingleton<RoleCardInfoManager>.DestroyInstance();
        TSingleton<PlayerLibraryInfoManager>.DestroyInstance();
        NativeHelp.OnNoAdAction = NativeHelp.OnReceiveAdAction = NativeHelp.OnCloseAdAction = null;
        NativeHelp.OnGetPhoto = null;
        DownLoadTool.isGetTime = false;
        GameSetting.CurSureTime = default(DateTime);
        Host.BuildStartScene();
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Host.Run(command);
        }
    }

    protected static string Screen()
    {
        return Host.Screen();
    }

    /// <summary>
    /// The text shown at PATH, or null when nothing is shown there.
    /// </summary>
    protected static string Shown(string path)
    {
        GameObject obj = Host.Find(path);
        if (obj == null || !obj.activeInHierarchy)
        {
            return null;
        }
        Text text = obj.GetComponents<Text>().FirstOrDefault();
        return text == null ? "" : text.text;
    }

    protected static T Panel<T>() where T : UIBasePanel
    {
        return TSingleton<UIPanelManager>.Instance.GetPanel<T>();
    }

    public void Dispose()
    {
        EngineHost.Reset();
        try
        {
            Directory.Delete(DataPath, true);
        }
        catch (IOException)
        {
        }
    }
}
