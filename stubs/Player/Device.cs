// Stands in for the phone under the game: the app's Java activity that AndroidJavaObject and
// AndroidJavaClass calls reach (network state, clipboard, URLs, mail, local notifications, Google
// in-app billing), answering as a plain connected phone. Where the Java side calls the game back
// (UnitySendMessage) it does so by GameObject.Find(name).SendMessage(method, arg). The store lists
// its products, but a purchase fails through the game's own failure callback unless a test sets
// PurchaseSucceeds. No Game Center / Google Play games account is signed in. URLs are recorded,
// never fetched. Install() hooks it in with a fresh state (the player's boot calls it).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Player
{
    public static class Device
    {
        public static bool PurchaseSucceeds;
        public static string[] StorePrices;           // as the store formats them, one per product
        public static string Clipboard;
        public static readonly List<string> OpenedUrls = new List<string>(), Log = new List<string>();
        public static readonly List<(string folder, int slot)> Mails = new List<(string, int)>();
        public static readonly List<(string message, int seconds)> Notifications = new List<(string, int)>();

        public static void Install() { Reset(); AndroidJavaObject.Device = Answer; }

        public static void Reset()
        {
            PurchaseSucceeds = false;
            StorePrices = new[] { "$1.09", "$3.29" }; Clipboard = null;
            OpenedUrls.Clear(); Log.Clear(); Mails.Clear(); Notifications.Clear();
        }

        static object Answer(string cls, string member, object[] a)
        {
            Log.Add(member + "(" + string.Join(", ", a.Select(x => x?.ToString())) + ")");
            string s0 = a.Length > 0 ? a[0]?.ToString() : null;
            switch (member)
            {
                case "currentActivity": return null;  // the bridge hands out the activity's handle
                case "javaNetworkState": Send("InAppVC", "NetworkState", "1"); break;
                case "javaInAppInfo":
                    Send("InAppVC", "unityInAppInfo", StorePrices.Length + "` " + string.Join("` ", StorePrices));
                    break;
                case "javaInAppPurchase":
                    int item = a.Length > 0 && a[0] is int i ? i : -1;
                    if (PurchaseSucceeds && item >= 0 && item < StorePrices.Length)
                        Send("InAppVC", "unityInAppPurchase", "signature-" + item + "` {\"productId\":\"credit_" + item + "\",\"purchaseState\":0}` payload-" + item);
                    else Send("InAppVC", "unityInAppPurchaseFail", "");
                    break;
                case "javaSetClipboard": Clipboard = s0; break;
                case "javaGetClipboard": Send("GameManager", "unitySetClipboard", Clipboard ?? ""); break;
                case "javaOpenURL": case "javaLinkPlayStore": OpenedUrls.Add(s0); Debug.Log("device: opened " + s0); break;
                case "javaPostEmail":
                    Mails.Add((s0, a.Length > 1 && a[1] is int slot ? slot : -1));
                    Debug.Log("device: mail composed with save slot " + Mails[^1].slot + " of " + s0);
                    break;
                case "javaPostNotification":
                    Notifications.Add((s0, a.Length > 1 && a[1] is int sec ? sec : 0));
                    Debug.Log("device: notification in " + Notifications[^1].seconds + " s: " + s0);
                    break;
                case "javaCancelNotification": Notifications.Clear(); break;
                case "setLog": break;
                default: Debug.LogWarning("device: no such Java member " + cls + "." + member); break;
            }
            return null;
        }

        // UnitySendMessage(object, method, arg): an active object by name, or a warning as Unity logs.
        static void Send(string obj, string method, string arg)
        {
            var g = GameObject.Find(obj);
            if (g == null) Debug.LogWarning("UnitySendMessage: object " + obj + " not found (" + method + ")");
            else g.SendMessage(method, arg, SendMessageOptions.RequireReceiver);
        }
    }
}
