/*
 * Moves this object's mesh renderer onto the "Text" sorting layer at start.
 */
using UnityEngine;

public class TextFixer : MonoBehaviour
{
    private void Start()
    {
        GetComponent<MeshRenderer>().sortingLayerName = "Text";
    }
}
