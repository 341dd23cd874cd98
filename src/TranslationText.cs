/*
 * Fills a UI Text or a TextMesh on the same object with a translated string from the shared game
 * data, picked by type and index. The text is refreshed each time the object is enabled. For UI
 * Text, the font is also swapped between font[0] and font[1] when the language moves to or from
 * Korean.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Quadavik;
using Quadavik.XmlData;

public class TranslationText : MonoBehaviour
{
	// 번역 인덱스
	[SerializeField] private int textNum;
	// 번역 타입
	[SerializeField] private TextType type = TextType.None;

	private GameData GD;
	private Text text;
	private TextMesh tMesh;

	// 한국어인지 체크
	private bool isKorean;
	// 메시인지 체크
	private bool isMesh;

	private void Awake()
	{
		GD = GameData.GetInstance;
		text = GetComponent<Text>();

		// Without a UI Text the object is treated as a TextMesh, and font swaps are skipped.
		if ( text == null )
		{
			tMesh = GetComponent<TextMesh>();
			isMesh = true;
		}
	}

	private void OnEnable()
	{
		// Until game data is initialised the authored text stays, and it is refreshed on the next
		// enable.
		if ( GameData.GetInstance.isInit == false )
			return;

		// 폰트 검사 : UGUI 타입만
		CheckFont();
		Translation();
	}

	private void CheckFont()
	{
		// 한글로 바뀌었을때 : 한글카운트가 0이고, 해당 설정이 한국어
		if ( !isKorean && GD.regionText.language.Equals(LANGUAGE.Korean) )
		{
			// isKorean remembers which font is applied, so the font is reassigned only when the
			// language crosses to or from Korean.
			isKorean = true;

			if ( !isMesh )
				text.font = GameData.GetInstance.font[1];
		}
		else if ( isKorean && !GD.regionText.language.Equals( LANGUAGE.Korean ) )
		{
			isKorean = false;

			if ( !isMesh )
				text.font = GameData.GetInstance.font[0];
		}
	}

	private void Translation()
	{
		// 타입 없으면 패스
		if ( type.Equals( TextType.None ) )
			return;

		if ( isMesh )
		{
			tMesh.text = GD.regionText.GetText( type, textNum );
			return;
		}

		text.text = GD.regionText.GetText( type, textNum );
	}
}
