/*
 * Dresses the rider model from a saved wardrobe string. Awake caches the PlayerPrefs value
 * johnWardrobe, and PlayerPrefsloader splits it into a dictionary keyed by mesh name. getchild_obj
 * then walks the rider's children and, for each matched mesh under Customisation_Grp, hides it,
 * loads a texture onto it or leaves it as is. The calls must come in that order, because
 * getchild_obj reads the dictionary PlayerPrefsloader fills, and it reaches the rider through the
 * static JohnPlayer.johnPlayer instance. The Helmet_base_wear child then receives whatever texture
 * the helmet mesh's material holds at that point.
 */
namespace DragRacing {
    using System.Collections.Generic;
    using System;
    using UnityEngine;
    
    
    public class JohnTextureManager : MonoBehaviour {
        
        /// <summary>
        /// Set by the first instance's Awake; later instances leave it pointing at the first one.
        /// </summary>
        public static JohnTextureManager _johntexturemanager;
        
        /// <summary>
        /// Maps a mesh object name to the rest of its wardrobe entry, "state#texture". It is filled
        /// by PlayerPrefsloader and read by getchild_obj.
        /// </summary>
        private Dictionary<string, string> Texturecomponents = new Dictionary<string, string>();
        
        private string Resource_path;
        
        /// <summary>
        /// Captured once in Awake, so wardrobe changes saved to PlayerPrefs afterwards are not seen
        /// by PlayerPrefsloader on this instance.
        /// </summary>
        private string john_custume;
        
        /// <summary>
        /// Public for other scripts but hidden in the Inspector. getchild_obj sets it when
        /// helmetMesh is found, and the Helmet_base_wear step reads it.
        /// </summary>
        [HideInInspector]
        public GameObject helmetmesh;
        
        [HideInInspector]
        public GameObject second_helmet;
        
        private GameObject shirtmesh;
        
        private GameObject jacketmesh;
        
        private GameObject pantsmesh;
        
        private GameObject shoesmesh;
        
        private GameObject glovesmesh;
        
        private GameObject shadesmesh;
        
        private GameObject watchmesh;
        
        private GameObject armpadmesh;
        
        private GameObject kneepadmesh;
        
        private void Awake() {
            if ((_johntexturemanager == null)) {
                _johntexturemanager = this;
            }
            // Root folder under Resources; getchild_obj appends a per-item subfolder and the
            // texture name.
            Resource_path = "UI/Texture/JohnWardrobe/";
            john_custume = PlayerPrefs.GetString("johnWardrobe");
        }
        
        private void Start() {
        }
        
        private void Update() {
        }
        
        /// <summary>
        /// Each comma-separated entry has three '#' parts, e.g. "shadesMesh#s_1#shade3" stores key
        /// shadesMesh with value "s_1#shade3". An entry with fewer than three parts throws
        /// IndexOutOfRangeException, and so does an empty saved string. The dictionary keeps its
        /// entries between calls, so a second call hits duplicate keys and Dictionary.Add throws
        /// ArgumentException.
        /// </summary>
        public void PlayerPrefsloader() {
            string[] customes = john_custume.Split(',');
            int i = 0;
            for (i = 0; (i < customes.Length); i = (i + 1)) {
                string[] entry = customes[i].Split('#');
                Texturecomponents.Add(entry[0], (entry[1] + ("#" + entry[2])));
            }
        }
        
