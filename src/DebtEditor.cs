/*
 * Runs the screen that edits one debt. NewDebt or StartEdit loads a Debt into the header, sum and
 * change fields. Count and AddSumToEdit change the sum text through the change field. Save or
 * Remove writes the result into DebtMaster.self.debts, stores it and reloads scene 0. FreshDebt
 * marks a debt that is not yet in that array, so Save appends it and Remove only leaves.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DebtEditor: MonoBehaviour
{
	public Canvas canvas;

	public InputField HeaderInput;
	public InputField SumInput;
	public InputField ChangeInput;

	public Debt DebtInEdit;

	public bool FreshDebt;

	public Scrollbar HorizontalScrollbar;

	public IEnumerator Start()
	{
		// After one frame, each field's Panel child becomes the first sibling, so it is drawn
		// behind the field's other children.
		yield return new WaitForEndOfFrame();
		HeaderInput.gameObject.transform.Find("Panel").SetAsFirstSibling();
		SumInput.gameObject.transform.Find("Panel").SetAsFirstSibling();
		ChangeInput.gameObject.transform.Find("Panel").SetAsFirstSibling();
	}

	public void NewDebt()
	{
		Empty();
		Debt debt = (Debt)gameObject.AddComponent(typeof(Debt));
		debt.DebtID = DebtMaster.self.debts.Length + 1;
		int number = 0;
		bool uniqueNumberCheck = false;
		// Rescans until a whole pass finds no clash. With Debt0 then Debt1 stored, one pass bumps
		// 0 to 1 to 2, and the next pass confirms Debt2.
		while (!uniqueNumberCheck)
		{
			uniqueNumberCheck = true;
			foreach (Debt _debt in DebtMaster.self.debts)
			{
				if (_debt.DebtIdentifier == "Debt" + number)
				{
					uniqueNumberCheck = false;
					number++;
				}
			}
		}
		debt.DebtIdentifier = "Debt" + number;
		StartEdit(debt, true);
	}

	public void StartEdit(Debt debt, bool CreateDebt = false)
	{
		Empty();
		DebtInEdit = debt;

		canvas.enabled = true;
		HeaderInput.text = debt.Header;
		SumInput.text = debt.Sum.ToString("F2");
		ChangeInput.text = "";

		FreshDebt = CreateDebt;
	}

	public void Empty()
	{
		HeaderInput.text = "";
		SumInput.text = "";
		ChangeInput.text = "";

		HorizontalScrollbar.value = OptionsMenu.CashScrollValue;
	}

	public void Save()
	{
		DebtInEdit.Header = HeaderInput.text;
		if (SumInput.text == "")
		{
			SumInput.text = "0.00";
		}
		// Rounds to cents: 3.14159 becomes 314.159, then 314, then 3.14.
		DebtInEdit.Sum = Mathf.Round(float.Parse(SumInput.text) * 100) / 100;

		if (FreshDebt)
		{
			Debt[] newDebts = new Debt[DebtMaster.self.debts.Length + 1];
			DebtMaster.self.debts.CopyTo(newDebts, 0);
			DebtMaster.self.debts = newDebts;
			DebtMaster.self.debts[DebtMaster.self.debts.Length - 1] = DebtInEdit;
		}

		DebtMaster.self.SaveDebts();
		SceneManager.LoadScene(0);
	}

	public void Count(bool Add)
	{
		if (ChangeInput.text == "")
		{
			ChangeInput.text = "0.00";
		}
		if (SumInput.text == "")
		{
			SumInput.text = "0.00";
		}
		// Empty fields count as zero. A sum of 10.00 with a change of 2.5 and Add false gives
		// 7.50.
		if (Add == true)
		{
			SumInput.text = (float.Parse(SumInput.text) + float.Parse(ChangeInput.text)).ToString("F2");
		}
		else
		{
			SumInput.text = (float.Parse(SumInput.text) - float.Parse(ChangeInput.text)).ToString("F2");
		}
		ChangeInput.text = "";
		RoundEdit(true);
		RoundEdit(false);
	}

	public void AddSumToEdit(float Sum)
	{
		if (ChangeInput.text == "")
		{
			ChangeInput.text = "0.00";
		}
		if (SumInput.text == "")
		{
			SumInput.text = "0.00";
		}
		// Only the change field grows here, so 1.00 plus 0.5 shows 1.50. The sum moves when Count
		// runs.
		ChangeInput.text = (Mathf.Round((float.Parse(ChangeInput.text) + Sum) * 100) / 100).ToString("F2");
		RoundEdit(true);
		RoundEdit(false);
	}

	public void Cancel()
	{
		SceneManager.LoadScene(0);
	}

	/// <summary>
	/// Acts only when the text after the first dot has more than two digits. Subtracting 0.004
	/// before rounding cuts the value off instead of rounding to nearest, so 2.347 becomes 2.343,
	/// then 234.3, then 234, then 2.34.
	/// </summary>
	public void RoundEdit(bool Sum)
	{
		if (Sum == false)
		{
			string[] ChangeInputString = ChangeInput.text.Split('.');
			if (ChangeInputString.Length > 1)
			{
				if (ChangeInputString[1].Length > 2)
				{
					ChangeInput.text = ChangeInput.text.Replace(',', '.');
					ChangeInput.text = (Mathf.Round((float.Parse(ChangeInput.text, System.Globalization.CultureInfo.InvariantCulture) - 0.004f) * 100) / 100).ToString("F2");
				}
			}
		}
		else
		{
			string[] SumInputString = SumInput.text.Split('.');
			if (SumInputString.Length > 1)
			{
				if (SumInputString[1].Length > 2)
				{
					SumInput.text = SumInput.text.Replace(',', '.');
					SumInput.text = (Mathf.Round((float.Parse(SumInput.text, System.Globalization.CultureInfo.InvariantCulture) - 0.004f) * 100) / 100).ToString("F2");
				}
			}
		}
	}

	public void Remove()
	{
		if (!FreshDebt)
		{
			// Needs exactly one entry with the edited identifier, since the new array is one
			// shorter than the old one.
			Debt[] newDebts = new Debt[DebtMaster.self.debts.Length - 1];
			int debtAmountInArray = 0;
			foreach (Debt _debt in DebtMaster.self.debts)
			{
				if (_debt.DebtIdentifier != DebtInEdit.DebtIdentifier)
				{
					newDebts[debtAmountInArray] = _debt;
					debtAmountInArray++;
				}
			}
			DebtMaster.self.debts = newDebts;
			DebtMaster.self.SaveDebts();
			DebtMaster.self.RemoveDebt(DebtInEdit);
			SceneManager.LoadScene(0);
		}
		else
		{
			SceneManager.LoadScene(0);
		}
	}
}
