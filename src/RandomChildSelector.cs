/*
 * Hands out pooled vehicles: Select returns the first inactive child in array order, not a random
 * one, or null when all are active.
 */
using UnityEngine;

public class RandomChildSelector : MonoBehaviour {
    public Transform[] arrayChild;

    public Transform Select() {
        for (int i = 0; i < arrayChild.Length; ++i) {
            if (!arrayChild[i].gameObject.activeInHierarchy) {
                return arrayChild[i];
            }
        }
        Debug.Log("No Active car is out here.");
        return null;
    }
}
