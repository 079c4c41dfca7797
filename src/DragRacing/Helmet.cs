/*
 * Keeps one shared Helmet that switches between two helmet models: hid_helmet shows the skinned
 * one and hides the secondary, and show_helmet does the reverse.
 */
using UnityEngine;

namespace DragRacing
{
    public class Helmet : MonoBehaviour 
    {
        public GameObject Helemet_skinned;

        GameObject Helmet_secondary;

        public static Helmet _helmet;

        /// <summary>
        /// Only the first instance becomes _helmet; later ones stay unregistered.
        /// </summary>
        void Awake()
        {
            if(_helmet == null)
            {
                _helmet = this;
            }
        }

        public void LoadHelmets(GameObject skinned , GameObject second_helmet)
        {
            Helemet_skinned = skinned;
            Helmet_secondary = second_helmet;
        }

        /// <summary>
        /// Both toggles skip a helmet that is not set, so LoadHelmets must run first before the
        /// secondary one can change.
        /// </summary>
        public void hid_helmet()
        {
            if(Helmet_secondary != null)
            Helmet_secondary.GetComponent<MeshRenderer>().enabled = false;

            if (Helemet_skinned != null)
                Helemet_skinned.GetComponent<SkinnedMeshRenderer>().enabled = true;
        }

        public void show_helmet()
        {
            if (Helmet_secondary)
            Helmet_secondary.GetComponent<MeshRenderer>().enabled = true;

            if (Helemet_skinned)
            Helemet_skinned.GetComponent<SkinnedMeshRenderer>().enabled = false;
        }

    }
}
