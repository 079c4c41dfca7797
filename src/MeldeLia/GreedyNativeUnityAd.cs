/*
 * Does the same work for native ad units that GreedyFloatUnityAd does for float units. It requests
 * the unit's texture from GreedyGameAgent and, in the callback, stores the result in
 * PrivadorGreedyGame.Instance.greedyAdTextures under the returned unit id. It then invokes the
 * unit's registered greedyCallback entry, if one exists and is not null. Two of the dictionary
 * branches also log which kind of update was made.
 */
using System.Collections.Generic;
using UnityEngine;
using GreedyGame.Runtime;

namespace MeldeLia
{
    class GreedyNativeUnityAd
    {
        public GreedyNativeUnityAd(string adId)
        {
            GreedyGameAgent.Instance.getNativeUnitTexture(adId, delegate (string unitID, Texture2D brandedTexture)
            {
                Debug.Log("GreedyNativeUnityAd constructor<" + brandedTexture + ">for unit id  " + unitID);
                // An existing key is overwritten in place, whether the new texture is real or
                // null; only an unseen unit goes through Add, which would throw if the key already
                // existed. Keeping a null entry marks that the unit has answered without a
                // texture.
                if (PrivadorGreedyGame.Instance.greedyAdTextures.ContainsKey(unitID) && brandedTexture != null)
                {
                    PrivadorGreedyGame.Instance.greedyAdTextures[unitID] = brandedTexture;
                    Debug.Log("Dictionary updated with new texture for unit id  " + unitID);
                }
                else if (PrivadorGreedyGame.Instance.greedyAdTextures.ContainsKey(unitID) && brandedTexture == null)
                {
                    PrivadorGreedyGame.Instance.greedyAdTextures[unitID] = null;
                    Debug.Log("Dictionary updated with no texture for unit id  " + unitID);
                }
                else
                {
                    PrivadorGreedyGame.Instance.greedyAdTextures.Add(unitID, brandedTexture);
                }
                // Both checks are needed, since PrivadorGreedyElement.OnDisable keeps the key but
                // sets its value to null. Invoking a null delegate would throw.
                if (PrivadorGreedyGame.Instance.greedyCallback.ContainsKey(unitID) && PrivadorGreedyGame.Instance.greedyCallback[unitID] != null)
                {
                    PrivadorGreedyGame.Instance.greedyCallback[unitID](true);
                }
            });
        }
    }
}
