/*
 * Loads and edits the app-wide settings held in the static fields CashScrollValue, CurrencyChar
 * and DoSumUp, which Debt, DebtEditor and DebtMaster read. Start splits the stored options string
 * on NextOption into currency, default scrollbar value and sum-up flag. It uses a default wherever
 * a part is missing and fills the controls from the result. Save joins the control values in that
 * same order, stores them and reloads scene 0. The clear actions each delete one stored key and
 * reload.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class OptionsMenu: MonoBehaviour
{
	/// <summary>
	/// These are static, so their values survive scene reloads, and other scripts read them
	/// directly.
	/// </summary>
	public static float CashScrollValue = 0.4f;
	public static string CurrencyChar = "€";
	public static bool DoSumUp = false;

	[Space]
	public Text[] CurrencyTexts;

	[Header("Currency")]
	public InputField CurrencyInput;

	[Header("Cash Default")]
	public Slider CashDefaultSlider;
	public InputField CashDefaultInputField;

	[Header("Sum Up")]
	public Toggle SumUpToggle;

	[Header("ClearDebts")]
	public Toggle ConfirmClearDebts;

	[Header("Technical")]
	public string Version = "x.x.x";
	private string DevUrl = "https://devsite.example/app";
	public Text VersionText;

	[Header("Localisation")]
	public bool CommaInsteadOfDot;

	public IEnumerator Start()
	{
		// Detects a comma decimal culture: 0.4 formatted there gives 0,40, which splits into two
		// parts.
		if (CashScrollValue.ToString("F2").Split(',').Length > 1)
		{
			CommaInsteadOfDot = true;
		}
		else
		{
			CommaInsteadOfDot = false;
		}
		VersionText.text = "Version " + Version;
		if (PlayerPrefs.HasKey("PyrosDebtAppOptionsString"))
		{
			Debug.Log(PlayerPrefs.GetString("PyrosDebtAppOptionsString"));
			string[] settings = PlayerPrefs.GetString("PyrosDebtAppOptionsString").Split(new string[] { "NextOption" }, System.StringSplitOptions.None);
			if (settings[0] != "")
			{
				CurrencyChar = settings[0];
			}
			else
			{
				CurrencyChar = "€";
			}
			foreach(Text text in CurrencyTexts)
			{
				text.text = CurrencyChar;
			}
			CurrencyInput.text = CurrencyChar;
			if (settings.Length >= 2)
			{
				if (settings[1] != "")
				{
					// Parsed with the current culture, which is also the culture Save used to
					// write it.
					float tempvalue = float.Parse(settings[1]);
					CashDefaultInputField.text = tempvalue.ToString("F2");
					CashDefaultSlider.value = tempvalue;
					CashScrollValue = tempvalue;
				}
				else
				{
					float tempvalue = 0.4f;
					CashDefaultInputField.text = tempvalue.ToString("F2");
					CashDefaultSlider.value = tempvalue;
					CashScrollValue = tempvalue;
				}
			}
			else
			{
				float tempvalue = 0.4f;
				CashDefaultInputField.text = tempvalue.ToString("F2");
				CashDefaultSlider.value = tempvalue;
				CashScrollValue = tempvalue;
			}
			if (settings.Length >= 3)
			{
				// Only the exact text True, which is how a bool writes itself in Save, turns the
				// total row on.
				if (settings[2] == "True")
				{
					DoSumUp = true;
				}
				else
				{
					DoSumUp = false;
				}
			}
			else
			{
				DoSumUp = false;
			}
			SumUpToggle.isOn = DoSumUp;
		}
		else
		{
			CurrencyInput.text = "€";
			CurrencyChar = "€";
			float tempvalue = 0.4f;
			CashDefaultInputField.text = tempvalue.ToString("F2");
			CashDefaultSlider.value = tempvalue;
			CashScrollValue = tempvalue;
			// With no saved options the total row defaults to on, while a saved string that lacks
			// the third part turns it off.
			DoSumUp = true;
			SumUpToggle.isOn = DoSumUp;
		}
		yield return new WaitForEndOfFrame();
		CashDefaultInputField.gameObject.transform.Find("Panel").SetAsFirstSibling();
		CurrencyInput.gameObject.transform.Find("Panel").SetAsFirstSibling();
	}

	public void Save()
	{
		string SaveString = "";

		if (CurrencyInput.text != "")
		{
			SaveString += CurrencyInput.text;
		}
		else
		{
			SaveString += "€";
		}

		if (!string.IsNullOrEmpty(CashDefaultInputField.text))
		{
			SaveString = SaveString + "NextOption" + float.Parse(CashDefaultInputField.text);
		}
		else
		{
			SaveString = SaveString + "NextOption" + "0.4";
		}

		SaveString = SaveString + "NextOption" + SumUpToggle.isOn;

		PlayerPrefs.SetString("PyrosDebtAppOptionsString", SaveString);
		SceneManager.LoadScene(0);
	}

	public void Cancel()
	{
		SceneManager.LoadScene(0);
	}

	public void ClearOptions()
	{
		PlayerPrefs.DeleteKey("PyrosDebtAppOptionsString");
		SceneManager.LoadScene(0);
	}

	public void ClearDebts()
	{
		// Clearing needs the confirm toggle on; otherwise nothing happens.
		if (ConfirmClearDebts.isOn)
		{
			PlayerPrefs.DeleteKey("NorlaroDebtCounterString");
			SceneManager.LoadScene(0);
		}
	}

	public void OpenDevSite()
	{
		Application.OpenURL(DevUrl);
	}

	/// <summary>
	/// Swaps the separator to the culture's own, clamps values above 1 to 1.00 and moves the
	/// slider. On a dot culture, 0,75 becomes 0.75 and 1.5 becomes 1.00.
	/// </summary>
	public void CashSliderValueInputRound()
	{
		if (CashDefaultInputField.text != "")
		{
			if(!CommaInsteadOfDot)
			{
				CashDefaultInputField.text = CashDefaultInputField.text.Replace(',', '.');
			}
			else
			{
				CashDefaultInputField.text = CashDefaultInputField.text.Replace('.', ',');
			}
			if (float.Parse(CashDefaultInputField.text) > 1)
			{
				CashDefaultInputField.text = "1.00";
				Debug.Log("value over one, reset to one.");
			}
			CashDefaultSlider.value = float.Parse(CashDefaultInputField.text);
		}
	}

	public void CashSliderVoid()
	{
		// Copies the slider value back as text, with no fixed number of decimals.
		CashDefaultInputField.text = CashDefaultSlider.value.ToString();
	}
}
