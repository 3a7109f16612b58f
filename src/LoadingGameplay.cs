/*
 * Pulses the object's color alpha while it waits one or two seconds (the integer Random.Range
 * excludes 3), then starts loading the GamePlay scene asynchronously.
 */
using UnityEngine;
using System.Collections;

public class LoadingGameplay : MonoBehaviour
{
    float alpha;
    float dir = 1;
    Color white = Color.white;

    void Start()
    {
        StartCoroutine(LoadGamePlay());        
    }

    void Update()
    {
        alpha += Time.deltaTime * dir * 2;
        // The direction flips only after a step leaves the 0 to 1 range. For example, 0.98 plus
        // 0.04 gives 1.02, and alpha then falls back.
        if(alpha > 1 || alpha < 0)
            dir *= -1;
        
        white.a = alpha;
        GetComponent<Renderer>().material.SetColor("_Color",  white);
    }

    IEnumerator LoadGamePlay()
    {
        yield return new WaitForSeconds(Random.Range(1,3));
        Application.LoadLevelAsync("GamePlay");
    }
}
