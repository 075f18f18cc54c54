using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes the object around where it stands for a while, then puts it back.
/// </summary>
public class ShakeObject : MonoBehaviour
{
    public float Duration = 2f;
    public float Amount = 0.2f;

    public void Shake()
    {
        StartCoroutine(Shaking());
    }

    IEnumerator Shaking()
    {
        Vector3 origin = transform.position;
        for (float t = 0; t < Duration; t += Time.deltaTime)
        {
            transform.position = origin + new Vector3(Random.Range(-Amount, Amount), Random.Range(-Amount, Amount), Random.Range(-Amount, Amount));
            yield return null;
        }
        transform.position = origin;
    }
}
