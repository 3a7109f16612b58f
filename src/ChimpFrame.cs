/*
 * Each frame object shows its gloves child, named "g" plus its own name, while enabled and only if
 * the chimp has gloves.
 */
using UnityEngine;

public class ChimpFrame : MonoBehaviour
{
    GameObject gloves;
    static string prefix = "g";
    void Awake()
    {
        gloves = transform.FindChild(prefix + name).gameObject;
    }

    void OnEnable()
    {
        gloves.SetActive(Chimp.INST.HasGloves);
    }
    void OnDisable()
    {
        gloves.SetActive(false);
    }
}
