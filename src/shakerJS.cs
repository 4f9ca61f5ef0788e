using UnityEngine;

/// <summary>
/// Shakes the VR camera after a hit: while shake is above 0 the object moves randomly around where it
/// started, less as shake runs down; at 0 it goes back and the shaker turns itself off.
/// </summary>
public class shakerJS : MonoBehaviour
{
    public static float shake = 0;
    public float shakeAmount = 0.7f;
    public float decreaseFactor = 1.0f;

    Vector3 originalPos;

    void Start()
    {
        originalPos = transform.localPosition;
    }

    void Update()
    {
        if (shake > 0)
        {
            transform.localPosition = originalPos + Random.insideUnitSphere * (shakeAmount * shake);
            shake -= Time.deltaTime * decreaseFactor;
        }
        else
        {
            shake = 0;
            transform.localPosition = originalPos;
            enabled = false;
        }
    }
}
