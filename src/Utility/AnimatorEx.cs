/*
 * Plays frame-by-frame sprite animations on the required SpriteRenderer, using the one frame list
 * in spriteExArray that currentIDAnimate selects. On every Update, FrameUpdate shows the current
 * frame and stops playback once stopFrame is reached. Each time the accumulated timer reaches
 * playSpeed, it advances one frame, wrapping to the first frame and raising endCurrentAnimate
 * after the last. SetAnimateID, SetFrame and the step methods only move currentFrame, and the
 * sprite changes on the next update.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Utility
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class AnimatorEx : MonoBehaviour
    {
        public bool isPlaying;
        public int currentFrame;
        
        public delegate void EndCurrentAnimate();

        public EndCurrentAnimate endCurrentAnimate;

        protected float timer;

        public float playSpeed = 1f;

        public bool isEndBack;
        /// <summary>
        /// The default of -1 never matches a frame index that playback reaches, so playback never
        /// stops on its own.
        /// </summary>
        public int stopFrame = -1;

        private Sprite currentSprite;
        public SpriteOfSprite[] spriteExArray;

        public int currentIDAnimate;

        public void SetAnimateID(int id)
        {
            // Only the upper bound is clamped: id 7 with 3 lists selects list 2. Switching lists
            // always restarts at frame 0.
            if (id >= spriteExArray.Length)
            {
                id = spriteExArray.Length - 1;
            }
            currentIDAnimate = id;

            currentFrame = 0;
        }
        void Update()
        {
            FrameUpdate();
        }
        protected virtual void FrameUpdate()
        {
            if (spriteExArray.Length > 0)
            {
                // An index beyond the list leaves the previous sprite shown instead of reading
                // past the end.
                if (currentFrame < spriteExArray[currentIDAnimate].frames.Count)
                {
                    this.GetComponent<SpriteRenderer>().sprite = spriteExArray[currentIDAnimate].frames[currentFrame];
                }
                if (currentFrame == stopFrame)
                {
                    isPlaying = false;
                    if (isEndBack)
                    {
                        currentFrame = 0;
                    }
                }
                if (isPlaying)
                {
                    // The timer grows only while playing, so a stopped animator stops advancing.
                    // For example, playSpeed 1 advances one frame a second.
                    timer += Time.deltaTime;
                }

                if (timer >= playSpeed)
                {

                    timer = 0;
                    // After the last frame, playback loops to 0 and notifies endCurrentAnimate;
                    // with 4 frames the order is 0, 1, 2, 3, 0.
                    if (currentFrame >= spriteExArray[currentIDAnimate].frames.Count - 1)
                    {
                        currentFrame = 0;
                        if (endCurrentAnimate != null)
                        {
                            endCurrentAnimate();
                        }

                    }
                    else
                    {
                        currentFrame++;
                    }



                }
            }
        }

        public void SetFrame(int id)
        {
            if (id >= spriteExArray[currentIDAnimate].frames.Count)
            {
                id = spriteExArray[currentIDAnimate].frames.Count - 1;
            }

            currentFrame = id;


		}

		public void NextFrame()
		{
            int nextFrame = currentFrame;
            nextFrame++;
            if (nextFrame >= spriteExArray[currentIDAnimate].frames.Count)
            {
                nextFrame = 0;
            }
            currentFrame = nextFrame;
        }
        public void PrevFrame()
        {
            int nextFrame = currentFrame;
            nextFrame--;
            if (nextFrame < 0)
            {
                nextFrame = spriteExArray[currentIDAnimate].frames.Count - 1;
            }

            currentFrame = nextFrame;
        }

        /// <summary>
        /// Returns the frame count of the selected list.
        /// </summary>
        public int GetLength()
        {
            return spriteExArray[currentIDAnimate].frames.Count;
        }
	}

    [System.Serializable]
    public class SpriteOfSprite
    {
        public List<Sprite> frames;
    }
}
