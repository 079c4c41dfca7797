using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Privador;

/// <summary>
/// DownloadManager is a Controller Class for Download AssetBundle UI Panel,
/// it checks for Config File and AssetBundle URLs from Config Json, 
/// which is used for Story-mode-comics, Commentary audios and Dominator-mode assets.
/// </summary>
public class DownloadManager : SingleTon<DownloadManager>
{
    private string _configURL;
    private SimpleJSON.JSONNode configText;

    private bool isTestJson = false;
    //Pref key for saving data
    private string ConfigDataPrefKey;

    //Keys for Commentary JsonKeys
    string[] commentaryConfigKeys = new string[] {
        "",//Gameplay-Commentary-English-Langauge 
        "commentaryhindi"
    };

    #region API START END METHODS
    private void Start()
    {
        // Keeps the manager alive across scene loads so downloads are not cut off.
        DoNotDestroyOnLoad = true;

        // The URL must be set before the download; if it is empty, the coroutine logs and stops.
        AssignConfigURL();
        StartCoroutine(DownloadConfigFile());
    }
    #endregion

    #region START DOWNLOAD

    private void AssignConfigURL()
    {
    }

    private IEnumerator DownloadConfigFile()
    {
        if(string.IsNullOrEmpty(_configURL))
        {
            Debug.LogError("ConfigFile URL IS EMPTY !!");
            yield break;
        }
        WWW www = new WWW(_configURL);
        yield return www;

        //if failed to download
        if (!string.IsNullOrEmpty(www.error))
        {
            // On a network failure, fall back to the last good config saved in prefs. If none is
            // saved, nothing is downloaded.
            Debug.LogError("CONFIG FILE FAILED TO DOWNLOAD. Error: " + www.error);
            //check for last downloaded config file
            if(SaveManager.HasKey(ConfigDataPrefKey))
            {
                InitDownloadBundles(SaveManager.GetString(ConfigDataPrefKey));
            }
        }
        else //if config file downloaded successfully.
        {
            if (string.IsNullOrEmpty(www.text))
            {
                Debug.LogError("CONFIG FILE IS EMPTY.");
            }
            else
            {
                // Only non-empty config text is saved, so the cached copy stays the last usable
                // one.
                SaveManager.SetString(ConfigDataPrefKey, www.text);
                InitDownloadBundles(www.text);
            }
        }
    }

    private void InitDownloadBundles(string configFileData)
    {
        configText = SimpleJSON.JSON.Parse(configFileData);
        DownloadDataBundles();
    }

    void DownloadDataBundles()
    {
        // Which bundles are fetched depends on the game type. Srilanka and any unlisted type fetch
        // nothing.
        switch (GameManager.Instance.ProjectSettings.gameType)
        {
            case ProjectConfiguration.GameType.Pelriren:
                DownloadStoryComicPanels();
                DownloadCommentary(GameConsts.Enums.Language.Hindi);
                DownloadDominatorModeAssets();
                break;
            case ProjectConfiguration.GameType.Srilanka:
                break;
            case ProjectConfiguration.GameType.Ralvozo:
                DownloadCommentary(GameConsts.Enums.Language.Hindi);
                DownloadChallengeModePlayersAssets();
                DownloadDominatorModeAssets();
                break;
        }


    }

    #endregion

    #region COMIC PANEL DOWNLOAD
    void DownloadStoryComicPanels()
    {
        string url = "";
        int version = -1;
        // Unlike the other bundles, this one is registered under sceneKey rather than its JSON
        // key.
        string sceneKey = "C@D@Key";
        string jsonValue = "storycomics";

        if (configText.IsKeyExists(jsonValue))
        {
            url = configText[jsonValue]["link"];
            version = configText[jsonValue]["version"].AsInt;

            GameManager.Instance.DownloadAssetBundle(url, version, sceneKey, OnDownloadingStoryComics);
        }
        else
        {
            Debug.LogWarning("NO LINKS FOUND FOR STORY-MODE-COMICS ASSET BUNDLE. JSonKey : " + jsonValue);
        }
    }

    void OnDownloadingStoryComics(string key, string prefValue, float progress)
    {
        // Callbacks can report partial progress; only completion is acted on. The GameManager flag
        // makes repeated completions save only once.
        if (progress >= 1f)//Successfully Downloaded StoryComics Bundle
        {
            // this bool is set to hide the object that after downloading 
            if (!GameManager.Instance.IsStoryComicsDownloaded)
            {
                //save the AssetBundle URL to set for future use.
                SaveManager.SetString("S@C@BundleURL", prefValue);
                GameManager.Instance.IsStoryComicsDownloaded = true;
                Debug.Log(">>>>>>>>>> STORY COMICS DOWNLOADED <<<<<<<<<<<<<");
            }
        }
    }
    #endregion
    public bool IsTestJson
    {
        get
        {
            return isTestJson;
        }
        set
        {
            isTestJson = value;
        }
    }

