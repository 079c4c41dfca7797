/*
 * Places and sizes an object against the camera's visible area once, in Start. It turns
 * design-space figures (PosX, PosY, currWidth, currHeight, measured against targetWidth by
 * targetHeight) into fractions of the world-space rectangle the screen covers at the object's
 * depth. affectPosition and affectScale choose which of the two results is applied.
 */
namespace DragRacing {
    using UnityEngine;
    
    public class PlaceAcc : MonoBehaviour {
        
        public bool affectPosition;
        
        public bool affectScale;
        
        public float xPositionPercentage;
        
        public float yPositionPercentage;
        
        private float zPosition;
        
        private Camera _mainCamera;
        
        public float addOffsetX;
        
        public float actualXLength = 1f;
        
        public float actualYLength = 1f;
        
        public float currWidth;
        
        public float currHeight;
        
        public float PosX;
        
        public float PosY;
        
        public float PosZ;
        
        public float targetWidth;
        
        public float targetHeight;
        
        private string _objectName;
        
        private Vector3 _scalePercentage;
        
        private void Awake() {
            this._mainCamera = Camera.main;
            this.xPositionPercentage = (this.xPositionPercentage + this.addOffsetX);
        }
        
        private void Start() {
            this._objectName = this.gameObject.name;
            this.xPositionPercentage = (this.PosX / this.targetWidth);
            this.yPositionPercentage = (this.PosY / this.targetHeight);
            this.zPosition = this.PosZ;
            this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, this.zPosition);
            this._scalePercentage.x = (this.currWidth / this.targetWidth);
            this._scalePercentage.y = (this.currHeight / this.targetHeight);
            this._scalePercentage.z = 1f;
            // The screen's bottom-left and top-right corners are projected at the object's
            // distance from the camera, giving the world width and height visible at that depth.
            Vector3 bl = this._mainCamera.ScreenToWorldPoint(new Vector3(0f, 0f, (this.transform.localPosition.z - this._mainCamera.transform.position.z)));
            Vector3 tr = this._mainCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, (this.transform.localPosition.z - this._mainCamera.transform.position.z)));
            float xLength = (tr.x - bl.x);
            float yLength = (tr.y - bl.y);
            if (this.affectPosition) {
                // PosX 480 with targetWidth 960 gives 0.5, so x lands midway between the left and
                // right edges.
                this.transform.position = new Vector3((bl.x + (xLength * this.xPositionPercentage)), (bl.y + (yLength * this.yPositionPercentage)), tr.z);
            }
            if (this.affectScale) {
                // currWidth 240 against targetWidth 960 gives 0.25. With 20 world units visible
                // and actualXLength 1, the x scale becomes 5, a quarter of the screen width for a
                // mesh 1 unit wide. A zero target gives an infinite or NaN scale.
                this.transform.localScale = new Vector3((this._scalePercentage.x * (xLength / this.actualXLength)), (this._scalePercentage.y * (yLength / this.actualYLength)), this.transform.localScale.z);
            }
        }
        
        private void Update() {
        }
    }
}
