/*
 * A Unity test panel that wires every child Button and Toggle to handlers, lets a toggle choose
 * one ad network adapter, and forwards button presses to that adapter through IAdBase. Awake
 * registers the listeners and initialises AdManager before any input can arrive. Turning a network
 * toggle on creates or fetches its adapter, caches it in that network's field so later selections
 * reuse it, and stores it in selectedObj, the shared state that OnClick reads. The three public
 * Show methods at the end ignore the selection and go straight to AdManager.
 */
using PluginManager;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class NormetixPluginManager : MonoBehaviour
{
    /// <summary>
    /// Lowercased names of every network toggled on at least once; the IndexOf check keeps each
    /// name in the list only once.
    /// </summary>
    private List<string> initializedNetworks = null;
    private Button[] buttons;
    private string selectedNetwork;
    /// <summary>
    /// Adapter that receives button commands; it stays null until a toggle with a recognised name
    /// is turned on, and until then OnClick returns at once.
    /// </summary>
    private IAdBase selectedObj;

    private NormetixAddappter addappter;
    private NormetixVungle vungle;
    private NormetixMobvista mobvista;
    private NormetixPokkt pokkt;
    private NormetixStartApp startapp;
    private NormetixInmobi inmobi;
    private NormetixZedo zedo;

    void Awake()
    {
        buttons = GetComponentsInChildren<Button>(true);
        foreach (var item in buttons)
        {
            // The lambda captures this local, so each listener passes the button it was registered
            // on.
            var btn = item;
            item.onClick.AddListener(() => OnClick(btn));
        }

        var toggles = GetComponentsInChildren<Toggle>(true);
        foreach (var item in toggles)
        {
            var toggle = item;
            item.onValueChanged.AddListener((val => OnValueChange(toggle, val)));
        }
        initializedNetworks = new List<string>();
        // Runs after the listeners are registered, so AdManager is initialised before any button
        // can reach the Show methods below.
        AdManager.Instance.Init(string.Empty);
    }

    public void OnClick(Button button)
    {
        if (selectedObj == null) return;
        // Dispatch goes by the button's GameObject name, so renaming a button in the scene
        // silently disconnects it; unknown names fall through and do nothing.
        switch (button.name)
        {
            case "RequestBanner":
                selectedObj.RequestBanner();
                break;
            case "ShowBanner":
                selectedObj.ShowBanner();
                break;
            case "HideBanner":
                selectedObj.HideBanner();
                break;
            case "RequestInterstitial":
                selectedObj.RequestInterstitial();
                break;
            case "ShowInterstitial":
                // Show is gated on availability; with Inmobi selected, for example,
                // IsInterstitialAvailable always returns false, so this branch only logs.
                if (selectedObj.IsInterstitialAvailable)
                {
                    selectedObj.ShowInterstitial();
                }
                else
                {
                    Debug.Log("Intestitial not available " + selectedObj);
                }
                break;
            case "RequestVideo":
                selectedObj.RequestVideoAd();
                break;
            case "ShowVideo":
                if (selectedObj.IsVideoAvailable)
                {
                    selectedObj.ShowVideoAd();
                }
                else
                {
                    Debug.Log("video not available " + selectedObj);
                }
                break;

        }
    }

    public void OnValueChange(Toggle t, bool val)
    {
        // Lowercasing lets a toggle named "Vungle" match the "vungle" case.
        var tag = t.name.ToLower();
        // Turning a toggle off changes nothing, so selectedObj stays on the last network turned
        // on.
        if (val)
        {
            if (initializedNetworks.IndexOf(tag) == -1)
            {
                initializedNetworks.Add(tag);
            }
            selectedNetwork = tag;
            switch (selectedNetwork)
            {
                case "addappter":
                    if (addappter == null)
                    {
                        // Addappter is a MonoBehaviour, so it needs a GameObject to live on
                        // instead of a plain constructor call.
                        var temp = new GameObject("PrivadorAddappter");
                        temp.AddComponent<NormetixAddappter>();
                        addappter = temp.GetComponent<NormetixAddappter>();
                    }
                    
                    selectedObj = addappter;
                    break;
                case "vungle":
                    if (vungle == null)
                    {
                        vungle = new NormetixVungle();
                    }

                    selectedObj = vungle;
                    break;
                case "mobvista":
                    if (mobvista == null)
                    {
                        mobvista = new NormetixMobvista();
                    }

                    selectedObj = mobvista;
                    break;
                case "inmobi":
                    if (inmobi == null)
                    {
                        inmobi = new NormetixInmobi();
                    }

                    selectedObj = inmobi;
                    break;
                case "pokkt":
                    if (pokkt == null)
                    {
                        pokkt = new NormetixPokkt();
                    }

                    selectedObj = pokkt;
                    break;
                case "startapp":
                    if (startapp == null)
                    {
                        // If the StartApp instance is still null here, the field stays null,
                        // selectedObj becomes null and OnClick ignores every button until it is
                        // set.
                        startapp = NormetixStartApp.instance;
                    }

                    selectedObj = startapp;
                    break;
                case "zedo":
                    if (zedo == null)
                    {
                        zedo = new NormetixZedo();
                    }

                    selectedObj = zedo;
                    break;
            }
        }
    }
    /// <summary>
    /// These route to AdManager rather than to selectedObj, so they act the same whichever toggle
    /// is on.
    /// </summary>
    public void ShowVideo()
    {
        AdManager.Instance.ShowVideoAd();
    }

    public void ShowBanner()
    {
        AdManager.Instance.ShowBanner();
    }
    
    public void ShowInterstitial()
    {
        AdManager.Instance.ShowInterstitial();
    }
}
