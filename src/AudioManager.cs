using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 음향 매니저
/// </summary>
public class AudioManager : MonoBehaviour
{
    //=================================================
    /// <summary>배경음의 종류</summary>
    public enum BGM { Main_Day, Main_Night, Game_Day, Game_Night, Count, None }
    //=================================================

    [SerializeField]
    AudioSource myAudio;    //배경음을 담당하는 오디오 소스
    [SerializeField]
    Transform storage;      //효과음 보관소
    [System.NonSerialized]
    public float volumeBGM;  //배경음 음량
    [System.NonSerialized]
    public float volumeSE;   //효과음 음량
    [SerializeField]
    List<AudioClip> BGMs;

    private GameObject soundEffect;       //효과음 오브젝트
    private Transform parentActive;       //사운드 이펙트 오브젝트의 부모인 나

    //<사운드이펙트 이름1, 재생되고 있는 사운드 이펙트의 갯수> (Sorted 자동 정렬)
    private SortedDictionary<string, int> effectCounts = new SortedDictionary<string, int>();
    //<사운드이펙트 이름1, 해당 이펙트의 AudioClip>
    private SortedDictionary<string, AudioClip> effectSoundList = new SortedDictionary<string, AudioClip>();


    /// <summary> 음향매니저의 초기상태 설정 </summary>
    public void InitAudioManager()
    {
        // Keeps this manager and its pooled effect objects alive across scene loads.
        DontDestroyOnLoad(gameObject);

        save = SaveDataManager.GetInstance;

        parentActive = transform;

        //이펙트상자에 보관중인 이펙트 정보 초기화
        #region ===== 이펙트상자에 보관중인 이펙트 정보 초기화 =====
        AudioClip[] arrySoundEffects = Resources.LoadAll("SoundEffects").Cast<AudioClip>().ToArray();

        // Clip names become dictionary keys, so two clips with the same name in SoundEffects make
        // Add throw. Any name passed to PlaySE later must have an entry here.
        for (int i = 0; i < arrySoundEffects.Length; ++i)
        {
            //이펙트상자에 보관중인 이펙트 초기화
            effectSoundList.Add(arrySoundEffects[i].name, arrySoundEffects[i]);
            //재생중인 이펙트 갯수 초기화
            effectCounts.Add(arrySoundEffects[i].name, 0);
        }

        #endregion

        #region ===== 프리팹을 이용하여 SoundEffect / 스택 생성 =====

        soundEffect = Resources.Load("ONSP_AudioSource") as GameObject;

        //프리팹의 이름 설정
        soundEffect.name = "SoundEffect";

        // Pre-fills the pool with 20 effects. PlaySE adds more when the stack is empty, and the
        // shown code never destroys them.
        for (int i = 0; i < 20; ++i)
        {
            CreateEffect();
        }
        #endregion //<-- #프리팹을 이용하여 SoundEffect 생성 #

        SetVolume();

    }

    /// <summary> 이펙트 생성후 초기화 </summary>
    void CreateEffect()
    {
        //SoundEffect생성
        var effect = Instantiate(soundEffect, storage).GetComponent<SoundEffect>();

        //초기화 + 사운드 재생이 끝났을 때 호출할 함수 등록
        effect.Init(parentActive, storage, EndedSound);  //사운드 이펙트 오브젝트의 부모는 비활성 상태

        //생성한 SoundEffect를 Stack에 추가
        soundEffects.Push(effect);
    }

    /// <summary> 사운드 이펙트가 재생이 끝났을 때 호출하는 함수 </summary>
    void EndedSound(SoundEffect effect)
    {
        //끝난 효과음의 개수를 하나 감소시키고
        effectCounts[effect.audioName]--;

        //스택에 효과음을 돌려준다.
        soundEffects.Push(effect);
    }

    private Stack<SoundEffect> soundEffects = new Stack<SoundEffect>();  //효과음저장 배열
    AudioManager.BGM thisBGM = AudioManager.BGM.None;

    #region ===== SE 사운드를 재생하는 함수 =====

    /// <summary>사운드이펙트를 재생합니다.
    /// <para>오디오 클립, 위치, 피치</para>
    /// </summary>
    void PlaySE(AudioClip clip, Vector3 pos, float pitch = 1.0f)
    {
        //스택에 있는 Sound Effect 갯수 체크
        if (soundEffects.Count <= 0)
        {
            //스택이 비엇다면 새로 하나 만들어 넣어준다.
            CreateEffect();
        }

        //스택의 첫 번째 효과음 객체를 불러옴. 그리고 사운드 재생 요청.
        soundEffects.Pop().Play(clip, pos, volumeSE, pitch);
    }


    /// <summary> [해당 위치에서] / [정한 피치(톤)] 로 / [이펙트를 재생]합니다. </summary>
    public void PlaySE(string effectName, Vector3 pos, float pitch = 1.0f)
    {
        // Only the crash sounds are capped. A name not loaded from SoundEffects throws
        // KeyNotFoundException on the count lookup.
        switch (effectName)
        {
            case "Crash_000":
                // Returns only when more than 10 are already playing, so up to 11 copies of this
                // clip can overlap.
                if (effectCounts[effectName] > 10) return;
                break;
            case "Crash_001":
                if (effectCounts[effectName] > 10) return;
                break;
            default:
                break;
        }

        //사운드 이펙트의 갯수 추가
        effectCounts[effectName]++;

        //사운드 재생 요청
        PlaySE(effectSoundList[effectName], pos, pitch);
    }
    #endregion


