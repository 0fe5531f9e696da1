/*
 * Copies this object's Text string into the SetText component whenever the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResiezeTextFrame : MonoBehaviour
{
    public Text SetText;

    void OnEnable()
    {
        updateFrame();
    }

    void updateFrame()
    {
        SetText.text = this.GetComponent<Text>().text;
    }
}
