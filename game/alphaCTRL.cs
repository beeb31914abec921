/*
 * Lowers the material's opacity by alpha once at start, e.g. alpha 0.3 leaves an alpha of 0.7.
 */
using UnityEngine;

public class alphaCTRL : MonoBehaviour
{
    public Color colourPicker = new Color(1, 1, 1);
    public float alpha;
    // Use this for initialization
    void Start()
    {
        this.colourPicker.a = colourPicker.a - alpha;
        this.gameObject.GetComponent<MeshRenderer>().material.SetColor("_Color", colourPicker);
    }
}
