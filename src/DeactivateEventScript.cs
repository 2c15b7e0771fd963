/*
 * Public deactivate method hides the GameObject this component is attached to.
 */
using UnityEngine;

public class DeactivateEventScript : MonoBehaviour
{
    public void deactivate() {
        this.gameObject.SetActive(false);
    }
}
