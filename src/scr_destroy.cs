using System;
using UnityScript.Lang;
using UnityEngine;
using System.Runtime.CompilerServices;
using UnityEngine.UI;

/// <summary>
/// Destroys its own object time seconds after it starts, 1 second by default.
/// </summary>
[System.Serializable]
public class scr_destroy : MonoBehaviour
{
    public float time;

    public scr_destroy() {
        this.time = 1;
    }

    public void Start() {
        UnityEngine.Object.Destroy(this.gameObject, this.time);
    }
}
