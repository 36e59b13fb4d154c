/*
 * Optionally gives the object a random rotation and scales the sprite. Once LifeTime runs out, it
 * fades the sprite toward transparent and then destroys the object.
 */
using UnityEngine;

public class SpriteEffect : MonoBehaviour {

	public SpriteRenderer sprite;
	public float LifeTime = 3f;
	public float FadeTime = 3f;
	public bool isRandomAngle = true;
	public float ScaleXY = 1f;

	void Start() {
		if (isRandomAngle)
			transform.eulerAngles = new Vector3(0, 0, Random.Range(0, 360));

		sprite.transform.localScale = new Vector3(ScaleXY, ScaleXY);
	}
	void Update() {
		LifeTime -= Time.deltaTime ;

		if (LifeTime < 0) {
			// Each frame, the Lerp closes a fraction FadeTime*deltaTime of the remaining gap, e.g.
			// 3*0.016 ≈ 5%. Destruction waits until the colour equals Color.clear.
			sprite.color = Color.Lerp(sprite.color, Color.clear, FadeTime*Time.deltaTime);
			if (sprite.color == Color.clear) Destroy(gameObject);
		}
		
	}
}
