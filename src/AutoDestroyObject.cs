using UnityEngine;

public class AutoDestroyObject : MonoBehaviour {

    public float duration = 1;

	// Use this for initialization
	void Start () {
        // Destroys the whole GameObject duration seconds after Start.
        Destroy(this.gameObject, duration);
	}
}
