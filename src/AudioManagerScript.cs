/*
 * Gives one shared wrapper around the ItselfAudio component on the object tagged "audio". The
 * instance is built by the static field initializer, so that object must already exist when the
 * class is first used. Most play methods forward only while Exchange.isEffect is set, and
 * background music depends on Exchange.isBGSound. setListener, setEffectCommon, muteEffect and
 * stopHaha forward whatever the flags are, so loading clips and stopping sounds still work with
 * effects switched off.
 */
using UnityEngine;

public class AudioManagerScript
{
    /// <summary>
    /// If no active object has the "audio" tag, FindGameObjectWithTag returns null and the
    /// GetComponent call throws.
    /// </summary>
    private AudioManagerScript()
    {
        this.mainAudioScript = GameObject.FindGameObjectWithTag("audio").GetComponent<ItselfAudio>();
    }

    public static AudioManagerScript getInstance()
    {
        return AudioManagerScript.am;
    }

    public void setListener(bool b)
    {
        this.mainAudioScript.setListener(b);
    }

    /// <summary>
    /// With background sound turned off, it still calls receiveBG, passing false. That stops music
    /// already playing instead of leaving it running.
    /// </summary>
    public void setBGmusic(bool b, string t)
    {
        if (Exchange.isBGSound)
        {
            this.mainAudioScript.receiveBG(b, t);
            return;
        }
        this.mainAudioScript.receiveBG(false, t);
    }

    public void playButton(string t)
    {
        if (Exchange.isEffect)
        {
            this.mainAudioScript.receiveButton(t);
        }
    }

    /// <summary>
    /// Same as playButton("nor"), the only type that receiveButton plays.
    /// </summary>
    public void playButton()
    {
        if (Exchange.isEffect)
        {
            this.mainAudioScript.receiveButton("nor");
        }
    }

    public void playOMAButton()
    {
        if (Exchange.isEffect)
        {
            this.mainAudioScript.playOMAButton();
        }
    }

    public void playFindButton()
    {
        if (Exchange.isEffect)
        {
            this.mainAudioScript.playFindButton();
        }
    }

    public void playOMAMapButton()
    {
        if (Exchange.isEffect)
        {
            this.mainAudioScript.playOMAMapButton();
        }
    }

    public void playHome()
    {
        if (Exchange.isEffect)
        {
            this.mainAudioScript.playHome();
        }
    }

    public void playDown()
    {
        if (Exchange.isEffect)
        {
            this.mainAudioScript.playDown();
        }
    }

    public void playHold()
    {
        if (Exchange.isEffect)
        {
            this.mainAudioScript.playHold();
        }
    }

    public void playGrab()
    {
        if (Exchange.isEffect)
        {
            this.mainAudioScript.playGrab();
        }
    }

    public void playSuccess()
    {
        if (Exchange.isEffect)
        {
            this.mainAudioScript.playSuccess();
        }
    }

    public void playMenu()
    {
        if (Exchange.isEffect)
        {
            this.mainAudioScript.playMenu();
        }
    }

    public void playPut()
    {
        if (Exchange.isEffect)
        {
            this.mainAudioScript.playPut();
        }
    }

    public void playRight()
    {
        if (Exchange.isEffect)
        {
            this.mainAudioScript.playRight();
        }
    }

    /// <summary>
    /// i is 1-based and passed through unchanged. ItselfAudio reads animals[i - 1], so 1 plays the
    /// first clip.
    /// </summary>
    public void playAnimal(int i)
    {
        if (Exchange.isEffect)
        {
            this.mainAudioScript.playAnimal(i);
        }
    }

    public void playLvdai(bool isHold)
    {
        if (Exchange.isEffect)
        {
            this.mainAudioScript.playLvdai(isHold);
        }
    }

    public void setEffectCommon(AssetBundle bundle)
    {
        this.mainAudioScript.setEffectCommon(bundle);
    }

    /// <summary>
    /// Also 1-based. Values 1 to 11 match the slots that setEffectCommon fills.
    /// </summary>
    public void playEffect(int i)
    {
        if (Exchange.isEffect)
        {
            this.mainAudioScript.playEffect(i);
        }
    }

    public void muteEffect()
    {
        this.mainAudioScript.muteEffect();
    }

    public void playHaha()
    {
        if (Exchange.isEffect)
        {
            this.mainAudioScript.playHaha();
        }
    }

    public void stopHaha()
    {
        this.mainAudioScript.stopHaha();
    }

    public int num;

    public ItselfAudio mainAudioScript;

    /// <summary>
    /// Created once when the type is initialised. getInstance always returns this same object.
    /// </summary>
    private static AudioManagerScript am = new AudioManagerScript();
}
