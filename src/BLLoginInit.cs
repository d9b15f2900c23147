/*
 * Runs the login scene. It picks the UI asset size, sets the language and image-name suffix, and
 * starts ads. It then waits for a login result before loading the Lobby scene. Awake builds one
 * persistent object that carries the platform components. Start configures everything and
 * registers loginDidFinishCallback with BLDataShare, and OnDestroy removes that registration. The
 * callback either shows an update popup, whose button handlers decide whether the Lobby loads, or
 * loads the Lobby directly through the LoadScene coroutine.
 */
using UnityEngine;
using System.Collections;
using System;

public class BLLoginInit : MonoBehaviour
{
    /// <summary>
    /// Atlas references whose replacement loadAtlas points at the HD or SD atlas, so widgets using
    /// these references draw from whichever set was loaded.
    /// </summary>
    public UIAtlas atlasRefLogin;
    public UIAtlas atlasRef1;
    public UIAtlas atlasRef2;
    public UIAtlas atlasRef3;

    /// <summary>
    /// Font references, redirected to HD or SD fonts the same way as the atlases.
    /// </summary>
    public UIFont GKFontRef;
    public UIFont LVFontRef;
    public UIFont SPFontRef;

    /// <summary>
    /// Sets the replacement of each of the four atlases and three fonts from the matching HD or SD
    /// path under Resources. If a path fails to load, Resources.Load returns null and that
    /// replacement becomes null.
    /// </summary>
    void loadAtlas(bool isHD)
    {
        if (isHD)
        {
            atlasRefLogin.replacement = Resources.Load("AtlasHD/AtlasHDLogin", typeof(UIAtlas)) as UIAtlas;
            atlasRef1.replacement = Resources.Load("AtlasHD/AtlasHD1", typeof(UIAtlas)) as UIAtlas;
            atlasRef2.replacement = Resources.Load("AtlasHD/AtlasHD2", typeof(UIAtlas)) as UIAtlas;
            atlasRef3.replacement = Resources.Load("AtlasHD/AtlasHD3", typeof(UIAtlas)) as UIAtlas;

            GKFontRef.replacement = Resources.Load("Font/GKFontHD", typeof(UIFont)) as UIFont;
            LVFontRef.replacement = Resources.Load("Font/LVFontHD", typeof(UIFont)) as UIFont;
            SPFontRef.replacement = Resources.Load("Font/SPFontHD", typeof(UIFont)) as UIFont;
        }
        else
        {
            atlasRefLogin.replacement = Resources.Load("AtlasSD/AtlasSDLogin", typeof(UIAtlas)) as UIAtlas;
            atlasRef1.replacement = Resources.Load("AtlasSD/AtlasSD1", typeof(UIAtlas)) as UIAtlas;
            atlasRef2.replacement = Resources.Load("AtlasSD/AtlasSD2", typeof(UIAtlas)) as UIAtlas;
            atlasRef3.replacement = Resources.Load("AtlasSD/AtlasSD3", typeof(UIAtlas)) as UIAtlas;

            GKFontRef.replacement = Resources.Load("Font/GKFontSD", typeof(UIFont)) as UIFont;
            LVFontRef.replacement = Resources.Load("Font/LVFontSD", typeof(UIFont)) as UIFont;
            SPFontRef.replacement = Resources.Load("Font/SPFontSD", typeof(UIFont)) as UIFont;
        }
    }
	// Use this for initialization
	void Awake () {
        // The platform components are created only when BLDataShare holds no shared object yet.
        // DontDestroyOnLoad keeps the object across scene loads, so entering this scene again
        // reuses it rather than adding a second set.
        if (null == BLDataShare.Instance.gameObject)
        {
            GameObject shareObject = new GameObject("Share Game object");
            shareObject.AddComponent<DDAD>();
            shareObject.AddComponent<DDIAP>();
            shareObject.AddComponent<DDFacebook>();
            shareObject.AddComponent<DDAplication>();
            shareObject.AddComponent<DDWeixin>();
            shareObject.AddComponent<BLOnKeyDown>();
            BLDataShare.Instance.gameObject = shareObject;
            DontDestroyOnLoad(shareObject);
        }
	}
	
