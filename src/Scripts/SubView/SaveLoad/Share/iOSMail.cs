/*
 * Sends a save slot by mail on iOS through a native function, passing the slot number and
 * Application.persistentDataPath.
 */
using UnityEngine;

namespace EmailPlugin{
	namespace iOS{

			public class iOSMail : MonoBehaviour {
				private static iOSMail _instance;

				[System.Runtime.InteropServices.DllImport("__Internal")] 
				private static extern void iOSSendMail(int _slot, string _path);
				
				/// <summary>
				/// On first use, attaches the component to the SaveLoadVC object. It returns null
				/// if that object is absent and tries again on the next call.
				/// </summary>
				public static iOSMail GetInstance (){
					if (_instance == null){
						// ios 에서 파일을 읽어들이는 부분이 특별하기 때문에 여기서 수행해준다 
						GameObject obj = GameObject.Find("SaveLoadVC");
						if(obj != null){
							_instance = obj.AddComponent<iOSMail>();
							Debug.Log ("Instance");
						}else{
							Debug.Log ("obj null");
						}
					}
					return _instance;
				}
				
				public void sendMail(int _slot){
					iOSSendMail(_slot, Application.persistentDataPath);
				}
			}
	}
}
