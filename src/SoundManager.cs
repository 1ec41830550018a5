/*
 * Plays sound effects by name through one shared instance, and drives a second source over an
 * indexed clip list. Awake publishes the instance; Start fills the name lookup, so Play finds
 * nothing before Start runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager _instance;
    public AudioClip[] audioClipArray;
    public AudioSource audioSource;

    private Dictionary<string, AudioClip> audioDict = new Dictionary<string, AudioClip>();
    public bool isQuiet;

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        foreach (var item in audioClipArray)
        {
            // Add throws on a duplicate clip name, ending the loop early.
            audioDict.Add(item.name, item);
        }
    }

    public void Play(string audioName,string D="2D") {
        //2D：就是播放一下 3D:则会走远减弱 
        if (isQuiet == true) {
            return;
        }
        AudioClip audioClip;
        if (audioDict.TryGetValue(audioName, out audioClip))
        {
            // Any value other than "2D" takes the positional branch.
            if (D == "2D")
            {
              audioSource.PlayOneShot(audioClip);
              audioSource.spatialBlend = 0.0f;
            }
            else{
                AudioSource.PlayClipAtPoint(audioClip,transform.position);
            }
        }
    }

    public AudioClip[] FuChuAudio;//替身播放的音频
    public AudioSource FCAudio;//音源设置

    public void playAudio(int i)
    {
        FCAudio.clip = FuChuAudio[i];//将下标为i的数组元素赋值给audio的clip属性
        FCAudio.Play();//播放音频
    }
    public void StopplayAll()
    {
        // Every pass stops the same source, leaving its clip set to the last element.
        for (int i = 0; i < FuChuAudio.Length; i++)
        {
            FCAudio.clip = FuChuAudio[i];
            FCAudio.Stop();
        }
    }
    public void StopplayOne()
    {

        FCAudio.Stop();
    }
    public void playLoop(int i)
    {
        FCAudio.clip = FuChuAudio[i];
        // Nothing resets loop, so later playAudio calls also repeat.
        FCAudio.loop = true;
        FCAudio.Play();//循环播放音频
    }
}
