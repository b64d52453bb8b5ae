/*
 * Builds the debt list screen at start from one saved PlayerPrefs string. It spawns a DebtBase row
 * for each stored entry, stacks the rows downward, stretches the scroll content to fit and can add
 * a total row. The static self is set first so that Debt and DebtEditor can reach the shared debts
 * array, editor and canvas. SaveDebts writes the array back in the separator format that Start
 * reads. Escape either reloads from the edit or options screen or quits.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DebtMaster: MonoBehaviour
{
	public Canvas canvas;
	public Canvas OptionsCanvas;
	public Canvas EditCanvas;

	public DebtEditor debtEditor;

	/// <summary>
	/// Set at the start of Start. Debt and DebtEditor reach the list, editor and canvas through it.
	/// </summary>
	public static DebtMaster self;

	[Space]
	public Debt[] debts;

	[Space]
	public float DebtOffset = 25;
	public float DebtHeight = 75;
	public float DebtInterval = 100;
	public float DebtBottomOffset = 500;

	[Space]
	public string DebtSeperator = "STARTOFANEWDEBTISHERE";
	public string DebtValueSeperator = "THISSTRINGCUTSTHESTRINGTOSEEVALUES";

	public int DebtsBeforeStrecth = 6;

	public GameObject DebtBase;
	public Transform DebtParent; // for instantiating

	[Space]
	public RectTransform ContentRect;

	public IEnumerator Start()
	{
		Screen.SetResolution(720, 1280, true);
		self = this;
		yield return new WaitForEndOfFrame();

		#region Find Data

		if (PlayerPrefs.HasKey("NorlaroDebtCounterString"))
		{
			if (PlayerPrefs.GetString("NorlaroDebtCounterString") != "")
			{
				Debug.Log(PlayerPrefs.GetString("NorlaroDebtCounterString"));
				string[] DebtStrings = PlayerPrefs.GetString("NorlaroDebtCounterString").Split(new string[] { DebtSeperator }, System.StringSplitOptions.None);
				for (int i = 0; i < DebtStrings.Length; i++)
				{
					// With the defaults and eight entries, indices 6 and 7 each lower the
					// content's bottom edge by 100, which is 200 in all.
					if (i >= DebtsBeforeStrecth)
					{
						ContentRect.offsetMin -= new Vector2(0, DebtInterval);
					}
				}
				if (OptionsMenu.DoSumUp == true)
				{
					// The total row needs one more interval once the count reaches the threshold.
					if (DebtStrings.Length >= DebtsBeforeStrecth)
					{
						ContentRect.offsetMin -= new Vector2(0, DebtInterval);
					}
				}
				if (DebtStrings.Length < 7)
				{
					ContentRect.offsetMin += new Vector2(0, 50);
				}
				// Makes row bottoms relative to the stretched content. An offsetMin.y of -200
				// turns 500 into 700, so the first row gets bottom 700 and top inset 25, and the
				// next gets 600 and 125.
				DebtBottomOffset -= ContentRect.offsetMin.y;

				// make data
				int amount = 0;
				foreach (string debtString in DebtStrings)
				{
					string[] DebtInfos = debtString.Split(new string[] { DebtValueSeperator }, System.StringSplitOptions.None);
					Debt debt = Instantiate(DebtBase, DebtParent).gameObject.GetComponent<Debt>();
					debt.DebtIdentifier = DebtInfos[0];
					debt.DebtID = amount;
					amount++;

					// Entries with fewer than three parts keep only their identifier.
					if (DebtInfos.Length >= 3)
					{
						debt.Header = DebtInfos[1];
						debt.Sum = float.Parse(DebtInfos[2]);
					}

					RectTransform rect = debt.gameObject.GetComponent<RectTransform>();
					rect.offsetMax = new Vector2(-25, -DebtOffset);
					rect.offsetMin = new Vector2(25, DebtBottomOffset);
					DebtOffset += DebtInterval;
					DebtBottomOffset -= DebtInterval;

					Debt[] newDebts = new Debt[debts.Length + 1];
					debts.CopyTo(newDebts, 0);
					debts = newDebts;
					debts[debts.Length - 1] = debt;
				}

				// The total row is never added to debts, so SaveDebts does not write it.
				Debt SumUpDebt = null;
				if (OptionsMenu.DoSumUp == true)
				{
					SumUpDebt = Instantiate(DebtBase, DebtParent).gameObject.GetComponent<Debt>();
					RectTransform rect = SumUpDebt.gameObject.GetComponent<RectTransform>();
					rect.offsetMax = new Vector2(-25, -DebtOffset);
					rect.offsetMin = new Vector2(25, DebtBottomOffset);
					DebtOffset += DebtInterval;
					DebtBottomOffset -= DebtInterval;
					SumUpDebt.HeaderText.text = "All:";
				}

				float AllDebt = 0;
				foreach (Debt debt in debts)
				{
					debt.SetValues();
					AllDebt += debt.Sum;
				}
				if (OptionsMenu.DoSumUp == true)
				{
					SumUpDebt.SumText.text = AllDebt.ToString("F2") + " " + OptionsMenu.CurrencyChar;
				}
				// Writing back at once stores each sum in its F2 form.
				SaveDebts();
			}
			else
			{
				// give mock data that should never be seen, only used if PlayerPrefs gives me null values, to avoid errors
				Debt debt = Instantiate(DebtBase, DebtParent).gameObject.GetComponent<Debt>();
				RectTransform rect = debt.gameObject.GetComponent<RectTransform>();
				rect.offsetMax = new Vector2(-25, -DebtOffset);
				rect.offsetMin = new Vector2(25, DebtBottomOffset);
				DebtOffset += DebtInterval;
				DebtBottomOffset -= DebtInterval;
				debt.HeaderText.text = "no";
				debt.SumText.text = "debts";
				//Delete
				PlayerPrefs.DeleteKey("NorlaroDebtCounterString");
			}
		}
		else
		{
			// give mock data that should never be seen, only used if PlayerPrefs gives me null values, to avoid errors
			Debt debt = Instantiate(DebtBase, DebtParent).gameObject.GetComponent<Debt>();
			RectTransform rect = debt.gameObject.GetComponent<RectTransform>();
			rect.offsetMax = new Vector2(-25, -DebtOffset);
			rect.offsetMin = new Vector2(25, DebtBottomOffset);
			DebtOffset += DebtInterval;
			DebtBottomOffset -= DebtInterval;
			debt.HeaderText.text = "no";
			debt.SumText.text = "debts";
			//Delete
			PlayerPrefs.DeleteKey("NorlaroDebtCounterString");
		}

		#endregion
	}

	/// <summary>
	/// Entries are joined by DebtSeperator, and each entry holds identifier, header and sum split
	/// by DebtValueSeperator. An empty array yields an empty string, which Start treats as no data.
	/// </summary>
	public void SaveDebts()
	{
		string RebuildString = "";
		bool FirstRun = true;
		foreach (Debt debt in debts)
		{
			if (FirstRun == false)
			{
				RebuildString = RebuildString + DebtSeperator;
			}
			else
			{
				FirstRun = false;
			}
			RebuildString = RebuildString + debt.DebtIdentifier;
			RebuildString = RebuildString + DebtValueSeperator;
			RebuildString = RebuildString + debt.Header;
			RebuildString = RebuildString + DebtValueSeperator;
			RebuildString = RebuildString + debt.Sum.ToString("F2");
		}

		PlayerPrefs.SetString("NorlaroDebtCounterString", RebuildString);
	}

	public void RemoveDebt(Debt debt)
	{
		// Destroys only the Debt component, not the GameObject it sits on.
		Destroy(debt);
	}

	public void Update()
	{
		// Escape leaves the edit or options screen by reloading the scene; otherwise it quits.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (EditCanvas.enabled || OptionsCanvas.enabled)
			{
				SceneManager.LoadScene(0);
			}
			else
			{
				Application.Quit();
			}
		}
	}
}
