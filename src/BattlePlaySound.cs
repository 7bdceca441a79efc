/*
 * Plays a named sound effect or voice through SoundModule, and passes along a label built from the
 * object's name and the clips playing on Animator layer 0. Voice names may list several choices,
 * of which one is picked at random.
 */
using UnityEngine;

public class BattlePlaySound : MonoBehaviour {

    /// <summary>
    /// 播放指定名字的音效，沒有的話則不播
    /// </summary>
    void PlaySound(string iSoundName)
    {
        // Without a SoundModule instance both methods return quietly; an empty name is logged as
        // an error instead.
        if (Singleton<SoundModule>.Ins == null)
        {
            return;
        }

        if (string.IsNullOrEmpty(iSoundName))
        {
            Debug.LogError(gameObject.name + "該物件上的音效播放為空~!! 請檢察");
            return;
        }

        // Builds a label such as "GameObjName =Hero,  Animation Name=Attack,", which needs an
        // Animator on the same object.
        string str = "GameObjName ="+name + ",  Animation Name=";
        var transform = GetComponent<Animator>();
        var list = transform.GetCurrentAnimatorClipInfo(0);
       foreach (var clipInfo in list)
       {
       str+= clipInfo.clip.name+",";
       }

        Singleton<SoundModule>.Ins.PlaySE(iSoundName, str);
    }

    /// <summary>
    /// 播放指定名字的音效，沒有的話則不播
    /// </summary>
    void PlayVoice(string iVoiceName)
    {
        if (Singleton<SoundModule>.Ins == null)
        {
            return;
        }

        if (string.IsNullOrEmpty(iVoiceName))
        {
            Debug.LogError(gameObject.name + "該物件上的音效播放為空~!! 請檢察");
            return;
        }

        string playVoiceName = string.Empty;
        // Choices are separated by '$'. Random.Range excludes its upper bound, so for "a$b$c"
        // indexes 0 to 2 are equally likely.
        string[] voiceListStr = iVoiceName.Split('$');
        if (voiceListStr.Length > 1)
        {
            int ranVoiceNum = UnityEngine.Random.Range(0, voiceListStr.Length);
            playVoiceName = voiceListStr[ranVoiceNum];
        }
        else
        {
            playVoiceName = iVoiceName;
        }


        string str = "GameObjName =" + name + ",  Animation Name=";
        var transform = GetComponent<Animator>();
        var list = transform.GetCurrentAnimatorClipInfo(0);
        foreach (var clipInfo in list)
        {
            str += clipInfo.clip.name + ",";
        }

        Singleton<SoundModule>.Ins.PlayVoice(playVoiceName, str);
    }
}
