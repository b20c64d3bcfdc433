/*
 * Empty component: its Start and Update bodies do nothing.
 */
using UnityEngine;

public class ElevatorSetting : MonoBehaviour {
    void Start() {

    }

    void Update() {

    }
}
