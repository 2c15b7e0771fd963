/*
 * Sets the scene skybox to the material matching the dropdown's selected option.
 */
using UnityEngine;
using UnityEngine.UI;
public class SkyboxChanger : MonoBehaviour
{
    public Material[] Skyboxes;
    private Dropdown _dropdown;
    public void Awake()
    {
        _dropdown = GetComponent<Dropdown>();
    }
    public void ChangeSkybox()
    {
        // The dropdown's option index picks the material, so Skyboxes needs an entry for each
        // option.
        RenderSettings.skybox = Skyboxes[_dropdown.value];
    }
}
