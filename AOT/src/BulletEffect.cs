/*
 * Unity component declaring Start and Update with empty bodies.
 */
using UnityEngine;

public class BulletEffect : MonoBehaviour {

    private void Start () {

    }

    private void Update () {

    }
}