	void Start () {

        // Always loads the SD set here; the HD branch of loadAtlas runs only when it is called
        // with true.
        loadAtlas(false);

        // The suffix is later appended to sprite names, such as the ready view's level title.
        // Chinese gives "_z", Japanese gives "_r", and Korean and every other language get an
        // empty suffix. When Localization.instance is null, the language and suffix are left
        // unchanged.
        if (Localization.instance != null)
        {
            if (Application.systemLanguage.ToString() == "Chinese")
            {
                Localization.instance.currentLanguage = "zh";
                BLDataShare.Instance.suffix = "_z";
            }
            else if (Application.systemLanguage.ToString() == "Japanese")
            {
                Localization.instance.currentLanguage = "ja";
                BLDataShare.Instance.suffix = "_r";
            }
            else if (Application.systemLanguage.ToString() == "Korean")
            {
                Localization.instance.currentLanguage = "ko";
                BLDataShare.Instance.suffix = string.Empty;
            }
            else
            {
                Localization.instance.currentLanguage = "en";
                BLDataShare.Instance.suffix = string.Empty;
            }
        }

        DDAplication.setApplicationBadge(0);

        // GetInt returns 0 for an unset key, so ads load until the no-ad preference is stored as
        // nonzero.
        if (PlayerPrefs.GetInt("PREFS_NO_AD") == 0)
        {
            DDAD.loadAD();
            DDAD.showAD(false);
        }

        // Only registers the callback; this component does not send a login request itself.
        login();
    }

    void login()
    {
        BLDataShare.Instance.registerLoginEvent(loginDidFinishCallback);
    }

	// Update is called once per frame
	void Update () 
    {
	
	}

    void OnDestroy()
    {
        // Removes the callback so BLDataShare does not call into this component after it is
        // destroyed.
        BLDataShare.Instance.unRegisterLoginEvent(loginDidFinishCallback);
    }

    public void loginDidFinishCallback(BLInterface net, BLRcvLogin result)
    {
        // The reminder is scheduled before the status is checked, so it is set on both success and
        // failure; the delay argument is 60*60*24*7 = 604800.
        DDAplication.setLocalNotification(Localization.instance.Get("Long Time No See"), 60 * 60 * 24 * 7, 1, 1);
        
        // check version
        if (result.status == BLStatus.statusSuccess)
        {
            // A needed update returns before LoadScene. The forced path never loads the Lobby, and
            // the optional path loads it from popViewButtonNeedUpdate after the player answers.
            if (result.version != null && result.version.bNeedUpdate)
            {
                if (result.version.bForceUpdate)
                {
                    BLUtility.showPopView(Localization.instance.Get("Update"), 
                        Localization.instance.Get("The new version is released, please update!"), 
                        popViewButtonForceUpdate, Localization.instance.Get("OK"));
                }
                else
                {
                    BLUtility.showPopView(Localization.instance.Get("Update"),
                        Localization.instance.Get("The new version is released, please update!"), 
                        popViewButtonNeedUpdate);
                }
                return;
            }
        }
        else
        {
            // On a failed login, the chartboost and game fields of rcvLogin are filled by the
            // deserialize calls, and the Lobby still loads below.
            BLChartboostConfig.deserialize(out BLDataShare.Instance.rcvLogin.chartboost);
            BLUserGame.deserialize(out BLDataShare.Instance.rcvLogin.game);
        }

        StartCoroutine(LoadScene());
    }

    /// <summary>
    /// On a true choice it retries by registering the login callback again; otherwise the
    /// application quits.
    /// </summary>
    public void popViewButtonLoginFailed(Boolean choice)
    {
        if (choice)
        {
            login();
        }
        else
        {
            Application.Quit();
        }
    }

    /// <summary>
    /// Opens the download page whatever the choice and never loads the Lobby, so the player cannot
    /// continue past a forced update.
    /// </summary>
    public void popViewButtonForceUpdate(Boolean choice)
    {
        Application.OpenURL(BLDataShare.Instance.rcvLogin.version.downloadURL);
    }


    /// <summary>
    /// A true choice opens the download page; either way the Lobby loads afterwards.
    /// </summary>
    public void popViewButtonNeedUpdate(Boolean choice)
    {
        if (choice)
        {
            Application.OpenURL(BLDataShare.Instance.rcvLogin.version.downloadURL);
        }

        StartCoroutine(LoadScene());
    }


    /// <summary>
    /// Keeps the AsyncOperation in async and yields until the Lobby finishes loading.
    /// </summary>
    IEnumerator LoadScene()
    {
        async = Application.LoadLevelAsync("Lobby");
        yield return async;
    }

    AsyncOperation async;
}
