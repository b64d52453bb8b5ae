/*
 * Holds one debt's identifier, title and amount, shows them on its row with two decimals and the
 * currency symbol, and hands itself to the shared editor.
 */
using UnityEngine;
using UnityEngine.UI;

public class Debt: MonoBehaviour
{
	public int DebtID;

	public string DebtIdentifier;
	public string Header;

	public float Sum;

	[Space]
	public Text HeaderText;
	public Text SumText;

	[Space]
	public Button button;

	public void SetValues()
	{
		HeaderText.text = Header;
		SumText.text = Sum.ToString("F2") + " " + OptionsMenu.CurrencyChar;
		gameObject.name = DebtIdentifier;
		button.interactable = true;
	}

	public void StartEdit()
	{
		DebtMaster.self.debtEditor.StartEdit(this);
		DebtMaster.self.canvas.enabled = false;
	}
}
