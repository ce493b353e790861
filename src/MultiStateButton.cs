using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[RequireComponent(typeof(Button))]
[RequireComponent(typeof(Image))]
public class MultiStateButton : MonoBehaviour {

    private Button _Button;
    private Image _Image;

    public List<Sprite> _StateSprites;

    public int _CurrentState;

    public int _DefaultState;

    void Awake() {
        _Button = GetComponent<Button>();
        _Image = GetComponent<Image>();
        _Button.onClick.AddListener(OnClick);
        // Passing false means the starting state does not fire onClick. The sprite changes only if
        // _DefaultState differs from the serialized _CurrentState.
        SetState(_DefaultState, false);
    }

    void OnClick() {
        _Image.sprite = _StateSprites.GetLoop(_CurrentState, 1);
        _CurrentState = (_CurrentState + 1) % _StateSprites.Count;
		if (PlayerPrefs.GetFloat("soundOn",1)>0) {
			Audio.PlayClickOk();
		}
    }
    public void SetState(int nstate, bool isCallEvent = true) {
        // Setting the same state does nothing, not even the sprite. nstate must be a valid index
        // into _StateSprites.
        if (nstate != _CurrentState) {
            if (isCallEvent) {
                // Invoking onClick also runs OnClick, which plays the click sound when soundOn >
                // 0; the state and sprite set after it are the ones asked for.
                _Button.onClick.Invoke();
            }
            _Image.sprite = _StateSprites[nstate];
            _CurrentState = nstate;
        }
    }
}
