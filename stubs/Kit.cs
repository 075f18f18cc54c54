// Stand-ins for the third-party kit's scripts that src/ uses: only the members it calls.
using UnityEngine;

public class StatusC : MonoBehaviour
{
    public int maxHealth, maxMana;
}

/// <summary>Destroys its object a set time after it is first enabled.</summary>
public class DestroyObjectC : MonoBehaviour
{
    public float duration = 3;

    void Start()
    {
        Destroy(gameObject, duration);
    }
}

public class PatrollingAiC : MonoBehaviour { }
