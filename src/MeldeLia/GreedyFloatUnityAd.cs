/*
 * Constructing one asks GreedyGameAgent for the float-unit texture of an ad id. When the delegate
 * is called back, it records the texture, or null, for that unit in the shared
 * PrivadorGreedyGame.Instance.greedyAdTextures dictionary, then calls any callback registered for
 * the unit in greedyCallback with true.
 */
using UnityEngine;
using GreedyGame.Runtime;

namespace MeldeLia
{
    class GreedyFloatUnityAd
    {
        public GreedyFloatUnityAd(string adId)
        {
            GreedyGameAgent.Instance.getFloatUnitTexture( adId, delegate(string unitID, Texture2D brandedTexture) {
                Debug.Log("GreedyFloatUnityAd constructor   "+ brandedTexture + "for unit id  " + unitID);
                // The first two branches overwrite an existing entry, and only a unit not yet
                // present is added, because Add throws on a duplicate key. A null texture is still
                // stored, so PrivadorGreedyElement can tell "answered with no ad" from "no answer
                // yet".
                if (PrivadorGreedyGame.Instance.greedyAdTextures.ContainsKey(unitID) && brandedTexture != null)
                {
                    PrivadorGreedyGame.Instance.greedyAdTextures[unitID] = brandedTexture;
                }
                else if (PrivadorGreedyGame.Instance.greedyAdTextures.ContainsKey(unitID) && brandedTexture == null)
                {
                    PrivadorGreedyGame.Instance.greedyAdTextures[unitID] = null;
                }
                else
                {
                    PrivadorGreedyGame.Instance.greedyAdTextures.Add(unitID, brandedTexture);
                }
                // The callback gets true even when the stored texture is null;
                // PrivadorGreedyElement.UpdateTexture looks up the dictionary itself and handles
                // that case.
                if (PrivadorGreedyGame.Instance.greedyCallback.ContainsKey(unitID) && PrivadorGreedyGame.Instance.greedyCallback[unitID] != null)
                {
                    PrivadorGreedyGame.Instance.greedyCallback[unitID](true);
                }
            });
        }
    }
}
