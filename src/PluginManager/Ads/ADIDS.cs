/*
 * Holds serialized plugin settings for ad networks, in-app purchases and game services as a
 * ScriptableObject asset. Per-network enable flags and settings-open flags sit beside per-platform
 * ID strings. The Enable* properties read and write their matching fields directly. The unsuffixed
 * getters, such as admobBannerID, ChartboostAppId or PokktAppId, return the Android field of each
 * iOS/Android pair. PATH and NAME combine into the asset location.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


namespace PluginManager.Ads
{
    /// <summary>
    /// Unity serializes the public fields of a ScriptableObject asset whether or not this attribute
    /// is present.
    /// </summary>
    [Serializable]
    public class ADIDS : ScriptableObject
    {
        #region Fields

        //hidden in inspector - begin
        public bool pluginPathToAsset;
        /// <summary>
        /// These are the backing fields of the Enable* properties further down, so the field and
        /// its property always hold the same stored value.
        /// </summary>
        public bool enableAdmob;
        public bool enableChartboost;
        public bool enableAdcolony;
        public bool enableInMobi;
        public bool enableUnityAds;
        public bool enableMobVista;
        public bool enableVungle;
        public bool enableAdapter;
        public bool enablePokkt;
        public bool enableStartApp;
        public bool enableMobfox;
        public bool enableZedo;
        public bool enableZapr;
        public bool enableFacebookAds;

        /// <summary>
        /// Every one of these flags starts false on a new instance and is stored with the asset
        /// like the other public fields.
        /// </summary>
        public bool IsAdmobSettingsOpened = false;
        public bool IsAdmobIOSSettingsOpened = false;
        public bool IsAdmobANDROIDSettingsOpened = false;
        public bool IsUnityAdsSettingsOpened = false;
        public bool IsInmobiSettingsOpened = false;
        public bool IsInmobiIOSSettingsOpened = false;
        public bool IsInmobiANDROIDSettingsOpened = false;
        public bool IsChartboostSettingsOpened = false;
        public bool IsChartboostIOSSettingsOpened = false;
        public bool IsChartboostAndroidSettingsOpened = false;
        public bool IsADColonySettingsOpened = false;
        public bool IsADColonyIOSSettingsOpened = false;
        public bool IsADColonyAndroidSettingsOpened = false;
        public bool IsMobVistaSettingsOpened = false;
        public bool IsVungleSettingsOpened = false;
        public bool IsAdapterSettingsOpened = false;
        public bool IsPokktSettingsOpened = false;
        public bool IsPokktAndroidSettingsOpened = false;
        public bool IsPokktIOSSettingsOpened = false;
        public bool IsStartAppSettingOpened = false;
        public bool IsMobfoxSettingOpened = false;
        public bool IsZaprSettingOpened = false;
        public bool IsFacebookAdSettingOpened = false;
        //hidden in inspector - end
        public static readonly string PATH = "Assets/PluginManager/";
        /// <summary>
        /// PathToAsset joins these: "Assets/PluginManager/" + "PluginManagerSettings" + ".asset"
        /// gives "Assets/PluginManager/PluginManagerSettings.asset".
        /// </summary>
        public static readonly string NAME = "PluginManagerSettings";

        /// <summary>
        /// The path is rebuilt on each read from two static readonly strings, so the result is the
        /// same for the whole run.
        /// </summary>
        private static string PathToAsset
        {
            get
            {
                return PATH + NAME + ".asset";
            }
        }

        /// <summary>
        /// The attribute covers AdmobAppIdIOS only. The public string fields after it are
        /// serialized anyway because they are public.
        /// </summary>
        [SerializeField]
        public string AdmobAppIdIOS = string.Empty;
        public string AdmobBannerIdIOS = string.Empty;
        public string AdmobInterstitialIdIOS = string.Empty;
        public string AdmobRewardedVideoIdIOS = string.Empty;

        /// <summary>
        /// Read through admobAppID, which never consults AdmobAppIdIOS.
        /// </summary>
        public string AdmobAppIdANDROID = string.Empty;

        [SerializeField]
        public string AdmobBannerIdANDROID = string.Empty;
        public string AdmobInterstitialIdANDROID = string.Empty;
        public string AdmobRewardedVideoIdANDROID = string.Empty;


        /// <summary>
        /// These start with non-empty default text rather than string.Empty, so an emptiness check
        /// cannot tell whether they were set.
        /// </summary>
        public string inMobiAccountID = "YOUR_INMOBI_ACCOUNT_ID";
        public string InMobiBannerIdIOS = "YOUR_INMOBI_BANNER_ID_IOS";
        public string InMobiInterstitialIdIOS="YOUR_INMOBI_INTERSTITIAL_ID_IOS";
        public string InMobiRewardedVideoIdIOS="YOUR_INMOBI_REWARDED_VIDEO_ID_IOS";
        public string InMobiBannerIdANDROID = "YOUR_INMOBI_BANNER_ID_ANDROID";
        public string InMobiInterstitialIdANDROID = "YOUR_INMOBI_INTERSTITIAL_ID_ANDROID";
        public string InMobiRewardedVideoIdANDROID="YOUR_INMOBI_REWARDED_VIDEO_ID_ANDROID";

        /// <summary>
        /// Zone names used for Unity Ads placements. gameIdIOS and gameIdAndroid hold the
        /// per-platform game IDs, and unityAdsGameID returns the Android one.
        /// </summary>
        public string interstitialZoneUnityAds = "interstitial";
        public string rewardedVideoZoneUnityAds = "rewardedVideo";
        public string gameIdIOS = "YOUR_UNITY_ADS_GAME_ID_IOS";
        public string gameIdAndroid = "YOUR_UNITY_ADS_GAME_ID_ANDROID";
        public string version = "1.1";

        //ADColony
        public bool activateRegularInterstitial_ADCOLONY;
        public bool activateRewardedVideo_ADCOLONY;

        /// <summary>
        /// AdColony app IDs per platform; ADCOLONY_appId returns the Android value.
        /// </summary>
        public string AdColonyAppID_iOS = "YOUR_ADCOLONY_APP_ID_IOS";
        public string AdColonyAppID_ANDROID = "YOUR_ADCOLONY_APP_ID_ANDROID";

        //Interstitial
        public string AdColonyInterstitialVideoZoneKEY_iOS = "VideoZone1";
        /// <summary>
        /// Each AdColony zone is a KEY/ID pair per platform. The ADCOLONY_ getters below pair the
        /// Android KEY with the Android ID.
        /// </summary>
        public string AdColonyInterstitialVideoZoneID_iOS = "YOUR_ADCOLONY_INTERSTITIAL_ZONE_ID_IOS";
        public string AdColonyInterstitialVideoZoneKEY_ANDROID = "VideoZone1";
        public string AdColonyInterstitialVideoZoneID_ANDROID = "YOUR_ADCOLONY_INTERSTITIAL_ZONE_ID_ANDROID";

        //Rewarded video
        public string AdColonyRewardedVideoZoneKEY_iOS = "V4VCZone1";
        public string AdColonyRewardedVideoZoneID_iOS = "YOUR_ADCOLONY_REWARDED_ZONE_ID_IOS";
        public string AdColonyRewardedVideoZoneKEY_ANDROID = "V4VCZone1";
        public string AdColonyRewardedVideoZoneID_ANDROID = "YOUR_ADCOLONY_REWARDED_ZONE_ID_ANDROID";

        //MobVista
        public string mobVistaIOSAppID = "YOUR_MOBVISTA_APP_ID";
        public string mobVistaAndroidAppID = "YOUR_MOBVISTA_APP_ID";
        public string mobVistaIOSApiKey = "YOUR_MOBVISTA_API_KEY";
        public string mobVistaAndroidApiKey = "YOUR_MOBVISTA_API_KEY";

        /// <summary>
        /// The unit ID and the reward ID are separate values for each platform. MobVistaVideoUnitId
        /// and MobVistaVideoRewardId read the Android pair.
        /// </summary>
        public string mobVistaRewardUnitIDForAndroid = "YOUR_MOBVISTA_REWARD_UNIT_ID_ANDROID";
        public string mobVistaRewardIDForAndroid = "YOUR_MOBVISTA_REWARD_ID_ANDROID";

        public string mobVistaRewardUnitIDForIOS = "YOUR_MOBVISTA_REWARD_UNIT_ID_IOS";
        public string mobVistaRewardIDForIOS = "YOUR_MOBVISTA_REWARD_ID_IOS";

        public string mobVistaInterstitialUnitAndroid = "YOUR_MOBVISTA_INTERSTITIAL_UNIT_ID_ANDROID";
        /// <summary>
        /// Unlike its Android counterpart, this field has no initializer; the same holds for
        /// mobVistaVideoInterstitialUnitIOS.
        /// </summary>
        public string mobVistaInterstitialUnitIOS;

        /// <summary>
        /// A plain flag that defaults to false; no getter in this class reads it.
        /// </summary>
        public bool serveOnlyMVVideoInterstitial = false;
        public string mobVistaVideoInterstitialUnitAndroid = "YOUR_MOBVISTA_VIDEO_INTERSTITIAL_UNIT_ID_ANDROID";
        public string mobVistaVideoInterstitialUnitIOS;

        //Vungle
        public string vungleAppID = string.Empty;

        //Adapter
        public string adapterBannerID;
        public string adapterInterstitialID;
        public string adapterRewardVideoID;

        //Pokkt
        public string pokktAppIdAndroid;
        public string pokktAppIdIOS;
        public string pokktSecurityKeyAndroid;
        public string pokktSecurityKeyIOS;
        public string pokktInterstitialScreenNameAndroid;
        public string pokktInterstitialScreenNameIOS;
        public string pokktVideoScreenNameAndroid;
        public string pokktVideoScreenNameIOS;

        //startApp
        public string startAppIdAndroid;
        public string startAppIdIOS;

        //Mobfox
        public string mobfoxBannerHash;
        public string mobfoxInterstitialHash;
        public string mobfoxNativeHash;
        public Vector4 mobfoxBannerSize;

        //Zedo
        public string zedoAdConfigURL;

        //Zapr

        public string zaprIntestitialUnitID;
        public string zaprVideoUnitID;

        //Facebook Ad
        public string facebookRewardVideoAdId;
        public string facebookInterstitialAdId;
        public string facebookBannerAdId;

        //Chartboost
        [SerializeField]
        public string ChartboostAppIdIOS;

        public string ChartboostAppSignatureIOS;
        public string ChartboostAppIdAndroid;
        public string ChartboostAppSignatureAndroid;
        public string ChartboostAppIdAmazon;
        public string ChartboostAppSignatureAmazon;

        /// <summary>
        /// The Enable* properties are plain pass-throughs to the lowercase fields, with no
        /// validation or side effects, so setting the property and setting the field are
        /// equivalent.
        /// </summary>
        public bool EnableAdmob
        {
            get
            {
                return enableAdmob;
            }

            set
            {
                enableAdmob = value;
            }
        }

        public bool EnableChartboost
        {
            get
            {
                return enableChartboost;
            }

            set
            {
                enableChartboost = value;
            }
        }

        public bool EnableAdcolony
        {
            get
            {
                return enableAdcolony;
            }

            set
            {
                enableAdcolony = value;
            }
        }

        public bool EnableInMobi
        {
            get
            {
                return enableInMobi;
            }

            set
            {
                enableInMobi = value;
            }
        }

        public bool EnableUnityAds
        {
            get
            {
                return enableUnityAds;
            }

            set
            {
                enableUnityAds = value;
            }
        }

        public bool EnableMobVista
        {
            get
            {
                return enableMobVista;
            }

            set
            {
                enableMobVista = value;
            }
        }

        public bool EnableVungle
        {
            get
            {
                return enableVungle;
            }

            set
            {
                enableVungle = value;
            }
        }

        public bool EnableAdapter
        {
            get
            {
                return enableAdapter;
            }

            set
            {
                enableAdapter = value;
            }
        }
        public bool EnablePokkt
        {
            get
            {
                return enablePokkt;
            }

            set
            {
                enablePokkt = value;
            }
        }

        public bool EnableStartApp
        {
            get
            {
                return enableStartApp;
            }

            set
            {
                enableStartApp = value;
            }
        }
        public bool EnableMobfox
        {
            get
            {
                return enableMobfox;
            }

            set
            {
                enableMobfox = value;
            }
        }
        public bool EnableZedo
        {
            get
            {
                return enableZedo;
            }

            set
            {
                enableZedo = value;
            }
        }
        public bool EnableZapr
        {
            get
            {
                return enableZapr;
            }

            set
            {
                enableZapr = value;
            }
        }
        public bool EnableFacebookAds
        {
            get
            {
                return enableFacebookAds;
            }

            set
            {
                enableFacebookAds = value;
            }
        }

        /// <summary>
        /// Returns the Android Chartboost ID only. The iOS and Amazon values are never consulted
        /// here, so any platform choice has to happen in the caller.
        /// </summary>
        public string ChartboostAppId
        {
            get
            {
                return ChartboostAppIdAndroid;
            }
        }

        public string ChartboostAppSignature
        {
            get
            {
                return ChartboostAppSignatureAndroid;
            }
        }

        /// <summary>
        /// The admob getters follow the same rule and return the ANDROID fields. For example,
        /// admobBannerID yields AdmobBannerIdANDROID on any build, because there is no platform
        /// branch.
        /// </summary>
        public string admobAppID
        {
            get
            {
                return AdmobAppIdANDROID;
            }
        }

        public string admobBannerID
        {
            get
            {
                return AdmobBannerIdANDROID;
            }
        }

        public string admobInterstitialID
        {
            get
            {
                return AdmobInterstitialIdANDROID;
            }
        }

        public string admobRewardedVideoID
        {
            get
            {
                return AdmobRewardedVideoIdANDROID;
            }
        }


        /// <summary>
        /// The InMobi getters return the ANDROID IDs. inMobiAccountID has no platform split and no
        /// getter of its own.
        /// </summary>
        public string inMobiBannerID
        {
            get
            {
                return InMobiBannerIdANDROID;
            }
        }

        public string inMobiInterstitialID
        {
            get
            {
                return InMobiInterstitialIdANDROID;
            }
        }
        public string inMobiRewardedVideoID
        {
            get
            {
                return InMobiRewardedVideoIdANDROID;
            }
        }


        public string unityAdsGameID
        {
            get
            {
                return gameIdAndroid;
            }
        }

        /// <summary>
        /// The ADCOLONY_ getters return the _ANDROID values. With the field defaults,
        /// ADCOLONY_InterstitialVideoZoneKEY gives "VideoZone1" and ADCOLONY_RewardedVideoZoneKEY
        /// gives "V4VCZone1".
        /// </summary>
        public string ADCOLONY_appId
        {
            get
            {
                return AdColonyAppID_ANDROID;
            }
        }


        public string ADCOLONY_InterstitialVideoZoneKEY
        {
            get
            {
                return AdColonyInterstitialVideoZoneKEY_ANDROID;
            }
        }

        public string ADCOLONY_InterstitialVideoZoneID
        {
            get
            {
                return AdColonyInterstitialVideoZoneID_ANDROID;
            }
        }

        public string ADCOLONY_RewardedVideoZoneID
        {
            get
            {
                return AdColonyRewardedVideoZoneID_ANDROID;
            }
        }

        public string ADCOLONY_RewardedVideoZoneKEY
        {
            get
            {
                return AdColonyRewardedVideoZoneKEY_ANDROID;
            }
        }


        /// <summary>
        /// MobVistaVideoUnitId maps to the rewarded-unit field, not to the video-interstitial unit,
        /// which has its own getter below.
        /// </summary>
        public string MobVistaVideoUnitId
        {
            get
            {
                return mobVistaRewardUnitIDForAndroid;
            }
        }

        public string MobVistaVideoRewardId
        {
            get
            {
                return mobVistaRewardIDForAndroid;
            }
        }

        public string MobVistaAppID
        {
            get
            {
                return mobVistaAndroidAppID;
            }
        }

        public string MobVistaAPIKey
        {
            get
            {
                return mobVistaAndroidApiKey;
            }
        }

        public string MobVistaInterstitialUnitId
        {
            get
            {
                return mobVistaInterstitialUnitAndroid;
            }
        }

        public string MobVistaVideoInterstitialUnitId
        {
            get
            {
                return mobVistaVideoInterstitialUnitAndroid;
            }
        }


        /// <summary>
        /// vungleAppID is a single value with no platform split, so this getter is a direct read.
        /// </summary>
        public string VungleAppID
        {
            get
            {
                return vungleAppID;
            }
        }

        /// <summary>
        /// The Pokkt getters return the Android fields; none of the Pokkt strings has an
        /// initializer.
        /// </summary>
        public string PokktAppId
        {
            get
            {
                return pokktAppIdAndroid;
            }
        }

        public string PokktSecurityKey
        {
            get
            {
                return pokktSecurityKeyAndroid;
            }
        }

        public string PokktInterstitialScreenName
        {
            get
            {
                return pokktInterstitialScreenNameAndroid;
            }
        }

        public string PokktVideoScreenName
        {
            get
            {
                return pokktVideoScreenNameAndroid;
            }
        }
        #endregion

        /// <summary>
        /// The list fields are initialized inline, so a newly created instance starts with empty
        /// lists rather than null.
        /// </summary>
        public List<ProductIAP> ProductIAPList = new List<ProductIAP>();

        public string iapPublicKey;
        public bool EnablePrime31IAP;
        public bool EnableUnityIAP;
        public bool IsIAPSettingOpened;

        public bool enableGPGS;

        public List<NonIncremantalAchievement> NonIncrementalAchievementList =
            new List<NonIncremantalAchievement>();

        public List<IncremantalAchievement> IncrementalAchievementList =
            new List<IncremantalAchievement>();

        public List<LeaderBoard> LeaderboardList = new List<LeaderBoard>();

        /// <summary>
        /// Follows the same pass-through pattern as the ad Enable* properties, backed by
        /// enableGPGS.
        /// </summary>
        public bool EnableGPGS
        {
            get
            {
                return enableGPGS;
            }

            set
            {
                enableGPGS = value;
            }
        }
    }
}
