/*
 * Runs a pair of minus and plus buttons that step an integer between a minimum and a maximum by a
 * fixed unit. Update spots a Fire1 press while one of the two buttons is the selected UI object
 * and starts the matching coroutine, and LateUpdate stops it when Fire1 is released. Each
 * coroutine tick calls Minus or Plus, which clamp the value, refresh the buttons through updateUI
 * and fire OnEvent. Without repeat, a press makes one step. With repeat, holding the press keeps
 * stepping after a short pause.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class MinusPlusManager : MonoBehaviour
{
    public Button buttonMinus;
    public Button buttonPlus;
    public Text textValue;

    bool isButtonClick = false;
    [SerializeField, Tooltip("Set Enable Repeat")]
    private bool _setRepeat = false;
    /// <summary>
    /// Seconds between coroutine ticks. Once the repeat pause is over, a held button steps the
    /// value once per tick.
    /// </summary>
    private float _repeatSpeed = 0.1f;
    /// <summary>
    /// Reset to 0 on every press. Each tick adds 0.1 until it reaches 0.5, which makes the pause
    /// before repeating start.
    /// </summary>
    private float _repeatDelay = 0f;
    [SerializeField]
    private int _changeValue = 0;
    [SerializeField, Tooltip("Set minimum value")]
    private int _minimumValue = 0;
    [SerializeField, Tooltip("Set Maximum value")]
    private int _maximumValue = 10;
    [SerializeField, Tooltip("Set Change unit")]
    private int _changeUnit = 1;
	

    // event subscription implemantation
    [System.Serializable]
    public class MyEventType : UnityEvent { }
    public MyEventType OnEvent;

    public int MinimumValue
    {
        get { return _minimumValue; }
        set { _minimumValue = value;}
    }

    public int MaximumValue
    {
        get { return _maximumValue; }
        set { _maximumValue = value; }
    }

    public int ChangeUnit
    {
        get { return _changeUnit; }
        set { _changeUnit = value; }
    }

	void Awake()
    {
        updateUI();
    }

    void Update()
    {
        // The isButtonClick guard keeps a new press from starting a second coroutine while one is
        // still running.
        if (Input.GetButtonDown("Fire1") && !isButtonClick)
        {
            isButtonClick = true;
            _repeatDelay = 0;
            if (EventSystem.current.currentSelectedGameObject != null)
            {
                if (buttonMinus.gameObject == EventSystem.current.currentSelectedGameObject)
                {
                    StartCoroutine("OnMinus");
                }
                else if (buttonPlus.gameObject == EventSystem.current.currentSelectedGameObject)
                {
                    StartCoroutine("OnPlus");
                }
                else
                {
                    return;
                }
            }
        }
    }

    void LateUpdate()
    {
        if (Input.GetButtonUp("Fire1") && isButtonClick)
        {
            StopRepeat();
        }
    }

    /// <summary>
    /// Clearing isButtonClick ends the while loops in OnMinus and OnPlus. StopCoroutine takes
    /// string names here because the coroutines were started by name.
    /// </summary>
    public void StopRepeat()
    {
        isButtonClick = false;
        StopCoroutine("OnMinus");
        StopCoroutine("OnPlus");
    }

    public void setChangeValue(int _value)
    {
        _changeValue = _value;
    }

    public int getChangeValue()
    {
        return _changeValue;
    }

    IEnumerator OnMinus()
    {
        while(isButtonClick)
        {
            // Trace with repeat on: on the first tick the delay is 0, so the value steps at once.
            // Ticks at delays 0.1 to 0.4 only wait. From about half a second on, the value steps
            // every tick. With repeat off, the first tick steps and then stops.
            if (!_setRepeat || (_setRepeat && (_repeatDelay >= 0.5f || _repeatDelay == 0f)))
            {
                Minus();
                if (!(_setRepeat))
                {
                    StopRepeat();
                }
            }
            if (_repeatDelay < 0.5f)
            {
                _repeatDelay += 0.1f;
            }
            yield return new WaitForSeconds(_repeatSpeed);

        }
    }

    IEnumerator OnPlus()
    {
        while(isButtonClick)
        {
            if (!_setRepeat || (_setRepeat && (_repeatDelay >= 0.5f || _repeatDelay == 0f)))
            {
                Plus();
                if (!(_setRepeat))
                {
                    StopRepeat();
                }
            }
            if (_repeatDelay < 0.5f)
            {
                _repeatDelay += 0.1f;
            }
            yield return new WaitForSeconds(_repeatSpeed);
        }
    }

    void Minus()
    {
        // Steps only while above the minimum and clamps any overshoot. For example, with min 0 and
        // unit 2, the value goes 3 to 1, then to -1, which is clamped to 0.
        if (_changeValue > _minimumValue)
        {
            _changeValue -= _changeUnit;
            if (_changeValue < _minimumValue)
            {
                _changeValue = _minimumValue;
            }
            updateUI();
            // call subscribed event
            OnEvent.Invoke();
        }
    }

    void Plus()
    {
        if (_changeValue < _maximumValue)
        {
            _changeValue += _changeUnit;
            if (_changeValue > _maximumValue)
            {
                _changeValue = _maximumValue;
            }
            updateUI();
            // call subscribed event
            OnEvent.Invoke();
        }
    }

    /// <summary>
    /// Each button is disabled and grayed only when the value equals its bound exactly, so stepping
    /// is blocked in that direction.
    /// </summary>
    public void updateUI()
    {
        if (_changeValue == _minimumValue)
        {
            buttonMinus.interactable = false;
            buttonMinus.image.color = Color.gray;
        }
        else
        {
            buttonMinus.interactable = true;
            buttonMinus.image.color = Color.white;
        }

        if (_changeValue == _maximumValue)
        {
            buttonPlus.interactable = false;
            buttonPlus.image.color = Color.gray;
        }
        else
        {
            buttonPlus.interactable = true;
            buttonPlus.image.color = Color.white;
        }
    }
}
