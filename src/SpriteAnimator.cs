/*
 * Cycles a SpriteRenderer through the sprites array at FPS frames per second while walking is on,
 * then restores the sprite it had at Start. Play and stop only toggle a flag that the coroutine
 * loop checks each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class SpriteAnimator : MonoBehaviour
{
    bool PlayWalkAnimation = false;
    public Sprite[] sprites= new Sprite[4];
    Sprite initialSprite;
    int currentSprite;
    public float FPS_Counter;
    public float calulated_FPS;
    public float FPS = 6;

    SpriteRenderer sp;

    bool set;
    IEnumerator walkAnimation;

    void Start()
    {
        calulated_FPS = 1f / FPS;
        sp = GetComponent<SpriteRenderer>();
      
        initialSprite = sp.sprite;
    }

public void PlayWalkingAnimation()
    {
        if(set==false)
        {
            // Seeding the counter with a full frame time makes the first sprite show at once; the
            // set flag keeps this to the first play after each stop.
            FPS_Counter = calulated_FPS;
            set = true;
        }


        PlayWalkAnimation = true;

        // A walk already running is stopped, so only one loop steps the sprites.
        if (walkAnimation != null)
        {
            StopCoroutine(walkAnimation);
        }
        walkAnimation = WalkAnimation();
        StartCoroutine(walkAnimation);
       
    }

    public void StopWalkingAnimation()
    {
        PlayWalkAnimation = false;
    }

    IEnumerator WalkAnimation()
    {

        while (PlayWalkAnimation==true)
        {
            // With FPS 6 a frame lasts about 0.167 s, so at 60 frames per second the sprite
            // changes about every tenth frame; resetting to 0 drops any overshoot.
            FPS_Counter += Time.deltaTime;

            if ((FPS_Counter>=calulated_FPS)&&(PlayWalkAnimation==true))
            {
                FPS_Counter = 0;
                sp.sprite = sprites[currentSprite];
                currentSprite++;

                if (currentSprite >= sprites.Length) { currentSprite = 0; }
            }
            yield return null;
        }
        // Reached after StopWalkingAnimation clears the flag; currentSprite is kept, so the next
        // walk resumes where it left off.
        sp.sprite = initialSprite;
        FPS_Counter = 0;
        set = false;
    }



}
