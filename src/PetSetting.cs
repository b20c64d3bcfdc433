/*
 * Empty component: its Start and Update bodies do nothing.
 */
using UnityEngine;

public class PetSetting : MonoBehaviour {
    void Start() {

    }

    void Update() {

    }
}
