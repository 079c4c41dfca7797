/*
 * Bridges Unity to an Android Java SDK through AndroidJavaClass and AndroidJavaObject. Each static
 * WnEPlugin method builds a new instance of the Java class and calls a static method on it,
 * passing the application context where the Java method takes one. runSDK is the only call that
 * hands over a WnEReward proxy, which the Java side uses to call back through its AdBehavior
 * listener interface. That proxy forwards load, error, leave-application, reward and close events
 * to NormetixZedo.instance. These calls only work in an Android player where the named Java
 * classes exist.
 */
using System;
using UnityEngine;
using MeldeLia;

namespace WnE.Plugins
{
	public class WnEPlugin
	{
		public WnEPlugin ()
		{
		}

		/// <summary>
		/// The application context comes from UnityPlayer.currentActivity, so this requires the
		/// Android activity to be running.
		/// </summary>
		public static void runSDK(String adconfigURL){
			Debug.Log("ENTER runSDK");
			AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject applicationContextObject = activity.Call<AndroidJavaObject>("getApplicationContext");
			AndroidJavaObject zedoObjectInstance = new AndroidJavaObject ("com.zedo.watchandengagesdk.ZedoWatchAndEngage");
			// The proxy instance created here is what the Java side will call for every later ad
			// event.
			zedoObjectInstance.CallStatic ("initialize",adconfigURL,new WnEReward(),applicationContextObject,false);
		}

		public static void showAd(){
			Debug.Log("ENTER showAd");
			AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject applicationContextObject = activity.Call<AndroidJavaObject>("getApplicationContext");
			AndroidJavaObject zedoObjectInstance = new AndroidJavaObject ("com.zedo.watchandengagesdk.ZedoWatchAndEngage");
			zedoObjectInstance.CallStatic ("showAd",applicationContextObject);
		}

		public static void loadAd(){
			Debug.Log("ENTER loadAd");
			AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject applicationContextObject = activity.Call<AndroidJavaObject>("getApplicationContext");
			AndroidJavaObject zedoObjectInstance = new AndroidJavaObject ("com.zedo.watchandengagesdk.ZedoWatchAndEngage");
			zedoObjectInstance.CallStatic ("loadAd",applicationContextObject);
		}

		/// <summary>
		/// isInitialized and isAdAvailable take no context; CallStatic&lt;Boolean&gt; converts the
		/// Java boolean return to a C# bool.
		/// </summary>
		public static bool isInitialized(){
			Debug.Log("ENTER isInitialized");
			AndroidJavaObject zedoObjectInstance = new AndroidJavaObject ("com.zedo.watchandengagesdk.ZedoWatchAndEngage");
			return zedoObjectInstance.CallStatic<Boolean> ("isInitialized");
		}

		public static bool isAdAvailable(){
			Debug.Log("ENTER isAdAvailable");
			AndroidJavaObject zedoObjectInstance = new AndroidJavaObject ("com.zedo.watchandengagesdk.ZedoWatchAndEngage");
			return zedoObjectInstance.CallStatic<Boolean> ("isAdAvailable");
		}
	}

	/// <summary>
	/// AndroidJavaProxy routes each call on the named Java interface to the C# method with the same
	/// name and parameters. These run on whichever thread the Java side calls from, which need not
	/// be Unity's main thread.
	/// </summary>
	public class WnEReward : AndroidJavaProxy {
		public WnEReward():base ("com.zedo.watchandengagesdk.listener.AdBehavior"){
		}

		public void onAdLoaded(){
			Debug.Log("ENTER callback onAdLoaded");
			// Loading only sets a flag on NormetixZedo instead of calling a handler.
			NormetixZedo.instance.IsVideoAvailable = true;
		}

		public void onError(){
			Debug.Log("ENTER callback onError");
			NormetixZedo.instance.onError();
		}

		/// <summary>
		/// This overload reads getCode and getDescription from the Java error object for the log,
		/// then takes the same path as onError().
		/// </summary>
		public void onError(AndroidJavaObject errorObj){
			Debug.Log("ENTER callback onError(errorObj) - Error Code : "+errorObj.Call<int>("getCode")+" - Error Description : "+errorObj.Call<String>("getDescription"));
			NormetixZedo.instance.onError();
		}

		/// <summary>
		/// Methods that only log still give these interface calls a C# match, since the proxy has
		/// no default handler for unmatched calls.
		/// </summary>
		public void onAdOpened(){
			Debug.Log("ENTER callback onAdOpened");
		}

		public void onVideoStarted(){
			Debug.Log("ENTER callback onVideoStarted");
		}

		public void onAdClicked(){
			Debug.Log("ENTER callback onAdClicked");
		}

		public void onAdLeftApplication(){
			Debug.Log("ENTER callback onAdLeftApplication");
			// Leaving the application is reported to NormetixZedo as a skipped video.
			NormetixZedo.instance.OnVideoAdSkipped();
		}

		public void onRewarded(){
			Debug.Log("ENTER callback onRewarded");
			NormetixZedo.instance.onRewarded();
		}

		public void onAdClosed(){
			Debug.Log("ENTER callback onAdClosed");
			NormetixZedo.instance.onAdClosed();
		}

		public void onInitialized(){
			Debug.Log("ENTER callback onInitialized");
		}

		public void onInitializationFailed(){
			Debug.Log("ENTER callback onInitializationFailed");
		}

		public void onAdOpportunityExists(){
			Debug.Log("ENTER callback onAdOpportunityExists");
		}

		public void onVideoComplete(){
			Debug.Log("ENTER callback onVideoComplete");
		}
	}
}
