using System;
using UnityScript.Lang;
using UnityEngine;
using System.Runtime.CompilerServices;
using UnityEngine.UI;

/// <summary>
/// No fields or methods of its own; any behaviour comes only from what the Unity component itself
/// supplies.
/// </summary>
[System.Serializable]
public class scr_edit_UVs : MonoBehaviour
{
    public scr_edit_UVs() {}
}
