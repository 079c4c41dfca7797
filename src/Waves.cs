/*
 * Scrolls the main texture offset of the renderer's first material over time along X, Y or both,
 * at sideintensity units per second.
 */
using UnityEngine;

public class Waves : MonoBehaviour {
    public Mesh mesh;
    Vector3[] verts;
    Vector2[] uvs0, uvs;
    public float rate = 0.03f, speed = 0.9f, upintensity = 0.005f, sideintensity = -0.5f;
    int size;
    Vector2 uv;
    Vector3 v, upMotion, orginalPos;
    Texture waterMat;
    float t;
    public bool offsetX, offsetY;
	void Start () {
		waterMat = GetComponent<Renderer>().material.mainTexture;
		orginalPos = transform.position;
	}

	void Update () {
		// With the default of -0.5, t falls by 0.5 each second, which scrolls the texture in the
		// negative direction.
		t += Time.deltaTime*sideintensity;

		if (offsetX)
			uv.x = t;

		if (offsetY)
			uv.y = t;
		GetComponent<Renderer>().materials [0].SetTextureOffset ("_MainTex", uv);

		upMotion = new Vector3 (0, Mathf.Sin (Time.time) * upintensity * speed, 0);
	}
}
