/*
 * Holds references to a notice entry's new-mark image and message text.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoticeItem : MonoBehaviour
{
    public Image newMark;
    public Text noticeMsg;
}
