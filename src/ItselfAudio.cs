/*
 * Keeps one audio object alive across scenes. Background music plays on m_AudioBG, chosen by a
 * type string. Indexed animal and effect clips share m_AudioEffect, and each play stops the clip
 * before it. One-shot UI sounds each get a temporary AudioSource, added to the object and
 * destroyed by waitToDestroy after the clip length. The indexed arrays are filled from an
 * AssetBundle by setEffectCommon, so playAnimal and playEffect depend on that call. The "haha"
 * sequence uses DOTween tweens on the transform's Z scale only as timers, passing control between
 * playHaha and hahaLoop until stopHaha kills them.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class ItselfAudio : MonoBehaviour
{
    private void Awake()
    {
        UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
    }

    private void Start()
    {
    }

    public void setListener(bool b)
    {
        base.GetComponent<AudioListener>().enabled = b;
    }

    /// <summary>
    /// The type is stored even when stopping. Any type other than "map" or "game" selects the home
    /// clip. If music is already playing, the source restarts only when the clip differs, so
    /// repeating the same type keeps playback running.
    /// </summary>
    public void receiveBG(bool b, string t)
    {
        this.bgType = t;
        if (b)
        {
            if (!this.m_AudioBG.isPlaying)
            {
                if (this.bgType.Equals("map"))
                {
                    this.m_AudioBG.clip = this.acBGMap;
                }
                else if (this.bgType.Equals("game"))
                {
                    this.m_AudioBG.clip = this.acBGGame;
                }
                else
                {
                    this.m_AudioBG.clip = this.acBGHome;
                }
                this.m_AudioBG.Play();
            }
            else if (this.bgType.Equals("map"))
            {
                if (this.m_AudioBG.clip != this.acBGMap)
                {
                    this.m_AudioBG.Stop();
                    this.m_AudioBG.clip = this.acBGMap;
                    this.m_AudioBG.Play();
                }
            }
            else if (this.bgType.Equals("game"))
            {
                if (this.m_AudioBG.clip != this.acBGGame)
                {
                    this.m_AudioBG.Stop();
                    this.m_AudioBG.clip = this.acBGGame;
                    this.m_AudioBG.Play();
                }
            }
            else if (this.m_AudioBG.clip != this.acBGHome)
            {
                this.m_AudioBG.Stop();
                this.m_AudioBG.clip = this.acBGHome;
                this.m_AudioBG.Play();
            }
        }
        else
        {
            this.m_AudioBG.Stop();
        }
    }

    /// <summary>
    /// Only "nor" plays anything; any other string does nothing.
    /// </summary>
    public void receiveButton(string t)
    {
        if (t.Equals("nor"))
        {
            AudioSource audio = base.gameObject.AddComponent<AudioSource>();
            audio.clip = this.acButtonNormal;
            audio.Play();
            base.StartCoroutine(this.waitToDestroy(audio));
        }
    }

    public void playOMAButton()
    {
        AudioSource audio = base.gameObject.AddComponent<AudioSource>();
        audio.clip = this.acOmaButton;
        // A reverbZoneMix of 0 keeps reverb zones from affecting these three button sounds.
        audio.reverbZoneMix = 0f;
        audio.Play();
        base.StartCoroutine(this.waitToDestroy(audio));
    }

    public void playFindButton()
    {
        AudioSource audio = base.gameObject.AddComponent<AudioSource>();
        audio.clip = this.acFindButton;
        audio.reverbZoneMix = 0f;
        audio.Play();
        base.StartCoroutine(this.waitToDestroy(audio));
    }

    public void playOMAMapButton()
    {
        AudioSource audio = base.gameObject.AddComponent<AudioSource>();
        audio.clip = this.acOmaMapButton;
        audio.reverbZoneMix = 0f;
        audio.Play();
        base.StartCoroutine(this.waitToDestroy(audio));
    }

    public void playHome()
    {
        AudioSource audio = base.gameObject.AddComponent<AudioSource>();
        audio.clip = this.acHome;
        audio.Play();
        base.StartCoroutine(this.waitToDestroy(audio));
    }

    /// <summary>
    /// Plays the same clip twice, with the second copy starting 0.25 s later. Its cleanup waits the
    /// clip length plus 0.25 s, so the delayed copy is not destroyed before it ends.
    /// </summary>
    public void playDown()
    {
        AudioSource audio = base.gameObject.AddComponent<AudioSource>();
        AudioSource audio2 = base.gameObject.AddComponent<AudioSource>();
        audio.clip = this.acDown;
        audio.Play();
        base.StartCoroutine(this.waitToDestroy(audio));
        audio2.clip = this.acDown;
        audio2.PlayDelayed(0.25f);
        base.StartCoroutine(this.waitToDestroy(audio2, 0.25f));
    }

    public void playSuccess()
    {
        AudioSource audio = base.gameObject.AddComponent<AudioSource>();
        audio.clip = this.acSuccess;
        audio.Play();
        base.StartCoroutine(this.waitToDestroy(audio));
    }

    public void playMenu()
    {
        AudioSource audio = base.gameObject.AddComponent<AudioSource>();
        audio.clip = this.acMenu;
        audio.Play();
        base.StartCoroutine(this.waitToDestroy(audio));
    }

    public void playPut()
    {
        AudioSource audio = base.gameObject.AddComponent<AudioSource>();
        audio.clip = this.acPut;
        audio.Play();
        base.StartCoroutine(this.waitToDestroy(audio));
    }

    public void playHold()
    {
        AudioSource audio = base.gameObject.AddComponent<AudioSource>();
        audio.clip = this.acHold;
        audio.Play();
        base.StartCoroutine(this.waitToDestroy(audio));
    }

    public void playGrab()
    {
        AudioSource audio = base.gameObject.AddComponent<AudioSource>();
        audio.clip = this.acGrab;
        audio.Play();
        base.StartCoroutine(this.waitToDestroy(audio));
    }

    public void playRight()
    {
        AudioSource audio = base.gameObject.AddComponent<AudioSource>();
        audio.clip = this.acRight;
        audio.Play();
        base.StartCoroutine(this.waitToDestroy(audio));
    }

    /// <summary>
    /// true creates a looping source only when none exists, so repeated holds do not stack copies.
    /// false destroys it, and Unity's null comparison then lets the next hold create a new one.
    /// </summary>
    public void playLvdai(bool isHold)
    {
        if (isHold)
        {
            if (this.m_AudioLvdai == null)
            {
                this.m_AudioLvdai = base.gameObject.AddComponent<AudioSource>();
                this.m_AudioLvdai.clip = this.acLvdai;
                this.m_AudioLvdai.loop = true;
                this.m_AudioLvdai.Play();
                return;
            }
        }
        else if (this.m_AudioLvdai != null)
        {
            UnityEngine.Object.Destroy(this.m_AudioLvdai);
        }
    }

    public void playAnimal(int i)
    {
        this.m_AudioEffect.Stop();
        // 1-based: playAnimal(1) plays animals[0].
        this.m_AudioEffect.clip = this.animals[i - 1];
        this.m_AudioEffect.Play();
    }

    public void playEffect(int i)
    {
        this.m_AudioEffect.Stop();
        this.m_AudioEffect.clip = null;
        this.m_AudioEffect.clip = this.effects[i - 1];
        this.m_AudioEffect.Play();
    }

    public void muteEffect()
    {
        this.m_AudioEffect.Stop();
        this.m_AudioEffect.clip = null;
    }

    /// <summary>
    /// Fills animals[0..22] from assets "item1" to "item23", effects[0..4] from "1" to "5", and
    /// effects[5..10] from "m1" to "m6". For example, k = 6 loads "m1" into effects[5]. The arrays
    /// need at least 23 and 11 slots.
    /// </summary>
    public void setEffectCommon(AssetBundle bundle)
    {
        for (int i = 1; i <= 23; i++)
        {
            this.animals[i - 1] = bundle.LoadAsset("item" + i) as AudioClip;
        }
        for (int j = 1; j <= 5; j++)
        {
            this.effects[j - 1] = bundle.LoadAsset(j.ToString()) as AudioClip;
        }
        for (int k = 6; k <= 11; k++)
        {
            this.effects[k - 1] = bundle.LoadAsset("m" + (k - 5)) as AudioClip;
        }
    }

    /// <summary>
    /// Runs when playHaha's 5-second tween ends. If the effect source is busy, it waits another 5
    /// seconds. Otherwise the count goes up: 1 selects effects[3], 2 selects effects[4], and higher
    /// counts keep the current clip. The clip plays only when effects are enabled, but counting and
    /// timing continue either way. After any count except 2, a tween lasting the clip's length
    /// calls playHaha again. At 2 the chain ends.
    /// </summary>
    public void hahaLoop()
    {
        if (!this.m_AudioEffect.isPlaying)
        {
            this.hahaNum++;
            if (this.hahaNum == 1)
            {
                this.m_AudioEffect.clip = this.effects[3];
            }
            else if (this.hahaNum == 2)
            {
                this.m_AudioEffect.clip = this.effects[4];
            }
            this.m_AudioEffect.loop = false;
            if (Exchange.isEffect)
            {
                this.m_AudioEffect.Play();
            }
            if (this.hahaNum != 2)
            {
                base.transform.DOScaleZ(1f, this.m_AudioEffect.clip.length).OnComplete(delegate
                {
                    this.playHaha();
                });
                return;
            }
        }
        else
        {
            this.playHaha();
        }
    }

    public void playHaha()
    {
        // Killing pending tweens first ensures only one timer chain runs at a time.
        base.transform.DOKill(false);
        // Tweening Z scale to 1 over 5 s serves as a delay. If the scale is already 1, nothing
        // visibly changes.
        base.transform.DOScaleZ(1f, 5f).OnStepComplete(delegate
        {
            this.hahaLoop();
        });
    }

    /// <summary>
    /// Resetting the count makes the next playHaha start again from effects[3]. The clip already
    /// playing on m_AudioEffect is not stopped here.
    /// </summary>
    public void stopHaha()
    {
        base.transform.DOKill(false);
        this.hahaNum = 0;
    }

    /// <summary>
    /// Waits the clip's length, then removes the component. The source must still have its clip
    /// when this starts.
    /// </summary>
    private IEnumerator waitToDestroy(AudioSource au)
    {
        yield return new WaitForSeconds(au.clip.length);
        au.clip = null;
        UnityEngine.Object.Destroy(au);
    }

    private IEnumerator waitToDestroy(AudioSource au, float delay)
    {
        yield return new WaitForSeconds(au.clip.length + delay);
        au.clip = null;
        UnityEngine.Object.Destroy(au);
    }

    public AudioSource m_AudioBG;

    public AudioSource m_AudioEffect;

    public AudioSource m_AudioLvdai;

    public AudioClip acButtonNormal;

    public AudioClip acBGMap;

    public AudioClip acBGGame;

    public AudioClip acBGHome;

    public AudioClip acDown;

    public AudioClip acSuccess;

    public AudioClip acLvdai;

    public AudioClip acHome;

    public AudioClip acMenu;

    public AudioClip acPut;

    public AudioClip acRight;

    public AudioClip acHold;

    public AudioClip acGrab;

    public AudioClip[] effects;

    public AudioClip[] animals;

    /// <summary>
    /// Counts haha steps since the last stopHaha. hahaLoop uses it to pick the clip and end the
    /// chain at 2.
    /// </summary>
    private int hahaNum;

    public AudioClip acOmaButton;

    public AudioClip acFindButton;

    public AudioClip acOmaMapButton;

    /// <summary>
    /// Starts as "map". Only receiveBG changes it.
    /// </summary>
    private string bgType = "map";
}
