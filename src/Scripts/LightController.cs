/*
 * Once at start, copies the parent sprite's color onto this sprite with half its alpha.
 */
using UnityEngine;

public class LightController : MonoBehaviour {

    void Start() {
        Color color = transform.parent.GetComponent<SpriteRenderer>().color;
        color.a = color.a * 0.5f;
        GetComponent<SpriteRenderer>().color = color;
    }

    void Update() {
    }
}
