/*
 * Effects are bound to a GameObject by Init, then run by Play.
 */
using UnityEngine;

public interface IEffect
{
    void Init(GameObject go);
    void Play();
}