    //배경음 재생 (반복?)
    public void PlayBGM(BGM type, bool loopPlay = true)
    {
        // Asking for the BGM already set does nothing. Otherwise any running fade, including
        // FadeOutBGM, is stopped before the new one starts.
        if (!type.Equals(thisBGM))
        {
            StopAllCoroutines();
            thisBGM = type;
            StartCoroutine(_PlayBGM(loopPlay));
        }
    }

    //배경음 재생 (반복 + 강제)
    public void PlayBGMCompulsion(BGM type, bool loopPlay = true)
    {
        // Restarts even when the same BGM is already set.
        StopAllCoroutines();
        thisBGM = type;
        StartCoroutine(_PlayBGM(loopPlay));
    }

    //현재 배경음 페이드 아웃
    public void FadeOutBGM()
    {
        // Leaves thisBGM unchanged, so a later PlayBGM with the same type is ignored.
        // PlayBGMCompulsion still restarts it.
        StopAllCoroutines();
        StartCoroutine("FadeOutBGMProcess");
    }

    public void SetPitch(float pitch)
    {
        myAudio.pitch = pitch;
    }


    public void ChangeVolume(bool isBGM, bool isUp)
    {
        // Steps by 0.1 and clamps to 0..1, e.g. 0.95 up gives 1.0.
        float volume = (isBGM ? volumeBGM : volumeSE) + (isUp ? + 0.1f : - 0.1f);
        volume = Mathf.Clamp(volume, 0, 1);
        
        if (isBGM)          { volumeBGM = volume; }
        else                { volumeSE = volume;  }

        save.SetData(Quadavik.SaveSystem.SystemData.DATATYPE.Option, (isBGM) ? Quadavik.SaveSystem.SystemData.OPTION.BGM : Quadavik.SaveSystem.SystemData.OPTION.SE, volume);

        // Applies the BGM volume immediately. The SE volume only reaches effects started
        // afterwards, because it is passed at Play.
        myAudio.volume = volumeBGM;
    }

    SaveDataManager save;

    /// <summary>
    /// Needs save to be set, so it is only called after InitAudioManager has fetched it.
    /// </summary>
    void SetVolume()
    {
        volumeBGM = save.GetDataToValue<float>(Quadavik.SaveSystem.SystemData.DATATYPE.Option, Quadavik.SaveSystem.SystemData.OPTION.BGM);
        volumeSE  = save.GetDataToValue<float>(Quadavik.SaveSystem.SystemData.DATATYPE.Option, Quadavik.SaveSystem.SystemData.OPTION.SE);

        //볼륨 조절
        myAudio.volume = volumeBGM;
    }

    IEnumerator _PlayBGM(bool playLoop)
    {
        yield return null;

        // The volume is captured here, so a ChangeVolume during the fade is overwritten at the
        // end.
        float maxVolume = volumeBGM;        //최대볼륨
        float fadeVolume = maxVolume;

        //배경음이 재생중이라면
        if (myAudio.isPlaying == true)
        {
            // Fades out at 1 per second, e.g. volume 0.6 reaches 0 in about 0.6 s.
            while (true)
            {
                //음량을 낮춘다.
                fadeVolume -= 1.0f * Time.deltaTime;
                myAudio.volume = fadeVolume;

                if (fadeVolume <= 0.0f)
                {
                    fadeVolume = 0.0f;
                    break;
                }

                yield return null;
            }

            myAudio.volume = fadeVolume;
            myAudio.Stop();

            yield return null;
        }

        // The enum value indexes BGMs, so the list order must match the enum. None and Count fall
        // outside it.
        myAudio.clip = BGMs[(int)thisBGM];
        myAudio.loop = playLoop;
        myAudio.Play();

        // Fades in from 0 after a fade-out. If nothing was playing, fadeVolume already equals
        // maxVolume, so the loop exits on its first pass and there is no fade.
        while (true)
        {
            //음량을 올린다.
            fadeVolume += 1.0f * Time.deltaTime;
            myAudio.volume = fadeVolume;

            if (fadeVolume >= maxVolume)
            {
                break;
            }
            yield return null;
        }
        myAudio.volume = maxVolume;
    }

    private enum Fade { In, Out }


    IEnumerator FadeOutBGMProcess()
    {
        float maxVolume = volumeBGM;        //최대볼륨
        float fadeVolume = maxVolume;

        //배경음이 재생중이라면
        if (myAudio.isPlaying == true)
        {
            while (true)
            {
                //음량을 낮춘다.
                fadeVolume -= 1.0f * Time.deltaTime;
                myAudio.volume = fadeVolume;

                if (fadeVolume <= 0.0f)
                {
                    fadeVolume = 0.0f;
                    break;
                }
                yield return new WaitForSeconds(0.02f);
            }

            myAudio.volume = fadeVolume;
            myAudio.Stop();

            yield return null;
        }
        yield return null;
    }
}
