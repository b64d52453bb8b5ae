/*
 * Drives the example program end to end: each test feeds Program.Main a script of command lines,
 * then checks the text of the last screen printed and the raw strings stored under the two
 * PlayerPrefs keys. Several tests call Run more than once. Each later run starts from what the
 * earlier one saved, because they share the test's file.
 */
using System;
using System.Globalization;
using System.IO;

using UnityEngine;
using Xunit;

// Each test runs the start with its own input lines, PlayerPrefs in a new file; the engine is static,
// so the tests stay in this one class and do not run in parallel.
public class DebtCounterTests
{
	/// <summary>
	/// The keys the program stores debts and options under; the tests read, seed and check them
	/// directly.
	/// </summary>
	const string DebtsKey = "NorlaroDebtCounterString";
	const string OptionsKey = "PyrosDebtAppOptionsString";

	public DebtCounterTests()
	{
		// xUnit builds a new instance for each test, and GetTempFileName creates an empty file,
		// which reads as holding no keys.
		PlayerPrefs.FilePath = Path.GetTempFileName();
	}

	// what the last line printed
	static string Run(string lines)
	{
		StringWriter output = new StringWriter();
		Console.SetIn(new StringReader(lines));
		Console.SetOut(output);
		Application.HasQuit = false;
		Program.Main();
		string screens = output.ToString();
		return screens.Substring(screens.LastIndexOf("-- "));
	}

	[Fact]
	public void ListAtStartShowsSavedDebtsAndTheirTotal()
	{
		Run("new\nheader A\nsum 1\nsave\nnew\nheader B\nsum 2.5\nsave\n");
		string screen = Run("");
		// Six spaces put a row's texts three levels under the List canvas: List, then Content,
		// then the row, then its texts.
		Assert.Contains("Debt0\n      Header: A\n      Sum: 1.00 €", screen);
		Assert.Contains("Debt1\n      Header: B\n      Sum: 2.50 €", screen);
		Assert.Contains("Header: All:\n      Sum: 3.50 €", screen);
	}

	[Fact]
	public void NewDebtIsSavedAndShownWithSumAndCurrency()
	{
		string screen = Run("new\nheader Rent\nsum 400\nsave\n");
		Assert.Contains("Debt0\n      Header: Rent\n      Sum: 400.00 €", screen);
		Assert.Contains("Rent", PlayerPrefs.GetString(DebtsKey));
	}

	[Fact]
	public void NewDebtTakesTheFirstFreeIdentifier()
	{
		// Three debts get Debt0 to Debt2. After Debt1 is removed, the next new debt takes Debt1
		// again and is printed after Debt2.
		string screen = Run("new\nsave\nnew\nsave\nnew\nsave\nopen Debt1\nremove\nnew\nheader X\nsave\n");
		Assert.Contains("Debt2\n      Header: \n      Sum: 0.00 €\n    Debt1\n      Header: X", screen);
	}

	[Fact]
	public void EditedDebtIsSaved()
	{
		string screen = Run("new\nheader A\nsum 1\nsave\nopen Debt0\nheader B\nsum 7\nsave\n");
		Assert.Contains("Debt0\n      Header: B\n      Sum: 7.00 €", screen);
		Assert.DoesNotContain("Debt1", screen);
		// A bare "sum" empties the field, and the debt is saved with 0.00.
		Assert.Contains("Debt0\n      Header: B\n      Sum: 0.00 €", Run("open Debt0\nsum\nsave\n"));
	}

	[Fact]
	public void ChangeAndCashAreAddedToAndSubtractedFromTheSum()
	{
		// The expected 10.66 traces as follows: change 2.345 is cut to 2.34, subtract gives 12.5 −
		// 2.34 = 10.16, cash puts 0.5 in the change field, and add gives 10.66 and leaves the
		// change field empty.
		string screen = Run("new\nsum 12.5\nchange 2.345\nsubtract\ncash 0.5\nadd\n");
		Assert.Contains("Sum: [10.66]", screen);
		Assert.Contains("Change: []", screen);
	}

	[Fact]
	public void RoundEditCutsAThirdDecimalOnly()
	{
		// 1.236 becomes 1.23, cut rather than rounded, while 0.5 has no third decimal and stays as
		// typed.
		string screen = Run("new\nsum 1.236\nchange 0.5\n");
		Assert.Contains("Sum: [1.23]", screen);
		Assert.Contains("Change: [0.5]", screen);
		CultureInfo culture = CultureInfo.CurrentCulture;
		// The culture is set for the whole thread, so it is put back in finally even when the run
		// throws.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			screen = Run("new\nsum 12.345\nchange 1.236\n");
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
		Assert.Contains("Sum: [12,34]", screen);
		Assert.Contains("Change: [1,23]", screen);
	}

	[Fact]
	public void EmptyFieldsCountAsZero()
	{
		Assert.Contains("Sum: [0.00]", Run("new\nsum\nchange\nadd\n"));
		string screen = Run("new\nsum\ncash 2\n");
		Assert.Contains("Sum: [0.00]", screen);
		Assert.Contains("Change: [2.00]", screen);
	}

