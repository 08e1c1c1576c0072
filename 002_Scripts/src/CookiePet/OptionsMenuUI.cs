/*
 * Shows the options menu's start-state controls: SetState turns the start button and version label
 * on only in the start state, and Update slides the start button up over half a second from 200
 * pixels below its resting position. Init must run first, since it records that resting position.
 */
using UnityEngine;

using UnityEngine.UI;

public class OptionsMenuUI : MonoBehaviour
{
    public GameObject objStartButton;
    public GameObject objVersion;

    OptionsMenu.State state;

    /// <summary>
    /// Animation clock from 0 to timeFadeStartButton; the offset is (1 - counter / 0.5) * 200, so
    /// 0.25 puts the button 100 px low.
    /// </summary>
    float counterStartButton;
    const float timeFadeStartButton = 0.5f;

    Vector3 posStartButton;

    float lockCounter;
    
    // Update is called once per frame
    void Update()
    {
        if(state == OptionsMenu.State.full && lockCounter > 0f)
        {
            lockCounter -= Time.deltaTime;
        }

        //start button fade
        if (state != OptionsMenu.State.start && objStartButton.activeSelf)
        {
            counterStartButton -= Time.deltaTime;
            if(counterStartButton <= 0f)
            {
                counterStartButton = 0f;
                objStartButton.SetActive(false);
            }
            else
            {
                ((RectTransform)objStartButton.transform).position = new Vector3(posStartButton.x, posStartButton.y - (1f - counterStartButton / timeFadeStartButton) * 200f, posStartButton.z);
            }
        }
        else if (state == OptionsMenu.State.start && counterStartButton < timeFadeStartButton)
        {
            counterStartButton += Time.deltaTime;
            if(counterStartButton >= timeFadeStartButton)
            {
                counterStartButton = timeFadeStartButton;
            }
            ((RectTransform)objStartButton.transform).position = new Vector3(posStartButton.x, posStartButton.y - (1f - counterStartButton / timeFadeStartButton) * 200f, posStartButton.z);
        }
    }

    public void Init()
    {
        objStartButton.SetActive(false);
        posStartButton = ((RectTransform)objStartButton.transform).position;
        objVersion.GetComponent<Text>().text = "v" + Application.version;
    }

    public void OnClick(GameObject _obj)
    {
        // Only the start button is handled, and it opens the policy page.
        if (_obj == objStartButton)
        {
            OptionsMenu.ShowPolicy();
        }
    }

    public void SetState(OptionsMenu.State _state)
    {
        state = _state;

        objStartButton.SetActive(state == OptionsMenu.State.start);
        objVersion.SetActive(state == OptionsMenu.State.start);
    }
}
