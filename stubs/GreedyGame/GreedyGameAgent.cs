// Stand-in for the GreedyGame SDK: GreedyGameAgent, which has no ad unless a test puts one in.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GreedyGame.Runtime
{
    /// <summary>
    /// A unit's texture request answers at once with the texture a test placed in Textures under that
    /// unit id, or with null (no ad).
    /// </summary>
    public class GreedyGameAgent
    {
        private static readonly GreedyGameAgent _instance = new GreedyGameAgent();

        public readonly Dictionary<string, Texture2D> Textures = new Dictionary<string, Texture2D>();

        public static GreedyGameAgent Instance
        {
            get { return _instance; }
        }

        public void getNativeUnitTexture(string unitId, Action<string, Texture2D> callback)
        {
            Answer(unitId, callback);
        }

        public void getFloatUnitTexture(string unitId, Action<string, Texture2D> callback)
        {
            Answer(unitId, callback);
        }

        public void showEngagementWindow(string unitId)
        {
        }

        private void Answer(string unitId, Action<string, Texture2D> callback)
        {
            Texture2D texture = null;
            Textures.TryGetValue(unitId, out texture);
            if (callback != null)
            {
                callback(unitId, texture);
            }
        }
    }
}
