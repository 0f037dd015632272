/*
 * A Table that also records its setting: back, review, recommend or a language.
 */
using System.Collections;
using UnityEngine;

public class SettingButton : Table
{
	public enum eSETTING_TYPE
	{
		BACK,
		REVIEW,
		RECOMMEND,
		LANG_EN,
		LANG_JA,
		LANG_KO,
		LANG_CN,
	}

	public SettingButton.eSETTING_TYPE _setting_type;
}
