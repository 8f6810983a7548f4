/*
 * Removes every '&' and '_' from text; CheckIllegal applies this to the input field currently
 * raising its event and writes the filtered value back.
 */
using System.Collections.Generic;

public class UIInputCheckIllegal : UnityEngine.MonoBehaviour
{
	static readonly List<char> IllegalList = new List<char> 
	{
		'&','_',
	};
	
	// 違反文字削除処理(UIInput.current.value変更)
	public void CheckIllegal () {
		string text = UIInput.current.value;
		CheckIllegalReflect (ref text);
		UIInput.current.value = text;
	}

	// 違反文字削除処理
	public static string CheckIllegalReflect (ref string text) {
		// Null or empty input returns an empty string and leaves the ref argument as it was.
		if (string.IsNullOrEmpty (text)) {
			return string.Empty;
		}

		//新規文字列生成
		string result = string.Empty;
		
		bool illegal = false;
		for (int i=0, iMax = text.Length; i < iMax; i++) {
			// 違反していないものは新しい文字列に追加
			illegal = false;
			for (int j=0, jMax = IllegalList.Count; j < jMax; j++) {
				if (text[i] == IllegalList[j]) {
					illegal = true;
					break;
				}
			}

			// For example, "a&b_c" becomes "abc"; the result replaces text through ref and is also
			// returned.
			if (!illegal) {
				result += text[i];
			}
		}

		// UIInputに代入
		text = result;

		// 戻り値あれば
		return text;
	}
}
