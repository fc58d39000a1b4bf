/*
 * Serializable id and title pair, editable in the Unity inspector.
 */
using UnityEngine;

[System.Serializable]
public class OpenFeintDef
{
    public string Id;
    public string Title;
}
