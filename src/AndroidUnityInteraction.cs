/*
 * Optionally clears saved preferences, keeps this component across scene loads, and takes the key
 * for the sound bundle from the tag of the assigned object. It then builds a StreamingAssets URL
 * and reads the bundle bytes in a coroutine. The bytes are XORed with that key, loaded as an
 * AssetBundle and handed to the audio manager, after which the "home" scene loads. The key must be
 * in Exchange.soundBundleKey before Decryption runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AndroidUnityInteraction : MonoBehaviour
{
    private void Start()
    {
        if (this.isDeleteData)
        {
            PlayerPrefs.DeleteAll();
        }
        UnityEngine.Object.DontDestroyOnLoad(this);
        // Must come before loadSoundCommon, because Decryption reads this key once the download
        // finishes.
        Exchange.soundBundleKey = this.go.tag;
        this.loadSoundCommon();
    }

    public void loadSoundCommon()
    {
        string url;
        if (Application.systemLanguage.Equals(SystemLanguage.Chinese) || Application.systemLanguage.Equals(SystemLanguage.ChineseSimplified) || Application.systemLanguage.Equals(SystemLanguage.ChineseTraditional))
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
            {
                url = Application.streamingAssetsPath + "/sytatraFiles/soundCommonB.sytatra";
            }
            else
            {
                url = "file://" + Application.streamingAssetsPath + "/sytatraFiles/soundCommonB.sytatra";
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            url = Application.streamingAssetsPath + "/sytatraFiles/soundCommonB.sytatra";
        }
        else
        {
            url = "file://" + Application.streamingAssetsPath + "/sytatraFiles/soundCommonB.sytatra";
        }
        base.StartCoroutine(this.LoadSoundBytes(url));
    }

    private IEnumerator LoadSoundBytes(string path)
    {
        WWW bundle = new WWW(path);
        while (!bundle.isDone)
        {
            yield return bundle;
        }
        byte[] data = bundle.bytes;
        bundle.Dispose();
        byte[] decryptedData = this.Decryption(data);
        this.LoadSoundAsset(decryptedData);
    }

    private void LoadSoundAsset(byte[] decryptedData)
    {
        AssetBundle bundle = AssetBundle.LoadFromMemory(decryptedData);
        AudioManagerScript.getInstance().setEffectCommon(bundle);
        // Unload(false) releases the bundle but keeps the clips already loaded into ItselfAudio by
        // setEffectCommon.
        bundle.Unload(false);
        Resources.UnloadUnusedAssets();
        Application.LoadLevel("home");
    }

    private byte[] Decryption(byte[] data)
    {
        // Works on a copy, so the downloaded array is left unchanged.
        byte[] aryResult = new byte[data.Length];
        for (int i = 0; i < data.Length; i++)
        {
            aryResult[i] = data[i];
        }
        this.packXor(aryResult, aryResult.Length, Exchange.soundBundleKey);
        return aryResult;
    }

    private void packXor(byte[] _data, int _len, string _key)
    {
        int xorCount = 0;
        for (int i = 0; i < _len; i++)
        {
            if (xorCount >= _key.Length)
            {
                xorCount = 0;
            }
            // The key repeats over the data. With a three-character key, index 3 is XORed with the
            // first character again. The cast keeps only the low eight bits of each char.
            _data[i] ^= (byte)_key[xorCount++];
        }
    }

    public bool isDeleteData;

    public GameObject go;

    private GameObject payCallBackGO;

    private string payCallBackName;
}
