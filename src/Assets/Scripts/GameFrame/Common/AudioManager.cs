/*
 * Creates two AudioSources on one object that survives scene loads: source 0 loops background
 * music and source 1 plays one sound or voice clip at a time. Both play methods build a Resources
 * path from a folder prefix and a name. If the clip fails to load, the method returns and leaves
 * the source as it was.
 */
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// 音频类型，名字即背景音乐资源名
/// </summary>
public enum AudioType
{
    Audio_BackGround,
}

/// <summary>
/// 声音管理器：m_source[0]播放音乐（循环），m_source[1]播放音效和语音
/// 音乐在Resources/Audio/Music/下，音效在Resources/Audio/Sound/下
/// </summary>
public class AudioManager : TSingleton<AudioManager>
{
    private const string MusicPath = "Audio/Music/";
    private const string SoundPath = "Audio/Sound/";

    private GameObject m_root;
    public AudioSource[] m_source;

    protected override void Init()
    {
        m_root = new GameObject("AudioManager");
        // Keeping the root across scene loads keeps both sources, and any music on source 0, alive
        // when a new scene such as the hall loads.
        Object.DontDestroyOnLoad(m_root);
        m_source = new AudioSource[2];
        m_source[0] = m_root.AddComponent<AudioSource>();
        // Only the music source loops; source 1 plays each clip once.
        m_source[0].loop = true;
        m_source[1] = m_root.AddComponent<AudioSource>();
    }

    protected override void UnInit()
    {
        if (m_root != null)
        {
            Object.Destroy(m_root);
        }
    }

    public void PlayMusic(string name)
    {
        AudioClip clip = ResourceTool.LoadAudio(MusicPath + name);
        if (clip == null)
        {
            return;
        }
        m_source[0].clip = clip;
        m_source[0].Play();
    }

    public void PlayMusic(AudioType type)
    {
        // The enum name is the clip name, so Audio_BackGround loads
        // "Audio/Music/Audio_BackGround".
        PlayMusic(type.ToString());
    }

    public void PlaySound(string name)
    {
        //按钮没有配置音效时不播放
        if (string.IsNullOrEmpty(name))
        {
            return;
        }
        AudioClip clip = ResourceTool.LoadAudio(SoundPath + name);
        if (clip == null)
        {
            return;
        }
        // Source 1 holds one clip, so a new sound replaces whichever sound was playing.
        m_source[1].clip = clip;
        m_source[1].Play();
    }

    public bool isPlayering()
    {
        // Reports only the sound and voice source; music on source 0 does not count.
        return m_source[1].isPlaying;
    }

    public void StopSound()
    {
        m_source[1].Stop();
    }
}