    #region ABOUT COMMENTARY
    /// <summary>
    /// Download Commentary file for the selected language.
    /// </summary>
    /// <param name="language"></param>
    void DownloadCommentary(GameConsts.Enums.Language language)
    {

        string url = "";
        int version = -1;

        //Converting Enum to int to get the indexValue.
        int index = (int)language;

        // The Language enum value indexes commentaryConfigKeys, so their order must match. A value
        // past the end of the array throws.
        if (configText.IsKeyExists(commentaryConfigKeys[index]))
        {
            url = configText[commentaryConfigKeys[index]]["link"];
            version = configText[commentaryConfigKeys[index]]["version"].AsInt;

            GameManager.Instance.DownloadAssetBundle(url, version, commentaryConfigKeys[index], OnDownloadingCommentary);

        }
        else
        {
            Debug.LogError("NO LINKS FOUND FOR COMMENTATORY ASSET BUNDLE.\n Language : "
                + language + ". JSonKey : " + commentaryConfigKeys[index]);
        }
    }
    /// <summary>
    /// Successfully Downloaded Commentary
    /// </summary>
    /// <param name="key"></param>
    /// <param name="prefValue"></param>
    /// <param name="progress"></param>
    void OnDownloadingCommentary(string key, string prefValue, float progress)
    {
        if (progress >= 1f)//Successfully Downloaded 
        {
            //get index value from assest bundle Key
            int index = 0;
            for (int i = 0; i < commentaryConfigKeys.Length; i++)
            {
                if (key == commentaryConfigKeys[i])
                {
                    index = i;
                    break;
                }
            }
            //this bool is set to hide the object that after downloading 
            if (!GameManager.Instance.isCommentaryDownloaded[index])
            {
                //save the AssetBundle URL to set for future use.        
                SaveManager.SetString("c0m#n7y_" + index, prefValue);
                GameManager.Instance.isCommentaryDownloaded[index] = true;
                // The index is cast back to the enum only for the log text.
                Debug.Log((GameConsts.Enums.Language)index + " Commentary Audio Downloaded");
            }
        }
    }
    #endregion

    void DownloadChallengeModePlayersAssets()
    {
        string url = "";
        int version = -1;
        string jsonValue = "challengemodeplayersimages";

        if (configText.IsKeyExists(jsonValue))
        {
            url = configText[jsonValue]["link"];
            version = configText[jsonValue]["version"].AsInt;

            GameManager.Instance.DownloadAssetBundle(url, version, jsonValue, OnDownloadingChallengeModePlayersAssets);
        }
        else
        {
            Debug.LogError("NO LINKS FOUND FOR ChallengeModePlayers ASSET BUNDLE. JSonKey : " + jsonValue);
        }
    }

    void OnDownloadingChallengeModePlayersAssets(string key, string prefValue, float progress)
    {
        if (progress >= 1f)//Successfully Downloaded ChallengeModePlayers Assets
        {
            if (!GameManager.Instance.IsChallengeModePlayersDownloaded)
            {
                //save the AssetBundle URL to set for future use.
                SaveManager.SetString("challeng3M0d3Pl@yers_Ic0ns", prefValue);
                GameManager.Instance.IsChallengeModePlayersDownloaded = true;
                Debug.Log("ChallengeModePlayers AssetBundle Downloaded");
            }
        }

    }
    #region ABOUT DOMINATOR MODE
    void DownloadDominatorModeAssets()
    {
        string url = "";
        int version = -1;
        string jsonValue = "dominatormodeplayerimage";

        if (configText.IsKeyExists(jsonValue))
        {
            url = configText[jsonValue]["link"];
            version = configText[jsonValue]["version"].AsInt;

            GameManager.Instance.DownloadAssetBundle(url, version, jsonValue, OnDownloadingDominatorModeCategoryAssets);
        }
        else
        {
            Debug.LogError("NO LINKS FOUND FOR DominatorMode ASSET BUNDLE. JSonKey : " + jsonValue);
        }
    }

    void OnDownloadingDominatorModeCategoryAssets(string key, string prefValue, float progress)
    {
        if (progress >= 1f)//Successfully Downloaded DominatorModeCategory Assets
        {
            if (!GameManager.Instance.IsDominatorDownloaded)
            {
                //save the AssetBundle URL to set for future use.
                SaveManager.SetString("d0min@t0rM0d3Pl@yers_Ic0ns", prefValue);
                GameManager.Instance.IsDominatorDownloaded = true;
                Debug.Log("DominatorModeCategory AssetBundle Downloaded");
            }
        }

    }
    #endregion
}
