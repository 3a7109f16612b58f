/*
 * Chimp states: hanging, leaping phases and electrocution each come in front and back forms, plus
 * Dead.
 */
using UnityEngine;

public enum ChimpState
{
    HangingFront = 0,
    HangingBack = 1,
    LeapingFront = 2,
    LeapingBack = 3,
    BeforeLeapingFront = 4,
    BeforeLeapingBack = 5,
    AfterLeapingFront = 6,
    AfterLeapingBack = 7,
    ElectrocutionFront = 8,
    ElectrocutionBack = 9,
    Dead = 10,
}
