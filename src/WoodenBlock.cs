/*
 * A wood rope item that scrolls off like the others and shows its banana only while its type says
 * it carries one.
 */
using System;
using UnityEngine;

public class WoodenBlock : RopeItem
{
    [SerializeField]
    GameObject Banana;

    void Update()
    {
        ProxyUpdate();

        Banana.SetActive(Type == RopeItemType.WoodWithBanana);
    }
}
