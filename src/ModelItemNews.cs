/*
 * Component holding an image URL string; its Start does nothing.
 */
using UnityEngine;

public class ModelItemNews : MonoBehaviour
{
    public string url_image;

    void Start()
    {
    }
}
