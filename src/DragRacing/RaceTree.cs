/*
 * Runs the start-tree countdown once another script sets tree_init. Each frame in the RUNNING
 * gameplay state shows the light pattern for the current seconds count and then advances the
 * timer. Timer adds a step every full second and triggers the tree sound, so the lights move on
 * one step per second. At step 4 the green light shows and the game state becomes RACESTART. At
 * step 5 the red light shows and tree_init is cleared, which stops both the lights and the timer.
 */
namespace DragRacing {
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    
    /// <summary>
    ///////// RaceTree creation  ////////////
    ///////// Gameplay countdown   /////////
    /// </summary>
    public class RaceTree : MonoBehaviour {
        
        /// <summary>
        /// Points at the first instance that woke; later instances do not replace it.
        /// </summary>
        public static RaceTree _raceTree;
        
        public GameObject light_1;
        
        public GameObject light_2;
        
        public GameObject light_3;
        
        public GameObject light_4;
        
        public GameObject light_5;
        
        public GameObject light_6;
        
        public GameObject light_7;
        
        private float elasped_Time;
        
        private int seconds;
        
        public bool tree_init;
        
        public bool green_light;
        
        /// <summary>
        /// Each light gets element 1 when its step starts and element 0 on a later step, so every
        /// array needs both entries assigned.
        /// </summary>
        public Texture[] yellow = new Texture[2];
        
        public Texture[] green = new Texture[2];
        
        public Texture[] red = new Texture[2];
        
        private void Awake() {
            if ((_raceTree == null)) {
                RaceTree._raceTree = this;
            }
        }
        
        private void Start() {
            seconds = 0;
        }
        
        private void Update() {
            // Only RUNNING advances the countdown. In PAUSE or any other state nothing runs and no
            // time is accumulated, so the tree resumes where it stopped.
            switch (IGameManager.igameManager._gamePlayState) {
                case IGameManager.GAMEPLAYSTATE.RUNNING:
                    update();
                    break;
                case IGameManager.GAMEPLAYSTATE.PAUSE:
                    break;
            }
        }
        
        private void Timer() {
            this.elasped_Time = (this.elasped_Time + Time.deltaTime);
            // Resetting to zero drops any time past one second instead of carrying it over, so
            // each step lasts one second plus part of a frame.
            if ((elasped_Time >= 1)) {
                // The sound is triggered on each tick while the count is still 0 to 5 before it
                // increments, so the tick that would raise seconds past 6 is silent.
                if ((seconds < 6)) {
                    StartCoroutine(audioplay());
                }
                elasped_Time = 0;
                this.seconds = (this.seconds + 1);
            }
        }
        
        private void update() {
            // The switch reassigns the same textures on every frame of a step; only a change of
            // seconds makes a visible difference.
            if ((this.tree_init == true)) {
                switch (seconds) {
                    case 0:
                        this.light_1.GetComponent<Renderer>().material.mainTexture = this.yellow[1];
                        this.light_2.GetComponent<Renderer>().material.mainTexture = this.yellow[1];
                        break;
                    case 1:
                        this.light_1.GetComponent<Renderer>().material.mainTexture = this.yellow[0];
                        this.light_2.GetComponent<Renderer>().material.mainTexture = this.yellow[0];
                        this.light_3.GetComponent<Renderer>().material.mainTexture = this.yellow[1];
                        break;
                    case 2:
                        this.light_3.GetComponent<Renderer>().material.mainTexture = this.yellow[0];
                        this.light_4.GetComponent<Renderer>().material.mainTexture = this.yellow[1];
                        break;
                    case 3:
                        this.light_4.GetComponent<Renderer>().material.mainTexture = this.yellow[0];
                        this.light_5.GetComponent<Renderer>().material.mainTexture = this.yellow[1];
                        break;
                    case 4:
                        this.light_5.GetComponent<Renderer>().material.mainTexture = this.yellow[0];
                        this.light_6.GetComponent<Renderer>().material.mainTexture = this.green[1];
                        this.green_light = true;
                        // This is where the race is started. green_light stays true for other
                        // scripts to read.
                        IGameManager.igameManager._gameState = IGameManager.GAMESTATES.RACESTART;
                        break;
                    case 5:
                        this.light_6.GetComponent<Renderer>().material.mainTexture = this.green[0];
                        this.light_7.GetComponent<Renderer>().material.mainTexture = this.red[1];
                        // Timer still runs once more in this frame; after that the countdown is
                        // idle. Nothing resets seconds, so setting tree_init again resumes from
                        // the current count.
                        this.tree_init = false;
                        break;
                    case 6:
                        this.light_7.GetComponent<Renderer>().material.mainTexture = this.red[0];
                        break;
                }
                Timer();
            }
        }
        
        private IEnumerator audioplay() {
            // The sound is requested at once. StartCoroutine returns immediately, so Timer is not
            // held up by the two-second wait.
            SFXManager._sfxManager.soundHandler(SFXManager.SOUNDSTATES.TREE);
            yield return new WaitForSeconds(2f);
        }
    }
}