        /// <summary>
        /// Only the rider's direct children and the direct children of Customisation_Grp are
        /// examined; deeper objects are not searched. Every name matched here must also be a key in
        /// the dictionary, or the indexer throws KeyNotFoundException.
        /// </summary>
        public void getchild_obj() {
            { 
                int i = 0;
                for (i = 0; (i < JohnPlayer.johnPlayer._John.transform.GetChildCount()); i = (i + 1)) {
                    GameObject john_wardrobe = JohnPlayer.johnPlayer._John.transform.GetChild(i).gameObject;
                    if ((john_wardrobe.name == "Customisation_Grp")) {
                        int j = 0;
                        for (j = 0; (j < john_wardrobe.transform.GetChildCount()); j = (j + 1)) {
                            // Every item follows one pattern: the number after the first '_' in
                            // the state part selects the action. 0 deactivates the object and its
                            // children, 1 loads the texture named in the second part, and any
                            // other number leaves the object untouched. With value "a_1#pad2", the
                            // texture path becomes UI/Texture/JohnWardrobe/extra/pad2.
                            if ((john_wardrobe.transform.GetChild(j).gameObject.name == "armPadMesh_obj")) {
                                armpadmesh = john_wardrobe.transform.GetChild(j).gameObject;
                                string armpadvals = Texturecomponents[armpadmesh.name];
                                string[] armpad_str = armpadvals.Split('#');
                                string[] armpadstate = armpad_str[0].Split('_');
                                if ((int.Parse(armpadstate[1]) == 0)) {
                                    armpadmesh.SetActiveRecursively(false);
                                }
                                else if ((int.Parse(armpadstate[1]) == 1)) {
                                    // Arm pads share the extra subfolder with knee pads and the
                                    // watch. The texture goes onto each child's renderer rather
                                    // than onto the object itself, as for gloves, knee pads and
                                    // shoes, so every child needs a Renderer.
                                    string resourcepath = (Resource_path + ("extra/" + armpad_str[1]));
                                    Texture armpad_t = ((Texture)(Resources.Load(resourcepath)));
                                    int k = 0;
                                    for (k = 0; (k < armpadmesh.transform.GetChildCount()); k = (k + 1)) {
                                        armpadmesh.transform.GetChild(k).GetComponent<Renderer>().material.mainTexture = armpad_t;
                                    }
                                }
                            }
                            if ((john_wardrobe.transform.GetChild(j).gameObject.name == "shadesMesh")) {
                                shadesmesh = john_wardrobe.transform.GetChild(j).gameObject;
                                string shadesvals = Texturecomponents[shadesmesh.name];
                                string[] shades_str = shadesvals.Split('#');
                                string[] shadesstate = shades_str[0].Split('_');
                                if ((int.Parse(shadesstate[1]) == 0)) {
                                    shadesmesh.SetActiveRecursively(false);
                                }
                                else if ((int.Parse(shadesstate[1]) == 1)) {
                                    string resourcepath = (Resource_path + ("shades/" + shades_str[1]));
                                    Texture shades_t = ((Texture)(Resources.Load(resourcepath)));
                                    // Shades are textured on the object's own Renderer. Reading
                                    // material gives that renderer its own material instance, so
                                    // the change does not reach other objects that share the
                                    // asset.
                                    shadesmesh.GetComponent<Renderer>().material.mainTexture = shades_t;
                                }
                            }
                            if ((john_wardrobe.transform.GetChild(j).gameObject.name == "glovesMesh_obj")) {
                                glovesmesh = john_wardrobe.transform.GetChild(j).gameObject;
                                string gloves = Texturecomponents[glovesmesh.name];
                                string[] gloves_str = gloves.Split('#');
                                string[] glovesstate = gloves_str[0].Split('_');
                                if ((int.Parse(glovesstate[1]) == 0)) {
                                    glovesmesh.SetActiveRecursively(false);
                                }
                                else if ((int.Parse(glovesstate[1]) == 1)) {
                                    // Gloves have their own subfolder and, like the pads, texture
                                    // each child renderer.
                                    string resourcepath = (Resource_path + ("gloves/" + gloves_str[1]));
                                    Texture gloves_t = ((Texture)(Resources.Load(resourcepath)));
                                    int k = 0;
                                    for (k = 0; (k < glovesmesh.transform.GetChildCount()); k = (k + 1)) {
                                        glovesmesh.transform.GetChild(k).GetComponent<Renderer>().material.mainTexture = gloves_t;
                                    }
                                }
                            }
                            // The helmet result matters beyond this block. The Helmet_base_wear
                            // step later copies whatever texture this material holds, including
                            // its unchanged texture when the state is 0 or any number other than
                            // 1.
                            if ((john_wardrobe.transform.GetChild(j).gameObject.name == "helmetMesh")) {
                                helmetmesh = john_wardrobe.transform.GetChild(j).gameObject;
                                string helmets = Texturecomponents[helmetmesh.name];
                                string[] helmets_str = helmets.Split('#');
                                string[] helmetsstate = helmets_str[0].Split('_');
                                if ((int.Parse(helmetsstate[1]) == 0)) {
                                    helmetmesh.SetActiveRecursively(false);
                                }
                                else if ((int.Parse(helmetsstate[1]) == 1)) {
                                    string resourcepath = (Resource_path + ("helmet/" + helmets_str[1]));
                                    Texture helmet_t = ((Texture)(Resources.Load(resourcepath)));
                                    helmetmesh.GetComponent<Renderer>().material.mainTexture = helmet_t;
                                }
                            }
                            // Jacket, pants and shirt each texture their own renderer from a
                            // subfolder named after the item.
                            if ((john_wardrobe.transform.GetChild(j).gameObject.name == "jacketMesh")) {
                                jacketmesh = john_wardrobe.transform.GetChild(j).gameObject;
                                string jacketval = Texturecomponents[jacketmesh.name];
                                string[] jacket_str = jacketval.Split('#');
                                string[] jacketstate = jacket_str[0].Split('_');
                                if ((int.Parse(jacketstate[1]) == 0)) {
                                    jacketmesh.SetActiveRecursively(false);
                                }
                                else if ((int.Parse(jacketstate[1]) == 1)) {
                                    string resourcepath = (Resource_path + ("jacket/" + jacket_str[1]));
                                    Texture jacket_t = ((Texture)(Resources.Load(resourcepath)));
                                    jacketmesh.GetComponent<Renderer>().material.mainTexture = jacket_t;
                                }
                            }
                            // Knee pads load from the extra subfolder too and texture every child,
                            // like the arm pads.
                            if ((john_wardrobe.transform.GetChild(j).gameObject.name == "kneePadMesh_obj")) {
                                kneepadmesh = john_wardrobe.transform.GetChild(j).gameObject;
                                string kneepad = Texturecomponents[kneepadmesh.name];
                                string[] kneepad_str = kneepad.Split('#');
                                string[] kneepadstate = kneepad_str[0].Split('_');
                                if ((int.Parse(kneepadstate[1]) == 0)) {
                                    kneepadmesh.SetActiveRecursively(false);
                                }
                                else if ((int.Parse(kneepadstate[1]) == 1)) {
                                    string resourcepath = (Resource_path + ("extra/" + kneepad_str[1]));
                                    Texture kneepad_t = ((Texture)(Resources.Load(resourcepath)));
                                    int k = 0;
                                    for (k = 0; (k < kneepadmesh.transform.GetChildCount()); k = (k + 1)) {
                                        kneepadmesh.transform.GetChild(k).GetComponent<Renderer>().material.mainTexture = kneepad_t;
                                    }
                                }
                            }
                            if ((john_wardrobe.transform.GetChild(j).gameObject.name == "pantsMesh")) {
                                pantsmesh = john_wardrobe.transform.GetChild(j).gameObject;
                                string pantsval = Texturecomponents[pantsmesh.name];
                                string[] pants_str = pantsval.Split('#');
                                string[] pantsstate = pants_str[0].Split('_');
                                if ((int.Parse(pantsstate[1]) == 0)) {
                                    pantsmesh.SetActiveRecursively(false);
                                }
                                else if ((int.Parse(pantsstate[1]) == 1)) {
                                    string resourcepath = (Resource_path + ("pants/" + pants_str[1]));
                                    Texture pants_t = ((Texture)(Resources.Load(resourcepath)));
                                    pantsmesh.GetComponent<Renderer>().material.mainTexture = pants_t;
                                }
                            }
                            if ((john_wardrobe.transform.GetChild(j).gameObject.name == "shirtMesh")) {
                                shirtmesh = john_wardrobe.transform.GetChild(j).gameObject;
                                string shirtsval = Texturecomponents[shirtmesh.name];
                                string[] shirt_str = shirtsval.Split('#');
                                string[] shirtstate = shirt_str[0].Split('_');
                                if ((int.Parse(shirtstate[1]) == 0)) {
                                    shirtmesh.SetActiveRecursively(false);
                                }
                                else if ((int.Parse(shirtstate[1]) == 1)) {
                                    string resourcepath = (Resource_path + ("shirt/" + shirt_str[1]));
                                    Texture shirt_t = ((Texture)(Resources.Load(resourcepath)));
                                    shirtmesh.GetComponent<Renderer>().material.mainTexture = shirt_t;
                                }
                            }
                            // Shoes texture every child renderer, as gloves do.
                            if ((john_wardrobe.transform.GetChild(j).gameObject.name == "shoesMesh_obj")) {
                                shoesmesh = john_wardrobe.transform.GetChild(j).gameObject;
                                string shoesval = Texturecomponents[shoesmesh.name];
                                string[] shoes_str = shoesval.Split('#');
                                string[] shoesstate = shoes_str[0].Split('_');
                                if ((int.Parse(shoesstate[1]) == 0)) {
                                    shoesmesh.SetActiveRecursively(false);
                                }
                                else if ((int.Parse(shoesstate[1]) == 1)) {
                                    string resourcepath = (Resource_path + ("shoes/" + shoes_str[1]));
                                    Texture shoes_t = ((Texture)(Resources.Load(resourcepath)));
                                    int k = 0;
                                    for (k = 0; (k < shoesmesh.transform.GetChildCount()); k = (k + 1)) {
                                        shoesmesh.transform.GetChild(k).GetComponent<Renderer>().material.mainTexture = shoes_t;
                                    }
                                }
                            }
                            // The watch loads from extra like the pads, but textures its own
                            // renderer.
                            if ((john_wardrobe.transform.GetChild(j).gameObject.name == "watchMesh")) {
                                watchmesh = john_wardrobe.transform.GetChild(j).gameObject;
                                string watchvals = Texturecomponents[watchmesh.name];
                                string[] watch_str = watchvals.Split('#');
                                string[] watchstate = watch_str[0].Split('_');
                                if ((int.Parse(watchstate[1]) == 0)) {
                                    watchmesh.SetActiveRecursively(false);
                                }
                                else if ((int.Parse(watchstate[1]) == 1)) {
                                    string resourcepath = (Resource_path + ("extra/" + watch_str[1]));
                                    Texture watch_t = ((Texture)(Resources.Load(resourcepath)));
                                    watchmesh.GetComponent<Renderer>().material.mainTexture = watch_t;
                                }
                            }
                        }
                    }
                    // Relies on helmetmesh already being set. Either Customisation_Grp must come
                    // before Helmet_base_wear among the rider's children, or helmetmesh must
                    // remain from an earlier call; otherwise reading its renderer throws
                    // NullReferenceException.
                    if ((john_wardrobe.name == "Helmet_base_wear")) {
                        second_helmet = john_wardrobe.transform.gameObject;
                        second_helmet.GetComponent<Renderer>().material.mainTexture = helmetmesh.GetComponent<Renderer>().material.mainTexture;
                    }
                }
            }
        }
    }
}
