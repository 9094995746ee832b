/*
 * Play restarts a coroutine that shrinks the texture to one cell and moves its offset from elapsed
 * time, so a slow frame skips cells instead of stretching playback; the callbacks run once, after
 * the offset has passed the last cell.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Core.Effects
{
    /// <summary>
    /// Plays a sprite sheet of Columns x Rows frames on the renderer's material once, left to
    /// right and top to bottom, then calls the registered callbacks.
    /// </summary>
    public class SpriteSheetAnimation : MonoBehaviour
    {
        public int Columns = 4;
        public int Rows = 4;
        public float FramesPerSecond = 30f;

        private Action _onComplete;

        public void RegisterCallback(Action callback)
        {
            _onComplete += callback;
        }

        public void UnRegisterCallback(Action callback)
        {
            _onComplete -= callback;
        }

        public void Play()
        {
            // A second Play starts over from cell 0 instead of running two loops that both set the
            // offset.
            StopAllCoroutines();
            StartCoroutine(PlayFrames());
        }

        private IEnumerator PlayFrames()
        {
            Renderer frameRenderer = GetComponent<Renderer>();
            Vector2 size = new Vector2(1f / Columns, 1f / Rows);
            if (frameRenderer != null)
            {
                frameRenderer.material.mainTextureScale = size;
            }
            int frames = Columns * Rows;
            float elapsed = 0f;
            int frame = 0;
            while (frame < frames)
            {
                if (frameRenderer != null)
                {
                    // UV origin is bottom-left, so row r sits at 1 - (r + 1) * size.y; with 4 x 4
                    // cells, frame 5 is column 1, row 1, giving offset (0.25, 0.5).
                    frameRenderer.material.mainTextureOffset = new Vector2((frame % Columns) * size.x, 1f - (frame / Columns + 1) * size.y);
                }
                yield return null;
                elapsed += Time.deltaTime;
                // At 30 frames per second, 0.1 s elapsed gives frame 3; 16 cells end after about
                // 0.53 s.
                frame = (int)(elapsed * FramesPerSecond);
            }
            if (_onComplete != null)
            {
                _onComplete();
            }
        }
    }
}
