/*
 * Animates a spark by cycling its texture, advancing one frame every third Update, so frames run
 * 1, 2 and onward and wrap to 0 at Frames.Length. A fixed spark is shown and collidable only on
 * the gameplay and game-over screens. Any other spark scrolls off through ProxyUpdate like other
 * rope items and is audible only during gameplay and when not muted.
 */
using UnityEngine;

public class ElectricSpark : RopeItem
{
    [SerializeField]
    Texture[] Frames;

    [SerializeField]
    bool isFixedSpark = false;

    [SerializeField]
    AudioSource SoundSource;

    private int currentFrame = 0;
    private int tick = 0;
    private int delta = 3;



    void Awake()
    {
        if(!isFixedSpark)
        {
            SoundSource.mute = GD.IsMute;
        }
    }

    void Update()
    {
        if(isFixedSpark)
        {
            GetComponent<Renderer>().enabled = (InputManager.INST.GameScreen == GameScreenType.GamePlay
                               || InputManager.INST.GameScreen == GameScreenType.GameOver);
            GetComponent<Collider>().enabled = GetComponent<Renderer>().enabled;
        }
        else
        {
            ProxyUpdate();
            SoundSource.mute = GD.IsMute;
            SoundSource.volume = InputManager.INST.GameScreen == GameScreenType.GamePlay ? 1 : 0;
        }

        if (tick++ % delta == 0)
        {
            currentFrame++;

            if (currentFrame == Frames.Length)
            {
                currentFrame = 0;
            }

            GetComponent<Renderer>().material.SetTexture("_MainTex", Frames[currentFrame]);
        }

    }
}
