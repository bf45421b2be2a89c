/*
 * Steps a SpriteRenderer through a sprite array at a set frame rate, either looping or stopping on
 * the last sprite; InitPlay restarts playback from the first index.
 */
using UnityEngine;

public class SpriteAnimation : MonoBehaviour{

    public int m_frameRate = 30;
    public Sprite[] m_sprites;
    public bool m_loop;
    public bool isPlaying = true;
    float _timeInterval;
    public int _index = 0;
    float _timer = 0;
    SpriteRenderer _renderer;

    void Awake() {
        _renderer = GetComponent<SpriteRenderer>();
        // The interval is fixed here, so later changes to m_frameRate have no effect.
        _timeInterval = 1f / m_frameRate;
        if (m_sprites.Length > 0)
            _renderer.sprite = m_sprites[0];
    }

    public void InitPlay () {
        _index = 0;
        isPlaying = true;
    }

    void FixedUpdate() {
        _timer += Time.deltaTime;
        // At most one sprite advances per physics step, and the timer then restarts at zero;
        // m_frameRate 30 gives an interval of about 0.033 seconds.
        if (isPlaying && _timer >= _timeInterval) {
            _timer = 0;
            _index++;
            if (_index == m_sprites.Length) {
                if (m_loop)
                    _index = 0;
                else {
                    _index = _index - 1;
                    isPlaying = false;
                }
            }

            _renderer.sprite = m_sprites[_index];
        }
    }
}
