using UnityEngine;

/// <summary>
/// Comic page sprite: StartAnimation(1) fades it in, StartAnimation(-1) fades it out and hides
/// it, so the page below shows.
/// </summary>
public class ComixAtlasAnimation : MonoBehaviour
{
    public float Speed = 2f;

    private UISprite _sprite;
    private int _direction;

    void Awake()
    {
        _sprite = GetComponent<UISprite>();
    }

    public void StartAnimation(int dir)
    {
        _direction = dir;
        gameObject.SetActive(true);
        if (_sprite == null)
        {
            _sprite = GetComponent<UISprite>();
        }
        _sprite.alpha = dir > 0 ? 0f : 1f;
    }

    void Update()
    {
        if (_direction == 0)
        {
            return;
        }
        float alpha = Mathf.Clamp01(_sprite.alpha + _direction * Speed * Time.deltaTime);
        _sprite.alpha = alpha;
        if (_direction > 0 && alpha >= 1f)
        {
            _direction = 0;
        }
        else if (_direction < 0 && alpha <= 0f)
        {
            _direction = 0;
            gameObject.SetActive(false);
        }
    }
}
