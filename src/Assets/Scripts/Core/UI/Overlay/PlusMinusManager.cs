using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary> +, - 버튼이 있는 뷰를 갱신하는 클래스입니다. </summary>
public class PlusMinusManager : MonoBehaviour {

    /// <summary> 감소 버튼입니다. </summary>
    public Button buttonMinus;
    /// <summary> 증가 버튼입니다. </summary>
    public Button buttonPlus;
    /// <summary> 증가감소의 결과 수치를 출력하는 Text객체입니다. </summary>
    public Text textValue;

    /// <summary> 버튼의 터치 여부 입니다. </summary>
    private bool _isButtonTouchState;
    /// <summary> 변경된 수치입니다. </summary>
    [SerializeField]
    private int _changeValue;

    /// <summary>수치의 최솟값 입니다.</summary>
    [SerializeField
        , Tooltip ("Set minimum value")]
    private int _minimumValue;
    /// <summary>수치의 최대값 입니다.</summary>
    [SerializeField
        , Tooltip ("Set Maximum value")]
    private int _maximumValue = 10;

    /// <summary>증가 감소시 변경되는 수치의 단위입니다.</summary>
    [SerializeField
        , Tooltip ("Set Change unit")]
    private int _changeUnit = 1;

    #region Properties

    /// <summary>수치의 최솟값 프로퍼티입니다.</summary>
    public int MinimumValue
    {
        get
        {
            return _minimumValue;
        }

        set
        {
            _minimumValue = value;
        }
    }

    /// <summary>수치의 최대값 프로퍼티입니다.</summary>
    public int MaximumValue
    {
        get
        {
            return _maximumValue;
        }

        set
        {
            _maximumValue = value;
        }
    }

    /// <summary>수치의 변경단위 프로퍼티입니다.</summary>
    public int ChangeUnit
    {
        get
        {
            return _changeUnit;
        }

        set
        {
            _changeUnit = value;
        }
    }

    #endregion

    /// <summary> 매 프레임 마다 호출되는 함수입니다. </summary>
    void Update()
    {
        if (Input.GetButtonDown("Fire1") && !_isButtonTouchState)
        {
            //버튼 터치 플레그입니다.
            _isButtonTouchState = true;
            Debug.Log("Begin");

            //눌린 버튼이 Minus버튼일 경우
            if (buttonMinus.gameObject == EventSystem.current.currentSelectedGameObject)
            {
                //감소 버튼을 누르고 있는상태 출력
                StartCoroutine(OnMinus());
            }//눌린 버튼이 Plus버튼일 경우
            else if (buttonPlus.gameObject == EventSystem.current.currentSelectedGameObject)
            {
                //증가 버튼을 누르고 있는상태 출력
                StartCoroutine(OnPlus());
            }
        }

    }

    /// <summary> UI객체를 수정한 후 출력되는 함수입니다. </summary>
    void LateUpdate()
    {
        if (Input.GetButtonUp("Fire1") && _isButtonTouchState)
        {
            Debug.Log("END");
            //버튼 터치 플레그. 버튼에서 손을 땔때 변경
            _isButtonTouchState = false;

            //코루틴 종료
            StopAllCoroutines();
        }
    }

    /// <summary> 변경될 수치를 설정합니다. </summary>
    /// <param name="_value">수치</param>
    public void setChangeValue(int _value)
    {
        _changeValue = _value;
    }

    /// <summary> 변경된 수치를 반환합니다. </summary>
    /// <param name="_value">수치</param>
    /// <returns>변경된 수치</returns>
    public int getChangeValue(int _value)
    {
        return _changeValue;
    }


    /// <summary>감소 마우스 클릭 이벤트 처리함수입니다.</summary>
    public void Minus()
    {
        StartCoroutine(OnMinus());
    }
    /// <summary>증가 마우스 클릭 이벤트 처리함수입니다.</summary>
    public void Plus()
    {
        StartCoroutine(OnPlus());
    }

    /// <summary> 수치를 감소하는 코루틴 함수입니다. </summary>
    private IEnumerator OnMinus()
    {
        Debug.Log("Minus");
        //버튼을 누르고 있는경우
        while (_isButtonTouchState)
        {
            //최솟값 보다 변경된 수치가 클 경우
            if (_changeValue > _minimumValue)
            {
                _changeValue -= _changeUnit;//감소
                //최솟값 보다 변경된 수치가 낮을 경우
                if (_changeValue < _minimumValue)
                    _changeValue = _minimumValue; //수치 초기화

                //view update
                updateUI();
            }

            yield return new WaitForSeconds(0.1f);
        }
    }
    /// <summary> 수치를 증가하는 코루틴 함수입니다. </summary>
    private IEnumerator OnPlus()
    {
        Debug.Log("Plus");
        //버튼을 누르고 있는경우
        while (_isButtonTouchState)
        {
            //최대값 보다 변경된 수치가 낮을 경우
            if (_changeValue < _maximumValue)
            {
                _changeValue += _changeUnit;//증가
                //최대값 보다 변경된 수치가 클 경우
                if (_changeValue > _maximumValue)
                    _changeValue = _maximumValue; //수치 초기화

                //view update
                updateUI();
            }

            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>뷰를 갱신합니다.</summary>	
    private void updateUI()
    {
        //변경된 수치를 문자열로 변경
        textValue.text = _changeValue.ToString();

        //변경된 수치와 최솟값이 같다면
        if (_changeValue == _minimumValue)
        {
            //감소버튼 비활성화
            buttonMinus.interactable = false;
            //black & white filter
            buttonMinus.image.color = Color.gray;
        }
        else
        {
            buttonMinus.interactable = true;

            buttonMinus.image.color = Color.white;
        }

        //변경된 수치와 최대값이 같다면
        if (_changeValue == _maximumValue)
        {
            //증가버튼 비활성화
            buttonPlus.interactable = false;
            //black & white filter
            buttonPlus.image.color = Color.gray;
        }
        else
        {
            buttonPlus.interactable = true;

            buttonPlus.image.color = Color.white;
        }
    }


}
