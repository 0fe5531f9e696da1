using System;
using System.Text;

namespace TGlib {

	/// <summary>
	/// 저장 파일 인코딩: 바이트마다 위치에 따른 값으로 XOR 합니다. 길이가 그대로이고
	/// 파일 앞부분만으로도 앞에서부터 복호화할 수 있습니다 (TextFileMgr.CheckFileSaved).
	/// </summary>
	public static class TGEncode {

		static byte Mask(int i) {
			return (byte)(0xA7 ^ (i * 29 + 11));
		}

		static byte[] Apply(byte[] data) {
			for (int i = 0; i < data.Length; i++)
				data[i] ^= Mask(i);
			return data;
		}

		/// <summary> 평문 -> 인코딩된 바이트의 Base64 </summary>
		public static string Encode(string plain) {
			return Convert.ToBase64String(Apply(Encoding.UTF8.GetBytes(plain)));
		}

		/// <summary> 인코딩된 바이트의 Base64 -> 평문 </summary>
		public static string Decode(string base64) {
			return Encoding.UTF8.GetString(Apply(Convert.FromBase64String(base64)));
		}
	}
}