	[Fact]
	public void RemoveDeletesASavedDebtAndDropsANewOne()
	{
		Run("new\nheader A\nsave\nnew\nheader B\nsave\nopen Debt0\nremove\n");
		string saved = PlayerPrefs.GetString(DebtsKey);
		Assert.DoesNotContain("Debt0", saved);
		Assert.Contains("Debt1", saved);
		string screen = Run("new\nheader C\nremove\n");
		Assert.Equal(saved, PlayerPrefs.GetString(DebtsKey));
		Assert.Contains("Debt1\n      Header: B", screen);
	}

	[Fact]
	public void CancelLeavesTheDebtAsSaved()
	{
		string screen = Run("new\nsum 1\nsave\nopen Debt0\nsum 9\ncancel\n");
		Assert.Contains("Sum: 1.00 €", screen);
		Assert.DoesNotContain("Editor", screen);
	}

	[Fact]
	public void OptionsStartWithTheDefaults()
	{
		string screen = Run("options\n");
		Assert.Contains("Currency: [€]\n    Panel\n  CashDefault: [0.40]\n    Panel\n  CashSlider: 0.4\n  SumUp: on", screen);
		Assert.Contains("Version: Version x.x.x", screen);
	}

	[Fact]
	public void SavedOptionsWithPartsMissingOrEmptyFallBack()
	{
		// The options string is seeded directly. Both seeded values fall back to the default
		// currency and cash default where their parts are missing, and both show SumUp off.
		PlayerPrefs.SetString(OptionsKey, "NextOption");
		Assert.Contains("Currency: [€]\n    Panel\n  CashDefault: [0.40]\n    Panel\n  CashSlider: 0.4\n  SumUp: off", Run("options\n"));
		PlayerPrefs.SetString(OptionsKey, "$");
		Assert.Contains("Currency: [$]\n    Panel\n  CashDefault: [0.40]\n    Panel\n  CashSlider: 0.4\n  SumUp: off", Run("options\n"));
	}

	[Fact]
	public void SavedOptionsAreUsedByListAndEditor()
	{
		string screen = Run("new\nsum 1\nsave\noptions\ncurrency $\ncashdefault 0.25\nsumup off\nsave\n");
		Assert.Contains("Sum: 1.00 $", screen);
		Assert.DoesNotContain("All:", screen);
		screen = Run("new\n");
		Assert.Contains("SumCurrency: $", screen);
		Assert.Contains("Cash: 0.25", screen);
		Assert.Contains("CashDefault: [0.25]", Run("options\n"));
		Assert.Contains("All:", Run("options\nsumup on\nsave\n"));
	}

	[Fact]
	public void CashDefaultFieldAndSliderFollowEachOther()
	{
		// The field accepts a comma, caps 3 at 1.00, and shows a slider value of 0.3 as 0.3, not
		// 0.30.
		Assert.Contains("CashDefault: [0.25]\n    Panel\n  CashSlider: 0.25", Run("options\ncashdefault 0,25\n"));
		Assert.Contains("CashDefault: [1.00]\n    Panel\n  CashSlider: 1", Run("options\ncashdefault 3\n"));
		Assert.Contains("CashDefault: [0.3]\n    Panel\n  CashSlider: 0.3", Run("options\nslider 0.3\n"));
	}

	[Fact]
	public void OptionsCancelKeepsAndResetRestoresTheDefaults()
	{
		Assert.Contains("Currency: [€]", Run("options\ncurrency $\ncancel\noptions\n"));
		string screen = Run("options\ncurrency $\nsumup off\nsave\noptions\nreset\noptions\n");
		Assert.Contains("Currency: [€]", screen);
		Assert.Contains("SumUp: on", screen);
	}

	[Fact]
	public void DebtsAreClearedOnlyWhenConfirmed()
	{
		// Without the confirm toggle, clear leaves the options screen open and the saved debts in
		// place.
		Assert.Contains("Options", Run("new\nsave\noptions\nclear\n"));
		Assert.True(PlayerPrefs.HasKey(DebtsKey));
		Assert.Contains("Header: no\n      Sum: debts", Run("options\nconfirm on\nclear\n"));
		Assert.False(PlayerPrefs.HasKey(DebtsKey));
	}

	[Fact]
	public void EmptyDebtsShowNoDebtsAndTheExtraRowsCannotBeOpened()
	{
		// An empty saved string is shown as no debts, and the run deletes the key.
		PlayerPrefs.SetString(DebtsKey, "");
		string screen = Run("open Row\n");
		Assert.Contains("Header: no\n      Sum: debts", screen);
		Assert.False(PlayerPrefs.HasKey(DebtsKey));
		// After a save the total row appears, and opening a row named Row leaves the list on
		// screen.
		Assert.Contains("Header: All:", Run("new\nsave\nopen Row\n"));
	}

	[Fact]
	public void DevSiteIsOpened()
	{
		Assert.Contains("OpenURL: https://devsite.example/app", Run("options\nsite\n"));
	}

	[Fact]
	public void BackReturnsToTheListUnsavedAndQuitsOnTheList()
	{
		// Back leaves the editor without saving, so the list still shows no debts.
		Assert.Contains("Header: no", Run("new\nsum 1\nback\n"));
		Assert.Contains("Currency: [€]", Run("options\ncurrency $\nback\noptions\n"));
		// On the list, back quits: Main returns before printing any screen and never reads the
		// "new" line, so the output is only the echo.
		Assert.Equal("-- back\n", Run("back\nnew\n"));
	}
}
